/*
 * Runs the local player's side of Survival looting: opening nearby drop items, taking or swapping
 * their contents, throwing items back out, and dropping the whole inventory on death. Initialize
 * must be called once with the local player before any other member, because it resolves every
 * dependency from the container and wires the events that drive the rest of the class. Entering or
 * leaving a drop-item area goes through OnDropItemsArea and OpenAndCollectDropItems into the
 * take-backpack window. Choices made in that window come back through OnTakeSelectedItems.
 * Anything thrown or dropped is serialized, spawned and then announced to other clients through
 * the sync manager.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace ShooterEngine.GameCore.Game.Survival.Operations.Implementations
{
    public class InventoryOperationsSurvival : IInventoryOperationsSurvival
    {
        /// <summary>
        /// Height added to a ground or player position so that spawned drop items sit above it.
        /// </summary>
        public const float DropItemYOffset = 1.15f;
        
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IAidKitsController _aidKitsController;
        private IArmorController _armorController;
        private IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private IDropItemMediator _dropItemMediator;
        private IDropItemSpawner _dropItemSpawner;
        private IDropItemSyncManager _dropItemSyncManager;
        private IHudController _hudController;
        private IInventoryWindow _inventoryWindow;
        private IItemsCollector _itemsCollector;
        private INetworkEventSystem _networkEventSystem;
        private INetworkProperties _networkProperties;
        private ITakeBackpackWindowController _takeBackpackWindow;
        private IWeaponDataProvider _weaponDataProvider;
        private IWeaponSelector _weaponSelector;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IAnalyticsEvents _analytics;
        private IABTestFirstDropItemGoodWeapon _aBTestFirstDropItemGoodWeapon;
        
        /// <summary>
        /// Set after any throw so that entering a drop-item area does not reopen the take window.
        /// It is cleared only when the player leaves an area with no drop items left in range.
        /// </summary>
        private bool _isThrownFromBackpack;

        public InventoryOperationsSurvival(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Called once with the local player; all fields stay null until then.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _aidKitsController = _container.Resolve<IAidKitsController>();
            _armorController = _container.Resolve<IArmorController>();
            _dailyTasksProgressStorage = _container.Resolve<IDailyTasksProgressStorage>();
            _dropItemMediator = _container.Resolve<IDropItemMediator>();
            _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
            _dropItemSyncManager = _container.Resolve<IDropItemSyncManager>();
            _hudController = _container.Resolve<IHudController>();
            _inventoryWindow = _container.Resolve<IInventoryWindow>();
            _itemsCollector = _container.Resolve<IItemsCollector>();
            _networkEventSystem = _container.Resolve<INetworkEventSystem>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _weaponSelector = _container.Resolve<IWeaponSelector>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _analytics = _container.Resolve<IAnalyticsEvents>();
            _aBTestFirstDropItemGoodWeapon = _container.Resolve<IABTestFirstDropItemGoodWeapon>();

            var gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();

            _localPlayer.Model.OnDie += LocalPlayerOnDie;
            _networkEventSystem.OnChangeMaster += masterId =>
            {
                // Drop items can be spawned from two events, master change and landing-area
                // completion. Both run only on the master, and the Count == 0 check keeps a second
                // event from spawning another batch of 60.
                if (_networkProperties.LocalPlayerIsMaster && _dropItemMediator.Count == 0)
                {
                    _dropItemSpawner.CreateAndSpawnDropItems(60);
                }
            };
            gameRoundLandingAreaController.AddOnComplete(() =>
            {
                if (_networkProperties.LocalPlayerIsMaster && _dropItemMediator.Count == 0)
                {
                    _dropItemSpawner.CreateAndSpawnDropItems(60);
                }
            });

            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea += OnDropItemsArea;
            _inventoryWindow.OnThrowItem += OnThrowItemFromInventory;
         
            _takeBackpackWindow.Initialize(_localPlayer.Inventory);
            _aidKitsController.Initialize(_localPlayer);
            _itemsCollector.Initialize(_localPlayer);
        }

        /// <summary>
        /// inArea true means entering: open unless a throw just happened or the player is dead. On
        /// leaving, other drop items still in range reopen the window; with none left, the window
        /// closes and the throw flag resets.
        /// </summary>
        private void OnDropItemsArea(bool inArea)
        {
            var dropItemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
            _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);
            if (inArea)
            {
                if (!_isThrownFromBackpack && _localPlayer.Model.IsLive)
                {
                    OpenAndCollectDropItems();
                }
            }
            else if (dropItemsInAreaCount != 0)
            {
                OpenAndCollectDropItems();
            }
            else
            {
                _windowFsm.Advance(EGameWindowType.NothingWindow);
                _isThrownFromBackpack = false;
            }
        }

        /// <summary>
        /// Does nothing when no drop items are in range. Otherwise it may let the A/B test add a
        /// weapon to the first item, counts daily-task progress per player or start backpack, and
        /// makes each item redraw the open window when it changes. It then registers the take
        /// callback, switches to the take-backpack window, draws it and hands the items to the
        /// collector.
        /// </summary>
        public void OpenAndCollectDropItems()
        {
            if(_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
            {
                return;
            }
            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
            _aBTestFirstDropItemGoodWeapon.TryAddWeaponToFirstDropItem(dropItemsInArea);
            foreach (var item in dropItemsInArea)
            {
                if (item.ItemType == EDropItemType.WeaponBackpackPlayer)
                {
                    _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenPlayerDropItem, 1);
                }
                else if (item.ItemType == EDropItemType.WeaponBackpackStart)
                {
                    _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenStartDropItem, 1);
                }

                item.OnItemChange += changedDropItem =>
                {
                    if (_takeBackpackWindow.IsOpen)
                    {
                        _takeBackpackWindow.Draw(dropItemsInArea);
                    }
                };
            }

            _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
            _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
            _takeBackpackWindow.Draw(dropItemsInArea);
            _itemsCollector.CollectItemsInArea(dropItemsInArea);
        }

        public void TryToUseAidKit()
        {
            _aidKitsController.TryToUseAidKit();
        }

        /// <summary>
        /// The selection is copied with ToArray before the loop, which removes each taken item from
        /// the window as it goes. A weapon is swapped instead of added only when no equipped slot
        /// is free and its own class is full. For example, with both large slots filled, a rifle
        /// replaces the current weapon, while a pistol with a free pistol slot is simply taken.
        /// </summary>
        private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
        {
            foreach (var itemData in itemsToTake.ToArray())
            {
                if (itemData.ItemType == EInventoryItemType.Weapon &&
                    _localPlayer.Inventory.Weapons.FreeEquipedCount == 0)
                {
                    var weaponType = _weaponDataProvider.GetWeaponData(itemData.Name).WeaponType;
                    
                    if (weaponType == EWeaponType.Pistol)
                    {
                        if (_localPlayer.Inventory.Weapons.FreePistolsCount == 0)
                        {
                            ChangeCurrentWeaponToSelected(itemData);
                            continue;
                        }
                    }
                    else
                    {
                        if (_localPlayer.Inventory.Weapons.FreeLargeCount == 0)
                        {
                            ChangeCurrentWeaponToSelected(itemData);
                            continue;
                        }
                    }
                }

                TakeItem(itemData);
            }
        }

        /// <summary>
        /// When the default weapon is in hand, the first inventory weapon is the one given up;
        /// otherwise it is the weapon in hand. The old weapon is removed and thrown, the new one is
        /// taken, made current by matching name and selected. The window is then redrawn from the
        /// area's drop items and collected again.
        /// </summary>
        private void ChangeCurrentWeaponToSelected(IInventoryItemData itemData)
        {
            var isHoldingDefaultWeapon = _localPlayer.WeaponsContainer.CurrentWeapon == _localPlayer.WeaponsContainer.DefaultWeapon;
            var currentWeapon = isHoldingDefaultWeapon ? _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault() : _localPlayer.WeaponsContainer.CurrentWeapon;
            _localPlayer.Inventory.Weapons.Remove(currentWeapon);
            OnThrowItemFromInventory(currentWeapon.Data);
            _localPlayer.AvatarHittingController.TakeItem(itemData);
            _analytics.AnalyticsBattleFinishController.AddLootTake(1);

            foreach (var weapon in _localPlayer.Inventory.Weapons.GetEquipedItems())
            {
                if (weapon.Name == itemData.Name)
                {
                    _localPlayer.WeaponsContainer.SetCurrentWeapon(weapon);
                }
            }

            _takeBackpackWindow.Remove(itemData);

            _weaponSelector.SelectWeapon(itemData.Name);

            var dropItemsInArea = _localPlayer.AvatarHittingController.DropItemsInArea;
            _takeBackpackWindow.Draw(dropItemsInArea);
            _itemsCollector.CollectItemsInArea(dropItemsInArea);
        }

        /// <summary>
        /// Normal take path: the item goes into the inventory, leaves the window and counts as one
        /// loot take for analytics.
        /// </summary>
        private void TakeItem(IInventoryItemData itemData)
        {
            _localPlayer.AvatarHittingController.TakeItem(itemData);
            _takeBackpackWindow.Remove(itemData);
            _analytics.AnalyticsBattleFinishController.AddLootTake(1);
        }

        /// <summary>
        /// A thrown item joins the first drop item in range, both locally and through the mediator,
        /// and appears in the take window. With nothing in range, a new drop item is spawned at a
        /// free place around the player, raised by DropItemYOffset. Armor is re-chosen afterwards
        /// because the thrown item may be the worn armor.
        /// </summary>
        private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
        {
            var dropItemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
            if (dropItemsInAreaCount != 0)
            {
                var dropItem = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea.FirstOrDefault();
                dropItem.AddInnerItem(thrownItemData);
                _dropItemMediator.AddInnerItem(dropItem, thrownItemData);
                _takeBackpackWindow.Add(thrownItemData);
                _takeBackpackWindow.UpdateItemViewsStates();
            }
            else
            {
                var position = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
                var dropItemPosition = new Vector3(position.x, position.y + DropItemYOffset, position.z);

                CreateDropItem(new List<IInventoryItemData> { thrownItemData }, dropItemPosition);
            }
            
            _armorController.FindAndSelectBestArmor();
            _isThrownFromBackpack = true;
        }

        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            // Item strings are joined with '#' into one payload, so two items give "a#b" and a
            // single item gives just its own string.
            var itemsDataSerialize = string.Join(('#').ToString(), itemsData.Select(i => i.Serialize()));

            var spawnedDropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, itemsDataSerialize);
            _dropItemSyncManager.SendCreateItem(spawnedDropItem);
        }

        /// <summary>
        /// On death, the whole inventory becomes one drop item above the player's position; an
        /// empty inventory spawns nothing.
        /// </summary>
        private void LocalPlayerOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assits)
        {
            if (_localPlayer.Inventory.ItemsCount != 0)
            {
                var items = _localPlayer.Inventory.GetAllIInventoryItemData();
                var position = new Vector3(_localPlayer.Position.x, _localPlayer.Position.y + DropItemYOffset, _localPlayer.Position.z);
                CreateDropItem(items, position);
            }
        }

        /// <summary>
        /// Per-frame tick forwarded to the collector and the aid-kit controller.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _itemsCollector.CustomUpdate(deltaTime);
            _aidKitsController.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Removes the three handlers added in Initialize for the throw, death and area events,
        /// then disposes the aid-kit controller.
        /// </summary>
        public void Dispose()
        {
            _inventoryWindow.OnThrowItem -= OnThrowItemFromInventory;
            _localPlayer.Model.OnDie -= LocalPlayerOnDie;
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;

            _aidKitsController.Dispose();
        }
    }
}
