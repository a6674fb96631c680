/*
 * Registers each in-game window with the window controller under its EGameWindowType key, then
 * starts the window state machine. Build resolves most windows from the Zenject container and
 * creates a placeholder NothingWindow directly. The two settings windows are first given their FSM
 * states, then registered. The window FSM is initialized last, after every AddWindow call, with
 * NothingWindow as its starting state.
 */
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Interfaces;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Interfaces;
using Zenject;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    internal class WindowControllerBuilder : IWindowControllerBuilder
    {
        private readonly DiContainer _container;
        private readonly IWindowController<EGameWindowType> _windowController;
        
        public WindowControllerBuilder(
            DiContainer container,
            IWindowController<EGameWindowType> windowController)
        {
            _container = container;
            _windowController = windowController;
        }
        
        public void Build()
        {
            // NothingWindow is created here rather than resolved, and it is the state the FSM
            // starts in at the end of Build.
            _windowController.AddWindow(EGameWindowType.NothingWindow, new NothingWindow());
            _windowController.AddWindow(EGameWindowType.InventoryWindow, _container.Resolve<IInventoryWindow>());
            _windowController.AddWindow(EGameWindowType.PlayersTableWindow, _container.Resolve<IPlayersTableController>());
            _windowController.AddWindow(EGameWindowType.TakeBackpackWindow, _container.Resolve<ITakeBackpackWindowController>());
            _windowController.AddWindow(EGameWindowType.BattleResultsWindow, _container.Resolve<IBattleResultsController>());
            _windowController.AddWindow(EGameWindowType.FullScreenMap, _container.Resolve<IFullScreenMap>());
            
            var settingsWindow = _container.Resolve<ISettingsGeneralController<EGameWindowType>>();
            // The general settings window receives its own key first, then NothingWindow as its
            // other state.
            settingsWindow.SetFsmStates(EGameWindowType.SettingsGeneral, EGameWindowType.NothingWindow);
            _windowController.AddWindow(EGameWindowType.SettingsGeneral, settingsWindow);
            
            var settingsControlsWindow = _container.Resolve<ISettingsControlsController<EGameWindowType>>();
            // The controls window receives its own key, then SettingsGeneral, then NothingWindow,
            // which links it to both of those states.
            settingsControlsWindow.SetFsmStates(EGameWindowType.SettingsControls, EGameWindowType.SettingsGeneral, EGameWindowType.NothingWindow);
            _windowController.AddWindow(EGameWindowType.SettingsControls, settingsControlsWindow);
            
            // This runs only after all eight windows have been added.
            _container.Resolve<IWindowFSM<EGameWindowType>>().Initialize(EGameWindowType.NothingWindow);
        }
    }
}
