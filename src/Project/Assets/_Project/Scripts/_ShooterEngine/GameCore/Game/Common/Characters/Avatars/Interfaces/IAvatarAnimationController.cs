/*
 * Declares an avatar's animation logic: a logic keyed by EAvatarAnimationLogicUnit that is also
 * updatable, with calls to react to a weapon change, play an animation and set a boolean animation
 * state by EAnimationType.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarAnimationController : ILogic<EAvatarAnimationLogicUnit>, IUpdatable
    {
        void OnWeaponChange();
        void PlayAnimation(EAnimationType animationType);
        void SetAnimationState(EAnimationType animationType, bool value);
    }
}
