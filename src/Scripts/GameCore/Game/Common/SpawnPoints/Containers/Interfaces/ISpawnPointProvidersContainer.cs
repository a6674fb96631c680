/*
 * Declares one holder for six spawn point providers: player, drop item, landing area, airplane,
 * walking camera and barrels. The container has a single Initialize.
 */
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers.Interfaces
{
    public interface ISpawnPointProvidersContainer
    {
        ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
        ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
        ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
        ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
        ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }
        ISpawnPointProviderBarrels SpawnPointProviderBarrels { get; }

        void Initialize();
    }
}
