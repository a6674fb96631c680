/*
 * Drives the room-creation window as a passive view: button clicks become binder events, and
 * commands coming back through the same binder toggle widget interactability, set the mode label,
 * fade the window in or out and swap the translator. BinderInitialize must run to wire both
 * directions, Awake builds the fader that ShowWindow and CloseWindow start and Update advances
 * each frame, and OnDestroy disposes the binder.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomCreator.Enums;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components;
using Engine.PluginWrappers.Localization.Interfaces;

#pragma warning disable 0649
namespace ShooterEngine.GameCore.Lobby.RoomCreator.Views
{
    public class RoomCreatorControllerView : MonoBehaviour, IView<ERoomCreatorLogicUnit>
    {
        [SerializeField] private InputField _roomNameInputField;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _deathmatchButton;
        [SerializeField] private Button _survivalButton;
        [SerializeField] private Button _createRoomButton;
        [SerializeField] private Text _currentModeText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomCreatorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;
        private ITranslator _translator;
        /// <summary>
        /// Holds the untranslated mode string so Retranslate can rebuild the label when the
        /// language changes.
        /// </summary>
        private string _mode;

        private string Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                // The label is the translated "GAME_MODE" prefix followed by the raw value, so
                // _translator must be set through SetTranslator before any mode is assigned.
                _currentModeText.text = _translator.Get("GAME_MODE") + value;
            }
        }

        private void Awake()
        {
            // Random.Range with ints excludes the upper bound, so the default name runs from
            // Room1000 to Room9998, e.g. Room4821.
            _roomNameInputField.text = $"Room{UnityEngine.Random.Range(1000, 9999)}";
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
        {
            _binder = binder;

            _createRoomButton.onClick.AddListener(() =>
            {
                // The input field text is read when the button is clicked, not when the listener
                // is added, so edits made after initialization are sent.
                _binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonPressed, _roomNameInputField.text);
            });

            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.CloseButtonPressed);
            });

            _deathmatchButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonPressed);
            });

            _survivalButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonPressed);
            });

            // The state handlers below unbox their payload, so the logic must send a bool for
            // these units and a string for SetCurrentModeText.
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonSetState, CreateButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.InputFieldSetState, InputFieldSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonSetState, DeathmatchButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonSetState, SurvivalButtonSetState);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetCurrentModeText, SetCurrentModeText);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CloseWindow, CloseWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SetTranslator, SetTranslate);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.Retranslate, Retranslate);
        }

        private void SetTranslate(object someObject)
        {
            // The as cast leaves _translator null when the payload is not an ITranslator.
            _translator = someObject as ITranslator;
        }
        
        private void Retranslate(object someObject)
        {
            // Reassigning the stored mode reruns the setter, rebuilding the label with the current
            // translator.
            Mode = _mode;
        }

        private void CreateButtonSetState(object someObject)
        {
            var isInteractable = (bool) someObject;
            _createRoomButton.interactable = isInteractable;
        }

        private void InputFieldSetState(object someObject)
        {
            var isInteractable = (bool) someObject;
            _roomNameInputField.interactable = isInteractable;
        }

        private void DeathmatchButtonSetState(object someObject)
        {
            var isInteractable = (bool) someObject;
            _deathmatchButton.interactable = isInteractable;
        }

        private void SurvivalButtonSetState(object someObject)
        {
            var isInteractable = (bool) someObject;
            _survivalButton.interactable = isInteractable;
        }

        private void SetCurrentModeText(object someObject)
        {
            var modeText = (string) someObject;
            Mode = modeText;
        }

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            // Advances any fade started by ShowWindow or CloseWindow by the frame's elapsed time.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize was called.
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
