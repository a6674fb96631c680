/*
 * Creates a player's visual GameObject from a skin prefab under the Characters/Players/ resource
 * path, either through the network object creator or by a local Resources load, and then attaches
 * gameplay pieces to that object. Each Create method after the two view methods follows one
 * pattern: it constructs a controller, adds its view component to the given player view, binds the
 * controller to that view and returns the controller. The lock-target method reads the avatar and
 * camera controllers from the player's avatars container, so those must already be in place when
 * it runs.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Common.Characters.Avatars.Controllers;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Enums;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Controllers;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Enums;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.Characters.Player.Controller.Factories
{
    public class PlayerViewsFactory : IPlayerViewsFactory
    {
        /// <summary>
        /// Prefab path prefix with the skin name appended directly, so a skin named Soldier
        /// resolves to Characters/Players/Soldier.
        /// </summary>
        private const string PathPlayerPrebs = "Characters/Players/";

        private readonly INetworkObjectCreator _networkObjectCreator;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IAudioController _audioController;

        public PlayerViewsFactory(
            INetworkObjectCreator networkObjectCreator,
            ICharactersStorage charactersStorage,
            IAudioController audioController)
        {
            _networkObjectCreator = networkObjectCreator;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
        }

        public GameObject CreateLocalViewNetwork(string skinName)
        {
            // Spawns through the network creator at Vector3.forward with identity rotation, the
            // same placement the local variant below uses.
            return _networkObjectCreator.Instantiate(PathPlayerPrebs + skinName, Vector3.forward, Quaternion.identity, 0);
        }

        public GameObject CreateLocalViewGameObject(string skinName)
        {
            // Resources.Load returns null when no prefab exists at this path, and
            // Object.Instantiate then throws instead of returning a view.
            GameObject resource = Resources.Load<GameObject>(PathPlayerPrebs + skinName);
            return Object.Instantiate(resource, Vector3.forward, Quaternion.identity);
        }

        public IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView)
        {
            // The third argument is true here and false in the remote variant below; that flag and
            // the view component type are the only differences between the two methods.
            AvatarController avatarController = new AvatarController(model, _audioController, true);
            AvatarControllerLocalView avatarControllerView = playerView.AddComponent<AvatarControllerLocalView>();
            avatarController.Bind(avatarControllerView);
            return avatarController;
        }

        public IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView)
        {
            AvatarController avatarController = new AvatarController(model, _audioController, false);
            AvatarControllerRemoteView avatarControllerView = playerView.AddComponent<AvatarControllerRemoteView>();
            avatarController.Bind(avatarControllerView);
            return avatarController;
        }

        public IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints transformPoints,
            GameObject playerView)
        {
            playerView.AddComponent<FirstPersonCameraView>();
            AvatarCameraController avatarCameraController = new AvatarCameraController();
            // GetComponent returns the first FirstPersonCameraView on the object, which is the one
            // just added unless the player view already carried one.
            FirstPersonCameraView cameraView = playerView.GetComponent<FirstPersonCameraView>();
            // The camera view is a component on playerView, so its transform is the player view's
            // own transform: this reparents the whole player view under the CameraParent point,
            // and the next line places it at that point's origin.
            cameraView.transform.SetParent(
                transformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            cameraView.transform.localPosition = Vector3.zero;
            avatarCameraController.Bind(cameraView);

            return avatarCameraController;
        }

        public IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints transformPoints,
            GameObject playerView)
        {
            playerView.AddComponent<ThirdPersonCameraView>();
            AvatarCameraController avatarCameraController = new AvatarCameraController();
            // Same steps as the first-person method, differing only in the view component type
            // that is added and fetched.
            ThirdPersonCameraView cameraView = playerView.GetComponent<ThirdPersonCameraView>();
            cameraView.transform.SetParent(
                transformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            cameraView.transform.localPosition = Vector3.zero;
            avatarCameraController.Bind(cameraView);

            return avatarCameraController;
        }

        public IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView)
        {
            // Built from player.Model only, while the hitting and lock-target controllers below
            // take the whole player.
            AvatarAnimationController animationController =
                new AvatarAnimationController(player.Model);
            AvatarAnimationView animationView = playerView.AddComponent<AvatarAnimationView>();
            animationController.Bind(animationView);

            return animationController;
        }

        public IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView)
        {
            AvatarHittingController hittingController = new AvatarHittingController(player);
            HittingControllerView hittingView = playerView.AddComponent<HittingControllerView>();
            hittingController.Bind(hittingView);

            return hittingController;
        }

        public ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView)
        {
            // The array passes the avatar controller and the avatar camera controller to the
            // lock-target controller as its IHaveLockTarget receivers, together with the
            // characters storage. Both are read from the avatars container at this call, so the
            // avatar and camera controllers must be created and stored there before this method
            // runs.
            LockTargetController lockTargetController = new LockTargetController(player,
                new IHaveLockTarget[]
                {
                    player.AvatarsContainer.AvatarController, player.AvatarsContainer.AvatarCameraController
                }, _charactersStorage);
            LockTargetView lockTargetView = playerView.AddComponent<LockTargetView>();
            lockTargetController.Bind(lockTargetView);

            return lockTargetController;
        }
    }
}
