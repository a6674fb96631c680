/*
 * Prepares the mode selection window. Each of the Survival, Deathmatch and Polygon entries is
 * shown or hidden according to the state the game mode provider reports for it, and pressing start
 * is routed to the start-mode-game controller.
 */
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameModeProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.SelectMode.Interfaces;
using ShooterEngine.GameCore.Lobby.StartModeGame.Interfaces;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    public class SelectModeControllerBuilder : ISelectModeControllerBuilder
    {
        private readonly ISelectModeController _selectModeController;
        private readonly IStartModeGameController _startModeGameController;
        private readonly IGameModeProvider _gameModeProvider;

        public SelectModeControllerBuilder(ISelectModeController selectModeController,
            IStartModeGameController startModeGameController, IGameModeProvider gameModeProvider)
        {
            _selectModeController = selectModeController;
            _startModeGameController = startModeGameController;
            _gameModeProvider = gameModeProvider;
        }

        public void Build()
        {
            _selectModeController.SetGameModeVisible(EGameMode.Survival, _gameModeProvider.GetGameModeState(EGameMode.Survival));
            _selectModeController.SetGameModeVisible(EGameMode.Deathmatch, _gameModeProvider.GetGameModeState(EGameMode.Deathmatch));
            _selectModeController.SetGameModeVisible(EGameMode.Polygon, _gameModeProvider.GetGameModeState(EGameMode.Polygon));
            // StartGame is passed as a method group bound to the injected controller, so the
            // select window carries no game-start logic of its own.
            _selectModeController.SetOnStartGameCallback(_startModeGameController.StartGame);
        }
    }
}
