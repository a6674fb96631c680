/*
 * Lists the operation keys for weapon selector logic, covering view setup, adding and removing
 * weapons, bullet display, and selection.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums
{
    public enum EWeaponSelectorLogicUnit
    {
        InitializeView,
        AddWeapon,
        RemoveWeapon,

        SetCurrentWeaponBulletCount,
        SetWeaponBulletStrings,

        SetWeaponsMagazineFullnessValues,

        SelectWeapon,
        SelectWeaponFromView,

        SetDefaultWeaponSelectState,
        DefaultWeaponButtonPress
    }
}
