/*
 * Declares a factory with a creator for each of weapons, ammo, armor and aid kits, each in two
 * overloads. One overload takes a string key and the other an existing IInventoryItemData. Both
 * overloads take an ICharacter owner for the created item.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItemFactory
    {
        IWeapon CreateWeapon(ICharacter owner, string key);
        IAmmo CreateAmmo(ICharacter owner, string key);
        IArmor CreateArmor(ICharacter owner, string key);
        IAidKit CreateAidKit(ICharacter owner, string key);

        IWeapon CreateWeapon(ICharacter owner, IInventoryItemData inventoryItemData);
        IAmmo CreateAmmo(ICharacter owner, IInventoryItemData inventoryItemData);
        IArmor CreateArmor(ICharacter owner, IInventoryItemData inventoryItemData);
        IAidKit CreateAidKit(ICharacter owner, IInventoryItemData inventoryItemData);
    }
}
