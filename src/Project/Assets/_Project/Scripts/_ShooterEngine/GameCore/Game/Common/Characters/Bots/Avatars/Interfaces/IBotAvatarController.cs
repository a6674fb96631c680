/*
 * Declares the controller that drives a bot avatar as a logic component keyed by
 * EBotAvatarControllerLogicUnit. Its setters cover transform, physics, navigation, visibility,
 * flashing, walk audio and movement, and it also offers jump and destroy.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces
{
    public interface IBotAvatarController : ILogic<EBotAvatarControllerLogicUnit>
    {
        bool NavMeshAgentState { get; }
        
        void SetPosition(Vector3 position);
        void SetRotation(Vector3 rotation);
        void SetVelocity(Vector3 velocity);
        void SetCollisionState(bool collisionState);
        void SetNavMeshAgentState(bool navMeshAgentState);
        void SetVisible(bool visible);
        void SetFlashing(float flashingTime);
        void SetWalkAudioState(bool state);
        void Jump();
        void SetTargetPosition(Vector3 position);
        /// <summary>
        /// The position is nullable, so callers may pass null. The speed is supplied together with
        /// the position for interpolation.
        /// </summary>
        void SetIntepolatePosition(Vector3? position, float speed);
        void SetMoveState(bool state);
        
        void Destroy();
    }
}
