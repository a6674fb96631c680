/*
 * Keeps per-bot AI state and turns state changes and requests into events for listeners. The state
 * is the target character, target position, lock target, lock dispersion, raycast cooldown and a
 * force-position flag. The two target setters raise their events only when the value actually
 * changes, while RaiseEvents replays the current state unconditionally, for example to bring a
 * late subscriber up to date. The Raise methods fire events that carry no stored state. Dispose
 * drops the subscribers of the target, raycast and stop events.
 */
using System;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

using UnityEngine;
using Random = UnityEngine.Random;


namespace ShooterEngine.GameCore.Game.Common.Characters.Containers
{
    public class BotAiContainer : IBotAIContainer
    {
        public BotAiContainer()
        {
            // Each instance gets its own random value between 0.9 and 1.3, so separate bots differ
            // until SetRaycastCooldown overrides it.
            RaycastCooldown = Random.Range(0.9f,1.3f);
        }

        public ICharacter TargetCharacter { get; private set; }
        public ILockTarget LockTarget { get; private set; }
        public Vector3? TargetPosition { get; private set; }
        public float RaycastCooldown { get; private set; }
        public float LockTargetDispersion { get; private set; }
        /// <summary>
        /// Starts as true, so force-setting the position is allowed until SetCanForceSetPostion
        /// turns it off.
        /// </summary>
        public bool CanForceSetPostion { get; private set; } = true;

        public event Action<ICharacter> OnChangeTargetCharacter;
        public event Action<Vector3> OnChangeTargetPosition;
        public event Action OnRaycast;
        public event Action<float> OnStop;

        public void SetTargetCharacter(ICharacter character)
        {
            // The comparison uses the != operator on the interface, so assigning the same
            // character again raises no event.
            if (TargetCharacter != character)
            {
                TargetCharacter = character;
                OnChangeTargetCharacter?.Invoke(character);
            }
        }
        
        public void SetTargetPosition(Vector3? position)
        {
            if (TargetPosition != position)
            {
                TargetPosition = position;
                // A cleared (null) position is reported as Vector3.zero, so listeners receive the
                // origin both for null and for a real zero position, while TargetPosition itself
                // still holds null.
                OnChangeTargetPosition?.Invoke(position ?? Vector3.zero);
            }
        }
        
        public void SetLockTarget(ILockTarget lockTarget)
        {
            LockTarget = lockTarget;
        }
        
        public void SetLockTargetDispersion(float dispersion)
        {
            LockTargetDispersion = dispersion;
        }

        public void SetRaycastCooldown(float raycastCooldown)
        {
            RaycastCooldown = raycastCooldown;
        }

        public void SetCanForceSetPostion(bool canSetForcePosition)
        {
            CanForceSetPostion = canSetForcePosition;
        }

        public void RaiseOnStopEvent(float stopTime)
        {
            OnStop?.Invoke(stopTime);
        }
        
        public void RaiseOnRaycastEvent()
        {
            OnRaycast?.Invoke();
        }
        
        public event Action<Vector3> OnAirdrop;

        public void RaiseOnAirdropEvent(Vector3 position)
        {
            OnAirdrop?.Invoke(position);
        }

        public void RaiseEvents()
        {
            // Fires even when nothing changed, and follows the same null-to-zero rule as
            // SetTargetPosition.
            OnChangeTargetCharacter?.Invoke(TargetCharacter);
            OnChangeTargetPosition?.Invoke(TargetPosition ?? Vector3.zero);
        }

        public void Dispose()
        {
            OnChangeTargetCharacter = null;
            OnChangeTargetPosition = null;
            OnRaycast = null;
            OnStop = null;
        }
    }
}
