/*
 * Declares an updatable collector that is bound to a local player through Initialize and is handed
 * the drop items found in an area to collect.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces
{
    public interface IItemsCollector : IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea);
    }
}
