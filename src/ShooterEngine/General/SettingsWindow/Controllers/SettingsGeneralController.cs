/*
 * Drives the general settings panel. UI events arrive through a binder keyed by
 * ESettingsGeneralLogicUnit, and nickname and volume changes are written into the shared
 * SharedData, which is saved after each change. Values go back to the view as binder events.
 * BinderInitialize must run before Initialize, Show, Close, SetSoundsVolume or SetMusicVolume,
 * because each of them uses _binder. Window switches go through the window state machine, using
 * the open and close states given to SetFsmStates. Earlier nickname and volume values are kept so
 * that analytics calls receive both the old and the new value.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.GameCore.Login.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.SettingsWindow.Enums;
using ShooterEngine.General.SettingsWindow.Interfaces;

namespace ShooterEngine.General.SettingsWindow.Controllers
{
    public class SettingsGeneralController<TWindowType> : ISettingsGeneralController<TWindowType> where TWindowType : struct
    {
        private const string ClickSound = "click";
        
        private readonly IWindowFSM<TWindowType> _windowFsm;
        private readonly INicknameValidator _nicknameValidator;
        private readonly SharedData _sharedData;
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;
        
        /// <summary>
        /// Target states passed to Advance by the open and close buttons; they hold
        /// default(TWindowType) until SetFsmStates is called.
        /// </summary>
        private TWindowType _openFsmState;
        private TWindowType _closeFsmState;
        private IBinder<ESettingsGeneralLogicUnit> _binder;
        
        /// <summary>
        /// Baselines reported as the "old" side of analytics changes. The nickname baseline moves
        /// when the window closes; the volume baselines move when it opens.
        /// </summary>
        private string _oldNicknameForAnalytics;
        private float _oldSoundsVolumeForAnalytics;
        private float _oldMusicVolumeForAnalytics;

        public SettingsGeneralController(
            IWindowFSM<TWindowType> windowFsm,
            INicknameValidator nicknameValidator,
            SharedData sharedData,
            IAudioController audioController,
            IAnalyticsEvents analyticsEvents)
        {
            _windowFsm = windowFsm;
            _nicknameValidator = nicknameValidator;
            _sharedData = sharedData;
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
        }

        /// <summary>
        /// Takes the stored values as analytics baselines, then pushes them to the view.
        /// SetMusicVolume and SetSoundsVolume raise the same ChangeMusicVolume and
        /// ChangeSoundsVolume units that BinderInitialize subscribes to.
        /// </summary>
        public void Initialize()
        {
            _oldNicknameForAnalytics = _sharedData.PlayerNickname;
            _oldMusicVolumeForAnalytics = _sharedData.MusicVolume;
            _oldSoundsVolumeForAnalytics = _sharedData.SoundVolume;
            
            SetMusicVolume(_sharedData.MusicVolume);
            SetSoundsVolume(_sharedData.SoundVolume);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
        }
        
        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeNicknamePressed, ChangeNicknamePressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, ChangeMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, ChangeSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.EndEditNickname, EndEditNickname);
        }

        private void ChangeSoundsVolume(object someObject)
        {
            // Rounds the slider value to two decimals before storing it, so 0.4567 becomes 0.46.
            // The payload must be a boxed float or the cast throws. The settings are saved on
            // every slider change.
            _sharedData.SoundVolume = (float) Math.Round((float) someObject, 2);
            _sharedData.Save();
            // Reports against the baseline taken at Initialize or the last open, not against the
            // previous slider step.
            _analyticsEvents.AnalyticsChangeSettingsController.ChangeSoundVolume(_oldSoundsVolumeForAnalytics, _sharedData.SoundVolume);
        }

        private void ChangeMusicVolume(object someObject)
        {
            _sharedData.MusicVolume = (float) Math.Round((float) someObject, 2);
            _sharedData.Save();
            _analyticsEvents.AnalyticsChangeSettingsController.ChangeMusicVolume(_oldMusicVolumeForAnalytics, _sharedData.MusicVolume);
        }
        
        private void ChangeNicknamePressed(object someObject)
        {
            string desiredNickname = (string) someObject;
            // Submitting the nickname already stored only refocuses the input field; no
            // validation, save or analytics happens.
            if (_sharedData.PlayerNickname == desiredNickname)
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetFocusInputField);
                return;
            }
            
            ChangeNickname(desiredNickname);
        }

        private void EndEditNickname(object someObject)
        {
            // Uses "as", so a payload that is not a string reaches the validator as null instead
            // of throwing.
            ChangeNickname(someObject as string);
        }

        /// <summary>
        /// Used by both submit paths. On rejection, the validator's out value is shown as the error
        /// text and the input is reset to the stored nickname. On success, the error is cleared,
        /// the nickname is stored and saved, and the change is reported. A click sound plays in
        /// both cases.
        /// </summary>
        private void ChangeNickname(string nickname)
        {
            string checkNickname;
            if (!_nicknameValidator.Validate(nickname, out checkNickname))
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, checkNickname);
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
                _audioController.AudioController2D.PlayOneSound(ClickSound);
                return;
            }
            
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, nickname);

            _sharedData.PlayerNickname = nickname;
            _sharedData.Save();
            
            // The old value is the nickname at the last close or Initialize, so several edits in
            // one session all report from that same baseline.
            _analyticsEvents.AnalyticsChangeSettingsController.ChangeNickname(_oldNicknameForAnalytics, nickname);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
        }

        /// <summary>
        /// Pushes a value to the view by raising ChangeSoundsVolume, the same unit the private
        /// ChangeSoundsVolume handler listens on.
        /// </summary>
        public void SetSoundsVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value);
        }

        public void SetMusicVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value);
        }
        
        /// <summary>
        /// Advances to the configured open state, then resets the volume baselines so that this
        /// session's analytics compare against the values at opening.
        /// </summary>
        private void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(_openFsmState);
            
            _oldMusicVolumeForAnalytics = _sharedData.MusicVolume;
            _oldSoundsVolumeForAnalytics = _sharedData.SoundVolume;
        }
        
        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(_closeFsmState);
            // Sends the settings-change analytics event first, then moves the nickname baseline to
            // the current nickname for the next session.
            _analyticsEvents.SendEventChangeSettings();
            _oldNicknameForAnalytics = _sharedData.PlayerNickname;
        }
        
        /// <summary>
        /// Clears any leftover nickname error text before the view opens.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Open);
        }
        
        public void Close()
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Close);
        }
        
        /// <summary>
        /// Must be called before the open or close buttons are used; until then Advance receives
        /// default(TWindowType).
        /// </summary>
        public void SetFsmStates(TWindowType openState, TWindowType closeState)
        {
            _openFsmState = openState;
            _closeFsmState = closeState;
        }
    }
}
