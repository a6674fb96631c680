/*
 * Stores, reads and removes restart data, with HasData telling whether any is held.
 */
using ShooterEngine.GameCore.Shared.Data;

namespace Shared.Interfaces
{
    public interface ISharedRestartGameDataController
    {
        bool HasData { get; }

        SharedRestartGameData GetData();
        void RemoveData();
        void SetData(SharedRestartGameData data);
    }
}
