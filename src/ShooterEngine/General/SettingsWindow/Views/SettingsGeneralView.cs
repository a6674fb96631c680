/*
 * Unity view for the general settings panel, linking its UI widgets to a logic-unit binder.
 * BinderInitialize registers handlers that the logic invokes to open, close, set texts, set slider
 * values and focus the nickname field. It also wires the buttons, the input field and the sliders
 * so they raise binder events back to the logic. Opening and closing fade a canvas group, built in
 * Awake and advanced in Update, and OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
namespace ShooterEngine.General.SettingsWindow.Views
{
    public class SettingsGeneralView : MonoBehaviour, IView<ESettingsGeneralLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private InputField _nicknameInputField;
        [SerializeField] private Button _changeNicknameButton;
        [SerializeField] private Text _nicknameErrorText;
        [SerializeField] private Slider _musicVolumeSlider;
        [SerializeField] private Slider _soundsVolumeSlider;

        private CanvasGroupFader _canvasGroupFader;
        private IBinder<ESettingsGeneralLogicUnit> _binder;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        /// <summary>
        /// Call this once per view: UnityEvent listeners accumulate, so each extra call makes every
        /// press raise its event one more time.
        /// </summary>
        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameInputText, SetNicknameInputText);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetNicknameErrorText, SetNicknameErrorText);
            // ChangeMusicVolume is both a handler key and the event raised by the slider below.
            // Setting slider.value from the logic fires onValueChanged when the value differs,
            // which sends ChangeMusicVolume back to the logic.
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, SetMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, SetSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.SetFocusInputField, SetFocusInputField);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsGeneralLogicUnit.OpenButtonPressed));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsGeneralLogicUnit.CloseButtonPressed));
            // Sends the field's current text on a button press, whether or not editing has ended.
            _changeNicknameButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeNicknamePressed, _nicknameInputField.text));
            // onEndEdit also fires when the field loses focus, so EndEditNickname can arrive
            // without any button press.
            _nicknameInputField.onEndEdit.AddListener(text => _binder.InvokeEvent(ESettingsGeneralLogicUnit.EndEditNickname, text));
            _musicVolumeSlider.onValueChanged.AddListener(value => _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value));
            _soundsVolumeSlider.onValueChanged.AddListener(value => _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value));
        }

        private void SetNicknameInputText(object someObject)
        {
            _nicknameInputField.text = (string) someObject;
        }

        private void SetFocusInputField(object someObject)
        {
            _nicknameInputField.ActivateInputField();
        }

        private void SetNicknameErrorText(object someObject)
        {
            _nicknameErrorText.text = (string) someObject;
        }

        /// <summary>
        /// Unboxing needs exactly a boxed float; a boxed double or int throws InvalidCastException.
        /// </summary>
        private void SetMusicVolume(object someObject)
        {
            _musicVolumeSlider.value = (float) someObject;
        }

        private void SetSoundsVolume(object someObject)
        {
            _soundsVolumeSlider.value = (float) someObject;
        }

        private void Open(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        /// <summary>
        /// Feeds the frame time to the fader every frame, whether or not a fade was started.
        /// </summary>
        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// The ?. covers the view being destroyed before BinderInitialize set a binder.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
