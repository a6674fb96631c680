/*
 * Names the logic units of a bot avatar controller and serves as the ILogic key type in
 * IBotAvatarController. There is one entry per setter, for jumping, for each view-sourced update
 * and for destruction.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Enums
{
    public enum EBotAvatarControllerLogicUnit
    {
        SetPosition,
        SetRotation,
        SetVelocity,
        SetVisible,
        SetFlashing,
        SetCollisionState,        
        SetNavMeshAgentState,
        SetMoveTargetPosition,
        SetInterpolatePosition,
        SetMoveState,
        SetAudioSource,
        TryJump,
        SetPositionFromView,
        SetRotationFromView,
        SetVelocityFromView,
        SetMoveDirectionFromView,
        Destroy
    }
}
