/*
 * Declares the data behind an inventory item: quantity, name, icon and type. ChangeQuantity takes
 * an amount, and Serialize returns a string.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItemData
    {
        int Quantity { get; }
        string Name { get; }
        Sprite Icon { get; }
        EInventoryItemType ItemType { get; }

        void ChangeQuantity(int amount);
        string Serialize();
    }
}
