/*
 * Chooses which loot to pick up. It takes weapons the inventory does not already hold, as far as
 * free slots allow, plus ammo that fits equipped or chosen weapons, up to the free ammo slots.
 * FindItemsToTake clears a shared bullet-name list, then weapon selection fills it and ammo
 * selection reads it, so weapon selection must run first. The ammo query is deferred LINQ over
 * that list, so its result depends on the list's contents when it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourWeaponsAndAmmo : IItemsCollectorBehaviour
    {
        private readonly IInventoryWeaponGroup _weaponGroup;
        private readonly IInventoryGroupAdvanced<IAmmo> _ammoGroup;
        private readonly IWeaponDataProvider _weaponDataProvider;
        /// <summary>
        /// This list is reused between calls and cleared at the start of each FindItemsToTake. It
        /// holds each bullet name once.
        /// </summary>
        private readonly IList<string> _bulletNamesForTake;

        public ItemsCollectorBehaviourWeaponsAndAmmo(IInventoryWeaponGroup weaponGroup, IInventoryGroupAdvanced<IAmmo> ammoGroup, IWeaponDataProvider weaponDataProvider)
        {
            _weaponGroup = weaponGroup;
            _ammoGroup = ammoGroup;
            _weaponDataProvider = weaponDataProvider;
            _bulletNamesForTake = new List<string>();
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            _bulletNamesForTake.Clear();

            var weaponsToTake = FindWeaponsToTake(allItemsData);
            var ammosToTake = FindAmmosToTake(allItemsData);

            return weaponsToTake.Concat(ammosToTake);
        }

        private IEnumerable<IInventoryItemData> FindWeaponsToTake(IList<IInventoryItemData> allItemsData)
        {
            // Equipped weapons are not picked up, but they contribute their bullet names so that
            // loot ammo for them still qualifies.
            var equippedWeaponsData = _weaponGroup.GetContainsItems().Select(i => i.Data);
            foreach (var itemData in equippedWeaponsData)
            {
                AddBulletNameForWeapon(itemData);
            }

            var itemLootWeapons = new List<IInventoryItemData>();

            foreach (var itemData in allItemsData)
            {
                if (itemData.ItemType == EInventoryItemType.Weapon)
                {
                    var findWeaponByName = _weaponGroup.GetWeaponByName(itemData.Name) != null;
                    // Skips weapons already held under the same name and duplicate loot entries of
                    // one name, keeping the first one.
                    var findAlreadyAddedWeapon = itemLootWeapons.Any(i => i.Name == itemData.Name);

                    if (!findWeaponByName && !findAlreadyAddedWeapon)
                    {
                        itemLootWeapons.Add(itemData);
                    }
                }
            }

            // Sorts by WeaponType in descending enum order, so higher-valued types get first claim
            // on free slots.
            var itemLootWeaponsOrdered = itemLootWeapons.OrderByDescending(i => _weaponDataProvider.GetWeaponData(i.Name).WeaponType);

            var weaponsToPlaceInInventory = GetWeaponsToPlaceInInventory(itemLootWeaponsOrdered);

            return weaponsToPlaceInInventory;
        }

        private IEnumerable<IInventoryItemData> GetWeaponsToPlaceInInventory(IEnumerable<IInventoryItemData> orderedWeapons)
        {
            // Any weapon uses general equipped slots first. Only when none remain does a weapon
            // fall back to the pistol or large slots, depending on its type.
            var freeEquippedCount = _weaponGroup.FreeEquipedCount;
            var freeLargeCount = _weaponGroup.FreeLargeCount;
            var freePistolCount = _weaponGroup.FreePistolsCount;

            var res = new List<IInventoryItemData>();
            foreach (var itemWeaponData in orderedWeapons)
            {
                var weaponType = _weaponDataProvider.GetWeaponData(itemWeaponData.Name).WeaponType;

                // Example: with 1 equipped, 0 large and 1 pistol slot free, and loot ordered as
                // two non-pistol weapons then a pistol, the first weapon takes the equipped slot.
                // The second non-pistol weapon is skipped. The pistol takes the pistol slot.
                if (freeEquippedCount > 0)
                {
                    res.Add(itemWeaponData);
                    AddBulletNameForWeapon(itemWeaponData);
                    freeEquippedCount--;
                }
                else
                {
                    if (weaponType == EWeaponType.Pistol)
                    {
                        if (freePistolCount > 0)
                        {
                            res.Add(itemWeaponData);
                            AddBulletNameForWeapon(itemWeaponData);
                            freePistolCount--;
                        }
                    }
                    else
                    {
                        if (freeLargeCount > 0)
                        {
                            res.Add(itemWeaponData);
                            AddBulletNameForWeapon(itemWeaponData);
                            freeLargeCount--;
                        }
                    }
                }
            }

            return res;
        }

        private void AddBulletNameForWeapon(IInventoryItemData weaponData)
        {
            var bulletName = _weaponDataProvider.GetWeaponData(weaponData.Name).BulletName;
            // The Contains check keeps names unique, so weapons that share a bullet type add it
            // only once.
            if (!_bulletNamesForTake.Contains(bulletName))
            {
                _bulletNamesForTake.Add(bulletName);
            }
        }

        private IEnumerable<IInventoryItemData> FindAmmosToTake(IList<IInventoryItemData> allItemsData)
        {
            var freeCount = _ammoGroup.FreeCount;

            // Ammo matches when its item Name equals a collected BulletName. Take caps the result
            // at the free ammo count read here, and a count of zero or less takes nothing.
            var res = allItemsData.Where(i => i.ItemType == EInventoryItemType.Ammo && _bulletNamesForTake.Any(b => b == i.Name)).Take(freeCount);

            return res;
        }
    }
}
