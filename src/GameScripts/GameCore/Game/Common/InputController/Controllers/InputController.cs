/*
 * Turns input events from the binder into named game input events and passes them on to subscriber
 * callbacks. BinderInitialize must run first. It registers one listener per button logic unit and
 * two for the move and aim axes, and it stores the binder that the cursor-lock and reset methods
 * use. Callbacks are kept in one list per EInputEvents key, plus a separate list for input-lock
 * changes. While input is locked, button and axis events are dropped before any subscriber sees
 * them, but lock-state subscribers are still told about the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class InputController : IInputController, ILogic<EInputLogicUnit>
    {
        public const float MultiplyValueAimForEditor = 10f;
        
        /// <summary>
        /// Read on every aim-axis event, so a value set through SetSensetive applies from the next
        /// event without rebinding.
        /// </summary>
        public float Sensetive { get; private set;}
        
        /// <summary>
        /// Delegates compare equal when they have the same method and target. A fresh lambda on
        /// each call therefore counts as a new subscriber, while the same method group on the same
        /// object is rejected as a duplicate.
        /// </summary>
        private readonly IList<Action<bool>> _subscribersLockState;
        /// <summary>
        /// A list is created for a key the first time it is subscribed to. The key stays even after
        /// its last callback is removed.
        /// </summary>
        private readonly IDictionary<EInputEvents, List<Action>> _subscribersButtons;
        private readonly IDictionary<EInputEvents, List<Action<Vector2>>> _subscribersAxises;
        
        private IBinder<EInputLogicUnit> _binder;
        
        private bool _lockCursorCurrentState;
        private bool _lockInputCurrentState;
        
        public InputController(
            float aimSensitive = .3f)
        {
            Sensetive = aimSensitive;
            
            _subscribersLockState = new List<Action<bool>>();
            _subscribersButtons = new Dictionary<EInputEvents, List<Action>>();
            _subscribersAxises = new Dictionary<EInputEvents, List<Action<Vector2>>>();

            // The cursor starts locked and input unlocked. The cursor state is not sent here
            // because no binder exists until BinderInitialize.
            _lockCursorCurrentState = true;
            _lockInputCurrentState = false;
        }

        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            _binder = binder;

            // The object payload is ignored; each press carries only which button it was.
            _binder.AddListenerObject(EInputLogicUnit.PressJumpButton, o => { InvokeButtonPress(EInputEvents.JumpButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressShotButton, o => { InvokeButtonPress(EInputEvents.ShotButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressActionButton, o => { InvokeButtonPress(EInputEvents.ActionButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressTabButton, o => { InvokeButtonPress(EInputEvents.TabButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressSwitchCameraButton, o => { InvokeButtonPress(EInputEvents.SwitchCameraButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressEscapeButton, o => { InvokeButtonPress(EInputEvents.EscButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressAimButton, o => { InvokeButtonPress(EInputEvents.AimButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon1Slot, o => { InvokeButtonPress(EInputEvents.Weapon1Slot); });
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon2Slot, o => { InvokeButtonPress(EInputEvents.Weapon2Slot); });
            _binder.AddListenerObject(EInputLogicUnit.PressWeaponDefaultSlot, o => { InvokeButtonPress(EInputEvents.WeaponDefaultSlot); });
            _binder.AddListenerObject(EInputLogicUnit.PressRemoveWeaponsButton, o => { InvokeButtonPress(EInputEvents.RemoveWeaponsButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressInventoryButton, o => { InvokeButtonPress(EInputEvents.InventoryButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressAirdropButton, o => { InvokeButtonPress(EInputEvents.AirdropButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressReloadButton, o => { InvokeButtonPress(EInputEvents.ReloadButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressDisconnectButton, o => { InvokeButtonPress(EInputEvents.DisconnectButton); });
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapStart, o => { InvokeButtonPress(EInputEvents.MoveAreaDoubleTapStart); });
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapFinish, o => { InvokeButtonPress(EInputEvents.MoveAreaDoubleTapFinish); });
            _binder.AddListenerObject(EInputLogicUnit.PressAidKitButton, o => { InvokeButtonPress(EInputEvents.AidKitButton); });
           
            // Move values pass through unscaled, unlike the aim axis below.
            _binder.AddListenerVector2(EInputLogicUnit.UpdateMoveAxis, value => { InvokeAxisChange(EInputEvents.MoveAxis, value);});
            // Aim deltas are scaled by the current sensitivity. For example, a raw (10, -4) with
            // Sensetive 0.3 reaches subscribers as (3, -1.2).
            _binder.AddListenerVector2(EInputLogicUnit.UpdateAimAxis, value => { InvokeAxisChange(EInputEvents.AimAxis, value * Sensetive); });
        }

        public void SetCursorLockState(bool isLocked)
        {
            _lockCursorCurrentState = isLocked;
            // The new cursor state travels as the event payload, so this needs BinderInitialize to
            // have stored a binder.
            _binder.InvokeEvent(EInputLogicUnit.SetLockCursor, _lockCursorCurrentState);
        }

        public void SetInputLockState(bool isLocked)
        {
            _lockInputCurrentState = isLocked;
            
            // Lock-state subscribers are notified on every call, even when the value has not
            // changed.
            InvokeChangeLockState(_lockInputCurrentState);
        }

        public void SetSensetive(float sensetive)
        {
            Sensetive = sensetive;
        }

        public void ResetControlls()
        {
            // The reset event carries no payload.
            _binder.InvokeEvent(EInputLogicUnit.ResetControlls, null);
        }

        public void SubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            // Subscribing the same delegate again has no effect, so each delegate runs at most
            // once per notification.
            if (!_subscribersLockState.Contains(changeLockStateAction))
            {
                _subscribersLockState.Add(changeLockStateAction);
            }
        }

        public void SubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            if (_subscribersButtons.ContainsKey(inputEvent))
            {
                if (!_subscribersButtons[inputEvent].Contains(callback))
                {
                    _subscribersButtons[inputEvent].Add(callback);
                }
            }
            else
            {
                // The first subscriber for an event creates that event's list.
                _subscribersButtons.Add(inputEvent, new List<Action>());
                _subscribersButtons[inputEvent].Add(callback);
            }
        }
        
        public void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (_subscribersAxises.ContainsKey(inputEvent))
            {
                if (!_subscribersAxises[inputEvent].Contains(callback))
                {
                    _subscribersAxises[inputEvent].Add(callback);
                }
            }
            else
            {
                _subscribersAxises.Add(inputEvent, new List<Action<Vector2>>());
                _subscribersAxises[inputEvent].Add(callback);
            }
        }

        public void UnSubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            if (_subscribersLockState.Contains(changeLockStateAction))
            {
                _subscribersLockState.Remove(changeLockStateAction);
            }
        }

        public void UnSubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            // An unknown event or an absent callback is ignored silently.
            if (_subscribersButtons.ContainsKey(inputEvent))
            {
                if (_subscribersButtons[inputEvent].Contains(callback))
                {
                    _subscribersButtons[inputEvent].Remove(callback);
                }
            }
        }

        public void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (_subscribersAxises.ContainsKey(inputEvent))
            {
                if (_subscribersAxises[inputEvent].Contains(callback))
                {
                    _subscribersAxises[inputEvent].Remove(callback);
                }
            }
        }

        /// <summary>
        /// Also clears lock-state subscribers. Input builders call this before rebinding, so a new
        /// layout starts from nothing.
        /// </summary>
        public void UnSubscribeAll()
        {
            _subscribersLockState.Clear();
            _subscribersButtons.Clear();
            _subscribersAxises.Clear();
        }
        
        private void InvokeChangeLockState(bool state)
        {
            foreach (var subscriberChangeLockState in _subscribersLockState)
            {
                subscriberChangeLockState.Invoke(state);
            }
        }
        
        private void InvokeButtonPress(EInputEvents buttonEvent)
        {
            // The lock check comes before the lookup, so no button callback runs while input is
            // locked.
            if (_lockInputCurrentState)
            {
                return;
            }
            
            if (_subscribersButtons.ContainsKey(buttonEvent))
            {
                // Iterating over a ToList snapshot lets a callback subscribe or unsubscribe
                // buttons during dispatch without breaking the enumeration. Null entries are
                // skipped.
                foreach (var callback in _subscribersButtons[buttonEvent].ToList())
                {
                    callback?.Invoke();
                }
            }
        }
        
        private void InvokeAxisChange(EInputEvents axis, Vector2 value)
        {
            if (_lockInputCurrentState)
            {
                return;
            }
            
            if (_subscribersAxises.ContainsKey(axis))
            {
                // Callbacks run in the order they subscribed.
                foreach (var callback in _subscribersAxises[axis])
                {
                    callback?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Disposing only clears the subscriber collections and makes no binder calls.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeAll();
        }
    }
}
