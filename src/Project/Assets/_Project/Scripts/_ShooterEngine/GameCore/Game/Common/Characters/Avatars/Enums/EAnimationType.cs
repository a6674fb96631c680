/*
 * Animation kinds used as the PlayAnimation payload and as the SetAnimationState key.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EAnimationType
    {
        ArmedRifle,
        Jump,
        FistAttack,
        Die
    }
}
