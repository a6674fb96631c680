/*
 * Answers a binder request for airplane spawn points by collecting the active descendants of a
 * configured parent transform and sending them back under the same event key. BinderInitialize
 * must run before any request can arrive, and OnDestroy disposes the binder only when one was set.
 */
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Views
{
    public class SpawnPointProviderAirplaneView : MonoBehaviour, IView<ESpawnPointProviderAirplaneLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;
        private Transform[] _spawnPoints;
        private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // Collected fresh on every request: GetComponentsInChildren returns active transforms
            // at any depth and includes the parent itself, which the filter removes.
            _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
                .Where(t => t != _spawnPointsParent.transform).ToArray();
            _binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, _spawnPoints);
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
