/*
 * Declares a disposable deathmatch bot controller with a single initialization call.
 */
using System;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotDeathmatchController : IDisposable
    {
        void Initialization();
    }
}
