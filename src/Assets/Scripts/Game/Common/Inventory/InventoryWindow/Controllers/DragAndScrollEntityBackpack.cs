/*
 * Decides for each pointer gesture on a backpack item whether it moves the item or scrolls the
 * list, and adds an easing scroll after a quick flick. OnBeginDrag picks Drag when the first move
 * is mostly horizontal and starts over the item; otherwise it picks Scroll. OnDrag then either
 * moves the item or shifts the vertical scrollbar. OnEndDrag puts a dragged item back in its slot,
 * firing the throw callback if it was released over the throw area. CustomUpdate must run every
 * frame: it times the gesture, turns a held, nearly still scroll into a drag, and animates free
 * scrolling.
 */
using ShooterEngine.General.Enums;
using ShooterEngine.General.Interfaces;
using ShooterEngine.General.UiUtility;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class DragAndScrollEntityBackpack : IDragEntity
    {
        /// <summary>
        /// A drag can start only if the first event moves at least 1 unit horizontally and at most
        /// 3 vertically.
        /// </summary>
        private const float DragMinDeltaX = 1f;
        private const float DragMaxDeltaY = 3f;
        /// <summary>
        /// Seconds after OnBeginDrag before CustomUpdate may turn a scroll or stop into a drag.
        /// </summary>
        private const float DragTimerMaxValue = 0.4f;
        /// <summary>
        /// Scrollbar change per event is -delta.y * 0.01 / _itemsCount; for example, delta.y 10
        /// with 5 items moves it by -0.02.
        /// </summary>
        private const float ScrollingSensitivity = 0.01f;
        /// <summary>
        /// If the summed vertical delta exceeds 20 when the 0.4 s timer ends, the gesture stays a
        /// scroll.
        /// </summary>
        private const float ScrollingDeltaValueToActivateDrag = 20f;
        /// <summary>
        /// Free scrolling ends once a frame moves the scrollbar by no more than this.
        /// </summary>
        private const float FreeScrollingDeltaToStop = 0.0005f;
        private const float FreeScrollingSpeed = 2f;
        private const float FreeScrollingTargetCoefficient = 0.3f;
        /// <summary>
        /// Releasing a scroll within this many seconds of its start begins free scrolling.
        /// </summary>
        private const float TimeToActivateFreeScroll = 0.2f;

        private RectTransform _itemRectTransform;
        private ScrollRect _groupScrollRect;
        private Transform _canvasTransform;
        private RectTransform _throwOutItemAreaRectTransform;
        private IUiUtility _uiUtility;
        private Action _onItemThrown;

        /// <summary>
        /// Saved by InitializeDragParameters so OnEndDrag can return the item to its exact slot.
        /// </summary>
        private Vector3 _initialPosition;
        private Transform _initialParent;
        private int _initialSiblingIndex;

        /// <summary>
        /// Sum and count of vertical deltas in the current scroll; their average sets the
        /// free-scroll target.
        /// </summary>
        private float _deltaScrollSumValue = 0.0f;
        private float _deltaScrollValuesCount = 0.0f;
        private float _targetFreeScrollValue;
        private float _scrollTimer;
        private bool _isScrollTimerInitialized;

        private Vector2 _currentPointerPosition;
        private float _timerToActivateDrag;
        private bool _isTimerToActivateDragInitialized;
        private EDragEntityMoveState _currentMoveState;
        /// <summary>
        /// Divisor for every scrollbar step, so SetItemsCount must be called before any scrolling.
        /// </summary>
        private int _itemsCount;

        public DragAndScrollEntityBackpack(RectTransform itemRectTransform, ScrollRect groupScrollRect, Transform canvasTransform, RectTransform throwOutItemAreaRectTransform, IUiUtility uiUtility)
        {
            _itemRectTransform = itemRectTransform;
            _groupScrollRect = groupScrollRect;
            _canvasTransform = canvasTransform;
            _throwOutItemAreaRectTransform = throwOutItemAreaRectTransform;
            _uiUtility = uiUtility;
            _currentMoveState = EDragEntityMoveState.Stop;
            _isScrollTimerInitialized = false;
            _isTimerToActivateDragInitialized = false;
        }

        public void SetMoveState(EDragEntityMoveState moveState)
        {
            _currentMoveState = moveState;
        }

        public void SetItemsCount(int count)
        {
            _itemsCount = count;
        }

        public void SetOnDraggingItemThrown(Action onItemThrown)
        {
            _onItemThrown = onItemThrown;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            bool isDragDeltaXCorrect = Mathf.Abs(eventData.delta.x) >= DragMinDeltaX;
            bool isDragDeltaYCorrect = Mathf.Abs(eventData.delta.y) <= DragMaxDeltaY;
            bool isPointerNearTarget = _uiUtility.GetScreenCoordinates(_itemRectTransform).Contains(eventData.position);

            // The item is picked up only when all checks pass and no drag is active; any other
            // start scrolls and starts the scroll timer.
            if (isDragDeltaXCorrect && isDragDeltaYCorrect && isPointerNearTarget && _currentMoveState != EDragEntityMoveState.Drag)
            {
                InitializeDragParameters();
                _currentMoveState = EDragEntityMoveState.Drag;
            }
            else
            {
                _currentMoveState = EDragEntityMoveState.Scroll;
                _isScrollTimerInitialized = true;
            }

            // Started in both branches, so a scroll held still on the item can still become a drag
            // in CustomUpdate.
            _isTimerToActivateDragInitialized = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _currentPointerPosition = eventData.position;

            if (_currentMoveState == EDragEntityMoveState.Drag)
            {
                // The item was moved under the canvas when the drag started, so it moves apart
                // from the scrolled content.
                _itemRectTransform.position = eventData.position;
            }
            else if (_currentMoveState == EDragEntityMoveState.Scroll)
            {
                _deltaScrollSumValue += eventData.delta.y;
                _deltaScrollValuesCount++;
                // Dividing by the item count makes each pixel move the scrollbar less as the list
                // grows.
                _groupScrollRect.verticalScrollbar.value += -eventData.delta.y * ScrollingSensitivity / _itemsCount;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_currentMoveState == EDragEntityMoveState.Drag)
            {
                // The item snaps back below whether or not it was thrown, so removing it is left
                // to the callback.
                if (_uiUtility.GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
                {
                    _onItemThrown?.Invoke();
                }

                _itemRectTransform.position = _initialPosition;
                _itemRectTransform.SetParent(_initialParent);
                _itemRectTransform.SetSiblingIndex(_initialSiblingIndex);
                _currentMoveState = EDragEntityMoveState.Stop;
            }
            else if (_currentMoveState == EDragEntityMoveState.Scroll)
            {
                // A longer scroll leaves the state at Scroll until the next gesture.
                if (_scrollTimer <= TimeToActivateFreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.FreeScroll;
                    // Example: deltas summing to 60 over 3 events average 20; with 4 items the
                    // target is value - 20 * 0.3 / 4 = value - 1.5, clamped to 0.
                    float average = _deltaScrollSumValue / _deltaScrollValuesCount;
                    _targetFreeScrollValue = Mathf.Clamp(_groupScrollRect.verticalScrollbar.value - average * FreeScrollingTargetCoefficient / _itemsCount, 0, 1);
                }
            }
            else
            {
                // Ending from Stop or FreeScroll cancels any motion.
                _currentMoveState = EDragEntityMoveState.Stop;
            }

            // Reset gesture accumulators and timers so the next gesture starts clean.
            _deltaScrollSumValue = 0;
            _deltaScrollValuesCount = 0;
            _scrollTimer = 0f;
            _isScrollTimerInitialized = false;
            _isTimerToActivateDragInitialized = false;
            _timerToActivateDrag = 0;
        }

        private void InitializeDragParameters()
        {
            _initialPosition = _itemRectTransform.position;
            _initialParent = _itemRectTransform.parent;
            _initialSiblingIndex = _itemRectTransform.GetSiblingIndex();
            // Moving under the canvas takes the item out of the list layout while it follows the
            // pointer.
            _itemRectTransform.SetParent(_canvasTransform);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_isScrollTimerInitialized)
            {
                _scrollTimer += deltaTime;
            }

            if (_isTimerToActivateDragInitialized)
            {
                _timerToActivateDrag += deltaTime;

                if (_timerToActivateDrag >= DragTimerMaxValue)
                {
                    _isTimerToActivateDragInitialized = false;
                    _timerToActivateDrag = 0;

                    // Long-press promotion needs total vertical movement of 20 or less and the
                    // pointer still over the item.
                    if (_currentMoveState == EDragEntityMoveState.Stop || _currentMoveState == EDragEntityMoveState.Scroll)
                    {
                        if (Mathf.Abs(_deltaScrollSumValue) <= ScrollingDeltaValueToActivateDrag)
                        {
                            if (_uiUtility.GetScreenCoordinates(_itemRectTransform).Contains(_currentPointerPosition))
                            {
                                InitializeDragParameters();
                                _currentMoveState = EDragEntityMoveState.Drag;
                            }
                        }
                    }
                }
            }

            if (_currentMoveState == EDragEntityMoveState.FreeScroll)
            {
                float prevScrollbarValue = _groupScrollRect.verticalScrollbar.value;
                // Lerp with t = deltaTime * 2 (about 0.033 at 60 fps) covers a fixed share of the
                // remaining distance each frame, so motion slows as it nears the target.
                float currentScrollbarValue = Mathf.Lerp(_groupScrollRect.verticalScrollbar.value, _targetFreeScrollValue, deltaTime * FreeScrollingSpeed);
                _groupScrollRect.verticalScrollbar.value = currentScrollbarValue;

                if (Mathf.Abs(prevScrollbarValue - currentScrollbarValue) <= FreeScrollingDeltaToStop && _currentMoveState == EDragEntityMoveState.FreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.Stop;
                }
            }
        }
    }
}
