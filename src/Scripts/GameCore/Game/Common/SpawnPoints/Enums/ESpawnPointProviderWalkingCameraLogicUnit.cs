/*
 * Logic unit keys for fetching walking camera spawn points, directly or from view.
 */
namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums
{
    public enum ESpawnPointProviderWalkingCameraLogicUnit
    {
        GetSpawnPoints,
        GetSpawnPointsFromView
    }
}
