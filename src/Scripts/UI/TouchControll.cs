/*
 * Turns one finger's drag inside this object's screen zone into per-frame values on two
 * CrossPlatformInput virtual axes. Awake computes the zone, OnEnable registers the axes, and
 * OnDisable removes them and zeroes the output. Update claims a finger that begins inside the zone
 * and outside the backpack element. It then passes every later event from that finger to
 * ProcessTouch, which writes the movement since the last event until the finger lifts.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Unity.Components
{
    public class TouchControll : MonoBehaviour
    {
        [SerializeField] private string _horizontalAxisName = "Horizontal";
        [SerializeField] private string _verticalAxisName = "Vertical";
        [SerializeField] private bool _invertY;
        [SerializeField] private RectTransform _takeBackpackRectTransform;

        private CrossPlatformInputManager.VirtualAxis _horizontalVirtualAxis;
        private CrossPlatformInputManager.VirtualAxis _verticalVirtualAxis;

        private Vector2 _touchOrigin;
        /// <summary>
        /// A value of -1 means no finger is tracked. Only one finger drives the axes at a time.
        /// </summary>
        private int _touchId = -1;
        private Rect _inputZone;

        /// <summary>
        /// Setter only; it pushes x and y to the two axis objects, so it depends on OnEnable having
        /// created them.
        /// </summary>
        private Vector2 Value
        {
            set
            {
                _horizontalVirtualAxis.Update(value.x);
                _verticalVirtualAxis.Update(value.y);
            }
        }

        private void Awake()
        {
            var inputZone = (RectTransform)transform;
            // Computed once from the anchors scaled to pixels, so later changes to screen size or
            // anchors are not picked up.
            _inputZone = new Rect(inputZone.anchorMin.x * Screen.width, inputZone.anchorMin.y * Screen.height, 
                inputZone.anchorMax.x * Screen.width, inputZone.anchorMax.y  * Screen.height);
            
            if (_takeBackpackRectTransform == null)
            {
                Debug.LogError("Warning. Add takeBackpackWindow link in scene");
            }
        }

        private void OnEnable()
        {
            _horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(_horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_horizontalVirtualAxis);

            _verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(_verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_verticalVirtualAxis);
        }

        private void OnDisable()
        {
            // The AxisExists checks avoid unregistering an axis that is already gone.
            if (CrossPlatformInputManager.AxisExists(_horizontalAxisName))
            {
                CrossPlatformInputManager.UnRegisterVirtualAxis(_horizontalAxisName);
            }

            if (CrossPlatformInputManager.AxisExists(_verticalAxisName))
            {
                CrossPlatformInputManager.UnRegisterVirtualAxis(_verticalAxisName);
            }

            // Zeroing releases any held input so a disabled control leaves no stuck value.
            Value = Vector2.zero;
            _touchId = -1;
        }

        private void Update()
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    // A touch over the backpack element while that element is active cannot start
                    // a drag, so the element keeps its own input.
                    var takeBackpackWindowIsActive = _takeBackpackRectTransform.gameObject.GetActive()
                        && GetScreenCoordinates(_takeBackpackRectTransform).Contains(touch.position);

                    if (touch.phase == TouchPhase.Began
                        && !takeBackpackWindowIsActive
                        && _inputZone.Contains(touch.position)
                        && _touchId == -1)
                    {
                        RegisterTouch(touch);
                    }
                    else if (touch.fingerId == _touchId)
                    {
                        ProcessTouch(touch);
                    }
                }
            }
        }

        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var localCorners = new Vector3[4];
            uiElement.GetWorldCorners(localCorners);
            // Corners 0 and 2 are the bottom-left and top-right, so the rect spans the element's
            // corner coordinates, which are compared directly with touch screen positions.
            return new Rect(localCorners[0].x, localCorners[0].y, localCorners[2].x - localCorners[0].x, localCorners[2].y - localCorners[0].y);
        }

        private void RegisterTouch(Touch touch)
        {
            _touchId = touch.fingerId;
            _touchOrigin = touch.position;
        }

        private void ProcessTouch(Touch touch)
        {
            // Ending or cancelling the touch frees the slot and zeroes both axes, so movement
            // stops when the finger lifts.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                _touchId = -1;
                Value = Vector2.zero;
                return;
            }

            var value = GetRelativeStickControlValue(touch);

            if (_invertY)
            {
                // With _invertY set, a downward drag reports a positive vertical value.
                Value = new Vector2(value.x, value.y * -1);
            }
            else
            {
                Value = new Vector2(value.x, value.y);
            }
        }

        private Vector2 GetRelativeStickControlValue(Touch touch)
        {
            var touchPosition = touch.position;
            // The output is the drag since the previous event, not the distance from where the
            // finger first landed, so a finger held still reports zero.
            var deltaPosition = touchPosition - _touchOrigin;

            var correctedPosition = CorrectDeltaPosition(deltaPosition, touch);

            // Moving the origin to the current position makes each call report only the new
            // movement.
            _touchOrigin = touchPosition;

            return correctedPosition;
        }

        private static Vector2 CorrectDeltaPosition(Vector2 deltaPosition, Touch touch)
        {
            // When more than 0.08 s has passed since the touch's last event, movements of up to 11
            // pixels per axis are divided by 5 and raised to at least 1, keeping their sign.
            // Larger movements pass unchanged. Example: 8 px becomes 1.6, 3 px becomes 1, and 20
            // px stays 20.
            if (touch.deltaTime > 0.08f)
            {
                var delta = deltaPosition;
                var dMask = new Vector2(Mathf.Sign(delta.x), Mathf.Sign(delta.y));
                var dReport = new Vector2(Mathf.Abs(delta.x), Mathf.Abs(delta.y));

                // The greater-than-zero check leaves a zero component at zero, since the clamp's
                // floor of 1 would otherwise invent movement.
                if (Mathf.Abs(delta.x) > 0 && dReport.x <= 11)
                {
                    dReport.x = Mathf.Clamp(dReport.x / 5f, 1, 11);
                }

                if (Mathf.Abs(delta.y) > 0 && dReport.y <= 11)
                {
                    dReport.y = Mathf.Clamp(dReport.y / 5f, 1, 11);
                }

                return new Vector2(dReport.x * dMask.x, dReport.y * dMask.y);
            }

            return deltaPosition;
        }
    }
}
