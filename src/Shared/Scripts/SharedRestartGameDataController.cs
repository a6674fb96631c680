/*
 * Holds at most one SharedRestartGameData in memory. SetData replaces it, RemoveData clears it,
 * and HasData is true only while a non-null value is held, so SetData(null) acts like RemoveData.
 */
using ShooterEngine.GameCore.Shared.Data;
using Shared.Interfaces;

namespace ShooterEngine.GameCore.Shared
{
    public class SharedRestartGameDataController : ISharedRestartGameDataController
    {
        private SharedRestartGameData _data;
        public bool HasData => _data != null;

        public SharedRestartGameData GetData()
        {
            return _data;
        }

        public void RemoveData()
        {
            _data = null;
        }

        public void SetData(SharedRestartGameData data)
        {
            _data = data;
        }
    }
}
