/*
 * An ammo inventory item: the base class holds the generic inventory record, and this type adds
 * the ammo definition, which, unlike Armor's, can be replaced after construction through its
 * setter.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class Ammo : AbstractInventoryItem, IAmmo
    {
        public Ammo(AmmoData data, IInventoryItemData inventoryItemData) : base(inventoryItemData)
        {
            AmmoData = data;
        }

        public AmmoData AmmoData { get; set; }
    }
}
