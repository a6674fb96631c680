/*
 * Passes weapon animation events from a binder to an Animator on this object or its children.
 * Jump, Reload and Shot fire triggers named after their enum members. SetAiming and SetActive read
 * a boxed bool payload. Rebind jumps straight to the idle state.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views
{
    public class WeaponAnimatorView : MonoBehaviour, IView<EWeaponAnimatorLogicUnit>
    {
        private const string IdleStateName = "Idle";
        private const string AimingParameterName = "Aiming";

        private IBinder<EWeaponAnimatorLogicUnit> _binder;
        private Animator _animator;

        private void Awake()
        {
            // The search includes inactive children, so an Animator on a disabled child is still
            // found.
            _animator = GetComponentInChildren<Animator>(true) ?? GetComponent<Animator>();
        }

        public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
        {
            _binder = binder;
            // The trigger name is the enum member's name, so the Animator needs trigger parameters
            // spelled exactly "Jump", "Reload" and "Shot".
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Jump, o => _animator.SetTrigger(EWeaponAnimatorLogicUnit.Jump.ToString()));
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Reload, o => _animator.SetTrigger(EWeaponAnimatorLogicUnit.Reload.ToString()));
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Shot, o => _animator.SetTrigger(EWeaponAnimatorLogicUnit.Shot.ToString()));
            // The payload must be a boxed bool, or the cast throws inside the listener.
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetAiming, o => _animator.SetBool(AimingParameterName, (bool) o));
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.ResetTriggers, o => { });
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Rebind, o => _animator.Play(IdleStateName));
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetActive, o => _animator.enabled = (bool) o);
        }

        public void OnDestroy()
        {
            // The binder only exists after BinderInitialize, so a view destroyed before binding
            // skips disposal.
            _binder?.Dispose();
        }
    }
}
