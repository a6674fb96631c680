/*
 * Makes a bot wander between spawn points that the death area controller reports as inside its
 * radius. Each update counts down a random 3 to 15 second stop delay; when it expires, the update
 * switches the bot to Stopping and returns. Otherwise a new target is chosen when there is none,
 * or when the bot is within 5 units of a target that has left the area. Once a second the current
 * target is re-checked and replaced if it is no longer inside. Candidates are the shuffled spawn
 * points more than 5 units from the bot that lie inside the area.
 */
using System;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.General.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    internal class BotAiMoveInDeathAreaState : IBotAiState
    {
        private const float CompleteDistanceToTargetPoint = 5;
        private const float MinStopDelay = 3;
        private const float MaxStopDelay = 15;
        private const float CheckPointTimerValue = 1;
        private readonly IBot _bot;
        private readonly ISpawnPointProvider _pointProvider;
        private readonly IDeathAreaController _deathAreaController;
        private float _stopTimer;
        private float _checkPointTimer;

        public BotAiMoveInDeathAreaState(IBot bot, ISpawnPointProvider spawnPointProvider, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _pointProvider = spawnPointProvider;
            _deathAreaController = deathAreaController;
            // Stop delay for this instance, drawn from 3 to 15 seconds.
            _stopTimer = UnityEngine.Random.Range(MinStopDelay, MaxStopDelay);
            _checkPointTimer = CheckPointTimerValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            _stopTimer -= deltaTime;

            if (_stopTimer <= 0)
            {
                // Redrawn before the switch, so later updates of this instance count down a fresh
                // delay.
                _stopTimer = UnityEngine.Random.Range(MinStopDelay, MaxStopDelay);
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Stopping);
                return;
            }

            if (_bot.AiModel.TargetPosition is null)
            {
                FindMoveTargetPoint();
            }
            else if (Vector3.Distance(_bot.AiModel.TargetPosition.Value, _bot.Position) <= CompleteDistanceToTargetPoint)
            {
                // Near its target, the bot keeps it while it is still inside the area; only a
                // target that has left the area is replaced here.
                if (!_deathAreaController.CheckPointInRadius(_bot.AiModel.TargetPosition.Value))
                {
                    FindMoveTargetPoint();
                }
            }

            _checkPointTimer -= deltaTime;

            // Throttles the area check to once per CheckPointTimerValue second, whatever the frame
            // rate.
            if (_checkPointTimer <= 0)
            {
                _checkPointTimer = CheckPointTimerValue;

                if (_bot.AiModel.TargetPosition.HasValue)
                {
                    if (!_deathAreaController.CheckPointInRadius(_bot.AiModel.TargetPosition.Value))
                    {
                        FindMoveTargetPoint();
                    }
                }
            }
        }

        private void FindMoveTargetPoint()
        {
            // Shuffling happens in place on the array that ToArray creates, not on the provider's
            // collection.
            var target = FindTargetSpawnPoint(_pointProvider.GetAllSpawnPoints().ToArray());

            // When no spawn point qualifies, the current target, if any, is kept.
            if (target != null)
            {
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, target.Position);
            }
        }

        private SpawnPointInfo FindTargetSpawnPoint(SpawnPointInfo[] spawnPointInfo)
        {
            if (spawnPointInfo.Length > 0)
            {
                Shuffle(spawnPointInfo);

                for (int i = 0; i < spawnPointInfo.Length; i++)
                {
                    var spawnPoint = spawnPointInfo[i];

                    // Both conditions must hold; for example, a point 4 units away is skipped even
                    // when it is inside the area.
                    if (Vector3.Distance(spawnPoint.Position, _bot.Position) > CompleteDistanceToTargetPoint &&
                        _deathAreaController.CheckPointInRadius(spawnPoint.Position))
                    {
                        return spawnPoint;
                    }
                }
            }

            // Also returned for an empty list.
            return null;
        }

        /// <summary>
        /// Swaps each index with a random index in [0, Length), because the integer form of
        /// Random.Range excludes the maximum.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                var rand = UnityEngine.Random.Range(0, array.Length);
                T temp = array[i];
                array[i] = array[rand];
                array[rand] = temp;
            }
        }
    }
}
