/*
 * Picks an attack target for an armed bot. Each update it either counts down a random lock-on
 * delay for a character it already found, or scans for a new one. The scan picks the nearest other
 * live character within AttackDistance whose line of sight is not blocked. When the delay runs
 * out, the bot's AI model is switched to AttacksTarget with that character.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim
{
    internal class BotAiFindTargetState : IBotAiState
    {
        /// <summary>
        /// Range used both when choosing a target and while waiting to lock on; leaving it cancels
        /// the pending target.
        /// </summary>
        private const float AttackDistance = 60.0f;
        /// <summary>
        /// Bounds of the random lock-on delay passed to Random.Range, so a found target is attacked
        /// after 0.5 to 1.5 units of accumulated deltaTime.
        /// </summary>
        private const float MinDelayLockTarget = 0.5f;
        private const float MaxDelayLockTarget = 1.5f;
        
        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityAPI _unityAPI;
        private readonly int _layerToIgnore;
        /// <summary>
        /// Raises both ends of the sight line by 1.6 units so the linecast runs between points
        /// above the stored character positions.
        /// </summary>
        private UnityEngine.Vector3 UpOffset = Vector3.up * 1.6f;
        
        /// <summary>
        /// Character found by the last scan and waiting out the lock-on delay; null when no target
        /// is pending.
        /// </summary>
        private ICharacter _delayTargetCharacter;
        private float _delayLockTargetTimer;

        public BotAiFindTargetState(IBot bot, ICharactersStorage charactersStorage, IUnityAPI unityAPI)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;
            _unityAPI = unityAPI;
            // Mask of every layer except Player and Invisible Obstacle; << binds tighter than |,
            // so both bits are cleared and the linecast ignores those layers.
            _layerToIgnore = ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Invisible Obstacle"));
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.WeaponsContainer.HasWeapon)
            {
                // During the countdown only liveness and distance are rechecked, not line of
                // sight; if the target dies or leaves range, the else branch drops it and rescans
                // in the same update.
                if (_delayTargetCharacter != null && _delayTargetCharacter.Model.IsLive && Vector3.Distance(_bot.Position, _delayTargetCharacter.Position) < AttackDistance)
                {
                    // Example: a delay of 1.0 with deltaTime 0.25 reaches zero on the fourth
                    // update, which then switches the aim state.
                    _delayLockTargetTimer -= deltaTime;
                    if (_delayLockTargetTimer <= 0.0f)
                    {
                        _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.AttacksTarget, _delayTargetCharacter);
                        _bot.AiModel.SetCurrentAiAimState(EBotAiState.AttacksTarget, _delayTargetCharacter);
                        
                        // Clearing the pending target means a later update of this state starts
                        // with a fresh scan.
                        _delayTargetCharacter = null;
                    }
                }
                else
                {
                    _delayTargetCharacter = null;
                    var findedCharacter = FindTargetCharacters(_charactersStorage.GetCharacters());
                    if (findedCharacter != null)
                    {
                        _delayTargetCharacter = findedCharacter;
                        _delayLockTargetTimer = UnityEngine.Random.Range(MinDelayLockTarget, MaxDelayLockTarget);
                    }
                }
            }
        }

        private ICharacter FindTargetCharacters(IEnumerable<ICharacter> characters)
        {
            ICharacter targetCharacter = null;
            var minDistance = float.MaxValue;
            var botPosition = _bot.Position;
            
            foreach (var character in characters)
            {
                // Skips the bot itself by reference comparison, and skips any dead character.
                if (character == _bot || !character.Model.IsLive)
                    continue;
                
                var distance = Vector3.Distance(character.Position, botPosition);
                // Strict < keeps the first of equally near characters; the linecast runs only
                // after both distance checks pass.
                if (distance <= AttackDistance && distance < minDistance && !CheckLinecastToPosition(botPosition, character.Position))
                {
                    minDistance = distance;
                    targetCharacter = character;
                }
            }

            return targetCharacter;
        }

        private bool CheckLinecastToPosition(Vector3 botPosition, Vector3 position)
        {
            // A true result counts as a blocked sight line, so the caller rejects that character.
            return _unityAPI.PhysicsLinecast(botPosition + UpOffset, position + UpOffset, _layerToIgnore);
        }
    }
}
