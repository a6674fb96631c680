/*
 * Declares an aid kit as an inventory item that is updated each frame and is disposable. InUse and
 * Progress expose its current use. StartUse takes a callback of two ints and a float, while
 * StopUse takes nothing.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    #endregion

    public interface IAidKit : IInventoryItem, IUpdatable, IDisposable
    {
        #region Properties

        bool InUse { get; }

        float Progress { get; }

        AidKitData AidKitData { get; }

        #endregion

        #region Public Methods

        void StartUse(Action<int, int, float> onFinishUse);

        void StopUse();

        #endregion
    }
}
