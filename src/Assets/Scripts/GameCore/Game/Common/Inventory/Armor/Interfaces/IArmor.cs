/*
 * Declares armor as a disposable inventory item whose ArmorData is read-only through this
 * interface.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    #endregion

    public interface IArmor : IInventoryItem, IDisposable
    {
        #region Properties

        ArmorData ArmorData { get; }

        #endregion
    }
}
