/*
 * Holds the six spawn point providers given to the constructor and exposes each one through a
 * read-only property, so callers reach them all through one object. Initialize forwards to each
 * provider's own Initialize in a fixed order: player, drop item, landing area, airplane, walking
 * camera, then barrels. The constructor only stores references, so no provider is initialized by
 * this class until Initialize is called.
 */
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers
{
    public class SpawnPointProvidersContainer : ISpawnPointProvidersContainer
    {
        /// <summary>
        /// Arguments are not checked; a null provider only shows up as a NullReferenceException
        /// when its property is used, for example inside Initialize.
        /// </summary>
        public SpawnPointProvidersContainer(ISpawnPointProviderPlayer spawnPointProviderPlayer,
            ISpawnPointProviderDropItem spawnPointProviderDropItem,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea, 
            ISpawnPointProviderAirplane spawnPointProviderAirplane, 
            ISpawnPointProviderWalkingCamera spawnPointProviderWalkingCamera,
            ISpawnPointProviderBarrels spawnPointProviderBarrels)
        {
            SpawnPointProviderPlayer = spawnPointProviderPlayer;
            SpawnPointProviderDropItem = spawnPointProviderDropItem;
            SpawnPointProviderLandingArea = spawnPointProviderLandingArea;
            SpawnPointProviderAirplane = spawnPointProviderAirplane;
            SpawnPointProviderWalkingCamera = spawnPointProviderWalkingCamera;
            SpawnPointProviderBarrels = spawnPointProviderBarrels;
        }

        public ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
        public ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
        public ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
        public ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
        public ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }
        public ISpawnPointProviderBarrels SpawnPointProviderBarrels { get;  }

        /// <summary>
        /// The calls run one after another with no error handling, so an exception from one
        /// provider leaves every provider after it uninitialized.
        /// </summary>
        public void Initialize()
        {
            SpawnPointProviderPlayer.Initialize();
            SpawnPointProviderDropItem.Initialize();
            SpawnPointProviderLandingArea.Initialize();
            SpawnPointProviderAirplane.Initialize();
            SpawnPointProviderWalkingCamera.Initialize();
            SpawnPointProviderBarrels.Initialize();
        }
    }
}
