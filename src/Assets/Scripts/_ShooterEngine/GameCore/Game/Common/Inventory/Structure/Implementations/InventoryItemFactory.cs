/*
 * Builds inventory items of four kinds (weapons, ammo, aid kits and armor) by handing each request
 * to the injected factory for that kind. Each kind has a key overload that forwards the key to its
 * factory. It also has a data overload that builds the item from the saved item's name and then
 * adjusts the new item's quantity to match the saved quantity. The data overloads go through the
 * key overloads, so a change in key-based creation also changes how saved items are rebuilt.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
	public class InventoryItemFactory : IInventoryItemFactory
	{
		private readonly IWeaponFactory _weaponFactory;
		private readonly IAmmoFactory _ammoFactory;
		private readonly IAidKitsFactory _aidKitsFactory;
		private readonly IArmorFactory _armorFactory;

		public InventoryItemFactory(
			IWeaponFactory weaponFactory,
			IAmmoFactory ammoFactory,
			IAidKitsFactory aidKitsFactory,
			IArmorFactory armorFactory)
		{
			_weaponFactory = weaponFactory;
			_ammoFactory = ammoFactory;
			_aidKitsFactory = aidKitsFactory;
			_armorFactory = armorFactory;
		}

		/// <summary>
		/// Only weapons get the owner, and the weapon factory takes the key first and the owner
		/// second.
		/// </summary>
		public IWeapon CreateWeapon(ICharacter owner, string key)
		{
			return _weaponFactory.CreateWeapon(key, owner);
		}

		/// <summary>
		/// The owner is not passed on here, nor in the ammo and armor key overloads.
		/// </summary>
		public IAidKit CreateAidKit(ICharacter owner, string key)
		{
			return _aidKitsFactory.CreateAidKit(key);
		}

		public IAmmo CreateAmmo(ICharacter owner, string key)
		{
			return _ammoFactory.CreateAmmo(key);
		}

		public IArmor CreateArmor(ICharacter owner, string key)
		{
			return _armorFactory.CreateArmor(key);
		}

		public IWeapon CreateWeapon(ICharacter owner, IInventoryItemData inventoryItemData)
		{
			IWeapon inventoryItem = CreateWeapon(owner, inventoryItemData.Name);
			// Passes the difference between the saved quantity and the quantity the new item
			// starts with. For example, saved 5 minus a starting 1 gives 4.
			inventoryItem.Data.ChangeQuantity(inventoryItemData.Quantity - inventoryItem.Quantity);
			return inventoryItem;
		}

		public IAmmo CreateAmmo(ICharacter owner, IInventoryItemData inventoryItemData)
		{
			IAmmo inventoryItem = CreateAmmo(owner, inventoryItemData.Name);
			inventoryItem.Data.ChangeQuantity(inventoryItemData.Quantity - inventoryItem.Quantity);
			return inventoryItem;
		}

		public IArmor CreateArmor(ICharacter owner, IInventoryItemData inventoryItemData)
		{
			IArmor inventoryItem = CreateArmor(owner, inventoryItemData.Name);
			inventoryItem.Data.ChangeQuantity(inventoryItemData.Quantity - inventoryItem.Quantity);
			return inventoryItem;
		}

		public IAidKit CreateAidKit(ICharacter owner, IInventoryItemData inventoryItemData)
		{
			IAidKit inventoryItem = CreateAidKit(owner, inventoryItemData.Name);
			inventoryItem.Data.ChangeQuantity(inventoryItemData.Quantity - inventoryItem.Quantity);
			return inventoryItem;
		}
	}
}
