/*
 * Declares an indexed group of one item type, parallel to the basic group. It adds push checks,
 * index lookup, swapping by index or by item, and sorting with a caller-supplied comparison.
 * OnChangeOrder reports two int indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryGroupAdvanced<TInventoryItem> : IDisposable
        where TInventoryItem : IInventoryItem
    {
        event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;
        event Action<int, int> OnChangeOrder;

        int ItemsCount { get; }
        int FreeCount { get; }
        int MaxItemsCount { get; }

        bool CheckAvailablePush(TInventoryItem item);

        int GetIndexByItem(TInventoryItem item);

        /// <summary>
        /// Push and Remove return an int, unlike the void PushItem and PopItem of the basic group.
        /// </summary>
        int Push(TInventoryItem item);

        int Remove(TInventoryItem item);

        void RemoveAll();

        TInventoryItem GetByName(string name);

        TInventoryItem GetItem(int index);

        IEnumerable<TInventoryItem> GetContainsItems();

        void SetInventoryItemByIndex(int index, TInventoryItem item);

        bool Transpose(int firstIndex, int secondIndex);

        bool Transpose(TInventoryItem first, TInventoryItem second);

        void OnChangeItemQuantity(TInventoryItem item);

        void Sort(Func<TInventoryItem, TInventoryItem, int> comparison);
    }
}
