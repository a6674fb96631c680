/*
 * A disposable saver that is set up through Build with the local IPlayer.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    using System;

    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

    public interface IPlayerKillsAndDeathsSaver : IDisposable
    {
        void Build(IPlayer localPlayer);
    }
}
