/*
 * Routes select-mode button presses from the view to game logic, and pushes show, close and
 * visibility commands back to the view. Both directions go through the same binder: each mode
 * button plays a click, sends an analytics event and passes its mode to the start-game callback,
 * while close returns the lobby window machine to the main menu. BinderInitialize must run before
 * Show, Close or SetGameModeVisible, because those dereference _binder. The start callback is
 * optional; if it was never set, mode presses still play sound and send analytics.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.SelectMode.Enums;
using ShooterEngine.GameCore.Lobby.SelectMode.Interfaces;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.SelectMode.Controllers
{
    public class SelectModeController : ISelectModeController
    {
        /// <summary>
        /// Sound key shared by all four press handlers.
        /// </summary>
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;

        /// <summary>
        /// Stays null until SetOnStartGameCallback is called, and each mode handler invokes it
        /// null-conditionally.
        /// </summary>
        private Action<EGameMode> _onStartGame;

        private IBinder<ESelectModeLogicUnit> _binder;

        public SelectModeController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController, IAnalyticsEvents analyticsEvents)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
        }

        /// <summary>
        /// Registers the four press handlers under the unit keys the view raises when its buttons
        /// are clicked.
        /// </summary>
        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESelectModeLogicUnit.SurvivalButtonPress, SurvivalButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.DeathmatchButtonPress, DeathmatchButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.PolygonButtonPress, PolygonButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.CloseButtonPress, CloseButtonPress);
        }

        public void SetOnStartGameCallback(Action<EGameMode> onStartGame)
        {
            _onStartGame = onStartGame;
        }

        /// <summary>
        /// Maps each mode to its own visibility unit and sends the bool as the payload, which the
        /// view casts back. For example, (Deathmatch, false) raises SetDeathmatchModeVisible with
        /// false, which hides the deathmatch area. Any other enum value throws.
        /// </summary>
        public void SetGameModeVisible(EGameMode gameMode, bool isVisible)
        {
            switch (gameMode)
            {
                case EGameMode.Polygon:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetPolygonModeVisible, isVisible);
                    break;

                case EGameMode.Deathmatch:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetDeathmatchModeVisible, isVisible);
                    break;

                case EGameMode.Survival:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetSurvivalModeVisible, isVisible);
                    break;

                default:
                    throw new Exception($"Error. There is no action for gameMode {gameMode}");
            }
        }

        private void SurvivalButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.SendEventUiButton(General.AnalyticsEvents.Enums.EUiButton.Survival);

            _onStartGame?.Invoke(EGameMode.Survival);
        }

        private void DeathmatchButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.SendEventUiButton(General.AnalyticsEvents.Enums.EUiButton.Deathmatch);

            _onStartGame?.Invoke(EGameMode.Deathmatch);
        }

        private void PolygonButtonPress(object customObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.SendEventUiButton(General.AnalyticsEvents.Enums.EUiButton.Polygon);

            _onStartGame?.Invoke(EGameMode.Polygon);
        }

        /// <summary>
        /// Unlike the mode buttons, close sends no analytics event; it only plays the click and
        /// advances the window machine to MainMenu.
        /// </summary>
        private void CloseButtonPress(object customObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);

            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        public void Show()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Show);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Close);
        }
    }
}
