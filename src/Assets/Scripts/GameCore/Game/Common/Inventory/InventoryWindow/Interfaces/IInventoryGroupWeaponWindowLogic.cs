/*
 * Declares the weapon group of the inventory window: a disposable logic keyed by
 * EInventoryGroupWeaponWindowLogicUnit, filled from an IInventoryWeaponGroup by Initialize.
 * OnThrowItem passes an IWeapon, and ResetDragState shares its name with a logic unit.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    #region Usings
    using System;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
    #endregion

    public interface IInventoryGroupWeaponWindowLogic : ILogic<EInventoryGroupWeaponWindowLogicUnit>, IDisposable
    {
        #region Events

        event Action<IWeapon> OnThrowItem;

        #endregion

        #region Public Methods

        void Initialize(IInventoryWeaponGroup weapons);

        void ResetDragState();

        #endregion
    }
}
