/*
 * Drives a locally controlled deathmatch bot with two state machines that run side by side: one
 * for movement (idle, moving, stopping) and one for aiming (idle, finding a target, attacking it).
 * Spawn and death events from the bot reset both machines, and state-change events raised on the
 * bot's AI model advance them. The owner calls CustomUpdate each frame, which ticks movement
 * before aiming, and Dispose to detach the handlers added in the constructor. Every reaction is
 * skipped when the bot is not local.
 */
using Engine.Extensions.SimpleFsm.Interfaces;
using ShooterEngine.General.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.SimpleFsm.Controllers;
using UnityEngine;

using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move;

using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using System;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotDeathmatchAiLogic : IBotAiLogic
    {
        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;
        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;
        /// <summary>
        /// Shared by the move and stop states and by OnBotSpawn, so every destination comes from
        /// the same set of spawn points.
        /// </summary>
        private readonly IBotFindMoveTargetBehavior _findMoveTargetBehavior;

        public BotDeathmatchAiLogic(IBot bot, 
                                    ICharactersStorage charactersStorage, 
                                    ISpawnPointProvider spawnPointProvider, 
                                    IUnityAPI unityAPI) 
        {
            _bot = bot;
            _aiModel = _bot.AiModel;

            // No-op update used for the Nothing state in both machines, so an idle bot still has a
            // registered handler to tick.
            Action<float> nullState = delegate (float deltaTime) { };

            var findTargetState = new BotAiFindTargetState(bot, charactersStorage, unityAPI);
            _findMoveTargetBehavior = new BotFindMoveTargetBehavior(spawnPointProvider);
            var attackTargetState = new BotAiAttackTargetState(bot, unityAPI);
            var moveState = new BotAiMoveState(bot, _findMoveTargetBehavior);
            var stopState = new BotAiStopState(bot, _findMoveTargetBehavior);

            // Movement starts in Moving and aiming in FindsTarget; both machines use the same
            // enum, but each registers only the states it can run.
            _moveFsm = new SimpleFsm<EBotAiState>(EBotAiState.Moving);
            _moveFsm.AddState(EBotAiState.Nothing, nullState);
            _moveFsm.AddState(EBotAiState.Moving, moveState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.Stopping, stopState.CustomUpdate);

            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.FindsTarget);
            _aimFsm.AddState(EBotAiState.Nothing, nullState);
            _aimFsm.AddState(EBotAiState.FindsTarget, findTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, attackTargetState.CustomUpdate);

            // Subscribing last means no handler can fire before both machines exist.
            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            _bot.OnSpawn += OnBotSpawn;
            _bot.OnDie += OnBotDie;

            _aiModel.OnChangeMoveAiState += OnChangeMoveAiState;
            _aiModel.OnChangeAimAiState += OnChangeAimAiState;
        }

        private void OnBotSpawn()
        {
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);

                // Announces the new states on the model, passing a random spawn point more than 5
                // units from the bot as the move target; the lookup can return null, and that null
                // is passed on as is.
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, _findMoveTargetBehavior.FindMoveTargetPosition(_bot, 5f));
                _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.FindsTarget, _bot.AiModel.TargetCharacter);

                // The aim state is both raised and stored on the model, while the move state is
                // only raised.
                _aiModel.SetCurrentAiAimState(EBotAiState.FindsTarget, _bot.AiModel.TargetCharacter);
            }
        }

        private void OnBotDie()
        {
            if (_bot.IsLocal)
            {
                // Both machines are parked in the no-op Nothing state and the model is told so, so
                // no movement or aiming logic runs for a dead bot.
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);

                _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        /// <summary>
        /// Model events steer the machines only on the instance that controls the bot; for a remote
        /// bot the machines stay where they were.
        /// </summary>
        private void OnChangeAimAiState(EBotAiState state, ICharacter targetCharacter)
        {
            if (_bot.IsLocal)
            {
                _aimFsm.Advance(state);
            }
        }

        private void OnChangeMoveAiState(EBotAiState state, Vector3? targetPosition)
        {
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(state);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Nothing ticks when the bot is remote or dead, even if a machine is not in Nothing.
            if (_bot.IsLocal && _bot.Model.IsLive)
            {
                _moveFsm.CustomUpdate(deltaTime); 
                _aimFsm.CustomUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Scene-view aid: a red line to the target character, a magenta line to the move target,
        /// or a short blue upward ray when there is no move target.
        /// </summary>
        private void ShowDebugLines()
        {
            if (_aiModel.TargetCharacter != null)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);
            }

            if (_aiModel.TargetPosition.HasValue)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            }
            else
            {
                Debug.DrawRay(_bot.Position, Vector3.up, Color.blue);
            }
        }

        public void Dispose()
        {
            // Removes the four handlers added by ConfigureBindEvents.
            _bot.OnSpawn -= OnBotSpawn;
            _bot.OnDie -= OnBotDie;

            _aiModel.OnChangeMoveAiState -= OnChangeMoveAiState;
            _aiModel.OnChangeAimAiState -= OnChangeAimAiState;
        }
    }
}
