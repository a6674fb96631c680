/*
 * Builds backpack drop items. Each one starts as a pooled "DropItem" prefab spawned at
 * Vector3.zero and attached under the "_DropItemsParent" group. Its DropItemView receives the
 * pool, and a BackpackDropItem holding the item type and a serialized contents string is bound to
 * that view. Start backpacks carry either a given string or a freshly rolled random loadout, and
 * player backpacks always carry a given string. Only the overloads that take a position place the
 * item; the parameterless one leaves it at the origin for the caller (DropItemSpawner) to move.
 * None of these methods calls Build, which the spawner does afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Controllers;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Implementations;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Views;
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemFactory : IDropItemFactory
    {
        /// <summary>
        /// Pool key passed to Spawn for every drop item this factory makes.
        /// </summary>
        private const string DropItemPrefabName = "DropItem";
        /// <summary>
        /// Parent group name under which every spawned drop item is attached.
        /// </summary>
        private const string DropItemsParentName = "_DropItemsParent";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _gameObjectParentStorage;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IAmmoDataProvider _ammoDataProvider;
        private readonly IArmorDataProvider _armorDataProvider;
        private readonly IAidKitsDataProvider _aidKitsDataProvider;

        public DropItemFactory(IPoolWrapper poolWrapper,
            IGameObjectParentStorage gameObjectParentStorage,
            IInventoryItemFactory inventoryItemFactory,
            IWeaponDataProvider weaponDataProvider,
            IAmmoDataProvider ammoDataProvider,
            IArmorDataProvider armorDataProvider,
            IAidKitsDataProvider aidKitsDataProvider)
        {
            _poolWrapper = poolWrapper;
            _gameObjectParentStorage = gameObjectParentStorage;
            _inventoryItemFactory = inventoryItemFactory;
            _weaponDataProvider = weaponDataProvider;
            _ammoDataProvider = ammoDataProvider;
            _armorDataProvider = armorDataProvider;
            _aidKitsDataProvider = aidKitsDataProvider;
        }

        /// <summary>
        /// Rolls a new random loadout and serializes each entry, joining them with '#': three
        /// entries serializing to a, b and c give "a#b#c". '#'.ToString() turns the char into the
        /// string separator this string.Join call takes.
        /// </summary>
        public IDropItem CreateDropStartItem()
        {
            return Create(EDropItemType.WeaponBackpackStart, string.Join('#'.ToString(), CreateStartItems().Select(i => i.Serialize())));
        }

        /// <summary>
        /// Uses the caller's serialized contents as they are, instead of rolling a loadout, then
        /// moves the item to the given position.
        /// </summary>
        public IDropItem CreateDropStartItem(Vector3 position, string value)
        {
            IDropItem dropItem = Create(EDropItemType.WeaponBackpackStart, value);
            dropItem.SetPosition(position);
            return dropItem;
        }

        /// <summary>
        /// Same path as the positioned start item, but tagged WeaponBackpackPlayer, so mediator
        /// queries by type count it separately.
        /// </summary>
        public IDropItem CreateDropCharacterItem(Vector3 position, string value)
        {
            IDropItem dropItem = Create(EDropItemType.WeaponBackpackPlayer, value);
            dropItem.SetPosition(position);
            return dropItem;
        }

        /// <summary>
        /// Spawns at the origin, parents the object, then wires the view before binding.
        /// GetComponent returns null when the prefab lacks a DropItemView, and SetDependences would
        /// then fail on it.
        /// </summary>
        private IDropItem Create(EDropItemType itemType, string value)
        {
            GameObject gameObject = _poolWrapper.Spawn(DropItemPrefabName, Vector3.zero);
            _gameObjectParentStorage.AttachObject(DropItemsParentName, gameObject.transform);
            DropItemView dropItemView = gameObject.GetComponent<DropItemView>();
            dropItemView.SetDependences(_poolWrapper);

            // The model gets the inventory item factory and weapon data provider alongside the raw
            // string, and is bound to the view before it is returned.
            BackpackDropItem dropItem = new BackpackDropItem(itemType, value, _inventoryItemFactory, _weaponDataProvider);
            dropItem.Bind(dropItemView);
            return dropItem;
        }

        /// <summary>
        /// The three fixed entries are always present: one random weapon with count 1, the ammo
        /// named by that weapon's BulletName, and one random ammo type. The random ammo may be the
        /// same type as the weapon's, which gives two separate entries.
        /// </summary>
        private IEnumerable<IInventoryItemData> CreateStartItems()
        {
            WeaponData weaponData = _weaponDataProvider.GetWeaponData(_weaponDataProvider.GetRandomWeaponKey());
            AmmoData weaponAmmoData = _ammoDataProvider.GetAmmoData(weaponData.BulletName);
            AmmoData randomAmmoData = _ammoDataProvider.GetAmmoData(_ammoDataProvider.GetRandomAmmoKey());

            var items = new List<IInventoryItemData>
            {
                new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1),
                new InventoryItemData(weaponAmmoData.Name, weaponAmmoData.Icon, EInventoryItemType.Ammo, weaponAmmoData.Quantity),
                new InventoryItemData(randomAmmoData.Name, randomAmmoData.Icon, EInventoryItemType.Ammo, randomAmmoData.Quantity)
            };

            // Random here is UnityEngine.Random, and Random.value lies in [0, 1]. Each armor and
            // aid kit is rolled on its own, so a ChanceToDrop of 0.3 drops about 30% of the time
            // and 0 never drops. AddRange runs the query at once, so each call rolls exactly once
            // per entry.
            items.AddRange(_armorDataProvider.GetAllArmorsData().Where(a => Random.value < a.ChanceToDrop)
                .Select(a => new InventoryItemData(a.Name, a.Icon, EInventoryItemType.Armor, a.RestoredArmor)));
            items.AddRange(_aidKitsDataProvider.GetAllAidKitsData().Where(a => Random.value < a.ChanceToDrop)
                .Select(a => new InventoryItemData(a.Name, a.Icon, EInventoryItemType.AidKit, a.Quantity)));
            return items;
        }
    }
}
