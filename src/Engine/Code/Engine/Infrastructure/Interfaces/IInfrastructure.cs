/*
 * Scene-level infrastructure with per-frame updates, quit and pause listening, disposal, and an
 * explicit Initialization step.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Infrastructure.Interfaces
{
    public interface IInfrastructure : IUpdatable,
                                       IApplicationQuitListener,
                                       IApplicationPauseListener,
                                       IDisposable
    {
        void Initialization();
    }
}
