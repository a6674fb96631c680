/*
 * Declares a disposable receiver of bot sync data whose incoming events are hooked up by
 * BindReceiveEvents.
 */
using System;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncReceiver : IDisposable
    {
        void BindReceiveEvents();
    }
}
