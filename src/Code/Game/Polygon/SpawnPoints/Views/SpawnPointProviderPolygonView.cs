/*
 * Collects spawn points laid out in the scene under configured parent objects and hands them to
 * the logic side through a binder. Awake creates the empty lists, and BinderInitialize registers
 * GetPoints as the handler for the GetPoints request. GetPoints converts the player point, the
 * descendants of the drop-item, area and stand parents, and every start-finish pair of the bot way
 * groups into SpawnPointInfo values. It then sends them back as five events. OnDestroy disposes
 * the binder.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Views
{
    public class SpawnPointProviderPolygonView : MonoBehaviour, IView<ESpawnPointProviderPolygonLogicUnit>
    {
        [SerializeField]
        private GameObject _spawnPointForPlayer;

        [SerializeField]
        private GameObject _spawnPointsDropItemsParent;

        [SerializeField]
        private GameObject _spawnPointsAreaParent;

        [SerializeField]
        private GameObject _spawnPointsStandParent;

        /// <summary>
        /// Each group holds pairs of start and finish objects; GetPoints keeps both the grouping
        /// and the pair order.
        /// </summary>
        [SerializeField]
        private BotsGroupWayPoints[] _spawnPointsGroupsForWay;
        
        private SpawnPointInfo _playerPoint;
        private IList<SpawnPointInfo> _dropItemsPoints;
        private IList<SpawnPointInfo> _areaPoints;
        private IList<SpawnPointInfo> _standPoints;
        /// <summary>
        /// One inner list per way group; each entry holds a start point as key and a finish point
        /// as value.
        /// </summary>
        private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayGroupsPoints;

        private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;

        /// <summary>
        /// The lists must exist before the first request. GetPoints appends to them without
        /// clearing, so a second request adds the same points again.
        /// </summary>
        private void Awake()
        {
            _dropItemsPoints = new List<SpawnPointInfo>();
            _areaPoints = new List<SpawnPointInfo>();
            _standPoints = new List<SpawnPointInfo>();
            _wayGroupsPoints = new List<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>();
        }

        public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.GetPoints, GetPoints);
        }

        private void GetPoints(object someObject)
        {
            _playerPoint = new SpawnPointInfo(_spawnPointForPlayer.transform.position,
                _spawnPointForPlayer.transform.rotation, _spawnPointForPlayer.name);

            // GetComponentsInChildren also returns the parent's own Transform, which is filtered
            // out. Nested descendants at any depth are kept, and this overload finds only active
            // objects.
            IEnumerable<Transform> butchAreaPoints =
                _spawnPointsDropItemsParent.GetComponentsInChildren<Transform>()
                    .Where(t => t != _spawnPointsDropItemsParent.transform);

            foreach (Transform point in butchAreaPoints)
            {
                _dropItemsPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));
            }

            IEnumerable<Transform> areaPoints = _spawnPointsAreaParent.GetComponentsInChildren<Transform>()
                .Where(t => t != _spawnPointsAreaParent.transform);

            foreach (Transform point in areaPoints)
            {
                _areaPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));
            }

            IEnumerable<Transform> standPoints = _spawnPointsStandParent.GetComponentsInChildren<Transform>()
                .Where(t => t != _spawnPointsStandParent.transform);

            foreach (Transform point in standPoints)
            {
                _standPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));
            }

            for (int i = 0; i < _spawnPointsGroupsForWay.Length; i++)
            {
                List<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayList =
                    new List<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();

                for (int j = 0; j < _spawnPointsGroupsForWay[i].SpawnPointsPairs.Length; j++)
                {
                    SpawnPointsForWayPair pair = _spawnPointsGroupsForWay[i].SpawnPointsPairs[j];

                    SpawnPointInfo startPoint = new SpawnPointInfo(pair.StartPoint.transform.position,
                        pair.StartPoint.transform.rotation, pair.StartPoint.name);

                    SpawnPointInfo finishPoint = new SpawnPointInfo(pair.FinishPoint.transform.position,
                        pair.FinishPoint.transform.rotation, pair.FinishPoint.name);

                    wayList.Add(new KeyValuePair<SpawnPointInfo, SpawnPointInfo>(startPoint, finishPoint));
                }

                _wayGroupsPoints.Add(wayList);
            }

            // Events go out in this fixed order, player point first and way groups last, and the
            // lists held by this view are passed as the arguments.
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, _playerPoint);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, _dropItemsPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, _areaPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, _standPoints);
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, _wayGroupsPoints);
        }

        public void OnDestroy()
        {
            // The null-conditional call covers a view whose BinderInitialize never ran before it
            // was destroyed.
            _binder?.Dispose();
        }
    }
}
