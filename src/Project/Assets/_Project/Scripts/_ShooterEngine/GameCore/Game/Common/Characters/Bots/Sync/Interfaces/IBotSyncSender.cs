/*
 * Declares an updatable, disposable sender of bot sync data whose outgoing events are hooked up by
 * BindSendEvents.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncSender : IUpdatable, IDisposable
    {
        void BindSendEvents();
    }
}
