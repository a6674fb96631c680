/*
 * Works out which A/B test group the player belongs to for a first-loot experiment. For one group,
 * it also tops up the first loot containers the player opens with a strong weapon and ammo.
 * Initialize must run first: it fills the good-weapon list and chooses the data source. It uses
 * internal data if external loading failed, external data if already loaded, and otherwise waits
 * for the OnLoaded event. Until Compose assigns a group, the player stays in Control, so
 * TryAddWeaponToFirstDropItem does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.ABTests.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.ABTests.Implementations
{
    [Obsolete]
    public class ABTestFirstDropItemGoodWeapon : IABTestFirstDropItemGoodWeapon
    {
        private readonly IABTestsInternalDataProvider _aBTestsInternalDataProvider;
        private readonly IABTestsExternalDataProvider _aBTestsExternalDataProvider;
        private readonly IABTestsGroupsStorage _aBTestsGroupsStorage;
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IAmmoDataProvider _ammoDataProvider;
        private readonly IList<string> _goodWeaponsNames;
        private int _groupId;
        /// <summary>
        /// Set by the first qualifying call and never cleared, so the bonus is applied at most once
        /// per instance.
        /// </summary>
        private bool _wasOpenedItem;

        public ABTestFirstDropItemGoodWeapon(IABTestsInternalDataProvider aBTestsInternalDataProvider,
            IABTestsExternalDataProvider aBTestsExternalDataProvider,
            IABTestsGroupsStorage aBTestsGroupsStorage,
            IWeaponDataProvider weaponDataProvider,
            IAmmoDataProvider ammoDataProvider)
        {
            _aBTestsInternalDataProvider = aBTestsInternalDataProvider;
            _aBTestsExternalDataProvider = aBTestsExternalDataProvider;
            _aBTestsGroupsStorage = aBTestsGroupsStorage;
            _weaponDataProvider = weaponDataProvider;
            _ammoDataProvider = ammoDataProvider;
            _goodWeaponsNames = new List<string>();
            // Starting in Control makes TryAddWeaponToFirstDropItem a no-op until Compose assigns
            // a real group.
            _groupId = (int) EABTestGroup.Control;
        }

        public void Initialize()
        {
            _goodWeaponsNames.Add("M249");
            _goodWeaponsNames.Add("BenelliM4");
            _goodWeaponsNames.Add("TommyGun");

            if (_aBTestsExternalDataProvider.IsLoadFail)
            {
                Compose(_aBTestsInternalDataProvider);
                return;
            }

            if (_aBTestsExternalDataProvider.IsLoaded)
            {
                Compose(_aBTestsExternalDataProvider);
                return;
            }

            // If external data is neither loaded nor failed, composition waits for this event, and
            // calls made before it fires still see the Control group.
            _aBTestsExternalDataProvider.OnLoaded += () => { Compose(_aBTestsExternalDataProvider); };
        }

        private void Compose(IABTestsDataProvider aBTestsDataProvider)
        {
            var data = aBTestsDataProvider.GetData(EABTestType.AllTests);
            var dataTest = aBTestsDataProvider.GetData(EABTestType.FirstDropItemGoodWeaponTest);
            // If the data for either key is missing, the current group stays as it was.
            if (data == null || dataTest == null)
            {
                return;
            }

            // The global switch and this test's switch must both be on to use a stored or newly
            // created group; otherwise the test's configured default group applies.
            if (data.Enabled && dataTest.Enabled)
            {
                var groupId = _aBTestsGroupsStorage.GetGroupOrCreateNew(EABTestType.FirstDropItemGoodWeaponTest);
                SetGroupId(groupId);
            }
            else
            {
                SetGroupId(dataTest.DefaultGroup);
            }
        }

        private void SetGroupId(int groupId)
        {
            _groupId = groupId;
        }

        public void TryAddWeaponToFirstDropItem(IEnumerable<IDropItem> dropItemsInArea)
        {
            if (_groupId != (int) EABTestGroup.FirstDropItem || _wasOpenedItem)
            {
                return;
            }

            // The flag is set before the search, so the one chance is used up even if the area has
            // no drop items.
            _wasOpenedItem = true;
            var matchingWeaponName = GetMatchingWeaponName(dropItemsInArea);
            if (string.IsNullOrEmpty(matchingWeaponName))
            {
                // The int overload of Random.Range excludes the upper bound, so with three names
                // the index is 0, 1 or 2.
                var weaponRandomIndex = UnityEngine.Random.Range(0, _goodWeaponsNames.Count);
                var weaponName = _goodWeaponsNames[weaponRandomIndex];
                // Create weapon and ammo items
                var weaponData = _weaponDataProvider.GetWeaponData(weaponName);
                var weaponInventoryItemData = new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
                // For example, a weapon with a BulletCount of 30 gets 3 × 30 = 90 rounds.
                var ammoInventoryItemData = GetAmmoItemFromName(weaponData, 3);

                //update DropItem
                dropItemsInArea.FirstOrDefault()?.AddInnerItem(weaponInventoryItemData);
                // Both items go only to the first drop item, and an empty sequence gets nothing.
                dropItemsInArea.FirstOrDefault()?.AddInnerItem(ammoInventoryItemData);
            }
            else
            {
                var weaponData = _weaponDataProvider.GetWeaponData(matchingWeaponName);
                // A good weapon is already there, so only two clips of ammo are added, for example
                // 2 × 30 = 60 rounds.
                var ammoInventoryItemData = GetAmmoItemFromName(weaponData, 2);

                //update DropItem
                dropItemsInArea.FirstOrDefault()?.AddInnerItem(ammoInventoryItemData);
            }
        }

        private IInventoryItemData GetAmmoItemFromName(GameCore.Game.Common.Inventory.Weapons.Data.WeaponData weaponData,
            int numberOfClips)
        {
            var ammoData = _ammoDataProvider.GetAmmoData(weaponData.BulletName);
            var newItem = new InventoryItemData(ammoData.Name, ammoData.Icon, ammoData.Type,
                weaponData.BulletCount * numberOfClips);
            return newItem;
        }

        private string GetMatchingWeaponName(IEnumerable<IDropItem> dropItemsInArea)
        {
            foreach (var dropItem in dropItemsInArea)
            {
                foreach (var dropItemData in dropItem.GetItems())
                {
                    // The name must match exactly and the type must be Weapon, so an ammo item
                    // with the same name does not count; the first match in enumeration order
                    // wins.
                    if (_goodWeaponsNames.Contains(dropItemData.Name) && dropItemData.ItemType == EInventoryItemType.Weapon)
                    {
                        return dropItemData.Name;
                    }
                }
            }

            // Null tells the caller that no good weapon is present, which triggers the random
            // weapon branch.
            return null;
        }
    }
}
