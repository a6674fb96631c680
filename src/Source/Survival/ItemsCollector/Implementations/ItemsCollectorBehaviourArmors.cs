/*
 * Chooses which armors to pick up, ranking them by Quantity. Offered armors are sorted highest
 * Quantity first and capped at the group's maximum size. Each one is then kept if the group has a
 * free slot or holds an armor with lower Quantity.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourArmors : IItemsCollectorBehaviour
    {
        private readonly IInventoryGroupAdvanced<IArmor> _armorGroup;

        public ItemsCollectorBehaviourArmors(IInventoryGroupAdvanced<IArmor> armorGroup)
        {
            _armorGroup = armorGroup;
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            var maxArmorsCount = _armorGroup.MaxItemsCount;

            var armorsData = 
                allItemsData.Where(i => i.ItemType == EInventoryItemType.Armor)
                            .OrderByDescending(i => i.Quantity);

            var armorsDataToTake =
                armorsData.Take(maxArmorsCount);

            var armorsDataToTakeResult = new List<IInventoryItemData>();
            foreach (var armorData in armorsDataToTake)
            {
                // Nothing in this loop changes FreeCount, so with even one free slot every capped
                // candidate passes. For example, with group max 2, one free slot and offered
                // quantities 50, 30 and 10, the result is 50 and 30.
                if (_armorGroup.FreeCount > 0 || GetWorseArmorInInventory(armorData) != null)
                {
                    armorsDataToTakeResult.Add(armorData);
                }
            }

            return armorsDataToTakeResult;
        }

        /// <summary>
        /// Returns the lowest-Quantity armor in the group if it is strictly lower than the
        /// candidate, otherwise null; an empty group gives null. For example, with held armors of
        /// 20 and 40, a candidate of 30 returns the 20 armor, while a candidate of 20 returns null
        /// because an equal value does not count as worse.
        /// </summary>
        public IArmor GetWorseArmorInInventory(IInventoryItemData armorToCompare)
        {
            if (_armorGroup.ItemsCount == 0)
            {
                return null;
            }

            var armorItems = _armorGroup.GetContainsItems();

            var worseArmorItem = armorItems.FirstOrDefault();

            foreach (var armor in armorItems)
            {
                if (armor.Quantity < worseArmorItem.Quantity)
                {
                    worseArmorItem = armor;
                }
            }

            if (worseArmorItem.Quantity < armorToCompare.Quantity)
            {
                return worseArmorItem;
            }

            return null;
        }
    }
}
