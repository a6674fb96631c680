/*
 * Places random start backpacks on free spawn points and builds them with the shared mediator and
 * sync manager. The batch path raises the mediator's OnItemsCreated once after the loop. Player
 * backpacks are created at a given position and built immediately. Spawn sets the position before
 * Build.
 */
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemSpawner : IDropItemSpawner
    {
        /// <summary>
        /// Distance passed to the spawn point provider whenever it picks free points for items.
        /// </summary>
        private const float MinDistanceBetweenItems = 10f;

        private readonly IDropItemFactory _dropItemFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly ISpawnPointProviderDropItem _spawnPointProvider;

        public DropItemSpawner(IDropItemFactory dropItemFactory, IDropItemMediator dropItemMediator,
            IDropItemSyncManager dropItemSyncManager, ISpawnPointProviderDropItem spawnPointProvider)
        {
            _dropItemFactory = dropItemFactory;
            _dropItemMediator = dropItemMediator;
            _dropItemSyncManager = dropItemSyncManager;
            _spawnPointProvider = spawnPointProvider;
        }

        public void CreateAndSpawnDropItems(int count)
        {
            // Each point the provider returns gets its own freshly rolled start backpack.
            foreach (SpawnPointInfo spawnPoint in _spawnPointProvider.GetRandomFreeSpawnPoints(count, MinDistanceBetweenItems))
            {
                Spawn(_dropItemFactory.CreateDropStartItem(), spawnPoint.Position);
            }

            // Raised once after the loop, even when the provider returned no points.
            _dropItemMediator.RaiseOnItemsCreated();
        }

        public void CreateAndSpawnDropItem()
        {
            Spawn(_dropItemFactory.CreateDropStartItem(), GetSpawnPosition());
        }

        /// <summary>
        /// The factory has already placed this item, so only Build remains.
        /// </summary>
        public IDropItem CreateAndSpawnDropItem(Vector3 position, string value)
        {
            IDropItem dropItem = _dropItemFactory.CreateDropCharacterItem(position, value);
            dropItem.Build(_dropItemMediator, _dropItemSyncManager);
            return dropItem;
        }

        /// <summary>
        /// Also used by the single-item path, so single and batch spawns keep the same spacing.
        /// </summary>
        public Vector3 GetSpawnPosition()
        {
            return _spawnPointProvider.GetRandomFreeSpawnPoint(MinDistanceBetweenItems).Position;
        }

        /// <summary>
        /// Sets the position before Build, so Build sees the final position.
        /// </summary>
        private void Spawn(IDropItem dropItem, Vector3 position)
        {
            dropItem.SetPosition(position);
            dropItem.Build(_dropItemMediator, _dropItemSyncManager);
        }
    }
}
