/*
 * Declares a disposable inventory split into four typed groups: weapons, ammo, armor and aid kits.
 * It gives a total ItemsCount and a flat list of each item's IInventoryItemData.
 */
using System;
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventory : IDisposable
    {
        int ItemsCount { get; }

        IInventoryWeaponGroup Weapons { get; }
        IInventoryGroupAdvanced<Ammo.Interfaces.IAmmo> Ammos { get; }
        IInventoryGroupAdvanced<Armor.Interfaces.IArmor> Armor { get; }
        IInventoryGroupAdvanced<AidKits.Interfaces.IAidKit> AidKits { get; }

        IEnumerable<IInventoryItemData> GetAllIInventoryItemData();
    }
}
