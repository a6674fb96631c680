/*
 * Declares a holder for a player's avatar, camera, animation, hitting and parachute controllers.
 * Each controller is read through a property and assigned by its own setter, so the controllers
 * can be set one by one.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces
{
    public interface IAvatarsContainer
    {
        IAvatarController AvatarController { get; }
        IAvatarCameraController AvatarCameraController { get; }
        IAvatarAnimationController AvatarAnimationController { get; }
        IAvatarHittingController AvatarHittingController { get; }
        IParachuteController ParachuteController { get; }

        void SetAvatarController(IAvatarController avatarController);
        void SetAvatarCameraController(IAvatarCameraController avatarCameraController);
        void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController);
        void SetHittingController(IAvatarHittingController avatarHittingController);
        void SetParachuteController(IParachuteController parachuteController);
    }
}
