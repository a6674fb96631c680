/*
 * Declares a disposable hub that itself takes update, quit and pause calls and keeps registrations
 * of updatables, quit listeners and pause listeners. Each Register overload has a matching
 * UnRegister for the same listener type.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.Unity.UnityEventMediator.Interfaces
{
    public interface IUnityEventMediator : IUpdatable,
                                           IApplicationQuitListener,
                                           IApplicationPauseListener,
                                           IDisposable
    {
        void Register(IUpdatable updatable);
        void Register(IApplicationQuitListener applicationQuitListener);
        void Register(IApplicationPauseListener applicationPauseListener);
        void UnRegister(IUpdatable updatable);
        void UnRegister(IApplicationQuitListener applicationQuitListener);
        void UnRegister(IApplicationPauseListener applicationPauseListener);
    }
}
