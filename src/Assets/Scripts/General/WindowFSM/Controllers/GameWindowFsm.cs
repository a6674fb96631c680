/*
 * Drives which in-game window is on screen through a generic state machine keyed by window type.
 * Initialize registers a fixed table of allowed from/to transitions, each bound to a handler that
 * rearranges the windows and sets the cursor and input locks, then starts the machine at the given
 * window. Advance relies on that table: it asks the machine to move to a window, then raises
 * OnChangeWindow. CustomUpdate forwards frame ticks to the machine, and Dispose drops event
 * subscribers.
 */
using System;
using Engine.Extensions.Fsm.Controllers;
using Engine.Extensions.Fsm.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.WindowFSM.Controllers
{
    /// <summary>
    /// Each window type is a state here, and the handler named after a window runs when a
    /// registered transition into that window is taken.
    /// </summary>
    public class GameWindowFsm : IWindowFSM<EGameWindowType>, IUpdatable, IDisposable
    {
        private readonly IWindowController<EGameWindowType> _windowController;
        private readonly IInputController _inputController;
        /// <summary>
        /// Created in the constructor rather than injected, so this class alone fills its
        /// transition table and drives it.
        /// </summary>
        private readonly IFsmController<EGameWindowType> _fsmController;
        /// <summary>
        /// Raised from Advance with the requested window type, whether or not the machine accepted
        /// that transition.
        /// </summary>
        public event Action<EGameWindowType> OnChangeWindow;

        public GameWindowFsm(IWindowController<EGameWindowType> windowController 
            , IInputController inputController)
        {
            _windowController = windowController;
            _inputController = inputController;
            _fsmController = new FsmController<EGameWindowType>(false);
        }
        
        /// <summary>
        /// The argument is the starting state handed to the machine once every transition is added.
        /// Pairs not listed here have no handler. For example, SettingsControls can only be entered
        /// from SettingsGeneral, and BattleResultsWindow can be entered from every other state.
        /// </summary>
        public void Initialize(EGameWindowType windowType)
        {
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.InventoryWindow, InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.PlayersTableWindow, PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow,
                EGameWindowType.FullScreenMap, FullScreenMapWindow);
            
            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow,
                EGameWindowType.NothingWindow, NothingWindow);
            // From battle results and inventory the backpack opens on top of the current window.
            // From the other windows, the full handler closes everything first.
            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindowAsSecondWindow);
            
            _fsmController.AddTransition(EGameWindowType.InventoryWindow,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.InventoryWindow,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.InventoryWindow,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindowAsSecondWindow);
            
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindow);
            
            _fsmController.AddTransition(EGameWindowType.SettingsControls,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls,
                EGameWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.SettingsControls,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindow);
            
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral,
                EGameWindowType.SettingsControls, SettingsControls);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindow);
            
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.InventoryWindow, InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.PlayersTableWindow, PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow,
                EGameWindowType.FullScreenMap, FullScreenMapWindow);
            
            _fsmController.AddTransition(EGameWindowType.FullScreenMap,
                EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap,
                EGameWindowType.BattleResultsWindow, BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap,
                EGameWindowType.TakeBackpackWindow, TakeBackpackWindow);
            
            // Runs after all AddTransition calls so the machine starts with its full table in
            // place.
            _fsmController.Initialize(windowType);
        }
        
        /// <summary>
        /// The deltaTime parameter is unused by every handler; it only matches the callback shape
        /// the machine expects. Like most handlers, this one frees the cursor and blocks gameplay
        /// input while the window is open.
        /// </summary>
        private void BattleResultsWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.BattleResultsWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void InventoryWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.InventoryWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void PlayersTableWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.PlayersTableWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void SettingsGeneral(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsGeneral);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        /// <summary>
        /// Shows the backpack without closing the window beneath it and without touching the cursor
        /// or input locks. The locks set by the previous window stay in force.
        /// </summary>
        private void TakeBackpackWindowAsSecondWindow(float deltaTime)
        {
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);
        }
        
        /// <summary>
        /// Closes other windows and frees the cursor but leaves the input lock as it was. Coming
        /// from PlayersTableWindow, input stays blocked; coming from NothingWindow, it stays
        /// unblocked.
        /// </summary>
        private void TakeBackpackWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);
            _inputController.SetCursorLockState(false);
        }
        
        /// <summary>
        /// The only handler that locks the cursor and re-enables gameplay input. Every window
        /// returns to play through this state.
        /// </summary>
        private void NothingWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.NothingWindow);
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
        }
        
        /// <summary>
        /// Reached only from SettingsGeneral, so the two settings pages swap between each other
        /// through their mutual transitions.
        /// </summary>
        private void SettingsControls(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsControls);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void FullScreenMapWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.FullScreenMap);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        /// <summary>
        /// The machine moves first, so its transition handler has already run when subscribers hear
        /// of the change. For example, Advance(InventoryWindow) from NothingWindow shows the
        /// inventory, frees the cursor, blocks input, then raises OnChangeWindow(InventoryWindow).
        /// </summary>
        public void Advance(EGameWindowType windowType)
        {
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Forwards the frame time so the machine can process ticks. This class adds no
            // per-frame logic of its own.
            _fsmController.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            // Only drops event subscribers; the machine and the injected controllers are left as
            // they are.
            OnChangeWindow = null;
        }
    }
}
