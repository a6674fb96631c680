/*
 * Turns on-screen controls and input axes into binder events for the input logic. BinderInitialize
 * wires the button clicks, the move stick's double tap and two incoming events, cursor lock and
 * reset; until it runs, the binder is null. After that, Update sends the move and aim axes every
 * frame. It also sends a shot event on every frame in which any shot-type button is held, while
 * each click fires a single event.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Views
{
    using Engine.LBV.Interfaces;

    using ShooterEngine.GameCore.Game.Common.InputController.Enums;

    using UnityEngine;
    using UnityEngine.UI;

    using UnityStandardAssets.CrossPlatformInput;

    using Button = UnityEngine.UI.Button;

    public class InputControllerView : MonoBehaviour, IView<EInputLogicUnit>
    {
        [SerializeField]
        private Button _jumpButton;

        /// <summary>
        /// These custom buttons expose a held state that Update polls, so they drive continuous
        /// fire instead of using a click listener.
        /// </summary>
        [SerializeField]
        private Unity.CustomButton _fistAttackButton;

        [SerializeField]
        private Unity.CustomButton _shotButton;

        [SerializeField]
        private Unity.CustomButton _shotButtonForSniper;

        [SerializeField]
        private Button _actionButton;

        [SerializeField]
        private Button _reloadButton;

        [SerializeField]
        private Button _switchCameraButton;

        [SerializeField]
        private Button _aimButton;

        [SerializeField]
        private Button _inventoryButton;

        [SerializeField]
        private Button _airdropButton;

        [SerializeField]
        private Button _aidKitButton;

        /// <summary>
        /// Also receives the sniper shot button as an overlapping button and reports double taps on
        /// the move area.
        /// </summary>
        [SerializeField]
        private global::Common.StickController _moveStickController;

        [SerializeField]
        private Unity.Components.TouchControll _aimTouchControll;

        private IBinder<EInputLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            this._binder = binder;

            // Each click raises exactly one event with no payload.
            this._jumpButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressJumpButton);
            });

            this._actionButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressActionButton);
            });

            this._aimButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressAimButton);
            });

            this._switchCameraButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressSwitchCameraButton);
            });

            this._inventoryButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressInventoryButton);
            });

            this._airdropButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressAirdropButton);
            });

            this._reloadButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressReloadButton);
            });

            this._aidKitButton.onClick.AddListener(() =>
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressAidKitButton);
            });

            this._binder.AddListenerObject(
                EInputLogicUnit.SetLockCursor,
                this.SetLockCursor);

            this._binder.AddListenerObject(
                EInputLogicUnit.ResetControlls,
                this.ResetControlls);
            
            _moveStickController.SetOverlappingButtons(new Button[]{this._shotButtonForSniper});
            // The callback's flag splits a double tap into a start event (true) and a finish event
            // (false).
            _moveStickController.SetOnDoubleTapAction(isDoubleTapped =>
            {
                if (isDoubleTapped)
                    this._binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapStart);
                else
                    this._binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapFinish);
            });
        }

        /// <summary>
        /// Order each frame: move axis, then aim axis, then the shot check.
        /// </summary>
        private void Update()
        {
            this.UpdateMoveAxis();
            this.UpdateUnityEditorInput();
            this.UpdateAimAxis();
            // Any of the three held buttons fires one PressShotButton per frame; several held at
            // once still send only one.
            if (_shotButton.IsButtonPressed
                || _shotButtonForSniper.IsButtonPressed
                || _fistAttackButton.IsButtonPressed
            )
            {
                this._binder.InvokeEvent(EInputLogicUnit.PressShotButton);
            }
        }

        private void UpdateUnityEditorInput()
        {
        }

        /// <summary>
        /// Horizontal and Vertical become x and y. The vector is sent every frame, including a zero
        /// vector when there is no input.
        /// </summary>
        private void UpdateMoveAxis()
        {
            var value = new Vector2(
                CrossPlatformInputManager.GetAxis("Horizontal"), 
                CrossPlatformInputManager.GetAxis("Vertical"));

            if (this._binder == null)
            {
                return;
            }

            this._binder.InvokeEvent(EInputLogicUnit.UpdateMoveAxis, value);
        }

        /// <summary>
        /// The Mouse X and Mouse Y axes form the aim vector, which is sent the same way as the move
        /// axis.
        /// </summary>
        private void UpdateAimAxis()
        {
            var value = new Vector2(
                CrossPlatformInputManager.GetAxis("Mouse X"),
                CrossPlatformInputManager.GetAxis("Mouse Y"));

            if (this._binder == null)
            {
                return;
            }

            this._binder.InvokeEvent(EInputLogicUnit.UpdateAimAxis, value);
        }

        /// <summary>
        /// The payload must be a boxed bool. True locks the cursor and hides it; false confines it
        /// to the window and shows it. Setting None first means every call passes through an
        /// unlocked state before the new mode.
        /// </summary>
        private void SetLockCursor(object someObject)
        {
            var state = (bool)someObject;

            Cursor.lockState = CursorLockMode.None;
            if (state)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }
        }

        private void ResetControlls(object someObject)
        {

        }

        /// <summary>
        /// Disposes the binder only when BinderInitialize ran.
        /// </summary>
        public void OnDestroy()
        {
            if (this._binder == null)
            {
                return;
            }

            this._binder.Dispose();
        }
    }
}
