/*
 * Connects a group of aid kits to its window view through a binder keyed by
 * EInventoryGroupWindowLogicUnit. BinderInitialize must run first, because Initialize uses the
 * stored binder to ask the view to set itself up, then subscribes to the group's add and remove
 * events and sends every held aid kit to its slot. A remove request from the view takes the kit
 * out of the group and reports it through OnThrowItem.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using Engine.LBV.Interfaces;
using System;


namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Logics
{
    public class InventoryGroupAidKitsWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAidKit>
    {
        /// <summary>
        /// Raised with the removed kit only after the group has accepted its removal.
        /// </summary>
        public event Action<IAidKit> OnThrowItem;

        private IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;    
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveAidKitFromView);
        }

        public void Initialize(IInventoryGroupAdvanced<IAidKit> aidKitsGroup)
        {
            _aidKitsGroup = aidKitsGroup;
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView);
            _aidKitsGroup.OnAddItem += OnAddItem;
            _aidKitsGroup.OnRemoveItem += OnRemoveItem;
            UpdateView();
        }

        /// <summary>
        /// Handles a removal request from the view, whose payload must be a boxed int slot index; a
        /// Remove result below zero counts as failure, so nothing is reported.
        /// </summary>
        private void RemoveAidKitFromView(object someObject)
        {
            int index = (int)someObject;
            IAidKit storedItem = _aidKitsGroup.GetItem(index);
            int result = _aidKitsGroup.Remove(storedItem);

            if (result > -1)
            {
                OnThrowItem?.Invoke(storedItem);
            }
        }

        /// <summary>
        /// Negative indices are dropped, so an item the group gives no slot never reaches the view;
        /// OnRemoveItem passes null here for the slot that was vacated.
        /// </summary>
        private void SetElementView(int index, IAidKit item)
        {
            if (index > -1)
            {
                InventoryGroupElementData<IAidKit> data = new InventoryGroupElementData<IAidKit>(index, item);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, data);
            }
        }

        private void UpdateView()
        {
            // Only held kits are sent, each to the slot the group reports for it; slots without a
            // kit get no event.
            foreach (IAidKit item in _aidKitsGroup.GetContainsItems())
            {
                int index = _aidKitsGroup.GetIndexByItem(item);
                SetElementView(index, item);
            }
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState);
        }

        public void Dispose()
        {
            // Clearing subscribers first means a disposed logic no longer reports thrown kits; the
            // group unsubscribe is skipped when Initialize never ran.
            OnThrowItem = null;
            if (_aidKitsGroup != null)
            {
                _aidKitsGroup.OnAddItem -= OnAddItem;
                _aidKitsGroup.OnRemoveItem -= OnRemoveItem;
            }
        }

        private void OnAddItem(IAidKit item, int index)
        {
            SetElementView(index, item);
        }

        private void OnRemoveItem(IAidKit item, int index)
        {
            SetElementView(index, null);
        }
    }
}
