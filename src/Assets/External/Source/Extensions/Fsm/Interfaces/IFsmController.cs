/*
 * Declares a state machine over a struct state type that is updated each tick, started by
 * Initialize and changed with Advance, whose transitions carry an Action<float>.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.Fsm.Interfaces
{
    public interface IFsmController<TState> : IUpdatable where TState : struct
    {
        void Initialize(TState startState);
        void AddTransition(TState startState, TState endState, Action<float> action);
        void Advance(TState state);
    }
}
