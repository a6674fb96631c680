/*
 * Raises OnSliderUp when a pointer is released over this UI object, which the zoom view uses to
 * report a finished drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Views {
    public class FullScreenMapZoomSliderPointerUp : MonoBehaviour, IPointerUpHandler {
        public event Action OnSliderUp;

        public void OnPointerUp(PointerEventData eventData) {
            OnSliderUp?.Invoke();
        }
    }
}
