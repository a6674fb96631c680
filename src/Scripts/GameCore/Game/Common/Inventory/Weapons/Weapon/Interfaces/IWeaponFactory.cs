/*
 * Declares a factory building an IWeapon from a weapon key for an owning character.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponFactory
    {
        IWeapon CreateWeapon(string weaponKey, ICharacter owner);
    }
}
