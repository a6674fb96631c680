/*
 * Stores spawn points that a view sends through a binder and serves them to gameplay code.
 * BinderInitialize must run first to register a listener per point set; Initialize then raises
 * GetPoints so the view replies and fills the fields. Getters return the stored lists as they are,
 * null until the view has answered. GetFreeStandPoint picks stand points away from living
 * characters.
 */
namespace ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Characters.CharacterStorage.Interfaces;
    using Common.Characters.Interfaces;
    using Engine.LBV.Interfaces;
    using Enums;
    using Interfaces;
    using UnityEngine;

    /// <summary>
    /// Spawn point provider.
    /// </summary>
    public class SpawnPointProviderPolygonController : ISpawnPointProviderPolygon, ILogic<ESpawnPointProviderPolygonLogicUnit>
    {
        private readonly ICharactersStorage _charactersStorage;

        private SpawnPointInfo _playerPoint;
        private IList<SpawnPointInfo> _dropItemsPoints;
        private IList<SpawnPointInfo> _areaPoints;
        private IList<SpawnPointInfo> _standPoints;
        private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayPointsGroups;

        private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;

        public SpawnPointProviderPolygonController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
        {
            _binder = binder;
            // Each listener casts the untyped payload to the field's type, so the view must send
            // exactly these types or the cast throws.
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, (someObject) => _playerPoint = (SpawnPointInfo)someObject);
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, (someObject) => _dropItemsPoints = (IList<SpawnPointInfo>)someObject);
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, (someObject) => _areaPoints = (IList<SpawnPointInfo>)someObject);
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, (someObject) => _standPoints = (IList<SpawnPointInfo>)someObject);
            _binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, (someObject) => _wayPointsGroups = (IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>)someObject);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.GetPoints, null);
        }

        public SpawnPointInfo GetPlayerPoint()
        {
            return _playerPoint;
        }

        public SpawnPointInfo GetRandomAreaPoint()
        {
            // The integer Random.Range excludes its maximum, so the index runs from 0 to Count -
            // 1. An empty list makes the index access fail.
            var randomPointInfo = _areaPoints[UnityEngine.Random.Range(0, _areaPoints.Count)];
            return randomPointInfo;
        }

        /// <summary>
        /// Returns a random stand point whose nearest living character is at least minDistance
        /// away. If no point qualifies, it returns the point whose nearest character is farthest.
        /// </summary>
        public SpawnPointInfo GetFreeStandPoint(float minDistance)
        {
            var aliveCharacters = _charactersStorage.GetCharacters().Where(c => c.Model.IsLive);

            // With no living characters, any stand point is picked uniformly.
            if (aliveCharacters.Count() == 0)
            {
                return _standPoints[UnityEngine.Random.Range(0, _standPoints.Count)];
            }

            // A point qualifies by its nearest living character: with minDistance 10 and
            // characters 4 and 12 away, the nearest is 4, so the point is rejected.
            var freeStandPoints = _standPoints.Where(s => aliveCharacters.Min(c => Vector3.Distance(c.Model.Position, s.Position)) >= minDistance).ToArray();

            // Ordering by a fresh random value per element picks one qualifying point at random.
            // The fallback maximizes the nearest distance, so points 3 and 7 from their nearest
            // characters yield the one at 7.
            var randomFreeStandPoint = freeStandPoints.Length > 0 ?
                freeStandPoints.OrderBy(s => UnityEngine.Random.value).FirstOrDefault() :
                _standPoints.OrderByDescending(s => aliveCharacters.Min(p => Vector3.Distance(p.Model.Position, s.Position))).FirstOrDefault();

            return randomFreeStandPoint;
        }

        public IList<SpawnPointInfo> GetAllDropItemsPoints()
        {
            return _dropItemsPoints;
        }

        public IList<SpawnPointInfo> GetAllAreaPoints()
        {
            return _areaPoints;
        }

        public IList<SpawnPointInfo> GetAllStandPoints()
        {
            return _standPoints;
        }

        public IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups()
        {
            return _wayPointsGroups;
        }

        /// <summary>
        /// Swaps each position in turn with a random position anywhere in the array, working in
        /// place.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (var i = 0; i < array.Length; i++)
            {
                var randomIndex = UnityEngine.Random.Range(0, array.Length);

                var element = array[i];
                array[i] = array[randomIndex];
                array[randomIndex] = element;
            }
        }
    }
}
