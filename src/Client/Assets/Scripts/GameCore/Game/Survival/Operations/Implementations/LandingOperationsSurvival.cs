/*
 * Runs the survival-mode landing sequence for the local player. Initialize attaches parachutes to
 * the local player and to players added later, and subscribes to the shared airplane-way network
 * property and to landing-area completion. When the area completes, the master client picks a
 * random start point and a far finish point and publishes their ids. Each client reacts to that
 * property by building the airplane, hiding its avatar and switching camera and input to airplane
 * mode. Entering the jump area enables an airdrop button, and leaving it forces the jump. Touching
 * the ground restores normal input plus the pickup and aid kit buttons.
 */
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.InputController.Controllers;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.Operations.Implementations
{
    public class LandingOperationsSurvival : ILandingOperationsSurvival
    {
        /// <summary>
        /// Key of the network property carrying the airplane route as two spawn point ids. It is
        /// written in OnLandingAreaComplete and read in BoardAirplane.
        /// </summary>
        private const string AirplaneWayProperty = "airplaneWay";
        /// <summary>
        /// Value handed to InitializeAirdrop when the player jumps.
        /// </summary>
        private const float TimeToOpenParachute = 1f;

        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly INetworkProperties _networkProperties;
        private readonly ISpawnPointProviderAirplane _spawnPointProviderAirplane;
        private readonly IAirplaneFactory _airplaneFactory;
        private readonly IParachuteFactory _parachuteFactory;
        private readonly IPlayerSpawnerBehavior _playerSpawner;
        private readonly ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IInputController _inputController;
        private readonly IInputBuilder _inputBuilder;
        private readonly IHudController _hudController;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IBotSurvivalController _botSurvivalController;

        private IPlayer _localPlayer;
        private IInventoryOperationsSurvival _inventoryOperations;
        private IAirplaneController _airplane;
        /// <summary>
        /// Set once, on the first airdrop. It guards both OnJumpArea and Airdrop, so the jump runs
        /// only once even if the button and the forced path both fire.
        /// </summary>
        private bool _isJumped;

        public LandingOperationsSurvival(IGameRoundLandingAreaController gameRoundLandingAreaController,
            INetworkProperties networkProperties,
            ISpawnPointProviderAirplane spawnPointProviderAirplane,
            IAirplaneFactory airplaneFactory,
            IParachuteFactory parachuteFactory,
            IPlayerSpawnerBehavior playerSpawner,
            ICameraControllerSwitcherBuilder cameraSwitcherBuilder,
            ICameraControllerSwitcher cameraSwitcher,
            IInputController inputController,
            IInputBuilder inputBuilder,
            IHudController hudController,
            IWindowFSM<EGameWindowType> windowFsm,
            ICharactersStorage charactersStorage,
            IBotSurvivalController botSurvivalController)
        {
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _networkProperties = networkProperties;
            _spawnPointProviderAirplane = spawnPointProviderAirplane;
            _airplaneFactory = airplaneFactory;
            _parachuteFactory = parachuteFactory;
            _playerSpawner = playerSpawner;
            _cameraSwitcherBuilder = cameraSwitcherBuilder;
            _cameraSwitcher = cameraSwitcher;
            _inputController = inputController;
            _inputBuilder = inputBuilder;
            _hudController = hudController;
            _windowFsm = windowFsm;
            _charactersStorage = charactersStorage;
            _botSurvivalController = botSurvivalController;
        }

        public void Initialize(IPlayer localPlayer, IInventoryOperationsSurvival inventoryOperations)
        {
            _localPlayer = localPlayer;
            _inventoryOperations = inventoryOperations;

            // The local player gets a parachute now, and players added later get one through
            // OnAddPlayer.
            SetParachute(_localPlayer);
            _charactersStorage.OnAddPlayer += SetParachute;
            // BoardAirplane runs when the airplane-way property changes, so boarding depends on
            // the master publishing the route.
            _networkProperties.SubscribeChangeProperty(AirplaneWayProperty, BoardAirplane);
            _gameRoundLandingAreaController.AddOnComplete(OnLandingAreaComplete);
        }

        private void SetParachute(IPlayer player)
        {
            player.AvatarsContainer.SetParachuteController(_parachuteFactory.CreateParachute(player));
        }

        private void OnLandingAreaComplete()
        {
            // Only the master chooses the route, so all clients read the same airplane path from
            // one shared property.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                SpawnPointInfo startPoint = _spawnPointProviderAirplane.GetRandomAirplaneSpawnPoint();
                // The finish point is chosen relative to the start position, so the start must be
                // picked first.
                SpawnPointInfo finishPoint = _spawnPointProviderAirplane.GetFarAirplaneSpawnPoint(startPoint.Position);
                _networkProperties.SetProperty(AirplaneWayProperty, new[] { startPoint.Id, finishPoint.Id });
            }
        }

        private void BoardAirplane()
        {
            // The cast assumes the ids were stored as a string array in start, finish order.
            var way = (string[])_networkProperties.GetProperty(AirplaneWayProperty);
            _airplane = _airplaneFactory.CreateAirplane(way[0], way[1]);
            // Jump-area notifications drive the airdrop button, and Dispose removes this handler.
            _airplane.OnJumpArea += OnJumpArea;
            _botSurvivalController.StartFlight(_airplane);

            // While aboard, the local avatar is hidden, its collisions are off and its weapons are
            // hidden.
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

            // The camera switcher is built around the airplane before the airplane camera is
            // selected.
            _cameraSwitcherBuilder.BuildCameraControllerSwitcher(_airplane, _localPlayer.AvatarTransformPoints.gameObject);
            _cameraSwitcher.SetCameraController(ECameraControllerType.AirplaneCamera);
            new LandingInputBuilder(_inputController, _airplane, _windowFsm).BuildLocalPlayerInput(_localPlayer);
        }

        private void OnJumpArea(bool inJumpArea)
        {
            // After the jump, further jump-area changes are ignored.
            if (_isJumped)
            {
                return;
            }

            // Button visibility follows whether the airplane is inside the jump area.
            _hudController.SetElementState(EHudControllerElement.AirdropButton, inJumpArea);

            if (inJumpArea)
            {
                // A button press triggers Airdrop. Airdrop's own guard keeps repeated presses, or
                // a later forced jump, from running twice.
                _inputController.SubscribeButtons(EInputEvents.AirdropButton, Airdrop);
            }
            else
            {
                // Any false notification before the jump forces it, for example when the airplane
                // leaves the area without a press.
                Airdrop();
            }
        }

        private void Airdrop()
        {
            if (_isJumped)
            {
                return;
            }

            _isJumped = true;
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);

            // The ground contact handler finishes the landing and unsubscribes itself.
            _localPlayer.AvatarHittingController.OnTouchGround += OnTouchGround;
            // The camera is reparented to the avatar's CameraParent transform point before the
            // player spawns at the airplane's jump point.
            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraParent(
                _localPlayer.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));
            _playerSpawner.SpawnPlayerAirdrop(_localPlayer, _airplane.GetJumpPoint());
            _localPlayer.AvatarsContainer.ParachuteController.InitializeAirdrop(TimeToOpenParachute);
            // Airdrop input replaces the airplane input for the fall.
            new AirdropInputBuilder(_inputController, _windowFsm).BuildLocalPlayerInput(_localPlayer);
        }

        private void OnTouchGround()
        {
            // Removed first so the landing handling runs only once per subscription.
            _localPlayer.AvatarHittingController.OnTouchGround -= OnTouchGround;
            // Regular player input is rebuilt, then the pickup and aid kit buttons are wired to
            // the inventory operations given in Initialize.
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);
            _inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            _inputController.SubscribeButtons(EInputEvents.AidKitButton, _inventoryOperations.TryToUseAidKit);
        }

        /// <summary>
        /// No per-frame work, since landing progresses through events.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
            _networkProperties.UnSubscribeChangeProperty(AirplaneWayProperty, BoardAirplane);
            _charactersStorage.OnAddPlayer -= SetParachute;

            // The airplane exists only if BoardAirplane ran, so it may be null here.
            if (_airplane != null)
            {
                _airplane.OnJumpArea -= OnJumpArea;
                _airplane.Dispose();
            }
        }
    }
}
