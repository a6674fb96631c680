/*
 * Moves a bot toward a position delivered through the AI model's move-state event and kills the
 * bot once it comes within 2 units of that position. On death the bot stops moving and raises the
 * Nothing move state with a null position. That event returns through the same subscription and
 * clears the stored target. While alive and moving at speed 4 or more, the bot eases its yaw
 * toward its velocity.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonWayAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10.0f;
        private const float MinDistanceToRespawn = 2.0f;

        private readonly IBot _bot;
        private Vector3? _targetPosition;

        public BotPolygonWayAiLogic(IBot bot)
        {
            _bot = bot;
            _bot.AiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _bot.OnDie += OnDie;
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? position)
        {
            // Every raised state, Nothing included, replaces the target; a null position switches
            // off the arrival check.
            _targetPosition = position;
        }

        private void OnDie()
        {
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing, null);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_targetPosition.HasValue && Vector3.Distance(_bot.Position, _targetPosition.Value) <= MinDistanceToRespawn)
            {
                // Dealing its full current Hp with its own Id as the source kills the bot; this
                // repeats each frame in range until OnDie clears the target.
                _bot.Model.TakeDamage(
                    _bot.Model.Hp,
                    EHitType.Normal,
                    EDamageType.Weapon,
                    EWeaponType.Default,
                    0,
                    _bot.Id);
            }

            if (_bot.Model.IsLive && _bot.Model.Velocity.magnitude >= 4.0f)
            {
                // Velocity is not flattened here, so the look point can sit above or below the
                // bot; the avatar still takes only the yaw.
                var lookToPosition = _bot.Position + _bot.Model.Velocity.normalized * 100.0f;
                SetRotationToPosition(lookToPosition, deltaTime);
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var direction = position - _bot.Position;

            var rotation = Quaternion.LookRotation(direction);
            var currentRotation = Quaternion.Euler(_bot.Model.Rotation);
            var rotationResult = Quaternion.Lerp(currentRotation, rotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, rotationResult.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
            _bot.AiModel.OnChangeMoveAiState -= OnChangeMoveAiState;
            _bot.OnDie -= OnDie;
            _targetPosition = null;
        }
    }
}
