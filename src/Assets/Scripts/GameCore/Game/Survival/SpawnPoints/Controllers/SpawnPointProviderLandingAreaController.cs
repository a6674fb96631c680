/*
 * Picks spawn points in the landing area, preferring points far from every stored character. After
 * BinderInitialize registers SetSpawnPoints on the GetSpawnPoints key, Initialize raises that key,
 * and the landing area view answers on it with the transforms under its parent object.
 * SetSpawnPoints turns those transforms into a SpawnPointInfo array shuffled once, which all
 * queries then read in that order. GetFreeSpawnPointInternal does the selection for both
 * free-point queries: first a distance filter against characters, then a ranking by nearest
 * character, then plain array order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Controllers
{
    public class SpawnPointProviderLandingAreaController : ISpawnPointProviderLandingArea
    {
        private readonly ICharactersStorage _charactersStorage;
        private Transform[] _spawnPoints;
        /// <summary>
        /// Filled and shuffled by SetSpawnPoints; Initialize has to have delivered the transforms
        /// before any query reads it.
        /// </summary>
        private SpawnPointInfo[] _spawnPointsInfo;
        private IBinder<ESpawnPointProviderLandingAreaLogicUnit> _binder;

        public SpawnPointProviderLandingAreaController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<ESpawnPointProviderLandingAreaLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, SetSpawnPoints);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, null);
        }

        private void SetSpawnPoints(object someObject)
        {
            // Expects the Transform[] sent by the view; anything else becomes null and the Length
            // read below throws.
            _spawnPoints = someObject as Transform[];
            _spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];
            for (int i = 0; i < _spawnPoints.Length; i++)
                _spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);

            Shuffle(_spawnPointsInfo);
        }

        public SpawnPointInfo GetRandomSpawnPoint()
        {
            return _spawnPointsInfo[UnityEngine.Random.Range(0, _spawnPointsInfo.Length)];
        }

        public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
        {
            // The filter pass collects every point clear of all characters, not just one, so the
            // random index picks among all of them; with no characters only the first shuffled
            // entry is in the list.
            List<SpawnPointInfo> result = GetFreeSpawnPointInternal(1, minDistance);
            return result[UnityEngine.Random.Range(0, result.Count)];
        }

        public IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance)
        {
            // The returned list can hold more than count points when more than count points are
            // clear of every character.
            return GetFreeSpawnPointInternal(count, minDistance);
        }

        public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
        {
            return _spawnPointsInfo;
        }

        private List<SpawnPointInfo> GetFreeSpawnPointInternal(int count, float minDistance)
        {
            // Throws before any work when more points are requested than exist.
            if (_spawnPointsInfo.Length < count)
                throw new Exception($"Impossible to take {count} spawn points.");

            var result = new List<SpawnPointInfo>(count);

            if (_charactersStorage.CharactersCount > 0)
            {
                var players = _charactersStorage.GetCharacters();

                foreach (var spawnPoint in _spawnPointsInfo)
                {
                    float minDistanceToPlayer = float.MaxValue;
                    foreach (var pl in players)
                    {
                        // Each point keeps the squared distance to its nearest character; with
                        // characters at squared distances 49 and 16 the value kept is 16.
                        float sqrMagnitude = (pl.Position - spawnPoint.Position).sqrMagnitude;
                        if (minDistanceToPlayer > sqrMagnitude)
                        {
                            minDistanceToPlayer = sqrMagnitude;
                        }
                    }

                    // The limit is squared to match: minDistance 4 gives 16, so a nearest
                    // character at squared distance 16 excludes the point and one at 17 keeps it.
                    if (minDistanceToPlayer > minDistance * minDistance)
                    {
                        result.Add(spawnPoint);
                    }
                }

                if (result.Count < count)
                {
                    // When too few points are clear, all points are ordered by distance to their
                    // nearest character, farthest first, and taken until count is reached,
                    // skipping any already in the list.
                    var spawnPoints = _spawnPointsInfo.OrderByDescending(s =>
                        players.Min(p => (p.Position - s.Position).sqrMagnitude));

                    foreach (var spawnPoint in spawnPoints)
                    {
                        if (result.Count >= count)
                        {
                            break;
                        }
                        if (result.IndexOf(spawnPoint) < 0)
                        {
                            result.Add(spawnPoint);
                        }
                    }
                }
            }

            // Reached with an empty list when there are no characters, so the shuffled array order
            // supplies the points.
            if (result.Count < count)
            {
                for (int i = 0; i < _spawnPointsInfo.Length && result.Count < count; i++)
                {
                    if (result.IndexOf(_spawnPointsInfo[i]) < 0)
                    {
                        result.Add(_spawnPointsInfo[i]);
                    }
                }
            }
            return result;
        }

        private void Shuffle<T>(T[] array)
        {
            // Each slot is swapped with a random slot over the full array range, including itself.
            for (int t = 0; t < array.Length; t++)
            {
                int r = UnityEngine.Random.Range(0, array.Length);
                T tmp = array[t];
                array[t] = array[r];
                array[r] = tmp;
            }
        }
    }
}
