/*
 * Gathers every item inside a set of nearby drop items, lets the armor, aid-kit and
 * weapon-and-ammo behaviours choose which ones the local player should take, marks those in the
 * take-backpack window, and then takes them one by one on a timer driven by CustomUpdate.
 * Initialize must run before CollectItemsInArea, because the behaviours are built there from the
 * player's inventory. After a 0.3 second delay, one queued item is tried every 0.2 seconds. Taking
 * armor when no armor slot is free first throws out a worse armor, either into an existing nearby
 * drop item or into a newly spawned one.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollector : IItemsCollector, IUpdatable
    {
        /// <summary>
        /// Height added to the free spot beside the avatar when a new drop item is spawned for
        /// thrown armor.
        /// </summary>
        public const float DropItemYOffset = 1.15f;
        private const float TimerBetweenItemsMaxValue = 0.2f;
        private const float TimerBeforeItemsMaxValue = 0.3f;

        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly ITakeBackpackWindowController _takeBackpackWindowController;

        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDropItemSpawner _dropItemSpawner;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly IAnalyticsEvents _analytics;

        private ItemsCollectorBehaviourArmors _armorsCollector;
        private ItemsCollectorBehaviourAidKits _aidKitsCollector;
        private ItemsCollectorBehaviourWeaponsAndAmmo _weaponsAndAmmoCollector;

        /// <summary>
        /// Flat list of every item found in the scanned drop items; it is refilled on each scan and
        /// shrinks as items are taken.
        /// </summary>
        private readonly IList<IInventoryItemData> _allItemsData;
        /// <summary>
        /// Items chosen for taking, in the order armors, aid kits, then weapons and ammo;
        /// CustomUpdate walks it by index.
        /// </summary>
        private readonly List<IInventoryItemData> _itemsToTake;

        private IPlayer _localPlayer;

        /// <summary>
        /// Null means the timer is stopped, and CustomUpdate relies on that to tell which phase is
        /// running.
        /// </summary>
        private float? _timerBefore;
        private float? _timerBetween;
        /// <summary>
        /// Index in _itemsToTake of the next item to try.
        /// </summary>
        private int _itemsToTakeCounter;

        public ItemsCollector(IWeaponDataProvider weaponDataProvider,
            ITakeBackpackWindowController takeBackpackWindowController, 
            IDropItemMediator dropItemMediator, 
            IDropItemSpawner dropItemSpawner, 
            IDropItemSyncManager dropItemSyncManager, 
            IAnalyticsEvents analytics)
        {
            _weaponDataProvider = weaponDataProvider;

            _takeBackpackWindowController = takeBackpackWindowController;

            _dropItemMediator = dropItemMediator;
            _dropItemSpawner = dropItemSpawner;
            _dropItemSyncManager = dropItemSyncManager;

            _analytics = analytics;

            _allItemsData = new List<IInventoryItemData>();
            _itemsToTake = new List<IInventoryItemData>();
        }

        /// <summary>
        /// The three collectors created here are used without null checks by CollectItemsInArea, so
        /// this call has to come first.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _armorsCollector = new ItemsCollectorBehaviourArmors(_localPlayer.Inventory.Armor);
            _aidKitsCollector = new ItemsCollectorBehaviourAidKits(_localPlayer.Inventory.AidKits);
            _weaponsAndAmmoCollector 
                = new ItemsCollectorBehaviourWeaponsAndAmmo(_localPlayer.Inventory.Weapons, _localPlayer.Inventory.Ammos, _weaponDataProvider);
        }

        public void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea)
        {
            // A new scan starts from empty lists; _itemsToTakeCounter is not reset here but only
            // when the initial delay ends.
            _allItemsData.Clear();
            _itemsToTake.Clear();

            foreach (var dropItem in dropItemsInArea)
            {
                foreach (var itemData in dropItem.GetItems())
                {
                    _allItemsData.Add(itemData);
                }
            }

            // Every behaviour sees the full item list, and the order of these calls sets the order
            // in which items are taken.
            _itemsToTake.AddRange(_armorsCollector.FindItemsToTake(_allItemsData));
            _itemsToTake.AddRange(_aidKitsCollector.FindItemsToTake(_allItemsData));
            _itemsToTake.AddRange(_weaponsAndAmmoCollector.FindItemsToTake(_allItemsData));

            foreach (var itemToTake in _itemsToTake)
            {
                // Chosen items are shown as disabled-selected until they are taken;
                // UpdateItemViewsStates applies the states.
                _takeBackpackWindowController.SetItemViewState(itemToTake, EInventoryGroupBackpackItemState.DisabledSelected);
            }

            _takeBackpackWindowController.UpdateItemViewsStates();

            // Restarts the initial delay, so a fresh scan postpones taking by another 0.3 seconds.
            _timerBefore = TimerBeforeItemsMaxValue;
        }

        private void TryTakeItem(IInventoryItemData itemToTake)
        {
            // With the window closed the item is skipped, and the counter still moves past it, so
            // it is not tried again.
            if (_takeBackpackWindowController.IsOpen)
            {
                // With no free armor slot, a worse armor has to be swapped out; if none exists,
                // the item is shown as disabled and left on the ground.
                if (itemToTake.ItemType == EInventoryItemType.Armor && _localPlayer.Inventory.Armor.FreeCount == 0)
                {
                    var worseArmor = _armorsCollector.GetWorseArmorInInventory(itemToTake);
                    if (worseArmor != null)
                    {
                        // The armor is thrown before taking so that a slot is free for the new
                        // one.
                        ThrowArmor(worseArmor);
                        TakeItem(itemToTake);
                    }
                    else
                    {
                        _takeBackpackWindowController.SetItemViewState(itemToTake, EInventoryGroupBackpackItemState.Disabled);
                    }
                }
                else
                {
                    TakeItem(itemToTake);
                }
            }
        }

        private void TakeItem(IInventoryItemData itemToTake)
        {
            _allItemsData.Remove(itemToTake);
            _takeBackpackWindowController.Remove(itemToTake);
            _localPlayer.AvatarHittingController.TakeItem(itemToTake);
            // Counts one loot take per item for the battle-finish analytics.
            _analytics.AnalyticsBattleFinishController.AddLootTake(1);
        }

        private void ThrowArmor(IArmor armorToThrow)
        {
            var dropItemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
            // If drop items are in range, the armor joins the first of them both locally and
            // through the mediator; otherwise a new drop item is spawned beside the avatar.
            if (dropItemsInAreaCount != 0)
            {
                var dropItem = _localPlayer.AvatarHittingController.DropItemsInArea.FirstOrDefault();
                dropItem.AddInnerItem(armorToThrow.Data);
                _dropItemMediator.AddInnerItem(dropItem, armorToThrow.Data);
            }
            else
            {
                var pointAround = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
                var point = new Vector3(pointAround.x, pointAround.y + DropItemYOffset, pointAround.z);

                CreateDropItem(new List<IInventoryItemData> { armorToThrow.Data }, point);
            }

            // The thrown armor shows up again in the take window as an available item before it
            // leaves the inventory.
            _takeBackpackWindowController.Add(armorToThrow.Data);
            _takeBackpackWindowController.UpdateItemViewsStates();

            _localPlayer.Inventory.Armor.Remove(armorToThrow);
        }

        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            // Each item's serialized form is joined with '#', so two items become one string like
            // "a#b" for the spawner.
            var sData = string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            var dropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, sData);
            
            // Announces the spawned drop item through the sync manager.
            _dropItemSyncManager.SendCreateItem(dropItem);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Phase one counts down the delay; once it reaches zero or below, phase two starts and
            // the counter is rewound.
            if (_timerBefore.HasValue)
            {
                _timerBefore -= deltaTime;
                if (_timerBefore <= 0f)
                {
                    _timerBefore = null;

                    _timerBetween = TimerBetweenItemsMaxValue;

                    _itemsToTakeCounter = 0;
                }
            }

            // Both phases can run in the same frame, so the first item is tried about 0.5 seconds
            // after the scan. After that, each expiry resets the timer to 0.2 and tries the next
            // item; at 60 fps with 16.7 ms frames, that is about one item every 12 frames.
            if (_timerBetween.HasValue)
            {
                _timerBetween -= deltaTime;

                if (_timerBetween <= 0f)
                {
                    _timerBetween = TimerBetweenItemsMaxValue;

                    if (_itemsToTakeCounter < _itemsToTake.Count)
                    {
                        TryTakeItem(_itemsToTake[_itemsToTakeCounter]);

                        _itemsToTakeCounter++;
                    }
                    else
                    {
                        // Past the last item the timer stops and the cycle ends; the list is kept
                        // until the next scan.
                        _timerBetween = null;
                    }
                }
            }
        }
    }
}
