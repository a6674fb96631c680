/*
 * Controls which lobby windows are visible through a finite state machine. Initialize registers
 * each allowed move between window types and ties it to a state method. Most state methods close
 * the open windows and then show the ones for the target. Callers go through Advance, which
 * forwards the request to the inner machine and then raises OnChangeWindow with the requested
 * type. Initialize must run before Advance so the transition table exists, CustomUpdate passes
 * frame time to the inner machine, and Dispose drops all change listeners.
 */
using System;
using Engine.Extensions.Fsm.Controllers;
using Engine.Extensions.Fsm.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;

namespace ShooterEngine.General.WindowFSM.Controllers
{
    public class LobbyWindowFsm : IWindowFSM<ELobbyWindowType>
    {
        private readonly IWindowController<ELobbyWindowType> _windowController;
        private readonly IFsmController<ELobbyWindowType> _fsmController;

        /// <summary>
        /// Raised after every Advance call and carries the requested type; Dispose sets it to null.
        /// </summary>
        public event Action<ELobbyWindowType> OnChangeWindow;


        public LobbyWindowFsm(IWindowController<ELobbyWindowType> windowController)
        {
            _windowController = windowController;
            // The machine is created here but holds no transitions until Initialize runs.
            _fsmController = new FsmController<ELobbyWindowType>(false);
        }

        /// <summary>
        /// windowType is passed to the inner machine's Initialize only after all 41 transitions
        /// have been added.
        /// </summary>
        public void Initialize(ELobbyWindowType windowType)
        {
            // MainMenu is the hub: it reaches eight windows, and every window except
            // RoomCreatorWindow can return to it directly. RoomCreatorWindow can only step back to
            // RoomSelectorWindow.
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.ShopBank,             ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.SettingsGeneral,      SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.RoomSelectorWindow,   RoomSelector);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.SettingsServer,       SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.SettingsLanguage,     SettingsLanguage);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.ShopSkins,            ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.SelectMode,           SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu,     ELobbyWindowType.RankWindow,           RankWindow);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank,     ELobbyWindowType.MainMenu,             MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank,     ELobbyWindowType.ShopSkins,            ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank,     ELobbyWindowType.SelectMode,           SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank,     ELobbyWindowType.SettingsGeneral,      SettingsGeneral);
            // PurchaseInProgress is reachable only from the two shop windows, and it leads back to
            // either shop or to MainMenu.
            _fsmController.AddTransition(ELobbyWindowType.ShopBank,     ELobbyWindowType.PurchaseInProgress,   PurchaseInProgress);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins,    ELobbyWindowType.MainMenu,             MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins,    ELobbyWindowType.ShopBank,             ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins,    ELobbyWindowType.SelectMode,           SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins,    ELobbyWindowType.SettingsGeneral,      SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins,    ELobbyWindowType.PurchaseInProgress,   PurchaseInProgress);
            // SettingsControlls is reachable only from SettingsGeneral. Each settings sub-page can
            // step back to SettingsGeneral, MainMenu or ShopBank.
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.SettingsLanguage,  SettingsLanguage);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.SettingsServer,    SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.SettingsControlls,  SettingsControls);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.ShopBank,           ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral,  ELobbyWindowType.ShopSkins,          ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.SettingsGeneral,     SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.MainMenu,            MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.ShopBank,            ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer,   ELobbyWindowType.SettingsGeneral,     SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer,   ELobbyWindowType.MainMenu,            MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer,   ELobbyWindowType.ShopBank,            ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.SettingsGeneral,    SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.ShopBank,           ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.RoomCreatorWindow,  RoomCreator);
            _fsmController.AddTransition(ELobbyWindowType.RoomCreatorWindow,  ELobbyWindowType.RoomSelectorWindow, RoomSelector);
            _fsmController.AddTransition(ELobbyWindowType.SelectMode,         ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, ELobbyWindowType.ShopSkins,          ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, ELobbyWindowType.ShopBank,           ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress,  ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.RankWindow,          ELobbyWindowType.MainMenu,           MainMenu);
            _fsmController.Initialize(windowType);
        }
        #region States
        /// <summary>
        /// Each state method ignores deltaTime. It clears the screen with CloseAllWindows and then
        /// opens its target. MainMenu also opens General, which the two shop states open as well.
        /// </summary>
        private void MainMenu(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.General);
        }
        private void ShopBank(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopBank);
        }
        private void ShopSkins(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopSkins);
        }
        /// <summary>
        /// SelectMode keeps the main menu visible beneath the mode picker.
        /// </summary>
        private void SelectMode(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.SelectMode);
        }
        private void SettingsGeneral(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsGeneral);
        }
        private void SettingsLanguage(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsLanguage);
        }
        private void SettingsRegion(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsServer);
        }
        private void SettingsControls(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsControlls);
        }
        /// <summary>
        /// This is the only state that skips CloseAllWindows, so the shop window that led here is
        /// not closed when the purchase window opens.
        /// </summary>
        private void PurchaseInProgress(float deltaTime)
        {
            _windowController.ShowWindow(ELobbyWindowType.PurchaseInProgress);
        }

        private void RoomSelector(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomSelectorWindow);
        }
        private void RoomCreator(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomCreatorWindow);
        }
        private void RankWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RankWindow);
        }
        #endregion

        public void Advance(ELobbyWindowType windowType)
        {
            // OnChangeWindow is raised unconditionally with the requested type, not with a state
            // read back from the inner machine.
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Forwards frame time to the inner machine; this class runs no per-frame work of its
            // own.
            _fsmController.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            // Removes every subscriber at once, including LobbyWindowsController.ChangeWindow.
            // Later Advance calls still switch windows but notify no one.
            OnChangeWindow = null;
        }
    }
}
