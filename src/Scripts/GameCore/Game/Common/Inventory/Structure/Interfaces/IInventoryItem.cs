/*
 * Declares a disposable inventory item carrying its IInventoryItemData, type, name and quantity.
 * It can hold other items, managed through PushItem, PopItem and GetContainedItems.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItem : IDisposable
    {
        IInventoryItemData Data { get; }

        EInventoryItemType ItemType { get; }

        string Name { get; }
        int Quantity { get; }

        IEnumerable<IInventoryItem> GetContainedItems();

        void PushItem(IInventoryItem item);

        void PopItem(IInventoryItem item);
    }
}
