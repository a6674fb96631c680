/*
 * Registers the lobby's window controllers with the window controller under their window types,
 * resolving each from the Zenject container, then starts the window state machine and shows the
 * main menu. The two settings controllers that are told FSM states get them before they are
 * registered. Order matters here: every window is added first, the FSM is then initialized with
 * MainMenu, and only after that is MainMenu selected on the lobby windows controller.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Interfaces;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomCreator.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Interfaces;
using ShooterEngine.GameCore.Lobby.SelectMode.Interfaces;
using Zenject;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    public class WindowControllerBuilder : IWindowControllerBuilder
    {
        private readonly IWindowController<ELobbyWindowType> _windowController;
        private readonly DiContainer _container;

        public WindowControllerBuilder(IWindowController<ELobbyWindowType> windowController, DiContainer container)
        {
            _windowController = windowController;
            _container = container;
        }
            
        public void Build()
        {
            // Resolve throws a ZenjectException when the interface has no binding, so a missing
            // binding stops Build before the FSM is initialized.
            _windowController.AddWindow(ELobbyWindowType.RoomCreatorWindow, _container.Resolve<IRoomCreatorController>());
            _windowController.AddWindow(ELobbyWindowType.RoomSelectorWindow, _container.Resolve<IRoomSelectorController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsLanguage, _container.Resolve<ISettingsLanguageController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsServer, _container.Resolve<ISettingsServerController>());
            _windowController.AddWindow(ELobbyWindowType.MainMenu, _container.Resolve<IMainMenuController>());
            _windowController.AddWindow(ELobbyWindowType.ShopBank, _container.Resolve<IShopBankController>());
            _windowController.AddWindow(ELobbyWindowType.ShopSkins, _container.Resolve<IShopSkinsController>());
            // The lobby windows controller is registered as the General window, and it is resolved
            // again at the end to select the first window.
            _windowController.AddWindow(ELobbyWindowType.General, _container.Resolve<ILobbyWindowsController>());
            _windowController.AddWindow(ELobbyWindowType.SelectMode, _container.Resolve<ISelectModeController>());
            _windowController.AddWindow(ELobbyWindowType.PurchaseInProgress, _container.Resolve<IPurchaseInProgressController>());
            _windowController.AddWindow(ELobbyWindowType.RankWindow, _container.Resolve<IRankWindowController>());

            var settingsGeneralController = _container.Resolve<ISettingsGeneralController<ELobbyWindowType>>();
            // Before registration, the general settings controller receives its own state,
            // SettingsGeneral, plus MainMenu as the FSM states it uses.
            settingsGeneralController.SetFsmStates(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu);
            _windowController.AddWindow(ELobbyWindowType.SettingsGeneral,
                settingsGeneralController);

            var controlsController = _container.Resolve<ISettingsControlsController<ELobbyWindowType>>();
            // The controls settings controller receives three states: its own state
            // SettingsControlls, then SettingsGeneral and MainMenu.
            controlsController.SetFsmStates(ELobbyWindowType.SettingsControlls, ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu);
            _windowController.AddWindow(ELobbyWindowType.SettingsControlls,
                controlsController);
            
            // The FSM starts in MainMenu only after all the windows above are registered, and the
            // main menu is then selected on the lobby windows controller.
            _container.Resolve<IWindowFSM<ELobbyWindowType>>().Initialize(ELobbyWindowType.MainMenu);
            _container.Resolve<ILobbyWindowsController>().SelectWindow(ELobbyWindowType.MainMenu);
        }
    }
}
