/*
 * Manages the local player's pickups and drops on the polygon scene. Initialize resolves
 * collaborators from the container, fills every ammo type, spawns one weapon drop item per weapon
 * type, and subscribes to the player's death, drop-item area and inventory-throw events. Entering
 * or leaving a drop-item area opens the take-backpack window. Its take callback either puts each
 * selected item straight into the inventory or swaps it for a held weapon when slots are full.
 * Thrown items join the first drop item in range or a new one spawned nearby, and a flag set on
 * throw blocks auto-opening until the player leaves every drop-item area.
 */
namespace ShooterEngine.GameCore.Game.Polygon.Operations.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Characters.Interfaces;
    using Common.Characters.Player.Interfaces;
    using Common.DropItems.Interfaces;
    using Common.Enums;
    using Common.HudController.Enums;
    using Common.HudController.Interfaces;
    using Common.Inventory.Armor.Interfaces;
    using Common.Inventory.Ammo.Interfaces;
    using Common.Inventory.InventoryWindow.Interfaces;
    using Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
    using Common.Inventory.Structure.Enums;
    using Common.Inventory.Structure.Implementations;
    using Common.Inventory.Structure.Interfaces;
    using Common.Inventory.Weapons.Enums;
    using Common.Inventory.Weapons.Weapon.Interfaces;
    using Common.Inventory.Weapons.WeaponSelector.Interfaces;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.Extensions.WindowFSM.Interfaces;
    using Interfaces;
    using SpawnPoints.Interfaces;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Drop items polygon.
    /// </summary>
    public class InventoryOperationsPolygon : IInventoryOperationsPolygon, IDisposable, IUpdatable
    {
        /// <summary>
        /// Vertical lift added to a ground position before spawning a drop item; a free place at
        /// (3, 0, 5) becomes (3, 1.15, 5).
        /// </summary>
        public const float DropItemYOffset = 1.15f;

        /// <summary>
        /// Services are resolved from this container in Initialize rather than injected, so every
        /// other field stays null until Initialize has run.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IDropItemSpawner _dropItemSpawner;
        private ITakeBackpackWindowController _takeBackpackWindow;
        private IDropItemMediator _dropItemMediator;
        private IHudController _hudController;
        private IWeaponSelector _weaponSelector;
        private ISpawnPointProviderPolygon _spawnPointProvider;
        private IWeaponDataProvider _weaponDataProvider;
        private IAmmoDataProvider _ammoDataProvider;
        private IInventoryItemFactory _inventoryItemFactory;
        private IInventoryWindow _inventoryWindow;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IArmorController _armorController;
        /// <summary>
        /// Set by each throw from the inventory and cleared only when the player leaves drop-item
        /// areas with none left in range; while set, entering an area does not open the take
        /// window.
        /// </summary>
        private bool _isThrownFromBackpack;

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryOperationsPolygon"/> class.
        /// </summary>
        /// <param name="container"> The container. </param>
        public InventoryOperationsPolygon(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Must be called once before any other member. Every field it fills is used by the
        /// handlers it subscribes here, and Dispose unsubscribes the same three handlers.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
            _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
            _dropItemMediator = _container.Resolve<IDropItemMediator>();
            _hudController = _container.Resolve<IHudController>();
            _weaponSelector = _container.Resolve<IWeaponSelector>();

            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _ammoDataProvider = _container.Resolve<IAmmoDataProvider>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();
            _inventoryItemFactory = _container.Resolve<IInventoryItemFactory>();
            _inventoryWindow = _container.Resolve<IInventoryWindow>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _armorController = _container.Resolve<IArmorController>();

            _localPlayer.Model.OnDie += LocalPlayerOnDie;
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea += OnDropItemsArea;

            _inventoryWindow.OnThrowItem += OnThrowItemFromInventory;

            // The take window is bound to the inventory before the drop items below are spawned,
            // so it has its target if an area event fires right away.
            _takeBackpackWindow.Initialize(_localPlayer.Inventory);

            AwardPlayerWithAmmo();
            CreateWeaponDropItems();
        }

        /// <summary>
        /// Gives the player one ammo entry for each ammo type the data provider lists, each set to
        /// 999999 rounds.
        /// </summary>
        private void AwardPlayerWithAmmo()
        {
            var allAmmoData = _ammoDataProvider.GetAllAmmoData();

            foreach (var ammoData in allAmmoData)
            {
                var ammo = _inventoryItemFactory.CreateAmmo(_localPlayer, ammoData.Name);
                // ChangeQuantity takes a delta. Passing the negated current quantity first cancels
                // whatever amount the factory created, so the next call leaves exactly 999999.
                ammo.Data.ChangeQuantity(-ammo.Data.Quantity);
                ammo.Data.ChangeQuantity(999999);

                _localPlayer.Inventory.Ammos.Push(ammo);
            }
        }

        /// <summary>
        /// Spawns one drop item per weapon type that has data. It holds all weapons of that type,
        /// each serialized with quantity 1 and joined with '#'.
        /// </summary>
        private void CreateWeaponDropItems()
        {
            var weaponDatas = _weaponDataProvider.GetAllWeaponDatas()
                .Where(w => w.WeaponType != EWeaponType.Default);
            var spawnPoints = _spawnPointProvider.GetAllDropItemsPoints();
            var weaponsType = Enum.GetValues(typeof(EWeaponType))
                .Cast<EWeaponType>().ToList();

            // The check counts every enum value, Default included, because spawn points are
            // indexed by each type's position in the full enum list.
            if (spawnPoints.Count < weaponsType.Count)
            {
                throw new Exception("Error. Count of DropItems spawn points must be equal or more than WeaponTypes");
            }

            foreach (var weaponType in weaponsType)
            {
                // Default data was filtered out above, so the Default type never produces a drop
                // item and its spawn point stays empty.
                var weaponDatasByType = weaponDatas.Where(w => w.WeaponType == weaponType);
                if (weaponDatasByType.Count() > 0)
                {
                    List<string> items = new();
                    foreach (var weaponData in weaponDatasByType)
                    {
                        InventoryItemData inventoryItemData = new(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
                        items.Add(inventoryItemData.Serialize());
                    }

                    string itemsData = string.Join('#'.ToString(), items);

                    // A type at position 2 of the enum's value list spawns at spawnPoints[2], so
                    // every type keeps a fixed point across runs.
                    var spawnPoint = spawnPoints[weaponsType.IndexOf(weaponType)];

                    _dropItemSpawner.CreateAndSpawnDropItem(spawnPoint.Position, itemsData);
                }
            }
        }

        /// <summary>
        /// Handles entering or leaving any drop-item area and toggles the HUD action button to
        /// match.
        /// </summary>
        private void OnDropItemsArea(bool inArea)
        {
            var dropItemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;

            _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);

            if (inArea)
            {
                // Dead players and players who just threw an item do not get the take window on
                // entering.
                if (!_isThrownFromBackpack && _localPlayer.Model.IsLive)
                {
                    OpenAndCollectDropItems();
                }
            }
            else
            {
                // Leaving with no drop items left in range closes the window and clears the throw
                // flag. Leaving one of several overlapping areas redraws the window for those
                // still in range.
                if (dropItemsInAreaCount == 0)
                {
                    _windowFsm.Advance(EGameWindowType.NothingWindow);
                    _isThrownFromBackpack = false;
                }
                else
                {
                    OpenAndCollectDropItems();
                }
            }
        }

        /// <summary>
        /// Shows the take window for every drop item in range. Returns early when none are in
        /// range.
        /// </summary>
        public void OpenAndCollectDropItems()
        {
            if (_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
            {
                return;
            }

            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;

            foreach (var dropItem in dropItemsInArea)
            {
                // While the window is open, any content change in one of these drop items redraws
                // the whole window from the same collection.
                dropItem.OnItemChange += changedDropItem =>
                {
                    if (_takeBackpackWindow.IsOpen)
                    {
                        _takeBackpackWindow.Draw(dropItemsInArea);
                    }
                };
            }

            // The take callback is registered before the window is switched to and drawn, so a
            // take action in the new window reaches OnTakeSelectedItems.
            _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
            _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
            _takeBackpackWindow.Draw(dropItemsInArea);
        }

        /// <summary>
        /// Routes each selected item. A weapon swaps out the current one only when no equip slot is
        /// free and no slot of its kind is free: a pistol checks pistol slots and any other type
        /// checks large slots. Every other case takes the item directly.
        /// </summary>
        private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
        {
            // The selection is copied before the loop because each branch removes items from the
            // take window while it runs.
            foreach (var itemData in itemsToTake.ToArray())
            {
                if (itemData.ItemType == EInventoryItemType.Weapon)
                {
                    if (_localPlayer.Inventory.Weapons.FreeEquipedCount == 0)
                    {
                        var weaponType = _weaponDataProvider.GetWeaponData(itemData.Name).WeaponType;

                        if (weaponType == EWeaponType.Pistol)
                        {
                            if (_localPlayer.Inventory.Weapons.FreePistolsCount == 0)
                            {
                                ChangeCurrentWeaponToSelected(itemData);
                            }
                            else
                            {
                                TakeItem(itemData);
                            }
                        }
                        else
                        {
                            if (_localPlayer.Inventory.Weapons.FreeLargeCount == 0)
                            {
                                ChangeCurrentWeaponToSelected(itemData);
                            }
                            else
                            {
                                TakeItem(itemData);
                            }
                        }
                    }
                    else
                    {
                        TakeItem(itemData);
                    }
                }
                else
                {
                    TakeItem(itemData);
                }
            }
        }

        /// <summary>
        /// Swaps the held weapon for the selected one. If the default weapon is in hand, the first
        /// weapon in the inventory is thrown instead, since the default weapon cannot be given up.
        /// </summary>
        private void ChangeCurrentWeaponToSelected(IInventoryItemData itemData)
        {
            bool isCurrentItemDefaultWeapon = _localPlayer.WeaponsContainer.CurrentWeapon == _localPlayer.WeaponsContainer.DefaultWeapon;
            var currentWeapon = isCurrentItemDefaultWeapon ? _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault() : _localPlayer.WeaponsContainer.CurrentWeapon;

            _localPlayer.Inventory.Weapons.Remove(currentWeapon);
            // Going through the normal throw path puts the old weapon into the drop item in range
            // and sets the throw flag.
            OnThrowItemFromInventory(currentWeapon.Data);

            _localPlayer.AvatarHittingController.TakeItem(itemData);

            var newCurrentWeapon = _localPlayer.Inventory.Weapons.GetEquipedItems();

            // The newly taken weapon is matched by name among the equipped items and made current
            // before the selector is updated.
            foreach (var weapon in newCurrentWeapon)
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
        }

        /// <summary>
        /// Moves one item into the inventory and removes it from the take window.
        /// </summary>
        private void TakeItem(IInventoryItemData itemData)
        {
            _localPlayer.AvatarHittingController.TakeItem(itemData);
            _takeBackpackWindow.Remove(itemData);
        }

        /// <summary>
        /// Places an item thrown from the inventory into the world.
        /// </summary>
        private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
        {
            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;

            // If a drop item is in range, the item is added to the first one, both locally and
            // through the mediator. An open take window gets it added and its item states
            // refreshed.
            if (_localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount != 0)
            {
                var dropItem = dropItemsInArea.FirstOrDefault();

                dropItem.AddInnerItem(thrownItemData);
                _dropItemMediator.AddInnerItem(dropItem, thrownItemData);

                if (_takeBackpackWindow.IsOpen)
                {
                    _takeBackpackWindow.Add(thrownItemData);
                    _takeBackpackWindow.UpdateItemViewsStates();
                }
            }
            else
            {
                // With no drop item in range, a new one holding just this item is spawned at a
                // free spot near the player, raised by DropItemYOffset.
                var freePlaceAround = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();

                var position = new Vector3(freePlaceAround.x, freePlaceAround.y + DropItemYOffset, freePlaceAround.z);

                CreateDropItem(new List<IInventoryItemData>() { thrownItemData }, position);
            }

            // Armor is reselected after every throw, since the thrown item may have been the worn
            // armor.
            _armorController.FindAndSelectBestArmor();

            _isThrownFromBackpack = true;
        }

        /// <summary>
        /// Serializes items and joins them with '#', the same format CreateWeaponDropItems uses,
        /// then spawns one drop item holding them all.
        /// </summary>
        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            string serializedData = string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            _dropItemSpawner.CreateAndSpawnDropItem(position, serializedData);
        }

        private void LocalPlayerOnDie(
            Common.Characters.Avatars.Enums.EHitType hitType,
            Common.Characters.Avatars.Enums.EDamageType damageType,
            Common.Inventory.Weapons.Enums.EWeaponType weaponType,
            int damageOwnerId,
            int weaponId,
            int[] assits)
        {
            // On death the whole inventory drops as one item at the player's position, raised by
            // DropItemYOffset. An empty inventory spawns nothing. The damage details are not used
            // here.
            if (_localPlayer.Inventory.ItemsCount != 0)
            {
                var inventoryItems = _localPlayer.Inventory.GetAllIInventoryItemData();
                var position = new Vector3(_localPlayer.Position.x, _localPlayer.Position.y + DropItemYOffset, _localPlayer.Position.z);
                CreateDropItem(inventoryItems, position);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// Undoes the three subscriptions made in Initialize, so it must only run after Initialize.
        /// </summary>
        public void Dispose()
        {
            _inventoryWindow.OnThrowItem -= OnThrowItemFromInventory;
            _localPlayer.Model.OnDie -= LocalPlayerOnDie;
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;
        }
    }
}
