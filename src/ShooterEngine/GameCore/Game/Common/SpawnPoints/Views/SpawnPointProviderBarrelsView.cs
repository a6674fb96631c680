/*
 * Scene component that collects the active transforms under a chosen parent and sends them through
 * the binder. When GetSpawnPoints arrives, it gathers the points and raises GetSpawnPoints again
 * with the array as the argument. Destroying the component disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using System.Linq;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Views
{
    public class SpawnPointProviderBarrelsView : MonoBehaviour, IView<ESpawnPointProviderBarrelsLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;

        private Transform[] _spawnPoints;
        private IBinder<ESpawnPointProviderBarrelsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderBarrelsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // GetComponentsInChildren includes the parent's own Transform and descendants at every
            // depth, so the parent is filtered out. Passing false excludes inactive objects, and
            // the list is rebuilt on each request.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false).Where(t => t != _spawnPointsParent.transform).ToArray();
            _binder.InvokeEvent(ESpawnPointProviderBarrelsLogicUnit.GetSpawnPoints, _spawnPoints);
        }
        
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
