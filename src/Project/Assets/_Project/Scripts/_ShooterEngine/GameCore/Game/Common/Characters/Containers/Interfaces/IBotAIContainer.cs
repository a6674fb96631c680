/*
 * Declares the shared state a bot AI reads and writes: a target character, an optional target
 * position, a lock target with its dispersion, a raycast cooldown and a force-position flag. It
 * has change events, plus Raise methods that let callers fire the raycast, stop and airdrop
 * events.
 */
using System;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces
{
    public interface IBotAIContainer : IDisposable
    {
        ICharacter TargetCharacter { get; }
        /// <summary>
        /// Null means there is no target position, even though OnChangeTargetPosition carries a
        /// non-nullable Vector3.
        /// </summary>
        Vector3? TargetPosition { get; }
        ILockTarget LockTarget { get; }
        float RaycastCooldown { get; }
        bool CanForceSetPostion { get; }
        float LockTargetDispersion { get; }
        
        void SetTargetCharacter(ICharacter character);
        void SetTargetPosition(Vector3? position);
        void SetLockTarget(ILockTarget lockTarget);
        void SetLockTargetDispersion(float dispersion);
        void SetRaycastCooldown(float raycastCooldown);
        void SetCanForceSetPostion(bool canSetForcePosition);

        event Action<ICharacter> OnChangeTargetCharacter;
        event Action<Vector3> OnChangeTargetPosition;
        event Action OnRaycast;
        event Action<float> OnStop;
        event Action<Vector3> OnAirdrop;

        void RaiseOnRaycastEvent();
        void RaiseOnStopEvent(float stopTime);
        void RaiseOnAirdropEvent(Vector3 position);
        void RaiseEvents();
    }    
}
