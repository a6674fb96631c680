/*
 * Keeps the registry of live drop items and serves as an event hub around them. Register ignores
 * an item already present and UnRegister removes it. AddInnerItem and RemoveInnerItem store
 * nothing and only relay to subscribers. Queries count items by type or find one by position, and
 * Dispose empties the list and drops every subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemMediator : IDropItemMediator
    {
        private readonly IList<IDropItem> _dropItems;

        public event Action OnItemsCreated;
        public event Action<IDropItem, IInventoryItemData> OnAddInnerItem;
        public event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;

        public int Count => _dropItems.Count;

        public DropItemMediator()
        {
            _dropItems = new List<IDropItem>();
        }

        public void Register(IDropItem dropItem)
        {
            // Contains uses the item's equality, so registering the same item twice keeps a single
            // entry.
            if (!_dropItems.Contains(dropItem))
            {
                _dropItems.Add(dropItem);
            }
        }

        public void UnRegister(IDropItem dropItem)
        {
            _dropItems.Remove(dropItem);
        }

        /// <summary>
        /// Only raises the event; the drop item's contents are not touched here.
        /// </summary>
        public void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            OnAddInnerItem?.Invoke(dropItem, itemData);
        }

        public void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            OnRemoveInnerItem?.Invoke(dropItem, itemData);
        }

        public int GetCountByType(EDropItemType dropItemType)
        {
            return _dropItems.Count(d => d.ItemType == dropItemType);
        }

        /// <summary>
        /// Unity's Vector3 == treats nearly equal vectors as equal, so a tiny float difference
        /// still matches. The first match wins, and null is returned when nothing matches.
        /// </summary>
        public IDropItem GetDropItemByPosition(Vector3 position)
        {
            return _dropItems.FirstOrDefault(d => d.Position == position);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers must not register or unregister
        /// while enumerating it, or List throws InvalidOperationException.
        /// </summary>
        public IEnumerable<IDropItem> GetDropItems()
        {
            return _dropItems;
        }

        public void RaiseOnItemsCreated()
        {
            OnItemsCreated?.Invoke();
        }

        public void DestroyAll()
        {
            // Loops over a ToArray snapshot so the loop still completes if DestroyWithoutSync
            // changes the list. The method itself does not clear the list.
            foreach (IDropItem dropItem in _dropItems.ToArray())
            {
                dropItem.DestroyWithoutSync();
            }
        }

        public void Dispose()
        {
            // Setting the events to null here, inside the declaring class, detaches every
            // subscriber at once.
            _dropItems.Clear();
            OnItemsCreated = null;
            OnAddInnerItem = null;
            OnRemoveInnerItem = null;
        }
    }
}
