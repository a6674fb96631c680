/*
 * Holds a bot's four controllers (avatar, hitting, animation and parachute) behind public getters
 * with private setters, so they change only through the Set methods.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotControllersContainer : IBotControllersContainer
    {
        #region ClassPublicProperties

        /// <summary>
        /// Each property stays null until its setter is called.
        /// BotBuilder.BuildControllersContainer sets all four, and each setter simply replaces any
        /// earlier value.
        /// </summary>
        public IBotAvatarController AvatarController { get; private set; }
        public IAvatarHittingController AvatarHittingController { get; private set; }
        public IAvatarAnimationController AvatarAnimationController { get; private set; }
        public IParachuteController ParachuteController { get; private set; }

        #endregion

        #region ClassPublicMethods

        public void SetBotAvatarController(IBotAvatarController botAvatarController)
        {
            AvatarController = botAvatarController;
        }

        public void SetAvatarHittingController(IAvatarHittingController avatarHittingController)
        {
            AvatarHittingController = avatarHittingController;
        }

        public void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController)
        {
            AvatarAnimationController = avatarAnimationController;
        }

        public void SetParachuteController(IParachuteController parachuteController)
        {
            ParachuteController = parachuteController;
        }
        
        #endregion
    }
}
