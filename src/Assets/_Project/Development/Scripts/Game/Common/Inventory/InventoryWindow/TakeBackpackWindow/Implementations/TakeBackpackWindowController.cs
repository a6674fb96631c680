/*
 * Keeps the take-backpack window's item list in step with the backpack items it is given, and
 * turns item selection into a take callback. Draw compares the given items with the current ones:
 * it spawns a pooled TakeBackpackItemView for each new item, refreshes each existing one and
 * despawns the ones that are gone. Each view is also registered with the operations object for its
 * item type, and those objects hold per-state view lists. BinderInitialize and Initialize must run
 * before Draw, Add or Show, because those use the binder and the operations map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackWindowController : ITakeBackpackWindowController, ILogic<ETakeBackpackWindowLogicUnit>, IWindow
    {
        private const string BackpackItemPrefabName = "TakeBackpackItem";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        private readonly ITranslator _translator;

        /// <summary>
        /// Holds the per-type state bookkeeping. Lookups throw KeyNotFoundException for any item
        /// type not registered in Initialize.
        /// </summary>
        private readonly IDictionary<EInventoryItemType, ITakeBackpackOperations> _operationsDictionary;
        /// <summary>
        /// Maps each item currently shown to its view. Keys match by the item data's Equals and
        /// GetHashCode.
        /// </summary>
        private readonly IDictionary<IInventoryItemData, TakeBackpackItemView> _dataDictionary;

        private Action<IEnumerable<IInventoryItemData>> _onTake;

        private IInventory _inventory;
        private IBinder<ETakeBackpackWindowLogicUnit> _binder;

        public bool IsOpen { get; private set; }


        public TakeBackpackWindowController(IPoolWrapper poolWrapper, IWindowFSM<EGameWindowType> windowFsm, ITranslator translator)
        {
            _poolWrapper = poolWrapper;
            _windowFsm = windowFsm;
            _translator = translator;

            _operationsDictionary = new Dictionary<EInventoryItemType, ITakeBackpackOperations>();
            _dataDictionary = new Dictionary<IInventoryItemData, TakeBackpackItemView>();
        }


        public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.CloseButtonPress, OnCloseButtonPress);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.TakeButtonPress, OnTakeButtonPress);
        }

        /// <summary>
        /// Initialize must run only once, because a second call hits Dictionary.Add with the same
        /// keys and throws ArgumentException. Weapons, ammo, aid kits and armor each get their own
        /// operations object bound to the same inventory.
        /// </summary>
        public void Initialize(IInventory inventory)
        {
            _inventory = inventory;

            _operationsDictionary.Add(EInventoryItemType.Weapon, new TakeBackpackWeaponsOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.Ammo, new TakeBackpackAmmoOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.AidKit, new TakeBackpackAidKitOperations(_inventory));
            _operationsDictionary.Add(EInventoryItemType.Armor, new TakeBackpackArmorOperations(_inventory));
        }

        public void Draw(IEnumerable<IInventoryItemData> receivedData)
        {
            // The keys are copied with ToArray because removing entries while enumerating the live
            // key collection would throw InvalidOperationException.
            foreach (var itemData in _dataDictionary.Keys.ToArray())
            {
                if (!receivedData.Contains(itemData))
                {
                    Remove(itemData);
                    _dataDictionary.Remove(itemData);
                }
            }

            // After the removal pass, each received item is either new and spawned, or already
            // present and refreshed. For example, shown {A,B} and received {B,C} removes A,
            // refreshes B and adds C.
            foreach (var data in receivedData)
            {
                if (!_dataDictionary.ContainsKey(data))
                {
                    Add(data);
                }
                else
                {
                    UpdateItemData(data);
                }
            }
        }

        /// <summary>
        /// Flattens the items of all drop items into one list and diffs it with the same logic as
        /// the other Draw overload.
        /// </summary>
        public void Draw(IEnumerable<IDropItem> dropItems)
        {
            var data = new List<IInventoryItemData>();

            foreach (var dropItem in dropItems)
            {
                foreach (var item in dropItem.GetItems())
                {
                    data.Add(item);
                }
            }

            Draw(data);
        }

        public void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state)
        {
            // Item data that is not currently shown is ignored.
            if (_dataDictionary.ContainsKey(itemData))
            {
                _operationsDictionary[itemData.ItemType].SetViewState(_dataDictionary[itemData], state);
            }
        }

        public void Add(IInventoryItemData itemData)
        {
            // A duplicate Add is a no-op, so each item data has at most one view.
            if (!_dataDictionary.ContainsKey(itemData))
            {
                // The view is spawned at the origin with no parent. The AttachObject event below
                // is what hands it to the window's layout.
                var instantiatedGameObject =
                    _poolWrapper.Spawn(BackpackItemPrefabName, Vector3.zero, null);

                var itemView = instantiatedGameObject.GetComponent<TakeBackpackItemView>();
                
                itemView.Initialize(_poolWrapper, _translator);
                // SetData has to come before the registration below, because itemView.Type is only
                // set inside SetData.
                itemView.SetData(itemData);

                _operationsDictionary[itemView.Type].AddItemViewToDictionary(EInventoryGroupBackpackItemState.Normal, itemView);

                itemView.SetOnItemSelectedChange(OnItemSelectedChange);

                _dataDictionary.Add(itemData, itemView);

                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.AttachObject, itemView);
                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.UpdateViewportSize, null);
            }
        }

        private void OnItemSelectedChange(TakeBackpackItemView itemView, bool isSelect)
        {
            _operationsDictionary[itemView.Type].OnChange(itemView, isSelect);
        }

        public void Remove(IInventoryItemData itemData)
        {
            if (_dataDictionary.ContainsKey(itemData))
            {
                var itemView = _dataDictionary[itemData];

                // The view is unregistered from every state list of its type before it goes back
                // to the pool, so the counts used by UpdateItemViewsStates no longer include it.
                _operationsDictionary[itemData.ItemType].RemoveContainedElementFromAllDictionaries(itemView);
                itemView.Despawn();

                _dataDictionary.Remove(itemData);
                _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.UpdateViewportSize, null);
            }
        }

        private void UpdateItemData(IInventoryItemData itemData)
        {
            _dataDictionary[itemData].SetData(itemData);
        }

        public void Show()
        {
            _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Show, null);
            IsOpen = true;
        }

        public void Close()
        {
            // Keys are copied first because Remove mutates _dataDictionary during the loop.
            foreach (var itemData in _dataDictionary.Keys.ToArray())
            {
                Remove(itemData);
            }

            foreach (var operation in _operationsDictionary.Values)
            {
                operation.Clear();
            }

            _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.Hide, null);
            IsOpen = false;
        }

        private void OnTakeButtonPress(object someObject)
        {
            // The query is deferred. It is evaluated only when the callback enumerates it, and it
            // reads the views' states at that moment.
            var selectedItems = _dataDictionary
                .Where(d => d.Value.CurrentState == EInventoryGroupBackpackItemState.Selected)
                .Select(d => d.Key);

            _onTake?.Invoke(selectedItems);

            // States are recomputed after the take so the inventory's new free counts are applied
            // to the remaining views.
            UpdateItemViewsStates();
        }

        private void OnCloseButtonPress(object someObject)
        {
            // Closing through the button also takes whatever is selected before the window state
            // machine moves to NothingWindow.
            OnTakeButtonPress(someObject);
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }

        public void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake)
        {
            _onTake = onTake;
        }

        /// <summary>
        /// Each operations object first updates its own views. Then ammo, aid kits and armor are
        /// capped: once the DisabledSelected count of a type reaches that inventory section's
        /// FreeCount, every Selected and Normal view of that type becomes Disabled. For example,
        /// ammo with FreeCount 2 and two DisabledSelected views leaves no other ammo view
        /// clickable. Weapons get no such cap in this method.
        /// </summary>
        public void UpdateItemViewsStates()
        {
            foreach (var operation in _operationsDictionary.Values)
            {
                operation.UpdateViewStates();
            }

            var ammoOperations = _operationsDictionary[EInventoryItemType.Ammo];
            var aidKitOperations = _operationsDictionary[EInventoryItemType.AidKit];
            var armorOperations = _operationsDictionary[EInventoryItemType.Armor];

            if (ammoOperations.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >= _inventory.Ammos.FreeCount)
            {
                ammoOperations.SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Disabled);
                ammoOperations.SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
            }

            if (aidKitOperations.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >= _inventory.AidKits.FreeCount)
            {
                aidKitOperations.SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Disabled);
                aidKitOperations.SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
            }

            if (armorOperations.GetCountOfState(EInventoryGroupBackpackItemState.DisabledSelected) >= _inventory.Armor.FreeCount)
            {
                armorOperations.SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Disabled);
                armorOperations.SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
            }
        }
    }
}
