/*
 * Declares spawning of drop items. It offers a batch call by count, a single call with no
 * arguments, and a call at a given position and value that returns the item. GetSpawnPosition
 * exposes a position as a Vector3.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
    using UnityEngine;
    #endregion

    public interface IDropItemSpawner
    {
        #region Public Methods

        void CreateAndSpawnDropItems(int count);

        void CreateAndSpawnDropItem();

        IDropItem CreateAndSpawnDropItem(Vector3 position, string value);

        Vector3 GetSpawnPosition();

        #endregion
    }
}
