/*
 * Keeps a stationary bot easing its yaw toward its travel direction, or toward world -x when it
 * moves slower than 4 units, and subscribes to nothing, so Dispose has nothing to release.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonStandAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10.0f;

        private readonly IBot _bot;

        public BotPolygonStandAiLogic(IBot bot)
        {
            _bot = bot;
        }

        public void CustomUpdate(float deltaTime)
        {
            var velocity = _bot.Model.Velocity;
            if (velocity.magnitude < 4.0f) velocity = Vector3.left;
            // Zeroing y after the fallback keeps the look point level; (-1,0,0) normalized times
            // 100 puts it 100 units along -x.
            velocity.y = 0.0f;

            var lookToPosition = _bot.Position + velocity.normalized * 100.0f;
            SetRotationToPosition(lookToPosition, deltaTime);
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var direction = position - _bot.Position;

            var rotation = Quaternion.LookRotation(direction);
            var currentRotation = Quaternion.Euler(_bot.Model.Rotation);
            var rotationResult = Quaternion.Lerp(currentRotation, rotation, LookAtSpeed * deltaTime);

            // Only the yaw of the blended rotation reaches the avatar, while the weapon and the
            // look point receive the full target position.
            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, rotationResult.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
        }
    }
}
