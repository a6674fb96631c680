/*
 * Keeps a stack of boolean states and mirrors its top in CurrentState. The constructor pushes a
 * base state that Pop and CleanUp never remove, so the stack is never empty.
 */
using System.Collections.Generic;
using ShooterEngine.General.BoolStateQueue.Interfaces;

namespace ShooterEngine.General.BoolStateQueue.Controllers
{
    public class BoolStateStack : IBoolStateStack
    {
        private readonly Stack<bool> _states;

        public BoolStateStack(bool initialState)
        {
            _states = new Stack<bool>();
            Push(initialState);
        }

        public bool CurrentState { get; private set; }

        public void Push(bool state)
        {
            _states.Push(state);
            CurrentState = state;
        }

        public bool Pop()
        {
            // When only the base state is left, Pop returns it and leaves the stack unchanged.
            if (_states.Count == 1)
            {
                return _states.Peek();
            }
            _states.Pop();
            CurrentState = _states.Peek();
            return CurrentState;
        }

        public void CleanUp()
        {
            while (_states.Count > 1)
            {
                _states.Pop();
            }
            CurrentState = _states.Peek();
        }
    }
}
