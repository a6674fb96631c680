/*
 * Declares a factory that builds an IInventory holding no items.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryFactory
    {
        IInventory CreateEmptyInventory();
    }
}
