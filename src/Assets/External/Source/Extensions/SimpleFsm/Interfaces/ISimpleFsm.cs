/*
 * Declares a state machine updated each tick, where each struct state is given one Action<float>
 * and Advance moves the current state.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.SimpleFsm.Interfaces
{
    public interface ISimpleFsm<TState> : IUpdatable where TState : struct
    {
        TState CurrentState { get; }

        void AddState(TState state, Action<float> action);
        void Advance(TState state);
    }
}
