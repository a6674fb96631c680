/*
 * Controls the language settings panel. Binder events from the view pick a language through the
 * translator and report the change to analytics. Button events move the lobby window state machine
 * between the language page, the general settings page and the main menu. The selected language is
 * sent back to the view whenever the panel opens or the language changes. BinderInitialize must be
 * called before Show, Close or any button event, since all of them use _binder.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using ShooterEngine.General.SettingsWindow.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;

namespace ShooterEngine.General.SettingsWindow.Controllers
{
    public class SettingsLanguageController : ISettingsLanguageController
    {
        private const string ClickSound = "click";
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly ITranslator _translator;
        private readonly IAnalyticsEvents _analytics;
        
        private IBinder<ESettingsLanguageLogicUnit> _binder;

        public SettingsLanguageController(
            IWindowFSM<ELobbyWindowType> windowFsm,
            IAudioController audioController,
            ITranslator translator,
            IAnalyticsEvents analytics)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _translator = translator;
            _analytics = analytics;
        }
        
        public void BinderInitialize(IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.LanguageButtonPressed, LanguageButtonPressed);
        }

        /// <summary>
        /// The payload must be a boxed UnityEngine.SystemLanguage. The value echoed to the view and
        /// reported as the new language is read from the translator after SetLanguage, so it shows
        /// the language the translator actually holds. Unlike the other buttons, this one plays no
        /// click sound.
        /// </summary>
        private void LanguageButtonPressed(object someObject)
        {
            var oldLanguage = _translator.CurrentLanguage;
            _translator.SetLanguage((UnityEngine.SystemLanguage) someObject);
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
            _analytics.AnalyticsChangeSettingsController.ChangeLanguage(oldLanguage.ToString(), _translator.CurrentLanguage.ToString());
        }

        private void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsLanguage);
        }

        /// <summary>
        /// Back returns to the general settings page instead of leaving settings.
        /// </summary>
        private void BackButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsGeneral);
        }
        
        /// <summary>
        /// Closing to the main menu also sends the settings-change analytics event; Back does not.
        /// </summary>
        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _analytics.SendEventChangeSettings();
        }
        
        /// <summary>
        /// Sends the current language before opening so the view can mark it as selected.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Close);
        }
    }
}
