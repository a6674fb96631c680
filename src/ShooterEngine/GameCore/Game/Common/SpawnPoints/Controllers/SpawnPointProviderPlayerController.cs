/*
 * Supplies spawn points for player characters and prefers points far from every character in the
 * storage. BinderInitialize registers SetSpawnPoints under GetSpawnPoints, and Initialize raises
 * that event with null, so BinderInitialize must run first. SetSpawnPoints receives a Transform
 * array, wraps each transform in a SpawnPointInfo named after it, and shuffles the result once.
 * Every query reads that array, so none works until SetSpawnPoints has run. Free-point queries
 * compare squared distances to the characters and fall back to the farthest points, then to
 * shuffled order, when too few points clear the minimum distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Controllers
{
    public class SpawnPointProviderPlayerController : ISpawnPointProviderPlayer
    {
        private readonly ICharactersStorage _charactersStorage;
        private Transform[] _spawnPoints;
        /// <summary>
        /// Built from _spawnPoints in the same order and then shuffled, so its indices no longer
        /// match _spawnPoints.
        /// </summary>
        private SpawnPointInfo[] _spawnPointsInfo;
        private IBinder<ESpawnPointProviderPlayerLogicUnit> _binder;

        public SpawnPointProviderPlayerController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<ESpawnPointProviderPlayerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, SetSpawnPoints);
        }

        public void Initialize()
        {
            _binder.InvokeEvent(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, null);
        }
        
        private void SetSpawnPoints(object someObject)
        {
            _spawnPoints = someObject as Transform[];
            _spawnPointsInfo = new SpawnPointInfo[_spawnPoints.Length];
            for (var i = 0; i < _spawnPoints.Length; i++)
            {
                _spawnPointsInfo[i] = new SpawnPointInfo(_spawnPoints[i], _spawnPoints[i].name);
            }
            
            // Shuffling makes GetAllSpawnPoints and the fill-in loop of GetFreeSpawnPointInternal
            // follow a random order instead of hierarchy order.
            Shuffle(_spawnPointsInfo);
        }

        /// <summary>
        /// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        /// to Length - 1. No distance check is made.
        /// </summary>
        public SpawnPointInfo GetRandomSpawnPoint() 
            => _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];

        public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
        {
            // The helper can return every free point, not just one, so the random pick below
            // chooses among all of them.
            var freeSpawnPoints = GetFreeSpawnPointInternal(1, minDistance);
            return freeSpawnPoints[Random.Range(0, freeSpawnPoints.Count)];
        }

        /// <summary>
        /// The result can hold more than count points when more than count points are free.
        /// </summary>
        public IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance)
            => GetFreeSpawnPointInternal(count, minDistance);

        public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
            => _spawnPointsInfo;
        
        /// <summary>
        /// Builds the list in three passes: points whose nearest character is beyond minDistance,
        /// then the remaining points farthest-first, then shuffled order when there are no
        /// characters.
        /// </summary>
        private List<SpawnPointInfo> GetFreeSpawnPointInternal(int count, float minDistance)
        {
            // Asking for more points than exist throws; with no spawn points, even a count of 1
            // throws.
            if (_spawnPointsInfo.Length < count)
            {
                throw new Exception(string.Format("Impossible to take {0} spawn points.", count));
            }

            var pickedPoints = new List<SpawnPointInfo>(count);

            // With no characters, both distance passes are skipped and the result is the first
            // count points in shuffled order.
            if (_charactersStorage.CharactersCount > 0)
            {
                var players = _charactersStorage.GetCharacters();
                // gets all free points
                foreach (var point in _spawnPointsInfo)
                {
                    // compares them to all players
                    var minPlayerDist = float.MaxValue;

                    foreach (var player in players)
                    {
                        // Squared distances avoid a square root and are compared with minDistance
                        // squared. For example, minDistance 10 gives a threshold of 100, and a
                        // character offset by (6, 8) gives exactly 100, which is not strictly
                        // greater, so that point is not free.
                        var temp = (player.Position - point.Position).sqrMagnitude;
                        if (minPlayerDist > temp)
                        {
                            minPlayerDist = temp;
                        }
                    }

                    // if there is an free point, adds it to the list
                    if (minPlayerDist > (minDistance * minDistance))
                    {
                        pickedPoints.Add(point);
                    }
                }

                // The whole free list is returned, so its size can exceed count.
                if (pickedPoints.Count >= count) return pickedPoints;
                
                // Ranks every point by the squared distance to its nearest character, largest
                // first, so the least crowded points fill the remaining slots.
                var freePoints = _spawnPointsInfo.OrderByDescending(s => players.Min(p => (p.Position - s.Position).sqrMagnitude));
                foreach (var temp in freePoints)
                {
                    if (pickedPoints.Count >= count)
                    {
                        break;
                    }

                    // Points already added by the free pass are skipped, so no point appears
                    // twice.
                    if (pickedPoints.IndexOf(temp) < 0)
                    {
                        pickedPoints.Add(temp);
                    }
                }
            }

            if (pickedPoints.Count >= count)
                
                return pickedPoints;
            
            // Because the check above ensures count is at most Length, this loop always reaches
            // count.
            for (var i = 0; i < _spawnPointsInfo.Length && pickedPoints.Count < count; i++)
            {
                if (pickedPoints.IndexOf(_spawnPointsInfo[i]) < 0)
                {
                    pickedPoints.Add(_spawnPointsInfo[i]);
                }
            }
            
            return pickedPoints;
        }
        
        /// <summary>
        /// Swaps each position with a random index across the whole array, in place, so the
        /// elements stay the same and only their order changes.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (var i = 0; i < array.Length; i++)
            {
                var randomId = Random.Range(0, array.Length);
                var temp = array[i];
                array[i] = array[randomId];
                array[randomId] = temp;
            }
        }
    }
}
