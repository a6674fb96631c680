/*
 * Declares a drop item: a disposable logic keyed by EDropItemLogicUnit. It exposes a type,
 * position, string value and count, and holds a set of inner inventory items. Build hands it a
 * mediator and a sync manager. OnItemChange and OnItemDestroy let others follow the item.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
    using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
    using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    using UnityEngine;
    #endregion

    public interface IDropItem : ILogic<EDropItemLogicUnit>, IDisposable
    {
        #region Events

        event Action<IDropItem> OnItemChange;

        event Action OnItemDestroy;

        #endregion

        #region Properties

        EDropItemType ItemType { get; }

        Vector3 Position { get; }

        string Value { get; }

        int Count { get; }

        #endregion

        #region Public Methods

        void SetPosition(Vector3 position);

        void SetIcon(Sprite icon);

        void Build(IDropItemMediator dropItemMediator, IDropItemSyncManager dropItemSyncManager);

        IEnumerable<IInventoryItemData> GetItems();

        /// <summary>
        /// Take receives the character and one inner item as IInventoryItemData, the same type that
        /// GetItems yields and that AddInnerItem and RemoveInnerItem accept.
        /// </summary>
        void Take(ICharacter character, IInventoryItemData inventoryItemData);

        void AddInnerItem(IInventoryItemData inventoryItemData);

        void RemoveInnerItem(IInventoryItemData inventoryItemData);

        void Destroy();

        void DestroyWithoutSync();

        #endregion
    }
}
