/*
 * Immutable pair of map key and game mode, filled once through the constructor and read back
 * through getters.
 */
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Shared.Data
{
    public class SharedRestartGameData
    {
        public string MapKey { get; }
        public EGameMode GameMode { get; }

        public SharedRestartGameData(string mapKey, EGameMode gameMode)
        {
            MapKey = mapKey;
            GameMode = gameMode;
        }
    }
}
