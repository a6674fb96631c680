/*
 * Wraps a zoom slider and two step buttons: slider movement raises OnZoomChanging, while a
 * released drag or a button press raises OnZoomChanged with the current value. Initialization sets
 * the range and hooks up the controls before anything is reported, and OnDestroy detaches the
 * buttons and clears both events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Views {
    public class FullScreenMapZoomView : MonoBehaviour{
        public const float ZoomStep = 0.25f;
        
        [SerializeField]
        private Button                         _buttonZoomIn = null;
        [SerializeField]
        private Button                         _buttonZoomOut = null;
        [SerializeField]
        private Slider                         _sliderZoom = null;
        [SerializeField]
        private FullScreenMapZoomSliderPointerUp _pointerUp = null;

        public event Action<float> OnZoomChanging;
        public event Action<float> OnZoomChanged;
        
        public void Initialization(float minZoom, float maxZoom, float valueZoom) {
            _sliderZoom.minValue = minZoom;
            _sliderZoom.maxValue = maxZoom;
            // The starting value is set before the value listener is added, so it is not reported
            // as a change; the slider clamps it into the new range.
            _sliderZoom.value    = valueZoom;

            _sliderZoom.onValueChanged.AddListener(value => OnZoomChanging.Invoke(value));
            _pointerUp.OnSliderUp += ZoomChanged;
            _buttonZoomIn.onClick.AddListener(OnZoomIn);
            _buttonZoomOut.onClick.AddListener(OnZoomOut);
        }

        private void ZoomChanged() {
            OnZoomChanged?.Invoke(_sliderZoom.value);
        }
        
        private void OnZoomOut() {
            // The slider clamps the stepped value and fires onValueChanged only when the value
            // actually moves, so at the limit a press reports OnZoomChanged with the unchanged
            // value and no OnZoomChanging.
            _sliderZoom.value -= ZoomStep;
            ZoomChanged();
        }

        private void OnZoomIn() {
            _sliderZoom.value += ZoomStep;
            ZoomChanged();
        }

        private void OnDestroy() {
            if (_buttonZoomIn != null) {
                _buttonZoomIn.onClick.RemoveAllListeners();
            }
            
            if (_buttonZoomOut != null) {
                _buttonZoomOut.onClick.RemoveAllListeners();
            }

            OnZoomChanging = null;
            OnZoomChanged  = null;
        }
    }
}
