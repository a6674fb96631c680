/*
 * Declares the disposable sync manager that IDropItem.Build receives. It has an Initialize call,
 * then takes items through SendCreateItem and SendTakeItem.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
    #endregion

    public interface IDropItemSyncManager : IDisposable
    {
        #region Public Methods

        void Initialize();

        void SendCreateItem(IDropItem dropItem);

        void SendTakeItem(IDropItem dropItem);

        #endregion

    }
}
