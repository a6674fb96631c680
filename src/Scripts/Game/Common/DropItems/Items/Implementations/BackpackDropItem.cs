/*
 * Models a dropped backpack that holds several inventory items. The items are kept as a list
 * parsed from a '#'-separated string and written back into Value after every change. A local
 * character takes one item through Take. Take picks a helper by item type, and the helper checks
 * for free room in the matching inventory section, builds the item with the factory, pushes it and
 * reports the removal to the drop item mediator. Adding or removing items rewrites Value and
 * raises OnItemChange, so listeners see the new contents.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Implementations
{
	public class BackpackDropItem : BaseDropItem
	{
		private readonly IInventoryItemFactory _inventoryItemFactory;
		private readonly IWeaponDataProvider _weaponDataProvider;

		/// <summary>
		/// Count and GetItems read this list, and every change after construction rebuilds Value
		/// from it rather than the other way round.
		/// </summary>
		private readonly IList<IInventoryItemData> _inventoryItems;
		public override int Count => _inventoryItems.Count;


		public BackpackDropItem(EDropItemType itemType, string value,
			IInventoryItemFactory inventoryItemFactory, IWeaponDataProvider weaponDataProvider) : base(itemType)
		{
			_inventoryItemFactory = inventoryItemFactory;
			_weaponDataProvider = weaponDataProvider;
			// Each '#'-separated segment becomes one InventoryItemData, so a value with two
			// separators yields three items in their original order; Value keeps the incoming
			// string as it is.
			_inventoryItems = value.Split('#').Select(s => new InventoryItemData(s)).ToList<IInventoryItemData>();
			Value = value;
		}
		
		public override IEnumerable<IInventoryItemData> GetItems()
		{
			return _inventoryItems;
		}

		public override void Take(ICharacter character, IInventoryItemData inventoryData)
		{
			// Only the local player's character takes items here; calls for any other character do
			// nothing.
			if (!character.IsLocal)
			{
				return;
			}

			// Items not in this backpack are ignored, and a failed take (no room or an unhandled
			// type) leaves the list untouched.
			if (!_inventoryItems.Contains(inventoryData) || !TakeItem(character, inventoryData))
			{
				return;
			}

			// The helpers have already asked the mediator to remove the item, and this removal is
			// guarded by Contains, so an item that is already gone raises no second change event.
			RemoveInnerItem(inventoryData);
		}

		private bool TakeItem(ICharacter character, IInventoryItemData inventoryData)
		{
			switch (inventoryData.ItemType)
			{
				case EInventoryItemType.Weapon:
					return TakeWeapon(character, inventoryData);
				case EInventoryItemType.Armor:
					return TakeArmor(character, inventoryData);
				case EInventoryItemType.AidKit:
					return TakeAidKit(character, inventoryData);
				case EInventoryItemType.Ammo:
					return TakeAmmo(character, inventoryData);
				// Item types without a handler cannot be taken and report failure.
				default:
					return false;
			}
		}

		private bool TakeWeapon(ICharacter character, IInventoryItemData inventoryItemData)
		{
			var weaponData = _weaponDataProvider.GetWeaponData(inventoryItemData.Name);

			// The weapon data is looked up by the item's name, and the weapon inventory uses its
			// type and name to decide whether it can accept it.
			if (!character.Inventory.Weapons.CheckAvailablePush(weaponData.WeaponType, weaponData.WeaponName))
			{
				return false;
			}

			var weapon = _inventoryItemFactory.CreateWeapon(character, inventoryItemData);

			character.Inventory.Weapons.Push(weapon);
			_dropItemMediator.RemoveInnerItem(this, inventoryItemData);

			return true;
		}

		private bool TakeArmor(ICharacter character, IInventoryItemData inventoryData)
		{
			// Zero or negative free slots means the section is full, so nothing is created or
			// removed; aid kits and ammo follow the same rule.
			if (character.Inventory.Armor.FreeCount <= 0)
			{
				return false;
			}

			var armor = _inventoryItemFactory.CreateArmor(character, inventoryData);

			character.Inventory.Armor.Push(armor);
			_dropItemMediator.RemoveInnerItem(this, inventoryData);

			return true;
		}

		private bool TakeAidKit(ICharacter character, IInventoryItemData inventoryData)
		{
			if (character.Inventory.AidKits.FreeCount <= 0)
			{
				return false;
			}

			var aidKit = _inventoryItemFactory.CreateAidKit(character, inventoryData);

			character.Inventory.AidKits.Push(aidKit);
			_dropItemMediator.RemoveInnerItem(this, inventoryData);

			return true;
		}

		private bool TakeAmmo(ICharacter character, IInventoryItemData inventoryData)
		{
			if (character.Inventory.Ammos.FreeCount <= 0)
			{
				return false;
			}

			var ammo = _inventoryItemFactory.CreateAmmo(character, inventoryData);

			character.Inventory.Ammos.Push(ammo);
			_dropItemMediator.RemoveInnerItem(this, inventoryData);

			return true;
		}

		public override void AddInnerItem(IInventoryItemData inventoryData)
		{
			if (!_inventoryItems.Contains(inventoryData))
			{
				_inventoryItems.Add(inventoryData);
				// Every remaining item is serialized again and joined with '#': items that
				// serialize to "x" and "y" give "x#y", the format the constructor parses.
				Value = string.Join('#'.ToString(), _inventoryItems.Select(i => i.Serialize()));
				RaiseOnItemChange(this);
			}
		}

		public override void RemoveInnerItem(IInventoryItemData inventoryData)
		{
			if (_inventoryItems.Contains(inventoryData))
			{
				_inventoryItems.Remove(inventoryData);
				Value = string.Join('#'.ToString(), _inventoryItems.Select(i => i.Serialize()));
				RaiseOnItemChange(this);
			}
		}
	}
}
