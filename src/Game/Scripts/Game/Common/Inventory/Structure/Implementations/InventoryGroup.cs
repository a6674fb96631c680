/*
 * A generic ordered list of one kind of item, with a capacity figure and events that report adds,
 * removes and quantity changes along with the item's list index. Pushing and popping change the
 * list first, then raise the matching event; popping also disposes the item. The capacity is used
 * only by index lookup and by the free count.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryGroup<TInventoryItem> : IInventoryGroup<TInventoryItem> where TInventoryItem : class, IInventoryItem
    {
        public event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;

        private readonly IList<TInventoryItem> _containsItems;

        public InventoryGroup(int maxItemsCount)
        {
            _containsItems = new List<TInventoryItem>();
            MaxItemsCount = maxItemsCount;
        }

        public int ItemsCount => _containsItems.Count;
        public int FreeCount => MaxItemsCount - ItemsCount;
        public int MaxItemsCount { get; private set; }

        public IEnumerable<TInventoryItem> GetContainsItems()
        {
            return _containsItems;
        }

        public TInventoryItem GetFirstItem(string name)
        {
            // Uses exact ordinal string equality and returns the first match, or null if there is
            // none.
            return _containsItems.FirstOrDefault(i => i.Name == name);
        }

        public TInventoryItem GetInventoryItemByIndex(int index)
        {
            // An index below the capacity but past the last item is an empty slot and gives null.
            // For example, with capacity 8 and 3 items, index 5 returns null while index 8 throws.
            if (index < MaxItemsCount)
            {
                if (index < _containsItems.Count)
                {
                    return _containsItems[index];
                }

                return null;
            }

            throw new Exception("The index exceeds the maximum number of items");
        }

        public void SetInventoryItemByIndex(int index, TInventoryItem item)
        {
            // Only writes to existing positions; an index at or past the count is ignored, the
            // list does not grow, and no event is raised.
            if (index < _containsItems.Count)
            {
                _containsItems[index] = item;
            }
        }

        public void PushItem(TInventoryItem item)
        {
            if (item == null)
            {
                return;
            }
            _containsItems.Add(item);
            // IndexOf finds the first equal entry, so if the item was already present, the event
            // reports the earlier position.
            OnAddItem?.Invoke(item, _containsItems.IndexOf(item));
        }

        public void PopItem(TInventoryItem item)
        {
            if (item == null)
            {
                return;
            }
            // The index is read before Remove so the event can still report where the item was. An
            // item that is not in the list is still disposed and is reported with index -1.
            item.Dispose();
            var index = _containsItems.IndexOf(item);
            _containsItems.Remove(item);
            OnRemoveItem?.Invoke(item, index);
        }

        public void RemoveAll()
        {
            // ToArray copies the list first, because PopItem removes from it during the loop.
            foreach (var item in _containsItems.ToArray())
            {
                PopItem(item);
            }
        }

        public void ChangeItemQuantity(TInventoryItem item)
        {
            var index = _containsItems.IndexOf(item);
            // The list is not changed here; listeners re-read the quantity from the item itself.
            OnChangeQuantity?.Invoke(item, index);
        }

        public void Dispose()
        {
            OnAddItem = null;
            OnRemoveItem = null;
        }
    }

}
