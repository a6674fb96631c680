/*
 * Two keyed callback registries with the same logic, one whose callbacks receive a value and one
 * whose callbacks take none. Callbacks are kept in a list per key. Subscribe adds to that list,
 * and Invoke runs every callback for a key in subscription order. SetEnable can mute all dispatch
 * without dropping any subscriptions. Keys are restricted to value types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.EventSubscriber.Interfaces;

namespace ShooterEngine.General.EventSubscriber.Controllers
{
    public class EventSubscriber<TKey, TValue> : IEventSubscriber<TKey, TValue> where TKey : struct
    {
        private readonly Dictionary<TKey, List<Action<TValue>>> _subscribers;
        /// <summary>
        /// While false, Invoke returns at once, so events raised then are dropped rather than
        /// queued, and the subscriptions stay.
        /// </summary>
        private bool _enable = true;

        public EventSubscriber()
        {
            _subscribers = new Dictionary<TKey, List<Action<TValue>>>();
        }

        public void SetEnable(bool enable)
        {
            _enable = enable;
        }

        public void Subscribe(TKey inputEvent, Action<TValue> callback)
        {
            // A callback already in the key's list, compared by delegate equality, is not added
            // again, so it runs once per Invoke however often it was subscribed.
            if (_subscribers.ContainsKey(inputEvent))
            {
                if(!_subscribers[inputEvent].Contains(callback)) 
                    _subscribers[inputEvent].Add(callback);
            }
            else
            {
                _subscribers.Add(inputEvent, new List<Action<TValue>>());
                _subscribers[inputEvent].Add(callback);
            }
        }

        public void Invoke(TKey buttonEvent, TValue value)
        {
            if(!_enable)
                return;
            
            if (_subscribers.ContainsKey(buttonEvent))
            {
                // ToList takes a snapshot, so a callback may subscribe or unsubscribe during
                // dispatch without breaking the loop, and such changes take effect from the next
                // Invoke. The null-conditional call skips a null callback that was subscribed.
                foreach (var callback in _subscribers[buttonEvent].ToList())
                    callback?.Invoke(value);
            }
        }

        public void UnSubscribe(TKey inputEvent, Action<TValue> callback)
        {
            // Removing the last callback leaves an empty list under the key, and Invoke then finds
            // nothing to run.
            if (_subscribers.ContainsKey(inputEvent) && _subscribers[inputEvent].Contains(callback))
                _subscribers[inputEvent].Remove(callback);
        }

        public void UnSubscribeAll()
        {
            // Drops every key and its callbacks but leaves the enable flag as it is.
            _subscribers.Clear();
        }
    }

    public class EventSubscriber<TKey> : IEventSubscriber<TKey> where TKey : struct
    {
        private readonly Dictionary<TKey, List<Action>> _subscribers;
        private bool _enable = true;

        public EventSubscriber()
        {
            _subscribers = new Dictionary<TKey, List<Action>>();
        }

        public void SetEnable(bool enable)
        {
            _enable = enable;
        }

        public void Subscribe(TKey inputEvent, Action callback)
        {
            if (_subscribers.ContainsKey(inputEvent))
            {
                if(!_subscribers[inputEvent].Contains(callback)) 
                    _subscribers[inputEvent].Add(callback);
            }
            else
            {
                _subscribers.Add(inputEvent, new List<Action>());
                _subscribers[inputEvent].Add(callback);
            }
        }

        /// <summary>
        /// Dispatches as the valued variant does: nothing runs while disabled, and the key's list
        /// is read through a snapshot.
        /// </summary>
        public void Invoke(TKey buttonEvent)
        {
            if(!_enable)
                return;
            
            if (_subscribers.ContainsKey(buttonEvent))
            {
                foreach (var callback in _subscribers[buttonEvent].ToList())
                    callback?.Invoke();
            }
        }

        public void UnSubscribe(TKey inputEvent, Action callback)
        {
            if (_subscribers.ContainsKey(inputEvent) && _subscribers[inputEvent].Contains(callback))
                _subscribers[inputEvent].Remove(callback);
        }

        public void UnSubscribeAll()
        {
            _subscribers.Clear();
        }
    }
}
