/*
 * Steers a bot toward a drop item. It searches again whenever it has no target item or the target
 * lies outside the death area radius. The search prefers the nearest item inside the radius and
 * falls back to the nearest item anywhere. A newly chosen item raises a Moving state toward its
 * position, and the target is cleared when that item is destroyed.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    internal class BotAiFindWeaponState : IBotAiState
    {
        private readonly IBot _bot;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;

        /// <summary>
        /// Item the bot is moving to; null until one is found and again after its destroy event
        /// fires.
        /// </summary>
        private IDropItem _targetDropitem;

        public BotAiFindWeaponState(IBot bot, IDropItemMediator dropItemMediator, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
        }

        public void CustomUpdate(float deltaTime)
        {
            // If the fallback picked an item outside the radius, this search repeats every update,
            // but Moving is raised again only when the chosen item changes.
            if (_targetDropitem == null) FindTargetDropItem();
            else if (!_deathAreaController.CheckPointInRadius(_targetDropitem.Position)) FindTargetDropItem();
        }


        private void FindTargetDropItem()
        {
            var previousDropItem = _targetDropitem;
            _targetDropitem = FindTargetDropItemInDeathArea(_dropItemMediator.GetDropItems(), false);
            if (_targetDropitem == null) _targetDropitem = FindTargetDropItemInDeathArea(_dropItemMediator.GetDropItems(), true);

            // Comparing with the previous item keeps a repeat search that returns the same item
            // from raising Moving and subscribing to its destroy event again.
            if (_targetDropitem != null && _targetDropitem != previousDropItem)
            {
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, _targetDropitem.Position);
                // Clearing the field on destruction makes the next update search again.
                _targetDropitem.OnItemDestroy += () => { _targetDropitem = null; };
            }
        }

        /// <summary>
        /// With everywhere false, items outside the death area radius are skipped; an empty or
        /// fully filtered collection returns null.
        /// </summary>
        private IDropItem FindTargetDropItemInDeathArea(IEnumerable<IDropItem> dropItems, bool everywhere)
        {
            IDropItem result = null;
            var minDistance = float.MaxValue;

            var botPosition = _bot.Position;

            foreach (var dropItem in dropItems)
            {
                if (!everywhere)
                    if (!_deathAreaController.CheckPointInRadius(dropItem.Position))
                        continue;

                // Squared distance ranks items the same as real distance without a square root;
                // for example, 3 and 4 units give 9 and 16.
                var distance = (dropItem.Position - botPosition).sqrMagnitude;

                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = dropItem;
                }
            }

            return result;
        }
    }
}
