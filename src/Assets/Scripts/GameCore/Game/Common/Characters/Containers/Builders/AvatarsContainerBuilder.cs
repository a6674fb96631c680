/*
 * Wires a player's avatar controllers, in a local and a remote variant. Both variants build a
 * hitting controller, an avatar controller and an animation controller from the injected views
 * factory and store them in the owner's AvatarsContainer. The local variant uses the local avatar
 * controller, lets the avatar take damage and sets the main camera's far clip plane from config.
 * The remote variant uses the remote avatar controller and turns damage taking off.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders
{
    public class AvatarsContainerBuilder : IAvatarsContainerBuilder
    {
        private readonly IPlayerViewsFactory _playerViewsFactory;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        public AvatarsContainerBuilder(IPlayerViewsFactory playerViewsFactory, IConfigsProvider<EConfigProperty> configsProvider)
        {
            _playerViewsFactory = playerViewsFactory;
            _configsProvider = configsProvider;
        }

        public void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView)
        {
            owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateLocalAvatarController(owner.Model, ownerView));
            owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
            // The hitting controller must already be set above, since this line reads it back from
            // the container.
            owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(true);
            Camera.main.farClipPlane = _configsProvider.GetFloatValue(EConfigProperty.CameraGameFar);
        }

        public void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView)
        {
            owner.AvatarsContainer.SetHittingController(_playerViewsFactory.CreateHittingController(owner, ownerView));
            owner.AvatarsContainer.SetAvatarController(_playerViewsFactory.CreateRemoteAvatarController(owner.Model, ownerView));
            owner.AvatarsContainer.SetAvatarAnimationController(_playerViewsFactory.CreateAnimationController(owner, ownerView));
            // Damage taking stays off for remote avatars; only the local build turns it on.
            owner.AvatarsContainer.AvatarHittingController.SetActiveTakeDamage(false);
        }
    }
}
