/*
 * Sends a bot from one target to the next using targets supplied by the move-target behavior. Each
 * update counts down a random 3 to 15 second stop delay; when it expires, the bot is switched to
 * Stopping and the update returns. Otherwise a new target is requested when there is none, or when
 * the bot has come within 5 units of the current one.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    public class BotAiMoveState : IBotAiState
    {
        private const float CompleteDistanceToTargetPoint = 5;
        private const float MinStopDelay = 3;
        private const float MaxStopDelay = 15;
        private readonly IBot _bot;
        private readonly IBotFindMoveTargetBehavior _botFindMoveTarget;
        private float _stopTimer;

        public BotAiMoveState(IBot bot, IBotFindMoveTargetBehavior botFindMoveTarget)
        {
            _bot = bot;
            // Stop delay for this instance, drawn from 3 to 15 seconds.
            _stopTimer = UnityEngine.Random.Range(MinStopDelay, MaxStopDelay);
            _botFindMoveTarget = botFindMoveTarget;
        }

        public void CustomUpdate(float deltaTime)
        {
            _stopTimer -= deltaTime;

            if (_stopTimer <= 0)
            {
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
                // Arriving, for example 4.9 units from the target, chains straight into a request
                // for the next target.
                FindMoveTargetPoint();
            }
        }

        private void FindMoveTargetPoint()
        {
            var targetPosition = _botFindMoveTarget.FindMoveTargetPosition(_bot, CompleteDistanceToTargetPoint);
            
            // When the behavior finds nothing, the old target stays and the request repeats on the
            // next update.
            if (targetPosition.HasValue)
            {
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, targetPosition);
            }
        }
    }
}
