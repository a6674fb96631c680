/*
 * Declares the bot counterpart of the avatars container: avatar, hitting, animation and parachute
 * controllers, each with a property and a setter. It uses a bot-specific avatar controller type
 * and has no camera controller.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces
{
    public interface IBotControllersContainer
    {
        IBotAvatarController AvatarController { get; }
        IAvatarHittingController AvatarHittingController { get; }
        IAvatarAnimationController AvatarAnimationController { get; }
        IParachuteController ParachuteController { get; }
        
        void SetBotAvatarController(IBotAvatarController botAvatarController);
        void SetAvatarHittingController(IAvatarHittingController avatarHittingController);
        void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController);
        void SetParachuteController(IParachuteController parachuteController);
    }
}
