/*
 * Declares advancing to a struct state unit and subscribing callbacks that take that unit.
 */
using System;

namespace Engine.Extensions.StateController.Interfaces
{
    public interface IStateController<TStateUnit> where TStateUnit : struct
    {
        void Advance(TStateUnit stateUnit);
        void Subscribe(Action<TStateUnit> onStateChange);
    }
}
