/*
 * Single logic unit key for fetching barrel spawn points.
 */
namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums
{
    public enum ESpawnPointProviderBarrelsLogicUnit
    {
        GetSpawnPoints
    }
}
