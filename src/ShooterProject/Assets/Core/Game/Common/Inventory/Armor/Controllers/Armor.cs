/*
 * An armor inventory item: the base class keeps the generic inventory record, and this type adds a
 * read-only armor definition set once at construction. Its constructor takes the record first, the
 * reverse of Ammo's.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Controllers
{
    public class Armor : AbstractInventoryItem, IArmor
    {
        public Armor(IInventoryItemData inventoryItemData, ArmorData armorData) : base(inventoryItemData)
        {
            ArmorData = armorData;
        }

        public ArmorData ArmorData { get; }
    }
}
