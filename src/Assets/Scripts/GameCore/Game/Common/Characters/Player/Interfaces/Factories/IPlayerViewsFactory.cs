/*
 * Declares the factory that turns a skin name into a player view GameObject and then builds
 * controllers around that object. Every controller method takes the playerView GameObject, so one
 * of the two view creation methods has to have produced it first. The camera controllers also need
 * AvatarTransformPoints. The avatar controllers need an ICharacterModel, and the animation,
 * hitting and lock target controllers need an IPlayer.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories
{
    #region Usings
    using UnityEngine;
    using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
    using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
    #endregion

    public interface IPlayerViewsFactory
    {
        #region Public Methods

        /// <summary>
        /// Both view creators share the same signature and return type, so the caller chooses
        /// between them by method name and not by arguments.
        /// </summary>
        GameObject CreateLocalViewNetwork(string skinName);

        GameObject CreateLocalViewGameObject(string skinName);

        IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView);

        IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView);

        IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints avatarTransformPoints, GameObject playerView);

        IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints avatarTransformPoints, GameObject playerView);

        IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView);

        IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView);

        ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView);

        #endregion
    }
}
