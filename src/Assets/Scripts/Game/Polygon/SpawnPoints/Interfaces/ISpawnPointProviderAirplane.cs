/*
 * Supplies airplane spawn points once Initialize has run. It can return a random point, a far
 * point relative to a given position, a point looked up by its string name, or all points.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderAirplane : ILogic<ESpawnPointProviderAirplaneLogicUnit>
    {
        void Initialize();
        SpawnPointInfo GetRandomAirplaneSpawnPoint();
        SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position);
        SpawnPointInfo GetSpawnPointById(string name);
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
