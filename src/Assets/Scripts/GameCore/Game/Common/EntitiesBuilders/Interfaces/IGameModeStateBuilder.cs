/*
 * Declares how a game mode state is assembled from the mode, the player and the views of four
 * other logics.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings

    using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
    using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;
    using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
    using ShooterEngine.GameCore.Game.Common.Interfaces;
    using ShooterEngine.General.Enums;

    #endregion

    public interface IGameModeStateBuilder
    {
        #region Public Methods

        /// <summary>
        /// Each view is keyed by a different logic unit enum: player info, polygon spawn points,
        /// survival death area and aid kits. The returned IGameModeState still declares its own
        /// Initialize, which takes the local player.
        /// </summary>
        IGameModeState BuildGameModeState(
            EGameMode gameMode,
            IPlayer player, 
            IView<EPlayerInfoLogicUnit> playerInfoView,
            IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView,
            IView<EDeathAreaLogicUnit> deathAreaView,
            IView<EAidsControllerLogicUnit> aidKitsView);

        #endregion
    }
}
