/*
 * Keeps a bot standing still for a random 1 to 1.5 seconds, then asks the move-target behavior for
 * a destination, passing the 5-unit completion distance. When a destination comes back it switches
 * the bot to Moving toward it. If none comes back, the timer stays at or below zero, so the
 * request is retried on every later update.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    public class BotAiStopState : IBotAiState
    {
        private const float MinStopDuration = 1;
        private const float MaxStopDuration = 1.5f;
        private const float CompleteDistanceToTargetPoint = 5;
        private readonly IBot _bot;
        private readonly IBotFindMoveTargetBehavior _botFindMoveTarget;
        private float? _timer;

        public BotAiStopState(IBot bot, IBotFindMoveTargetBehavior botFindMoveTarget)
        {
            _bot = bot;
            _botFindMoveTarget = botFindMoveTarget;
        }

        public void CustomUpdate(float deltaTime)
        {
            // The duration is drawn lazily on the first update after each stop. For example, a
            // draw of 1.2 with 0.4-second frames expires on the third update.
            _timer ??= Random.Range(MinStopDuration, MaxStopDuration);
            _timer -= deltaTime;

            if (_timer <= 0)
            {
                var targetPosition = _botFindMoveTarget.FindMoveTargetPosition(_bot, CompleteDistanceToTargetPoint);

                if (targetPosition.HasValue)
                {
                    _bot.AiModel.RaiseCurrentAiMoveState(Enums.EBotAiState.Moving, targetPosition);
                    // Clearing the timer makes the next stay in this state draw a fresh duration
                    // instead of finishing at once.
                    _timer = null;
                }
            }
        }
    }
}
