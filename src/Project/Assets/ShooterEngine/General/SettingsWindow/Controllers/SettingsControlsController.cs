/*
 * Handles the settings controls window. Every button press plays a click sound. The navigation
 * buttons advance the window state machine, and the layout buttons switch the persisted UI layout
 * mode. Presses arrive as binder events registered in BinderInitialize, and the controller answers
 * the view with Show, Close and SelectButton events. SetFsmStates supplies the three target states
 * and must be called before any navigation press, because until then the fields hold
 * default(TWindowType).
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using ShooterEngine.General.SettingsWindow.Interfaces;

namespace ShooterEngine.General.SettingsWindow.Controllers
{
	public class SettingsControlsController<TWindowType> : ISettingsControlsController<TWindowType> where TWindowType : struct
	{
	    
        private const string ClickSound = "click";

	    private readonly IWindowFSM<TWindowType> _windowFsm;
        private readonly IAudioController _audioController;
	    private readonly SharedData _sharedData;
	    private readonly IAnalyticsEvents _analytics; 

	    private IBinder<ESettingsControlsLogicUnit> _binder;
	    /// <summary>
	    /// These are the targets for the open, back and close buttons, and only SetFsmStates sets
	    /// them.
	    /// </summary>
	    private TWindowType _openFsmState;
	    private TWindowType _backFsmState;
	    private TWindowType _closeFsmState;

        public SettingsControlsController(IWindowFSM<TWindowType> windowFsm, IAudioController audioController,
            SharedData sharedData, IAnalyticsEvents analytics)
	    {
	        _windowFsm = windowFsm;
	        _audioController = audioController;
	        _sharedData = sharedData;
	        _analytics = analytics;
        }

        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
	    {
	        _binder = binder;
	        _binder.AddListenerObject(ESettingsControlsLogicUnit.OpenButtonPressed, OpenButtonPressed);
	        _binder.AddListenerObject(ESettingsControlsLogicUnit.BackButtonPressed, BackButtonPressed);
	        _binder.AddListenerObject(ESettingsControlsLogicUnit.CloseButtonPressed, CloseButtonPressed);
	        _binder.AddListenerObject(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed, DefaultLayoutButtonPressed);
	        _binder.AddListenerObject(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed, AlternateLayoutButtonPressed);

        }

	    public void OpenButtonPressed(object someObject)
	    {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _windowFsm.Advance(_openFsmState);
	    }

	    public void BackButtonPressed(object someObject)
	    {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            _windowFsm.Advance(_backFsmState);
	    }

	    public void CloseButtonPressed(object someObject)
	    {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            // Only the close button sends the change-settings analytics event, and it does so
            // after the state machine has advanced.
            _windowFsm.Advance(_closeFsmState);

	        _analytics.SendEventChangeSettings();
	    }

	    public void DefaultLayoutButtonPressed(object someObject)
	    {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);

            // The previous mode is read before it is overwritten, so analytics reports the old and
            // new values, even when both are the same.
            var prevValue = _sharedData.GameUiLayoutMode;

            // The new mode is saved at once, then the view is told to highlight the matching
            // button.
            _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutDefault;
	        _sharedData.Save();

	        _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutDefault);

	        _analytics.AnalyticsChangeSettingsController.ChangeControls(prevValue.ToString(), _sharedData.GameUiLayoutMode.ToString());
	    }

	    public void AlternateLayoutButtonPressed(object someObject)
	    {
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);

            // Follows the same steps as DefaultLayoutButtonPressed but with the alternate layout,
            // so analytics again receives the previous and new mode names.
            var prevValue = _sharedData.GameUiLayoutMode;

	        _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutAlternate;
	        _sharedData.Save();

	        _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutAlternate);

	        _analytics.AnalyticsChangeSettingsController.ChangeControls(prevValue.ToString(), _sharedData.GameUiLayoutMode.ToString());
        }

        /// <summary>
        /// The view is shown first, and then the button for the currently stored layout mode is
        /// highlighted, so the selection arrives after Show.
        /// </summary>
        public void Show()
	    {
	        _binder.InvokeEvent(ESettingsControlsLogicUnit.Show);
	        _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, _sharedData.GameUiLayoutMode);
	    }

        public void Close()
	    {
	        _binder.InvokeEvent(ESettingsControlsLogicUnit.Close);
        }

	    public void SetFsmStates(TWindowType openState, TWindowType backState, TWindowType closeState)
	    {
	        _openFsmState = openState;
	        _backFsmState = backState;
	        _closeFsmState = closeState;
	    }
	}
}
