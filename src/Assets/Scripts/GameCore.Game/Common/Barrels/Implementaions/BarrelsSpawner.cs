/*
 * Places the starting barrels. It asks the spawn point provider for random free points for the
 * requested count, creates one Standard barrel per returned point and moves it there. It then
 * raises the storage's one-shot OnBarrelsCreated event.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsSpawner : IBarrelsSpawner
    {
        private readonly IBarrelsFactory _barrelsFactory;
        private readonly ISpawnPointProviderBarrels _spawnPointProviderBarrels;
        private readonly IBarrelsStorage _barrelsStorage;

        public BarrelsSpawner(IBarrelsFactory barrelsFactory,
                             ISpawnPointProviderBarrels spawnPointProviderBarrels,
                             IBarrelsStorage barrelsStorage)
        {
            _barrelsFactory = barrelsFactory;
            _spawnPointProviderBarrels = spawnPointProviderBarrels;
            _barrelsStorage = barrelsStorage;
        }

        public void CreateAndSpawnBarrels(int count)
        {
            // The number of barrels equals the number of points actually returned.
            IEnumerable<SpawnPointInfo> freeSpawnPoints = _spawnPointProviderBarrels.GetRandomFreeSpawnPoints(count,10);
            foreach (SpawnPointInfo spawnPointInfo in freeSpawnPoints)
            {
                IBarrel barrel = _barrelsFactory.CreateBarrelStart();
                barrel.SetPosition(spawnPointInfo.Position);
            }
            // Raised once, after the whole batch, so listeners see a complete storage. The storage
            // clears its handlers afterwards, so a second call reaches only handlers added since.
            _barrelsStorage.RaiseOnBarrelsCreated();
        }
    }
} 
