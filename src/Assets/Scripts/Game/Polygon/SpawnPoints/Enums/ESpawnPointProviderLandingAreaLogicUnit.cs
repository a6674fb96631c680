/*
 * Holds the single command that asks the landing area spawn point provider for its points.
 */
namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums
{
    public enum ESpawnPointProviderLandingAreaLogicUnit
    {
        GetSpawnPoints
    }
}
