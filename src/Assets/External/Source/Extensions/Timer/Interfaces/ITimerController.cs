/*
 * Declares timers updated each tick: delayed one-shot callbacks, and repeating callbacks keyed by
 * a struct type that RemoveLoopTimer later cancels by that key.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.Timer.Interfaces
{
    public interface ITimerController<TTimerType> : IUpdatable where TTimerType : struct
    {
        void CreateSingleTimer(float delay, Action callback);
        void CreateLoopTimer(TTimerType timerType, float cooldown, bool instantly, Action callback);
        void RemoveLoopTimer(TTimerType timerType);
    }
}
