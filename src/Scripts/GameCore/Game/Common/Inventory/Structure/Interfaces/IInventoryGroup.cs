/*
 * Declares a disposable group of one item type with a maximum count. Items can be read by index or
 * as the first match by name, and changed through PushItem, PopItem, SetInventoryItemByIndex and
 * RemoveAll. Three events report additions, removals and quantity changes.
 */
using System;
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryGroup<TInventoryItem> : IDisposable
        where TInventoryItem : IInventoryItem
    {
        event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;

        int ItemsCount { get; }
        int FreeCount { get; }
        int MaxItemsCount { get; }


        IEnumerable<TInventoryItem> GetContainsItems();

        TInventoryItem GetFirstItem(string name);
        TInventoryItem GetInventoryItemByIndex(int index);
        void SetInventoryItemByIndex(int index, TInventoryItem item);

        void PushItem(TInventoryItem item);

        void PopItem(TInventoryItem item);

        void RemoveAll();

        void ChangeItemQuantity(TInventoryItem item);
    }

    /// <summary>
    /// Event signature shared by both group interfaces, passing the item affected and an index.
    /// </summary>
    public delegate void OnInvetoryItemDelegate<TInventoryItem>(TInventoryItem inventoryItem, int index)
        where TInventoryItem : IInventoryItem;
}
