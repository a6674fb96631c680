/*
 * Stores the latest state value and pushes every value to subscribed callbacks, in the order they
 * subscribed.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.StateController.Interfaces;

namespace Engine.Extensions.StateController.Controllers
{
    public class StateController<TStateUnit> : IStateController<TStateUnit>
        where TStateUnit : struct
    {
        private readonly IList<Action<TStateUnit>> _actions;
        
        private TStateUnit _currentState;

        public StateController()
        {
            _actions = new List<Action<TStateUnit>>();
        }
        
        public void Advance(TStateUnit stateUnit)
        {
            _currentState = stateUnit;
            // Iterates over a copy, so callbacks may subscribe or unsubscribe during notification
            // without breaking the loop. All subscribers are notified even when the value has not
            // changed.
            foreach (var action in new List<Action<TStateUnit>>(_actions))
            {
                action?.Invoke(stateUnit);
            }
        }

        public TStateUnit GetState()
        {
            return _currentState;
        }

        public void Subscribe(Action<TStateUnit> onStateChange)
        {
            // The same delegate is added at most once, so a repeated Subscribe does not cause
            // double calls.
            if (!_actions.Contains(onStateChange))
            {
                _actions.Add(onStateChange);
            }
        }

        public void UnSubscribe(Action<TStateUnit> onStateChange)
        {
            if (_actions.Contains(onStateChange))
            {
                _actions.Remove(onStateChange);
            }
        }
    }
}
