/*
 * Connects a group of armor to its window view through a binder keyed by
 * EInventoryGroupWindowLogicUnit. BinderInitialize registers handlers for the view's remove and
 * transpose requests, then Initialize asks the view to set up, subscribes to four group events and
 * redraws every slot. Changes in the group reach the view as SetItem or SetItemCount events, while
 * requests from the view come back as calls on the group. Removed armor is reported through
 * OnThrowItem.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using Engine.LBV.Interfaces;
using System;
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Logics
{
    public class InventoryGroupArmorWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IArmor>
    {
        public event Action<IArmor> OnThrowItem;

        private IInventoryGroupAdvanced<IArmor> _armorGroup;
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveArmorFromView);
            // Transpose requests carry a KeyValuePair<int, int> holding the two slot indices to
            // swap.
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.Transpose, Transpose);
        }

        public void Initialize(IInventoryGroupAdvanced<IArmor> armorGroup)
        {
            _armorGroup = armorGroup;
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView);
            _armorGroup.OnAddItem += OnAddItem;
            _armorGroup.OnRemoveItem += OnRemoveItem;
            _armorGroup.OnChangeOrder += OnChangeOrder;
            _armorGroup.OnChangeQuantity += OnChangeQuantity;
            UpdateView();
        }

        private void OnAddItem(IArmor item, int index)
        {
            SetElementView(index, item);
        }

        private void OnRemoveItem(IArmor item, int index)
        {
            SetElementView(index, null);
        }

        /// <summary>
        /// The two swapped indices are ignored and every slot is redrawn.
        /// </summary>
        private void OnChangeOrder(int indexA, int indexB)
        {
            UpdateView();
        }

        /// <summary>
        /// Quantity changes go out as a separate SetItemCount event instead of SetItem; negative
        /// indices are skipped.
        /// </summary>
        private void OnChangeQuantity(IArmor inventoryItem, int index)
        {
            if (index > -1)
            {
                InventoryGroupElementData<IArmor> data = new InventoryGroupElementData<IArmor>(index, inventoryItem);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItemCount, data);
            }
        }

        /// <summary>
        /// The payload must be a boxed int; the armor is reported through OnThrowItem only when
        /// Remove returns zero or more.
        /// </summary>
        private void RemoveArmorFromView(object someObject)
        {
            int index = (int)someObject;
            IArmor storedItem = _armorGroup.GetItem(index);
            int result = _armorGroup.Remove(storedItem);

            if (result > -1)
            {
                OnThrowItem?.Invoke(storedItem);
            }
        }

        private void Transpose(object someObject)
        {
            KeyValuePair<int, int> indexer = (KeyValuePair<int, int>)someObject;

            // Only a successful swap redraws both slots, e.g. the pair (1, 3) resends slots 1 and
            // 3 with whatever the group now holds there.
            if (_armorGroup.Transpose(indexer.Key, indexer.Value))
            {
                SetElementView(indexer.Key, _armorGroup.GetItem(indexer.Key));
                SetElementView(indexer.Value, _armorGroup.GetItem(indexer.Value));
            }
        }

        private void SetElementView(int index, IArmor item)
        {
            if (index > -1)
            {
                InventoryGroupElementData<IArmor> data = new InventoryGroupElementData<IArmor>(index, item);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, data);
            }
        }

        private void UpdateView()
        {
            // Walks every slot from 0 to MaxItemsCount - 1, so empty slots are also sent, with
            // whatever GetItem returns for them.
            for (int i = 0; i < _armorGroup.MaxItemsCount; i++)
            {
                SetElementView(i, _armorGroup.GetItem(i));
            }
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState);
        }

        public void Dispose()
        {
            // Assumes Initialize has run, since the group field is used here without a null check.
            _armorGroup.OnAddItem -= OnAddItem;
            _armorGroup.OnRemoveItem -= OnRemoveItem;
            _armorGroup.OnChangeOrder -= OnChangeOrder;
            _armorGroup.OnChangeQuantity -= OnChangeQuantity;
            OnThrowItem = null;
        }
    }
}
