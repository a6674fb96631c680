/*
 * Holds one reference each to an avatar controller, camera controller, animation controller,
 * hitting controller and parachute controller, so other code can reach them all through a single
 * object. Every property starts as null and is filled only by its matching setter. Nothing checks
 * the value, so passing null clears a slot and a later call replaces the earlier one.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;


namespace ShooterEngine.GameCore.Game.Common.Characters.Containers
{
    public class AvatarsContainer : IAvatarsContainer
    {
        public IAvatarController AvatarController { get; private set; }
        public IAvatarCameraController AvatarCameraController { get; private set; }
        public IAvatarAnimationController AvatarAnimationController { get; private set; }
        public IAvatarHittingController AvatarHittingController { get; private set; }
        public IParachuteController ParachuteController { get; private set; }
        
        public void SetAvatarController(IAvatarController avatarController)
        {
            AvatarController = avatarController;
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            AvatarCameraController = avatarCameraController;
        }

        public void SetAvatarAnimationController(IAvatarAnimationController avatarAnimationController)
        {
            AvatarAnimationController = avatarAnimationController;
        }

        /// <summary>
        /// Fills AvatarHittingController even though the method name drops the Avatar prefix.
        /// </summary>
        public void SetHittingController(IAvatarHittingController avatarHittingController)
        {
            AvatarHittingController = avatarHittingController;
        }
        
        public void SetParachuteController(IParachuteController parachuteController)
        {
            ParachuteController = parachuteController;
        }
    }
}
