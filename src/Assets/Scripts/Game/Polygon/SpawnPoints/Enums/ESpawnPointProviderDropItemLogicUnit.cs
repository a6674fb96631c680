/*
 * Holds the single command that asks the drop item spawn point provider for its points.
 */
namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums
{
    public enum ESpawnPointProviderDropItemLogicUnit
    {
        GetSpawnPoints
    }
}
