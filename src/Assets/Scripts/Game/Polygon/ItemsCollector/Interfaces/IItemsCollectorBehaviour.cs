/*
 * Defines a strategy that picks, from a list of inventory item data, the items a collector should
 * take.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces
{
    public interface IItemsCollectorBehaviour
    {
        IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData);
    }
}
