/*
 * Drives one bot each frame from its AI model. Model events decide whether the bot locks onto a
 * target, walks to a navmesh position or is airdropped, and CustomUpdate then turns the bot and
 * fires while it is alive. With a target lock, rotation follows the lock's aim point; without one,
 * the bot faces its last horizontal direction of travel. During an airdrop, move-state changes are
 * ignored and the navmesh agent stays off until the hitting controller reports ground contact.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    using System;
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Controllers;
    using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
    using Enums;
    using Engine.Extensions.Unity.Interfaces;
    using Interfaces;
    using UnityEngine;

    public class BotAiLogicExecutor : IBotAiExecutor, IUpdatable, IDisposable
    {
        #region fields
        
        /// <summary>
        /// Used as the lerp factor once multiplied by deltaTime: at 60 fps each frame covers about
        /// 0.17 of the remaining turn, and from a deltaTime of 0.1 upward Quaternion.Lerp clamps
        /// the factor to 1 and snaps.
        /// </summary>
        private const float LookAtSpeed = 10.0f;

        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;
        private LockTarget _lockTarget;
        private bool _airdropInProcess;
        private IDictionary<string, object> _debugData;

        /// <summary>
        /// Last non-zero horizontal velocity, used as the facing when there is no target; it starts
        /// diagonal along X and Z, so a bot that never moved still has a direction.
        /// </summary>
        private Vector3 _velocity = new Vector3(1f, 0f, 1f);

        #endregion fields
        
        #region constructors

        public BotAiLogicExecutor(IBot bot)
        {
            _bot = bot;
            _aiModel = bot.AiModel;
            _aiModel.OnChangeAimAiState += OnChangeAimAiState;
            _aiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _aiModel.OnAirdrop += OnAirdrop;
            _debugData = new Dictionary<string, object>();
        }

        #endregion constructors

        #region handlers

        private void OnChangeAimAiState(EBotAiState state, ICharacter targetCharacter)
        {
            // A new LockTarget is built on each aim-state change that carries a target, using the
            // model's dispersion; a null target clears the lock and rotation falls back to
            // velocity.
            _lockTarget = targetCharacter != null ? new LockTarget(_bot, targetCharacter, _aiModel.TargetDipersion) : null;
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? targetPosition)
        {
            // While airborne the agent is off, so a navigation order is dropped, not stored for
            // later.
            if (_airdropInProcess)
            {
                return;
            }

            if (targetPosition != null)
            {
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                _bot.ControllersContainer.AvatarController.SetTargetPosition(targetPosition.Value);
                _bot.ControllersContainer.AvatarController.SetMoveState(true);
            }
            else if (_bot.ControllersContainer.AvatarController.NavMeshAgentState)
            {
                _bot.ControllersContainer.AvatarController.SetMoveState(false);
            }
        }

        private void OnAirdrop(Vector3 positionStart, Vector3 positionFinish)
        {
            // The flag is raised first so move events during the drop are ignored; the bot is
            // placed at the start point before Spawn, and the agent stays disabled until landing.
            _airdropInProcess = true;
            _bot.ControllersContainer.ParachuteController.InitializeAirdrop(1f);
            _bot.ControllersContainer.AvatarController.SetPosition(positionStart);
            _bot.Spawn();
            _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            // Subscribed per airdrop and removed in OnTouchGround, so handlers do not pile up as
            // long as each drop lands.
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;
        }

        private void OnTouchGround()
        {
            // Ground contact outside an airdrop is ignored.
            if (_airdropInProcess)
            {
                _airdropInProcess = false;
                _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
            }
        }

        #endregion handlers

        #region methods

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.Model.IsLive)
            {
                UpdateRotation(deltaTime);
                UpdateShooting(deltaTime);
            }
        }

        private void UpdateRotation(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                var velocity = _bot.Model.Velocity;
                // Vertical speed is dropped so the bot only yaws; a zero result while standing
                // still keeps the previous facing instead of handing LookRotation a zero vector.
                velocity.y = 0f;
                if (velocity != Vector3.zero)
                {
                    _velocity = velocity;
                }
                
                // A point 100 units ahead along the facing serves as the look point, which
                // SetRotationToPosition also passes to the weapon and the model.
                var lookToPosition = _bot.Position + ( _velocity.normalized * 100f);
                SetRotationToPosition(lookToPosition, deltaTime);
            }
        }

        private void UpdateShooting(float deltaTime)
        {
            // Fires only with a target, a model that allows shooting, no invulnerability and a
            // ready weapon; the shot follows the weapon's current direction, which UpdateRotation
            // set just before.
            if (_aiModel.TargetCharacter != null 
                && _aiModel.ShotAvaialble 
                && !_bot.IsInvulnerability 
                && _bot.WeaponsContainer.HasWeapon 
                && _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable())
            {
                _bot.WeaponsContainer.CurrentWeapon.ShotToWeaponDirection();
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var rotation = Quaternion.LookRotation(position - _bot.Position);
            var currentDirection =  Quaternion.Euler(_bot.Model.Rotation);
            // The rotation is lerped and then only its yaw is applied, so the avatar never pitches
            // or rolls, while the weapon aims straight at the full 3D point.
            var lookRotation = Quaternion.Lerp(currentDirection, rotation, LookAtSpeed*deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, lookRotation.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
            _aiModel.OnAirdrop -= OnAirdrop;
        }

        #endregion methods
    }
}
