/*
 * Declares the generic logic for one inventory window group, parameterized by its logic unit enum
 * and its item type.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    #region Usings
    using System;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    #endregion

    /// <summary>
    /// TLogicUnit must be a value type and TInventoryItem an IInventoryItem. Initialize takes an
    /// IInventoryGroupAdvanced of that item type, and OnThrowItem passes a single item of it.
    /// </summary>
    public interface IInventoryGroupWindowLogic<TLogicUnit, TInventoryItem> : ILogic<TLogicUnit>, IDisposable
        where TLogicUnit : struct
        where TInventoryItem : IInventoryItem
    {
        #region Events

        event Action<TInventoryItem> OnThrowItem;

        #endregion

        #region Public Methods

        void Initialize(IInventoryGroupAdvanced<TInventoryItem> ammos);

        void ResetDragState();

        #endregion
    }
}
