/*
 * Base for inventory items that hold a data record and a list of nested items. Type, name and
 * quantity are read from that record on each access, so changes to it show at once. Derived items
 * may override adding, removing and disposing, and removing an item that is not held throws.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public abstract class AbstractInventoryItem : IInventoryItem
    {
        /// <summary>
        /// Nested items in insertion order; adding does not check for duplicates, so the same item
        /// can appear more than once.
        /// </summary>
        protected readonly IList<IInventoryItem> _containItems;

        protected AbstractInventoryItem(IInventoryItemData inventoryItemData)
        {
            Data = inventoryItemData;
            _containItems = new List<IInventoryItem>();
        }

        public IInventoryItemData Data { get; }
        public EInventoryItemType ItemType => Data.ItemType;
        public string Name => Data.Name;
        public int Quantity => Data.Quantity;

        public IEnumerable<IInventoryItem> GetContainedItems()
        {
            return _containItems;
        }

        public virtual void PushItem(IInventoryItem item)
        {
            _containItems.Add(item);
        }

        public virtual void PopItem(IInventoryItem item)
        {
            // Without this check, Remove would return false quietly; here a missing item raises an
            // ArgumentException naming the item. Remove takes out only the first match.
            if (_containItems.Contains(item))
            {
                _containItems.Remove(item);
            }
            else
            {
                throw new ArgumentException(string.Format("Error. Item name: {0}, type: {1}, not contains", item.Data.Name, item.Data.ItemType));
            }
        }

        public virtual void Dispose()
        {
            
        }
    }
}
