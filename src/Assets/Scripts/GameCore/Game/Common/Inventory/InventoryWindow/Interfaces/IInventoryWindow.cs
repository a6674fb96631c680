/*
 * Declares the inventory window: a disposable window logic keyed by EInventoryWindowLogicUnit and
 * filled from an IInventory by Initialize. Its OnThrowItem passes IInventoryItemData, whereas the
 * group logics pass their own item types. SetInventoryButtonState matches a unit of the same name.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.WindowController.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    #endregion

    public interface IInventoryWindow : ILogic<EInventoryWindowLogicUnit>, IWindow, IDisposable
    {
        #region Events

        event Action<IInventoryItemData> OnThrowItem;

        #endregion

        #region Public Methods

        void Initialize(IInventory inventory);

        void SetInventoryButtonState(bool state);

        #endregion
    }
}
