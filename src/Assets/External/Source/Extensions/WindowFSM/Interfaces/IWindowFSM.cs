/*
 * Declares a window state machine over a struct key, started by Initialize, moved by Advance, with
 * an OnChangeWindow event.
 */
using System;

namespace Engine.Extensions.WindowFSM.Interfaces
{
    public interface IWindowFSM<TWindowType> where TWindowType : struct
    {
        event Action<TWindowType> OnChangeWindow;

        void Initialize(TWindowType windowType);
        void Advance(TWindowType windowType);
    }
}
