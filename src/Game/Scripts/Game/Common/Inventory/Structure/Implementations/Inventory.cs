/*
 * Holds an inventory's four groups (weapons, ammo, armor and aid kits), which are received already
 * built, and answers questions across them. The total count adds up the groups' counts. The data
 * listing joins each group's item data in a fixed order: ammo, then weapons, then armor, then aid
 * kits. Disposing is passed on to each group that is not null.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class Inventory : IInventory
    {
        /// <summary>
        /// The parameter order is weapons, ammo, aid kits, armor, which differs from the property
        /// order below.
        /// </summary>
        public Inventory(IInventoryWeaponGroup weapons,
                         IInventoryGroupAdvanced<IAmmo> ammos,
                         IInventoryGroupAdvanced<IAidKit> aidkids,
                         IInventoryGroupAdvanced<IArmor> armor)
        {
            Weapons = weapons;
            Ammos = ammos;
            AidKits = aidkids;
            Armor = armor;
        }

        public IInventoryWeaponGroup Weapons { get; }
        public IInventoryGroupAdvanced<IAmmo> Ammos { get; }
        public IInventoryGroupAdvanced<IArmor> Armor { get; }
        public IInventoryGroupAdvanced<IAidKit> AidKits { get; }

        public int ItemsCount => Ammos.ItemsCount + Weapons.ItemsCount + Armor.ItemsCount + AidKits.ItemsCount;

        public IEnumerable<IInventoryItemData> GetAllIInventoryItemData()
        {
            // A new list is built on each call, so the result is a snapshot that later pushes or
            // pops do not change.
            var temp = new List<IInventoryItemData>();
            temp.AddRange(Ammos.GetContainsItems().Select(i => i.Data));
            temp.AddRange(Weapons.GetContainsItems().Select(i => i.Data));
            temp.AddRange(Armor.GetContainsItems().Select(i => i.Data));
            temp.AddRange(AidKits.GetContainsItems().Select(i => i.Data));
            return temp;
        }

        public void Dispose()
        {
            // The null-conditional calls let disposal continue past any group that was not
            // supplied.
            Weapons?.Dispose();
            Ammos?.Dispose();
            Armor?.Dispose();
            AidKits?.Dispose();
        }
    }
}
