/*
 * Main menu logic: turns the view's button events, received through the binder, into a click
 * sound, an analytics event for battle only, and a call to every callback subscribed for that
 * button. It also sends commands the other way, showing or closing the window and toggling the
 * battle button through binder events the view listens for. BinderInitialize must run before Show,
 * Close or SetBattleButtonInteractable, since they use the stored binder and it starts out null.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Enums;
using ShooterEngine.GameCore.Lobby.MainMenu.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.EventSubscriber.Controllers;
using ShooterEngine.General.EventSubscriber.Interfaces;

namespace ShooterEngine.GameCore.Lobby.MainMenu.Controllers
{
    public class MainMenuController : IMainMenuController
    {
        private const string ClickSound = "click";

        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents  _analyticsEvents;

        /// <summary>
        /// Holds external callbacks per EMainMenuButton; it is built in the constructor, so
        /// SubscribeButtons works even before the binder is set.
        /// </summary>
        private readonly IEventSubscriber<EMainMenuButton> _subscriber;

        private IBinder<EMainMenuLogicUnit> _binder;

        public MainMenuController(IAudioController audioController, IAnalyticsEvents analyticsEvents)
        {
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
            _subscriber = new EventSubscriber<EMainMenuButton>();
        }

        #region Binder

        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMainMenuLogicUnit.BattleButtonPressed, BattleButtonPressed);
            _binder.AddListenerObject(EMainMenuLogicUnit.BankShowPressed,     BankShowPressed);
        }

        #endregion
        #region Update

        private void BattleButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            // Only the battle button is reported to analytics; the bank button just plays the
            // click.
            _analyticsEvents.SendEventUiButton(EUiButton.StartBattle);
            
            // Sound and analytics go out before subscribers run, so they still happen whatever a
            // callback does afterwards.
            _subscriber.Invoke(EMainMenuButton.StartGame);
        }

        private void BankShowPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _subscriber.Invoke(EMainMenuButton.Bank);
        }

        public void SetBattleButtonInteractable(bool state)
        {
            // The bool is boxed into the payload, and the view's SetBattleButtonState unboxes it
            // as bool.
            _binder.InvokeEvent(EMainMenuLogicUnit.SetBattleButtonState, state);
        }

        public void SubscribeButtons(EMainMenuButton buttonType, Action callback)
        {
            _subscriber.Subscribe(buttonType, callback);
        }

        #endregion
        #region Window

        public void Show()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.ShowWindow, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.CloseWindow, null);
        }

        #endregion
        #region Dispose

        public void Dispose()
        {
            // Clears subscribed callbacks only and leaves the binder untouched.
            _subscriber.UnSubscribeAll();
        }

        #endregion
    }
}
