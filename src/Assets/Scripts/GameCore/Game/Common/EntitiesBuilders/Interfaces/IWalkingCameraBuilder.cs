/*
 * Declares a builder that takes the player and its spawn point. onPlayerSpawned defaults to null,
 * so callers may leave the callback out.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IWalkingCameraBuilder
    {
        #region Public Methods

        void Build(IPlayer player, SpawnPointInfo playerSpawnPoint, Action onPlayerSpawned = null);

        #endregion
    }
}
