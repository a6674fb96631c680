/*
 * Declares the take-backpack window controller. It is set up with an IInventory and drawn from
 * either inventory item data or drop items. Add, Remove and per-item state changes keep it
 * current, and the items the user picks are passed to the callback given to
 * SetOnTakeSelectedItems.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackWindowController : ILogic<ETakeBackpackWindowLogicUnit>, IWindow
    {
        bool IsOpen { get; }

        void Initialize(IInventory inventory);
        void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state);

        void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake);

        void Draw(IEnumerable<IInventoryItemData> data);
        void Draw(IEnumerable<Common.DropItems.Items.Interfaces.IDropItem> dropItems);
        void Add(IInventoryItemData itemData);

        void Remove(IInventoryItemData itemData);
        void UpdateItemViewsStates();
    }
}
