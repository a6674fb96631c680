/*
 * Declares the AI state a bot exposes. It holds a target character, an optional target position,
 * separate move and aim states, shot availability and a dispersion value. Each value is read
 * through a property and changed by a setter method. The change events carry the new state
 * together with the position or character it refers to.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotAiModel : IDisposable
    {
        ICharacter TargetCharacter { get; }
        /// <summary>
        /// Nullable, so a move state can carry no position. RaiseCurrentAiMoveState defaults it to
        /// null, while SetCurrentAiMoveState requires the caller to pass it.
        /// </summary>
        Vector3? TargetPosition { get; }        
        EBotAiState CurrentAiMoveState { get; }        
        EBotAiState CurrentAiAimState  { get; }
        bool ShotAvaialble { get; }
        float TargetDipersion { get; }
        
        event Action<EBotAiState, Vector3?> OnChangeMoveAiState;
        event Action<EBotAiState, ICharacter> OnChangeAimAiState;
        /// <summary>
        /// Carries a start point and a finish point, in the same order as the RaiseOnAirdrop
        /// arguments.
        /// </summary>
        event Action<Vector3, Vector3> OnAirdrop;
        event Action<bool> OnChangeShotAvaialble;
        
        void SetCurrentAiMoveState(EBotAiState botAiState, Vector3? position);
        void SetCurrentAiAimState(EBotAiState botAiState, ICharacter character = null);        
        
        void RaiseCurrentAiMoveState(EBotAiState botAiState, Vector3? position = null);
        void RaiseCurrentAiAimState(EBotAiState botAiState, ICharacter character = null);

        void SetLockTargetDispersion(float dipersion);
        
        void SetShotAvaialble(bool available);
        void RaiseOnAirdrop(Vector3 positionStart, Vector3 positionFinish);
    }
}
