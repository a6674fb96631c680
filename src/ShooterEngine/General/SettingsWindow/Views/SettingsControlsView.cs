/*
 * Unity view for the controls settings page. It forwards button clicks to the binder as
 * ESettingsControlsLogicUnit events and reacts to the Show, Close and SelectButton events coming
 * back. Visibility is animated by a CanvasGroupFader that Awake creates and Update ticks every
 * frame. The two layout buttons are mapped by EGameUiLayoutMode, so the selected layout is shown
 * as the one button that cannot be clicked.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.General.SettingsWindow.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.SettingsWindow.Views
{
    public class SettingsControlsView : MonoBehaviour, IView<ESettingsControlsLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _defaultLayoutButton;
        [SerializeField] private Button _alternateLayoutButton;

        private CanvasGroupFader _canvasGroupFader;
        private IDictionary<EGameUiLayoutMode, Button> _buttons;
        private IBinder<ESettingsControlsLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Show, Show);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.SelectButton, SelectButton);
            // Clicks carry no payload; only the logic unit tells the controller which button was
            // pressed.
            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsControlsLogicUnit.OpenButtonPressed));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsControlsLogicUnit.BackButtonPressed));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsControlsLogicUnit.CloseButtonPressed));
            _defaultLayoutButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed));
            _alternateLayoutButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed));
        }

        /// <summary>
        /// Builds the fader and the layout-to-button map. Both must exist before any Show, Close or
        /// SelectButton event arrives, and Update uses the fader from the first frame.
        /// </summary>
        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
            _buttons = new Dictionary<EGameUiLayoutMode, Button>
            {
                {EGameUiLayoutMode.UiLayoutDefault, _defaultLayoutButton},
                {EGameUiLayoutMode.UiLayoutAlternate, _alternateLayoutButton}
            };
        }

        /// <summary>
        /// The payload must be a boxed EGameUiLayoutMode. The matching button is disabled and every
        /// other button enabled, so selecting UiLayoutAlternate leaves only the default button
        /// clickable. A value with no mapped button enables both.
        /// </summary>
        private void SelectButton(object someObject)
        {
            var gameModelId = (EGameUiLayoutMode) someObject;
            foreach (var uiLayoutMode in _buttons.Keys)
            {
                if (uiLayoutMode == gameModelId)
                    _buttons[uiLayoutMode].interactable = false;
                else
                    _buttons[uiLayoutMode].interactable = true;
            }
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }
        
        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            // Ticks the fader with the frame's delta time on every frame, whether the panel is
            // shown or hidden.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // The null check lets a view destroyed before BinderInitialize shut down without an
            // exception.
            _binder?.Dispose();
        }
    }
}
