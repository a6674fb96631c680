/*
 * Chooses which aid kits to pick up. From the offered items it keeps those of type AidKit, in
 * their given order, and takes no more than the group's current free slots.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourAidKits : IItemsCollectorBehaviour
    {
        private readonly IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;

        public ItemsCollectorBehaviourAidKits(IInventoryGroupAdvanced<IAidKit> aidKitsGroup)
        {
            _aidKitsGroup = aidKitsGroup;
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            var freeItemsCount = _aidKitsGroup.FreeCount;

            var aidKitsData = 
                allItemsData.Where(i => i.ItemType == EInventoryItemType.AidKit);

            // Take with a count of zero yields nothing, so a full group takes no aid kits. The
            // result is a lazy query over allItemsData, so the list is read only when the caller
            // enumerates it, while the free count is already fixed at call time.
            var aidKitsDataToTake =
                aidKitsData.Take(freeItemsCount);

            return aidKitsDataToTake;
        }
    }
}
