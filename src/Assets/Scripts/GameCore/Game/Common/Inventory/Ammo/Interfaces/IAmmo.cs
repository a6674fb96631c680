/*
 * Declares ammo as a disposable inventory item; unlike ArmorData on IArmor, AmmoData has a public
 * setter.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    #endregion

    public interface IAmmo : IInventoryItem, IDisposable
    {
        #region Properties

        AmmoData AmmoData { get; set; }

        #endregion
    }
}
