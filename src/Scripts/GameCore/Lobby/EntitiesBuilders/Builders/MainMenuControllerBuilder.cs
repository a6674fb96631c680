/*
 * Wires the lobby main menu buttons to their actions once Build is called. The start game button
 * asks the game mode provider for the enabled modes: with exactly one, it starts that mode
 * straight away through the start mode controller; otherwise it moves the window state machine to
 * the mode selection window. The bank button moves the state machine to the shop bank window.
 */
using System;
using System.Linq;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.General.GameModeProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Enums;
using ShooterEngine.GameCore.Lobby.MainMenu.Interfaces;
using ShooterEngine.GameCore.Lobby.StartModeGame.Interfaces;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    public class MainMenuControllerBuilder : IMainMenuControllerBuilder
    {
        private readonly IMainMenuController _mainMenuController;
        private readonly IStartModeGameController _startModeGameController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IGameModeProvider _gameModeProvide;

        public MainMenuControllerBuilder(
            IMainMenuController mainMenuController,
            IWindowFSM<ELobbyWindowType> windowFsm,
            IGameModeProvider gameModeProvider,
            IStartModeGameController startModeGameController)
        {
            _mainMenuController = mainMenuController;
            _startModeGameController = startModeGameController;
            _windowFsm = windowFsm;
            _gameModeProvide = gameModeProvider;
        }

        public void Build()
        {
            _mainMenuController.SubscribeButtons(EMainMenuButton.StartGame, () =>
            {
                var modes = _gameModeProvide.GetAllEnableMode();

                // Zero enabled modes also lead to the selection window, since only a count of
                // exactly one starts a game directly; Count and FirstOrDefault each enumerate
                // modes.
                if (modes.Count() == 1)
                {
                    _startModeGameController.StartGame(modes.FirstOrDefault());
                }
                else
                {
                    _windowFsm.Advance(ELobbyWindowType.SelectMode);
                }
            });
            _mainMenuController.SubscribeButtons(EMainMenuButton.Bank,
                () => { _windowFsm.Advance(ELobbyWindowType.ShopBank); });
        }
    }

}
