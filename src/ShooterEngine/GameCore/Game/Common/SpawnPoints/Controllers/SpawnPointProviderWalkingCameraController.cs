/*
 * Supplies spawn points for a walking camera, chosen at random or looked up by name. Initialize
 * raises GetSpawnPoints, which the walking camera view answers through GetSpawnPointsFromView with
 * a Transform array. The controller wraps that array into SpawnPointInfo records without shuffling
 * them. BinderInitialize must run before Initialize, and the lookups work only after the view has
 * answered.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Controllers
{
    public class SpawnPointProviderWalkingCameraController : ISpawnPointProviderWalkingCamera
    {
        private Transform[] _spawnPointsTransform;
        private SpawnPointInfo[] _spawnPointsInfo;
        private IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView, GetSpawnPointsFromView);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints, null);
        }
        
        public SpawnPointInfo GetRandomAirplaneSpawnPoint() =>
            _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];

        /// <summary>
        /// Ids are transform names, so when two points share a name, the first one in hierarchy
        /// order is returned. With no match, the result is the type's default value.
        /// </summary>
        public SpawnPointInfo GetSpawnPointById(string id) =>
            _spawnPointsInfo.FirstOrDefault(s => s.Id == id);
        
        private void GetSpawnPointsFromView(object someObject)
        {
            _spawnPointsTransform = someObject as Transform[];
            _spawnPointsInfo = _spawnPointsTransform.Select(p => new SpawnPointInfo(p, p.name)).ToArray();
        }
    }
}
