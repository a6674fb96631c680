/*
 * Answers a binder request for drop-item spawn points by gathering the active transforms under a
 * configured parent and returning them through the same event key. The binder is registered in
 * BinderInitialize, which has to come before any request, and is disposed on destroy only if it
 * was set.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Views
{
    public class SpawnPointProviderDropItemView : MonoBehaviour, IView<ESpawnPointProviderDropItemLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;
        private Transform[] _spawnPoints;
        private IBinder<ESpawnPointProviderDropItemLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderDropItemLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // Rebuilt on each request, so enabling or disabling children changes the next result;
            // the parent is returned by GetComponentsInChildren too and is filtered out.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
                .Where(t => t != _spawnPointsParent.transform).ToArray();
            _binder.InvokeEvent(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints, _spawnPoints);
        }

        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }

            _binder.Dispose();
        }
    }
}
