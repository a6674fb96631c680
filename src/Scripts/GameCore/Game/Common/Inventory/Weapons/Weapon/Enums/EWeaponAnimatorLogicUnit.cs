/*
 * One logic unit key for each method of IWeaponAnimatorController.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums
{
    public enum EWeaponAnimatorLogicUnit
    {
        Jump,
        Reload,
        Shot,
        SetAiming,
        ResetTriggers,
        Rebind,
        SetActive,
    }
}
