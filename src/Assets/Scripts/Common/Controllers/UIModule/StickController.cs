/*
 * A virtual on-screen joystick that writes to the "Horizontal" and "Vertical" cross-platform
 * virtual axes. On pointer down it moves the stick area and knob to the touch point. Dragging
 * keeps the knob within MovementRange of that point and feeds the normalized offset to the axes.
 * Pointer up resets the axes, dims the graphics and puts them back at their default anchored
 * positions. The axes are registered in OnEnable and unregistered in OnDisable. Separately, Update
 * scans raw touches inside this control to toggle a double-tap flag, reported through the callback
 * set by SetOnDoubleTapAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;

namespace Common
{
    public class StickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        [SerializeField] private RectTransform _stickArea;
        [SerializeField] private RectTransform _stickCenter;
        [SerializeField] private Image[] _skickGraphics;

        /// <summary>
        /// The knob's largest offset from the touch-down point, in the same screen units as pointer
        /// positions. It is also the divisor that scales axis values to the range -1 to 1.
        /// </summary>
        private const int MovementRange = 100;
        private const string horizontalAxisName = "Horizontal";
        private const string verticalAxisName = "Vertical";
        
        private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
        private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

        private bool _isDoubleTapped;
        /// <summary>
        /// Makes CheckInitStick capture the default positions only once, even though both Start and
        /// OnEnable call it.
        /// </summary>
        private bool _initStick;
        /// <summary>
        /// True while the stick shows full alpha. CheckInitStick sets it to true before requesting
        /// false, so the first dim-and-reset is not skipped by the change check.
        /// </summary>
        private bool _currentState;

        /// <summary>
        /// Screen point of the touch-down. It is the origin for both the knob offset and the axis
        /// values.
        /// </summary>
        private Vector2 _startPosition;

        private Vector3 _stickCenterDefaultPosition;
        private Vector3 _stickAreaDefaultPosition;
        
        private Button[] _overlappingButtons;
        
        private System.Action<bool> _onDoubleTap;

        private RectTransform _rectTransform;

        /// <summary>
        /// Original graphic colors, captured on the first SetAlpha. Alpha is always scaled from
        /// these, so repeated dimming does not compound: an original alpha of 0.8 becomes 0.24 each
        /// time, never 0.072.
        /// </summary>
        private Color[] _colorDefaut;

        private void Awake()
        {
            // The cast throws unless this object has a RectTransform. Update uses it for the touch
            // hit test.
            _rectTransform = (RectTransform) transform;
        }

        private void Start()
        {
            CheckInitStick();
        }

        public void SetOverlappingButtons(Button[] overlappingButtons)
        {
            _overlappingButtons = overlappingButtons;
        }

        private void OnEnable()
        {
            // OnEnable runs before Start, so the defaults must already be captured here, and
            // OnDisable relies on them when it resets the stick.
            CheckInitStick();
            
            // create new axes based on axes names
            m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            
            // register it with the CrossPlatformInput manager
            CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
            
            // create new axes based on axes names
            m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            
            // register it with the CrossPlatformInput manager
            CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        }

        private void OnDisable()
        {
            // The axes are zeroed before being unregistered, so the last drag value does not stay
            // on them.
            SetStickAreaState(false);
            // remove the joysticks from the cross platform input
            if (m_HorizontalVirtualAxis != null)
            {
                m_HorizontalVirtualAxis.Update(0);
                CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);
            }

            if (m_VerticalVirtualAxis != null)
            {
                m_VerticalVirtualAxis.Update(0);
                CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            SetStickAreaState(true);

            _startPosition = eventData.position;

            // Screen coordinates are written straight into world positions. This lines up only
            // when the canvas world space equals screen space, as in Screen Space - Overlay.
            _stickArea.position = eventData.position;
            _stickCenter.position = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetStickAreaState(false);

            // Releasing the stick returns both axes to rest.
            m_HorizontalVirtualAxis.Update(0);
            m_VerticalVirtualAxis.Update(0);
        }

        private void CheckInitStick()
        {
            if (_initStick == false)
            {
                _stickAreaDefaultPosition = _stickArea.anchoredPosition;
                _stickCenterDefaultPosition = _stickCenter.anchoredPosition;

                _currentState = true;
               
                SetStickAreaState(false);
                
                _initStick = true;
            }
        }

        /// <summary>
        /// Does nothing if the state is unchanged. Deactivating also snaps both rects back to the
        /// anchored positions captured at init.
        /// </summary>
        private void SetStickAreaState(bool state)
        {
            if (_currentState != state)
            {
                if (state == false)
                {
                    Debug.Log(_stickAreaDefaultPosition+" "+_stickCenterDefaultPosition);
                   _stickArea.anchoredPosition = _stickAreaDefaultPosition;
                   _stickCenter.anchoredPosition = _stickCenterDefaultPosition;
                   
                }

                // 1 restores the original alpha; 0.3 dims the graphics to 30% of it.
                SetAlpha(state ? 1 : 0.3f);
              
                _currentState = state;
            }
        }

        private void SetAlpha(float alpha)
        {
            if (_colorDefaut == null)
            {
                _colorDefaut = new Color[_skickGraphics.Length];
                for (int i = 0; i < _skickGraphics.Length; i++)
                {
                    _colorDefaut[i] = _skickGraphics[i].color;
                }
            }
            
            for (int i = 0; i < _skickGraphics.Length; i++)
            {
                Color color = _colorDefaut[i];
                color.a *= alpha;
                
                _skickGraphics[i].color = color;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            SetStickAreaState(true);
            
            Vector2 delta = eventData.position - _startPosition;

            // Example: start (500,300) and pointer (700,300) give a delta of (200,0), clamped to
            // (100,0), so the knob sits at (600,300).
            Vector2 newPosition = Vector2.ClampMagnitude(delta, MovementRange);

            _stickCenter.position = new Vector3(_startPosition.x + newPosition.x, _startPosition.y + newPosition.y);

            UpdateVirtualAxes(_stickCenter.position);
        }

        public void SetOnDoubleTapAction(System.Action<bool> onDoubleTap)
        {
            _onDoubleTap = onDoubleTap;
        }

        private void UpdateVirtualAxes(Vector2 value)
        {
            // Tracing the drag example: start minus knob is (-100,0), divided by 100 gives -1, and
            // the horizontal axis receives 1. A knob 50 units above the start gives a y of -50,
            // negated to 50, so the vertical axis receives 0.5. Right and up are positive.
            Vector2 delta =  _startPosition - value;
            delta.y = -delta.y;

            delta = delta / MovementRange;

            m_HorizontalVirtualAxis.Update(-delta.x);
            m_VerticalVirtualAxis.Update((delta.y));
        }

        private void Update()
        {
            // Reads raw touches, independent of the EventSystem drag handling.
            if (Input.touchCount>0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (GetScreenCoordinates(_rectTransform).Contains(touch.position) == false) continue;
                    if (CheckButtonsOverlap(touch.position)) continue;
                    // After a double tap the flag stays true until the next touch begins inside
                    // the control. That touch clears it and reports false.
                    if (_isDoubleTapped && touch.phase == TouchPhase.Began)
                    {
                        _isDoubleTapped = false;
                        _onDoubleTap?.Invoke(false);
                    }
                    else if (touch.phase == TouchPhase.Ended && touch.tapCount == 2)
                    {
                        _isDoubleTapped = true;
                        _onDoubleTap?.Invoke(true);
                    }
                }
            }
        }

        /// <summary>
        /// Null and non-interactable buttons are skipped, so only active buttons block double-tap
        /// detection under them.
        /// </summary>
        private bool CheckButtonsOverlap(Vector2 position)
        {
            foreach (Button button in _overlappingButtons)
            {
                if (button != null && button.transform != null)
                {
                    if (button.IsInteractable())
                    {
                        if (GetScreenCoordinates((RectTransform) button.transform).Contains(position))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// GetWorldCorners fills bottom-left at index 0 and top-right at index 2. The axis-aligned
        /// rect spans those two corners and ignores rotation.
        /// </summary>
        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);
            var result = new Rect(worldCorners[0].x,
                worldCorners[0].y,
                worldCorners[2].x - worldCorners[0].x,
                worldCorners[2].y - worldCorners[0].y);
            return result;
        }
    }
}
