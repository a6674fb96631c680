/*
 * Turns each animation request into an EWeaponAnimatorLogicUnit event on a binder, with null as
 * the payload when there is none and a bool for the aiming and active states. BinderInitialize
 * must be called first, since every method dereferences _binder without a check.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class WeaponAnimatorController : IWeaponAnimatorController
    {
        /// <summary>
        /// Null until BinderInitialize; this class keeps no other state.
        /// </summary>
        private IBinder<EWeaponAnimatorLogicUnit> _binder;

        public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Shot()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Shot, null);
        }

        public void Jump()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Jump, null);
        }

        public void Reload()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Reload, null);
        }

        public void SetAimingState(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetAiming, state);
        }

        public void ResetTriggers()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.ResetTriggers, null);
        }

        public void Rebind()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Rebind, null);
        }

        public void SetActive(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetActive, state);
        }
    }
}
