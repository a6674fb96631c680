/*
 * Runs each frame while a bot aims at a target and decides whether the bot may fire and when it
 * should give the target up. A target that is missing, dead or beyond 60 units sends the aim state
 * straight back to FindsTarget. Otherwise, when the weapon can fire, a linecast between points 1.6
 * units above both characters sets shot availability. A true result is treated as obstructed, and
 * a target that stays obstructed for one second of accumulated frame time is dropped the same way.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim
{
    public class BotAiAttackTargetState : IBotAiState
    {
        private const string PlayerLayerName = "Player";
        private const string InvisibleObstacleLayerName = "Invisible Obstacle";
        private const string IgnoreRaycastLayerName = "Ignore Raycast";
        private const float AttackDistance = 60.0f;
        private const float MinAngleToAttack = 10.0f;
        private const float ResetTimerDuration = 1.0f;

        private readonly IBot _bot;
        private readonly IUnityAPI _unityAPI;
        private readonly int _layerToIgnore;
        private readonly Vector3 UpOffset = Vector3.up * 1.6f;
        
        private float? _resetTargetTimer;

        public BotAiAttackTargetState(IBot bot, IUnityAPI unityAPI)
        {
            _bot = bot;
            _unityAPI = unityAPI;
            // Every bit is set except those of the Player, Invisible Obstacle and Ignore Raycast
            // layers, so the linecast ignores colliders on those three layers.
            _layerToIgnore = ~(1 << LayerMask.NameToLayer(PlayerLayerName) | 1 << LayerMask.NameToLayer(InvisibleObstacleLayerName) |
                               1 << LayerMask.NameToLayer(IgnoreRaycastLayerName));
        }

        public void CustomUpdate(float deltaTime)
        {
            var targetCharacter = _bot.AiModel.TargetCharacter;
            if (targetCharacter == null || !targetCharacter.Model.IsLive || Vector3.Distance(_bot.Position, targetCharacter.Position) > AttackDistance)
            {
                _resetTargetTimer = null;
                // Raise runs before Set, so handlers still read the previous state and target from
                // the model during the event.
                _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, null);
                _bot.AiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, null);
            }
            else
            {
                // When the bot cannot fire, nothing below runs: shot availability keeps its last
                // value and the countdown neither advances nor resets.
                if (CheckCanShot())
                {
                    var isInLineOfSight = _unityAPI.PhysicsLinecast(_bot.Position + UpOffset, targetCharacter.Position + UpOffset, _layerToIgnore);
                    _bot.AiModel.SetShotAvaialble(!isInLineOfSight);

                    if (isInLineOfSight)
                    {
                        if (_resetTargetTimer != null)
                        {
                            // Example: the first obstructed frame arms 1.0; at deltaTime 0.02,
                            // about fifty more obstructed frames bring it to 0 or below and the
                            // target is dropped.
                            _resetTargetTimer -= deltaTime;
                            if (_resetTargetTimer <= 0.0f)
                            {
                                _resetTargetTimer = null;

                                _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, null);
                                _bot.AiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, null);
                            }
                        }
                        else
                        {
                            _resetTargetTimer = ResetTimerDuration;
                        }
                    }
                    else
                    {
                        // A single clear frame cancels the countdown, so a full second must pass
                        // again before the target is dropped.
                        _resetTargetTimer = null;
                    }
                }
            }
        }

        private bool CheckCanShot() => 
            !_bot.IsInvulnerability && _bot.WeaponsContainer != null &&
                                                 _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable();
    }
}
