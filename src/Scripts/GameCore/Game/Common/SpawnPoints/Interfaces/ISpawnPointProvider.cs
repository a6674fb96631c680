/*
 * Declares a spawn point source with Initialize. It returns one random point, one random free
 * point or a count of them given a minimum distance, or all points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProvider
    {
        void Initialize();

        SpawnPointInfo GetRandomSpawnPoint();
        SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance);

        IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance);

        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
