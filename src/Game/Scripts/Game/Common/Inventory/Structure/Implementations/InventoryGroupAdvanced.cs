/*
 * Keeps a fixed number of slots, where null marks an empty slot and an item keeps its index until
 * it is removed, swapped, replaced or sorted. Push fills the first empty slot and Remove disposes
 * an item and empties its slot without shifting the others. Both report the slot index through
 * events so listeners can mirror the layout. Counts are recomputed by scanning, and Sort and
 * RemoveAll install a new array.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryGroupAdvanced<TInventoryItem> : IInventoryGroupAdvanced<TInventoryItem> where TInventoryItem : class, IInventoryItem
    {
        public event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;
        public event Action<int, int> OnChangeOrder;

        private TInventoryItem[] _containsItems;

        public InventoryGroupAdvanced(int maxItemsCount)
        {
            MaxItemsCount = maxItemsCount;
            _containsItems = new TInventoryItem[MaxItemsCount];
        }

        public int ItemsCount => CounterItems();
        public int FreeCount => MaxItemsCount - ItemsCount;
        public int MaxItemsCount { get; private set; }

        public bool CheckAvailablePush(TInventoryItem item)
        {
            // The item argument is ignored; the answer is only whether any slot is empty.
            return Array.IndexOf(_containsItems, null) > -1;
        }

        public int Push(TInventoryItem item)
        {
            if (item != null)
            {
                // First empty slot wins: with slots [A, null, B] the item lands at index 1 and 1
                // is returned; -1 means a null item or a full group.
                var index = Array.IndexOf(_containsItems, null);
                if (index > -1)
                {
                    _containsItems[index] = item;
                    OnAddItem?.Invoke(item, index);
                    return index;
                }
            }
            return -1;
        }

        public int Remove(TInventoryItem item)
        {
            if (item != null)
            {
                var index = Array.IndexOf(_containsItems, item);
                if (index > -1)
                {
                    // The item is disposed before OnRemoveItem fires, so listeners receive an
                    // already disposed item; if it sits in several slots, only the first one is
                    // cleared.
                    item.Dispose();
                    _containsItems[index] = null;
                    OnRemoveItem?.Invoke(item, index);
                    return index;
                }
            }
            return -1;
        }

        public void RemoveAll()
        {
            // Iterates a copy because Remove writes into the array; empty slots reach Remove as
            // null and are skipped there.
            foreach (var item in _containsItems.ToArray())
            {
                Remove(item);
            }
            _containsItems = new TInventoryItem[MaxItemsCount];
        }

        public TInventoryItem GetItem(int index)
        {
            return _containsItems[index];
        }

        public TInventoryItem GetByName(string name)
        {
            return Array.Find(_containsItems, x => x != null && x.Name == name);
        }

        public int GetIndexByItem(TInventoryItem item)
        {
            return Array.IndexOf(_containsItems, item);
        }

        public IEnumerable<TInventoryItem> GetContainsItems()
        {
            // Lazy over the array held at call time: later in-place slot changes show up during
            // enumeration, but the new array from a later Sort or RemoveAll does not.
            return _containsItems.Where(x => x != null);
        }

        public void SetInventoryItemByIndex(int index, TInventoryItem item)
        {
            // Both events fire before the slot is written, so handlers still read the old item
            // there; unlike Remove, the replaced item is not disposed.
            if (_containsItems[index] != null)
            {
                OnRemoveItem?.Invoke(_containsItems[index], index);
            }
            if (item != null)
            {
                OnAddItem?.Invoke(item, index);
            }
            _containsItems[index] = item;
        }

        public bool Transpose(TInventoryItem itemFirst, TInventoryItem itemSecond)
        {
            var indexFirst = GetIndexByItem(itemFirst);
            var indexSecond = GetIndexByItem(itemSecond);
            // An item that is not found gives -1 and a false result; passing null finds the first
            // empty slot, so an item can be moved into it.
            return Transpose(indexFirst, indexSecond);
        }

        public bool Transpose(int indexFirst, int indexSecond)
        {
            if (indexFirst > -1 && indexSecond > -1 && indexFirst < MaxItemsCount && indexSecond < MaxItemsCount)
            {
                var temp = _containsItems[indexFirst];
                _containsItems[indexFirst] = _containsItems[indexSecond];
                _containsItems[indexSecond] = temp;
                OnChangeOrder?.Invoke(indexFirst, indexSecond);
                return true;
            }
            return false;
        }

        public void OnChangeItemQuantity(TInventoryItem item)
        {
            var index = Array.IndexOf(_containsItems, item);
            OnChangeQuantity?.Invoke(item, index);
        }

        public void Sort(Func<TInventoryItem, TInventoryItem, int> comparison)
        {
            var temp = new TInventoryItem[_containsItems.Length];
            // The first pass packs the items to the front in slot order, leaving all empty slots
            // at the end, where the second pass skips them.
            for (int i = 0, count = 0; i < _containsItems.Length; i++)
            {
                if (_containsItems[i] != null)
                {
                    temp[count++] = _containsItems[i];
                }
            }
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] == null)
                    continue;
                for (int j = 0; j < temp.Length; j++)
                {
                    if (temp[j] == null || i == j)
                        continue;
                    // Swapping whenever the item at i compares greater than another orders items
                    // from greatest to least: [3, 1, 2] with a numeric comparison ends as [3, 2,
                    // 1]. No event reports the new order.
                    if (comparison(temp[i], temp[j]) > 0)
                    {
                        var swapItem = temp[i];
                        temp[i] = temp[j];
                        temp[j] = swapItem;
                    }
                }
            }
            _containsItems = temp;
        }

        private int CounterItems()
        {
            int count = 0;
            for (int i = 0; i < _containsItems.Length; i++)
            {
                if (_containsItems[i] != null)
                {
                    count++;
                }
            }
            return count;
        }

        public void Dispose()
        {
            // Only drops subscribers; the items stay in their slots and are not disposed.
            OnAddItem = null;
            OnRemoveItem = null;
            OnChangeQuantity = null;
            OnChangeOrder = null;
        }
    }
}
