/*
 * Holds a bot's current move and aim AI state and relays changes to subscribers. Set methods only
 * store values and Raise methods only fire events, so a caller that wants both must call each. The
 * caller's order decides whether handlers see the old or the new stored state.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Model
{
    public class BotAiModel : IBotAiModel
    {
        public event Action<EBotAiState, Vector3?> OnChangeMoveAiState;
        public event Action<EBotAiState, ICharacter> OnChangeAimAiState;
        public event Action<Vector3, Vector3> OnAirdrop;
        public event Action<bool> OnChangeShotAvaialble;

        public ICharacter TargetCharacter { get; private set; }

        public Vector3? TargetPosition { get; private set; }

        public EBotAiState CurrentAiMoveState { get; private set; }

        public EBotAiState CurrentAiAimState { get; private set; }

        public bool ShotAvaialble { get; private set; }

        /// <summary>
        /// Written only through SetLockTargetDispersion and 0 until then.
        /// </summary>
        public float TargetDipersion { get; private set; }
        
        
        /// <summary>
        /// TargetCharacter and TargetPosition start null and ShotAvaialble starts false until a
        /// setter runs.
        /// </summary>
        public BotAiModel(EBotAiState startMoveState, EBotAiState startAimState)
        {
            CurrentAiMoveState = startMoveState;
            CurrentAiAimState = startAimState;
        }

        public void SetCurrentAiMoveState(EBotAiState botAiState, Vector3? position)
        {
            CurrentAiMoveState = botAiState;
            TargetPosition = position;
        }

        public void SetCurrentAiAimState(EBotAiState botAiState, ICharacter character)
        {
            CurrentAiAimState = botAiState;
            TargetCharacter = character;
        }

        public void RaiseCurrentAiMoveState(EBotAiState botAiState, Vector3? position)
        {
            OnChangeMoveAiState?.Invoke(botAiState, position);
        }

        public void RaiseCurrentAiAimState(EBotAiState botAiState, ICharacter character)
        {
            OnChangeAimAiState?.Invoke(botAiState, character);
        }

        /// <summary>
        /// The event fires only on an actual change; setting the current value again does nothing.
        /// </summary>
        public void SetShotAvaialble(bool available)
        {
            if (ShotAvaialble != available)
            {
                ShotAvaialble = available;
                OnChangeShotAvaialble?.Invoke(available);
            }
        }

        /// <summary>
        /// Stores the value without raising any event, so readers must poll TargetDipersion.
        /// </summary>
        public void SetLockTargetDispersion(float dipersion)
        {
            if (TargetDipersion != dipersion)
            {
                TargetDipersion = dipersion;
            }
        }

        public void RaiseOnAirdrop(Vector3 positionStart, Vector3 positionFinish)
        {
            OnAirdrop?.Invoke(positionStart, positionFinish);
        }

        /// <summary>
        /// Clears only the move and aim events; OnAirdrop and OnChangeShotAvaialble keep their
        /// subscribers.
        /// </summary>
        public void Dispose()
        {
            OnChangeMoveAiState = null;
            OnChangeAimAiState = null;
        }
    }
}
