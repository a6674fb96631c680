/*
 * Declares a weapon's animation driver: shot, jump, reload, aiming, trigger reset, rebind and
 * activation, each also keyed in EWeaponAnimatorLogicUnit.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponAnimatorController : ILogic<EWeaponAnimatorLogicUnit>
    {
        void Shot();
        void Jump();

        void Reload();

        void SetAimingState(bool state);

        void ResetTriggers();

        void Rebind();
     
        void SetActive(bool state);
    }
}
