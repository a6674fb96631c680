/*
 * Scene component that answers the walking camera controller's GetSpawnPoints request by raising
 * GetSpawnPointsFromView with the transforms under a chosen parent. The array is collected on the
 * first request and reused afterwards. Destroying the component disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using System.Linq;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Views
{
    public class SpawnPointProviderWalkingCameraView : MonoBehaviour, IView<ESpawnPointProviderWalkingCameraLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;
        
        private Transform[] _spawnPoints;
        private IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // The array is cached, so children added, removed or activated after the first request
            // are not seen.
            if (_spawnPoints == null)
            {
                // The parameterless overload skips inactive objects. The filter removes the
                // parent, which GetComponentsInChildren also returns.
                _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>().Where(t => t != _spawnPointsParent.transform).ToArray();
            }
            _binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView, _spawnPoints);
        }
        
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
