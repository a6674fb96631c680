/*
 * Two view variants for the weapon selector, passed to IWeaponSelector.Initialize.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums
{
    public enum EWeaponTypeView
    {
        Default,
        Alternative,
    }
}
