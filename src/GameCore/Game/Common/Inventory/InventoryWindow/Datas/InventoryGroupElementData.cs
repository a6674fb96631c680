/*
 * Carries one slot update for a group view: the slot index and the item placed there, which the
 * weapon logic sends as null to clear a slot.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas
{
    public class InventoryGroupElementData<TInventoryItem> where TInventoryItem : IInventoryItem
    {
        public InventoryGroupElementData(int index, TInventoryItem item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; set; }
        public TInventoryItem Item { get; set; }
    }
}
