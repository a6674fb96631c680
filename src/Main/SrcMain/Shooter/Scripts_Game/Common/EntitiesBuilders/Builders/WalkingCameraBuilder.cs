/*
 * Runs a camera sequence before spawning and then hands control of the spawned player to the user.
 * Build stores the player, the spawn point and an optional callback. It then hides the player,
 * locks input and hides the HUD while the walking camera plays from a random airplane spawn point.
 * When the camera reports completion, the player is spawned with a fade, but only if a round is in
 * progress. The spawn callback restores input, the HUD, the camera controller and player input,
 * then invokes the stored callback.
 */
using System;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class WalkingCameraBuilder : IWalkingCameraBuilder
    {
        private readonly ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private readonly ISpawnPointProviderWalkingCamera _spawnProviderWalking;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IPlayerSpawnerBehavior _playerSpawner;
        private readonly IGameRoundController _gameRoundController;
        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly IInputController _inputController;
        private readonly IWalkingCamera _walkingCamera;
        private readonly IInputBuilder _inputBuilder;
        private readonly IHudController _hudController;
        /// <summary>
        /// These three fields are set by Build and read later in WalkingCameraEnd, so they carry
        /// the values from the most recent Build to the camera's completion.
        /// </summary>
        private IPlayer _player;
        private SpawnPointInfo _playerSpawnPoint;
        private Action _onPlayerSpawned;

        public WalkingCameraBuilder(ISpawnPointProviderWalkingCamera spawnPointProviderWalking
            , IInputController inputController
            , ICameraControllerSwitcherBuilder cameraControllerSwitcherBuilder
            , ICameraControllerSwitcher cameraControllerSwitcher
            , IPlayerSpawnerBehavior playerSpawner
            , IWalkingCamera walkingCamera
            , IInputBuilder inputBuilder
            , IHudController hudController
            , IGameRoundController gameRoundController
            , IGameRoundLandingAreaController gameRoundLandingAreaController)
        {
            _walkingCamera = walkingCamera;
            _inputBuilder = inputBuilder;
            _cameraSwitcher = cameraControllerSwitcher;
            _cameraSwitcherBuilder = cameraControllerSwitcherBuilder;
            _spawnProviderWalking = spawnPointProviderWalking;
            _inputController = inputController;
            _hudController = hudController;
            _playerSpawner = playerSpawner;
            _gameRoundController = gameRoundController;
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
        }

        public void Build(IPlayer player, SpawnPointInfo playerSpawnPoint, Action onPlayerSpawned = null)
        {
            _player = player;
            _playerSpawnPoint = playerSpawnPoint;
            _onPlayerSpawned = onPlayerSpawned;

            WalkingCameraBegin();
        }
        
        /// <summary>
        /// Input and HUD are disabled, and the avatar is hidden, made non-colliding and visually
        /// disarmed, all before the camera starts. This keeps the player from showing or reacting
        /// during the sequence.
        /// </summary>
        private void WalkingCameraBegin()
        {
            _inputController.SetInputLockState(true);
            _hudController.DeactivateHudRoot();
            
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            _player.AvatarsContainer.AvatarController.SetCollisionState(false);
            _player.WeaponsContainer.SetWeaponsVisibleState(false);
            
            SpawnPointInfo spawnPointWalkingCamera = _spawnProviderWalking.GetRandomAirplaneSpawnPoint();
            // WalkingCameraEnd is passed as the completion callback, and the walking camera
            // decides when to call it.
            _walkingCamera.Play(spawnPointWalkingCamera, WalkingCameraEnd);
        }

        private void WalkingCameraEnd()
        {
            // If neither the regular round nor the landing-area round is in progress, nothing
            // happens here. The player is not spawned, input stays locked, the HUD stays hidden
            // and onPlayerSpawned is not invoked.
            if (_gameRoundController.RoundInProgress || _gameRoundLandingAreaController.RoundInProgress)
            {
                // Everything in this lambda runs only once the fade spawn completes. First the
                // camera stops, then input and the HUD come back, the camera switcher is set up on
                // the avatar, and local input is built for the player.
                _playerSpawner.SpawnPlayerWithFade(_player, _playerSpawnPoint, false, () =>
                {
                    _walkingCamera.Stop();
                    
                    _inputController.SetInputLockState(false);
                    _hudController.ActivateHudRoot();
                    // The switcher is built on the avatar's transform object just before first
                    // person is selected on it.
                    _cameraSwitcherBuilder.BuildCameraControllerSwitcher(_player.AvatarTransformPoints.gameObject);
                    _cameraSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
                    _inputBuilder.BuildLocalPlayerInput(_player);

                    // This runs last, after the player is fully set up; when Build was called
                    // without a callback, the default null is skipped.
                    _onPlayerSpawned?.Invoke();
                });
            }
        }
    }
}
