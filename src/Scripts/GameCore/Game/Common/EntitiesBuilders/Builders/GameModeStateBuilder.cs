/*
 * Turns a game mode value into its matching game mode state object, giving each mode only the
 * views it uses, and initializes that state with the player before returning it. Deathmatch takes
 * the player info view; Survival takes the death area, player info and aid kit views; Polygon
 * takes the player info and spawn point provider views.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Deathmatch;
using GameCore.Game.Polygon;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;
using GameCore.Game.Survival;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class GameModeStateBuilder : IGameModeStateBuilder
    {
        private readonly DiContainer _container;

        public GameModeStateBuilder(DiContainer container)
        {
            _container = container;
        }

        public IGameModeState BuildGameModeState(EGameMode gameMode, IPlayer player, IView<EPlayerInfoLogicUnit> playerInfoView, 
            IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView, IView<EDeathAreaLogicUnit> deathAreaView, 
            IView<EAidsControllerLogicUnit> aidKitsView)
        {
            // Starts null so that a mode matching none of the three checks is caught below; all
            // checks compare the same enum value, so at most one branch assigns.
            IGameModeState gameModeState = null;
            if (gameMode == EGameMode.Deathmatch)
            {
                gameModeState = new GameModeStateDeathmatch(_container, playerInfoView);
            }

            if (gameMode == EGameMode.Survival)
            {
                gameModeState = new GameModeStateSurvival(_container, deathAreaView, playerInfoView, aidKitsView);
            }

            if (gameMode == EGameMode.Polygon)
            {
                gameModeState = new GameModeStatePolygon(_container, playerInfoView, pointProviderPolygonView);
            }

            // Any other EGameMode value throws here before Initialize is reached, with the mode
            // value in the message.
            if (gameModeState == null)
            {
                throw new Exception($"Error. Not implemented for EGameMode: {gameMode}");
            }

            gameModeState.Initialize(player);
            return gameModeState;
        }
    }
}
