/*
 * Declares the walking camera spawn point source with Initialize, returning a random airplane
 * point or a point by string id.
 */
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using Engine.LBV.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderWalkingCamera : ILogic<ESpawnPointProviderWalkingCameraLogicUnit>
    {
        void Initialize();

        SpawnPointInfo GetRandomAirplaneSpawnPoint();

        SpawnPointInfo GetSpawnPointById(string id);
    }
}
