/*
 * Extends the UI button to report whether a pointer is currently held on it. The flag is set on
 * pointer down and cleared on pointer up, on disable, or when the button is found
 * non-interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Unity
{
    public class CustomButton : Button
    {
        private bool _isButtonPressed;

        public bool IsButtonPressed => _isButtonPressed && CheckInteractable();

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            _isButtonPressed = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            _isButtonPressed = false;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _isButtonPressed = false;
        }

        private bool CheckInteractable()
        {
            if (IsInteractable())
            {
                return true;
            }
            // Clears the flag so that making the button interactable again does not revive an old
            // press; a new pointer down is needed.
            return _isButtonPressed = false;
        }
    }
}
