/*
 * Unity view for the language settings panel, linked to its logic through a binder. The logic
 * opens and closes the panel with a canvas-group fade and reports the selected language. The view
 * raises open, back and close events, and language-button events that carry English or Russian.
 * Update advances the fade, and OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
namespace ShooterEngine.General.SettingsWindow.Views
{
    public class SettingsLanguageView : MonoBehaviour, IView<ESettingsLanguageLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _englishButton;
        [SerializeField] private Button _russianButton;

        private CanvasGroupFader _canvasGroupFader;
        private IBinder<ESettingsLanguageLogicUnit> _binder;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        /// <summary>
        /// Call this once: button listeners added here accumulate on repeated calls.
        /// </summary>
        public void BinderInitialize(IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.SelectLanguage, SelectLanguage);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.OpenButtonPressed));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.BackButtonPressed));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.CloseButtonPressed));
            _englishButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.English));
            _russianButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.Russian));
        }

        /// <summary>
        /// Disables the button of the selected language and enables the other. For example, Russian
        /// leaves only English clickable, and any third language leaves both enabled.
        /// </summary>
        private void SelectLanguage(object someObject)
        {
            var language = (SystemLanguage) someObject;
            _englishButton.interactable = language != SystemLanguage.English;
            _russianButton.interactable = language != SystemLanguage.Russian;
        }

        private void Open(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// The ?. covers destruction before a binder was set.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
