/*
 * Weapon categories; None is first, so it is the enum's zero default.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums
{
    public enum EWeaponType
    {
        None,
        Default,
        Melee,
        Pistol,
        Shotgun,
        Sniper,
        Rifle,
        SubmashineGun,
        MashineGun,
    }
}
