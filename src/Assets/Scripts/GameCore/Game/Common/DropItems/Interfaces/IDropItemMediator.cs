/*
 * Declares the registry that drop items report to. Items are registered and unregistered, and
 * their inner inventory items are added and removed. The add and remove events carry the same drop
 * item and item data pair as the matching calls. It also answers queries by type and position,
 * lists all items and destroys them all; IDropItem.Build receives this mediator.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Interfaces
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    using UnityEngine;
    #endregion

    public interface IDropItemMediator : IDisposable
    {
        #region Events

        event Action OnItemsCreated;

        event Action<IDropItem, IInventoryItemData> OnAddInnerItem;

        event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;

        #endregion

        #region Properties

        int Count { get; }

        #endregion

        #region Public Methods

        void Register(IDropItem dropItem);

        void UnRegister(IDropItem dropItem);

        void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData);

        void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData);

        int GetCountByType(EDropItemType dropItemType);

        IDropItem GetDropItemByPosition(Vector3 position);

        IEnumerable<IDropItem> GetDropItems();

        /// <summary>
        /// OnItemsCreated is raised through this public call, so it is the caller that decides when
        /// item creation counts as finished.
        /// </summary>
        void RaiseOnItemsCreated();

        void DestroyAll();

        #endregion
    }
}
