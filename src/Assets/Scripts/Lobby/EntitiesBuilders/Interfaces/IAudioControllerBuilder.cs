/*
 * Defines a disposable builder whose Build call sets up the audio controller.
 */
using System;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IAudioControllerBuilder : IDisposable
    {
        void Build();
    }
}
