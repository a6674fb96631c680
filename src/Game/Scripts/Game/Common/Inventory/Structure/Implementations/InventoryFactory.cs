/*
 * Builds a new empty inventory with fixed limits for each group: eight ammo slots, and two each
 * for large weapons, pistols, equipment, aid kits and armor. Each call creates new group
 * instances, so two inventories made here share no group.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryFactory : IInventoryFactory
    {
        const int MaxAmmoItemsCount = 8;
        const int MaxWeaponsItemsEquipCount = 2;
        const int MaxWeaponsItemsLargeCount = 2;
        const int MaxWeaponsItemsPistolCount = 2;
        const int MaxAidKitsItemsCount = 2;
        const int MaxArmoryItemsCount = 2;

        public IInventory CreateEmptyInventory()
        {
            // The weapon group takes its three limits in the order large, pistol, equip.
            IInventoryWeaponGroup inventoryWeaponGroup = new InventoryWeaponGroup(MaxWeaponsItemsLargeCount, MaxWeaponsItemsPistolCount, MaxWeaponsItemsEquipCount);
            IInventoryGroupAdvanced<Ammo.Interfaces.IAmmo> inventoryGroupAmmo = new InventoryGroupAdvanced<Ammo.Interfaces.IAmmo>(MaxAmmoItemsCount);
            IInventoryGroupAdvanced<Armor.Interfaces.IArmor> inventoryGroupArmor = new InventoryGroupAdvanced<Armor.Interfaces.IArmor>(MaxArmoryItemsCount);
            IInventoryGroupAdvanced<AidKits.Interfaces.IAidKit> inventoryGroupAidKit = new InventoryGroupAdvanced<AidKits.Interfaces.IAidKit>(MaxAidKitsItemsCount);
            // Aid kits are passed before armor to match the Inventory constructor's parameter
            // order.
            return new Inventory(inventoryWeaponGroup, inventoryGroupAmmo, inventoryGroupAidKit, inventoryGroupArmor);
        }
    }
}
