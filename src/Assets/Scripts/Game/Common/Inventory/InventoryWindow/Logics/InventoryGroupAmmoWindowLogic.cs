/*
 * Connects an ammo inventory group to its window view through a binder keyed by
 * EInventoryGroupWindowLogicUnit. BinderInitialize must run before Initialize, which uses the
 * binder to build the view and fill it. Adding or removing ammo re-sorts the group and sends every
 * slot again, while a quantity change sends only that slot's count. A removal request from the
 * view takes the item out of the group and raises OnThrowItem. Dispose unsubscribes from the
 * group.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using Engine.LBV.Interfaces;
using System;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Logics
{
    public class InventoryGroupAmmoWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAmmo>
    {
        public event Action<IAmmo> OnThrowItem;

        private IInventoryGroupAdvanced<IAmmo> _ammoGroup;
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveAmmoFromView);
        }

        public void Initialize(IInventoryGroupAdvanced<IAmmo> ammoGroup)
        {
            _ammoGroup = ammoGroup;
            _ammoGroup.OnAddItem += OnChangeItem;
            _ammoGroup.OnRemoveItem += OnChangeItem;
            _ammoGroup.OnChangeQuantity += OnChangeQuantity;
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView);
            UpdateAllElements();
        }

        private void OnChangeItem(IAmmo ammoItem, int index)
        {
            UpdateAllElements();
        }

        /// <summary>
        /// The view sends the slot index boxed as an object, so any other type fails the cast.
        /// </summary>
        private void RemoveAmmoFromView(object someObject)
        {
            int index = (int)someObject;
            IAmmo storedItem = _ammoGroup.GetItem(index);
            int result = _ammoGroup.Remove(storedItem);

            // Subscribers hear about the throw only when the group reports that the removal
            // worked.
            if (result > -1)
            {
                OnThrowItem?.Invoke(storedItem);
            }
        }

        private void UpdateAllElements()
        {
            // Sorts by ascending SortOrder; for example, orders 3 and 1 compare as 2, so order 1
            // comes first. Sorting before sending keeps the view's slot indices in line with the
            // group.
            _ammoGroup.Sort((x, y) => x.AmmoData.SortOrder - y.AmmoData.SortOrder);

            // Runs up to MaxItemsCount rather than the number of items, so empty slots are sent
            // too and the view can clear them.
            for (int i = 0; i < _ammoGroup.MaxItemsCount; i++)
            {
                UpdateElement(i, _ammoGroup.GetItem(i));
            }
        }

        private void UpdateElement(int index, IAmmo item)
        {
            InventoryGroupElementData<IAmmo> data = new InventoryGroupElementData<IAmmo>(index, item);
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, data);
        }

        private void OnChangeQuantity(IAmmo inventoryItem, int index)
        {
            InventoryGroupElementData<IAmmo> data = new InventoryGroupElementData<IAmmo>(index, inventoryItem);
            // Changes only the count shown, without re-sorting or refreshing other slots.
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItemCount, data);
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState);
        }

        public void Dispose()
        {
            _ammoGroup.OnAddItem -= OnChangeItem;
            _ammoGroup.OnRemoveItem -= OnChangeItem;
            _ammoGroup.OnChangeQuantity -= OnChangeQuantity;
            // Drops all throw subscribers; the binder listener added in BinderInitialize is not
            // removed here.
            OnThrowItem = null;
        }
    }
}
