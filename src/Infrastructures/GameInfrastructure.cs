/*
 * Sets up and tears down the game scene through a child Zenject container that the shared
 * container injects into. Initialization first registers every service in grouped Bind methods.
 * Some groups already resolve and wire objects, so the groups must run in the given order. It then
 * attaches each controller to its view from the scene's GameMonoBehaviorStorage and loads JSON
 * data. Next it runs the builders, creates the local player and builds the mode-specific state
 * from it, and hooks up analytics. Finally it registers the objects that need per-frame updates
 * with the inherited event mediator. Objects that need cleanup are gathered in one list during
 * setup and disposed in Dispose, together with callbacks that are cleared by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.AudioController.Controllers;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using Engine.PluginWrappers.Advertisings.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Controllers;
using GameCore.Game.Common.CameraControllerSwitcher.Controllers.Builders;
using GameCore.Game.Common.Characters.Bots.Implementations;
using GameCore.Game.Common.Characters.Containers.Builders;
using GameCore.Game.Common.Characters.Player.Controller.Factories;
using GameCore.Game.Common.EntitiesBuilders.Builders;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using Network.Interfaces;
using Shared.Interfaces;
using GameCore.Game.Common.BattleResults.Controllers;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Implementations;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Implementations;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Controllers;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Controllers;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.CameraShaker.Controllers;
using ShooterEngine.GameCore.Game.Common.CameraShaker.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Implementations;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Decals;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Controller;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Controller.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Controller.Factories;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Common.CrosshairHit.Controllers;
using ShooterEngine.GameCore.Game.Common.CrosshairHit.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Implementations;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Controllers;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Controllers;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Controllers;
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Controller;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Controllers;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameTimeProvider;
using ShooterEngine.GameCore.Game.Common.HudController.Controllers;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Controller;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Controllers;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Controller;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Interfaces;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Controllers;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Controllers;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Common.TabMenu.Controllers;
using ShooterEngine.GameCore.Game.Common.TabMenu.Interfaces;
using ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Implementations;
using ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Controllers;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Interfaces;
using ShooterEngine.GameCore.Game.Deathmatch.StartItems;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Controllers;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Implementations;
using ShooterEngine.GameCore.Game.Survival.ItemsCollector.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Implementations.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Implementations.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Controllers;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Login.Controllers;
using ShooterEngine.GameCore.Login.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.ABTests.Implementations;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Controllers;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.General.Offerwall.Common.Controllers;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.ScreenFade.Controllers;
using ShooterEngine.General.ScreenFade.Interfaces;
using ShooterEngine.General.SettingsWindow.Controllers;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.General.UiUtility;
using ShooterEngine.General.WindowFSM.Controllers;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Infrastructures
{
    /// <summary>
    /// Relies on the base template to call Initialization once the scene is ready and Dispose when
    /// it unloads. All state it creates lives in its own container and in the disposables list.
    /// </summary>
    public class GameInfrastructure : InfrastructureTemplate
    {
        /// <summary>
        /// Resource path handed to IWeaponDataProvider.LoadData in Initialization. The ammo and UI
        /// layout paths below are used the same way.
        /// </summary>
        private const string WeaponsPath = "Jsons/Weapons";
        private const string AmmoPath = "Jsons/Ammo";
        /// <summary>
        /// The trailing slash is kept because this value names a folder rather than a single file.
        /// </summary>
        private const string UiLayoutFolderPath = "Jsons/UiLayout/";
        /// <summary>
        /// Name of the parent object created through IGameObjectParentStorage before any builder
        /// runs. Armor, drop item and barrel parents are created in BindItems with inline names.
        /// </summary>
        private const string BulletsParentName = "_BulletsParent";

        /// <summary>
        /// Each instance gets its own container, so every binding made here lives and dies with
        /// this scene. Services such as the network room data provider, INetworkProperties,
        /// SharedData, IAds and IAnalyticsEvents are resolved from it but bound by no method in
        /// this class.
        /// </summary>
        private readonly DiContainer _container;
        /// <summary>
        /// Filled in call order: first BindItems (5 objects), then BindBots (2), then the end of
        /// Initialization (22). Dispose walks it in that same order.
        /// </summary>
        private readonly IList<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>
        /// Stays null until the last part of Initialization assigns it. For that reason Dispose
        /// disposes it with a null-conditional call.
        /// </summary>
        private IGameModeState _gameModeState;

        /// <summary>
        /// The base constructor needs IUnityAPI before this body runs, so it is resolved straight
        /// from the shared container. The new container is created only afterwards.
        /// </summary>
        public GameInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            // Must run before any Bind or Resolve on _container, since the services bound
            // elsewhere reach this container only through this call.
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // FindObjectOfType returns null when the scene has no GameMonoBehaviorStorage. Every
            // later access to its view properties would then throw NullReferenceException, so the
            // scene must contain one.
            GameMonoBehaviorStorage monoBehaviorStorage = Object.FindObjectOfType<GameMonoBehaviorStorage>();
            // The game mode is read before any binding. It is used only at the end, to pick the
            // mode state and to tag the analytics battle data.
            EGameMode gameMode = _container.Resolve<INetworkRoomDataProvider<EGameMode>>().GetGameMode();

            // Order matters. Zenject creates an AsSingle instance, with all its dependencies, at
            // the first Resolve. BindItems resolves ICharactersStorage, IInventoryWindow and
            // IGameObjectParentStorage, which are bound by BindCharacters, BindWindows and
            // BindScene. BindModes resolves ISpawnPointProviderLandingArea and
            // IBattleResultsController. BindBots resolves providers from BindCharacters. Moving a
            // group earlier can make Resolve throw for a missing binding, or create a singleton
            // before its dependencies are registered.
            BindScene();
            BindCharacters();
            BindWindows();
            BindBuilders();
            BindItems(monoBehaviorStorage);
            BindModes(monoBehaviorStorage);
            BindBots();

            // Kept in locals because each one is used again later: in the disposables list, in the
            // Register calls, or in the analytics lambda. Since the bindings are AsSingle, each
            // Resolve returns the same instance.
            IInputController inputController = _container.Resolve<IInputController>();
            IHudController hudController = _container.Resolve<IHudController>();
            IGameRoundController gameRoundController = _container.Resolve<IGameRoundController>();
            IGameRoundLandingAreaController gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
            IRadar radar = _container.Resolve<IRadar>();
            IFullScreenMap fullScreenMap = _container.Resolve<IFullScreenMap>();

            // Every controller gets its view here, before any data load, Initialize or builder
            // call, so later steps can assume their views are set.
            inputController.Bind(monoBehaviorStorage.InputControllerView);
            hudController.Bind(monoBehaviorStorage.HudControllerView);
            _container.Resolve<IMessageBox>().Bind(monoBehaviorStorage.MessageBoxControllerView);
            _container.Resolve<IScreenFadeController>().Bind(monoBehaviorStorage.ScreenFadeView);
            IGameSceneLogic gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            gameSceneLogic.Bind(monoBehaviorStorage.GameSceneLogicView);
            gameRoundController.Bind(monoBehaviorStorage.GameRoundView);
            gameRoundLandingAreaController.Bind(monoBehaviorStorage.GameRoundLandingAreaView);
            _container.Resolve<IHittingScreenDrawable>().Bind(monoBehaviorStorage.HittingScreenControllerView);
            _container.Resolve<IWalkingCamera>().Bind(monoBehaviorStorage.WalkingCameraView);
            _container.Resolve<IFollowingCamera>().Bind(monoBehaviorStorage.FollowingCameraView);
            _container.Resolve<IKillCameraController>().Bind(monoBehaviorStorage.KillCameraView);
            // This provider is bound to its view here, and its Initialize comes further down. The
            // landing area, airplane, drop item and barrel providers follow the same
            // Bind-then-Initialize pattern inside BindModes and BindItems.
            _container.Resolve<ISpawnPointProviderPlayer>().Bind(monoBehaviorStorage.SpawnPointProviderPlayerView);
            _container.Resolve<ISpawnPointProviderWalkingCamera>().Bind(monoBehaviorStorage.SpawnPointProviderWalkingCameraView);
            radar.Bind(monoBehaviorStorage.RadarView);
            fullScreenMap.Bind(monoBehaviorStorage.FullScreenMapView);
            _container.Resolve<IDeathAreaController>().Bind(monoBehaviorStorage.DeathAreaView);
            _container.Resolve<IPlayersTableController>().Bind(monoBehaviorStorage.PlayersTableControllerView);
            _container.Resolve<ITabMenuController>().Bind(monoBehaviorStorage.TabMenuControllerView);
            _container.Resolve<IBotManagerUi>().Bind(monoBehaviorStorage.BotManagerUiView);
            _container.Resolve<IGameEventsInfoController>().Bind(monoBehaviorStorage.GameEventsInfoView);
            _container.Resolve<IDecalController>().Bind(monoBehaviorStorage.DecalControllerView);
            _container.Resolve<ICameraShaker>().Bind(monoBehaviorStorage.CameraShakerView);
            _container.Resolve<ISettingsGeneralController<EGameWindowType>>().Bind(monoBehaviorStorage.SettingsGeneralView);
            _container.Resolve<ISettingsControlsController<EGameWindowType>>().Bind(monoBehaviorStorage.SettingsControlsView);
            _container.Resolve<IOfferwallInfoController>().Bind(monoBehaviorStorage.OfferwallInfoGameView);
            _container.Resolve<IOfferwallWindowController>().Bind(monoBehaviorStorage.OfferwallWindowView);

            // All three data loads finish before any builder's Build runs.
            _container.Resolve<IWeaponDataProvider>().LoadData(WeaponsPath);
            _container.Resolve<IAmmoDataProvider>().LoadData(AmmoPath);
            _container.Resolve<IUiLayoutDataProvider>().LoadData(UiLayoutFolderPath);
            // Created before the local player or any weapon exists.
            _container.Resolve<IGameObjectParentStorage>().CreateGameObject(BulletsParentName);
            _container.Resolve<ISpawnPointProviderPlayer>().Initialize();
            _container.Resolve<ISpawnPointProviderWalkingCamera>().Initialize();
            _container.Resolve<IGameTimeProvider>().Initialize();
            // CharacterEvents is initialized first, then the binder connects to it, then the game
            // events binder binds its events. The icons are loaded after the info controller
            // already has its view from the binding above.
            _container.Resolve<ICharacterEvents>().Initialize();
            _container.Resolve<ICharacterEventsBinder>().Bind();
            _container.Resolve<IGameEventsBinder>().BindEvents();
            _container.Resolve<IGameEventsInfoController>().LoadGameEventIcons();
            _container.Resolve<ICrosshairHitController>().Inititalize();
            _container.Resolve<ISettingsGeneralController<EGameWindowType>>().Initialize();
            // The offerwall window is closed and its entry button hidden before
            // OfferwallController.Initialization runs, so the offerwall starts out hidden.
            _container.Resolve<IOfferwallWindowController>().Close();
            _container.Resolve<IOfferwallInfoController>().HideButton();
            _container.Resolve<IOfferwallController>().Initialization();

            // These builders take no player and run in the order listed. Each one resolves its
            // dependencies from the container at its first Resolve here.
            _container.Resolve<IAudioControllerBuilder>().Build();
            _container.Resolve<IWindowControllerBuilder>().Build();
            _container.Resolve<IGameSceneBuilder>().Build();
            _container.Resolve<INetworkDisconnectBuilder>().Build();
            _container.Resolve<IUiLayoutDataProviderBuilder>().Build();
            _container.Resolve<ITabMenuBuilder>().Build();
            _container.Resolve<IBattleResultsBuilder>().Build();
            // The player builder must be initialized here, before BuildLocalPlayer calls its
            // BuildLocalPlayer method.
            _container.Resolve<IPlayerBuilder>().Initialization();

            // Built only after every player-independent system above is in place. The OnAddPlayer
            // handler attached in BindItems already exists at this point.
            IPlayer player = BuildLocalPlayer();

            // These builders each need the local player, so they can only run after it is created.
            _container.Resolve<IHudControllerBuilder>().Build(player);
            // The two map corner markers from the scene storage are passed with the player.
            _container.Resolve<IMapBuilder>().Build(player, monoBehaviorStorage.MapNorthEast, monoBehaviorStorage.MapSouthWest);
            _container.Resolve<IWeaponSelectorBuilder>().Build(player, monoBehaviorStorage.WeaponSelectorParent);
            _container.Resolve<IDisconnectEventBuilder>().Build(player);
            _container.Resolve<IPlayerKillsAndDeathsSaver>().Build(player);
            _container.Resolve<IKillCameraController>().Initialize(player);
            // The radar is shown only after the map builder has been given the player and both
            // corners.
            radar.Show();

            // Uses the game mode read at the start. The mode state gets the player plus four scene
            // views, and it is later registered for updates and disposed first in Dispose.
            _gameModeState = _container.Resolve<IGameModeStateBuilder>().BuildGameModeState(gameMode, player,
                monoBehaviorStorage.PlayerInfoView, monoBehaviorStorage.SpawnPointProviderPolygonView,
                monoBehaviorStorage.DeathAreaView, monoBehaviorStorage.AidKitsView);

            IAnalyticsEvents analyticsEvents = _container.Resolve<IAnalyticsEvents>();
            IBattlePerfomanceController battlePerfomance = _container.Resolve<IBattlePerfomanceController>();
            analyticsEvents.SetCurrentScene(ESceneType.Game);
            // The lambda is evaluated each time analytics calls it, and it returns true when
            // either round controller reports a round in progress. For example, a running normal
            // round with an idle landing round gives true || false, which is true.
            analyticsEvents.InitializeGame(() => gameRoundController.RoundInProgress || gameRoundLandingAreaController.RoundInProgress, gameRoundController,
                battlePerfomance, _container.Resolve<ICharactersStorage>());
            // The room id and the game mode are resolved again here rather than cached. The room
            // provider's binding is singular in practice, so both calls read the same provider.
            analyticsEvents.SetBattleData(_container.Resolve<INetworkRoomDataProvider<EGameMode>>().GetRoomId(), gameMode);
            analyticsEvents.BindGameEvents(player, _container.Resolve<ICharacterEvents>(), _container.Resolve<ICharactersStorage>());
            // Sent only after the scene, the battle data and the game events are all set on
            // analytics.
            analyticsEvents.SendEventBattleStart();

            ISceneNavigation<ESceneType> sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            ISharedRestartGameDataController restartGameDataController = _container.Resolve<ISharedRestartGameDataController>();
            // When the scene logic raises OnExit, the scene to load depends on the restart data.
            // If HasData is true the Loading scene is loaded, otherwise the Lobby scene.
            gameSceneLogic.OnExit += () => sceneNavigation.LoadScene(restartGameDataController.HasData ? ESceneType.Loading : ESceneType.Lobby);
            // Disconnects are routed to the disconnect event builder's Disconnect method. Dispose
            // resets this callback to null, so the observer no longer points at this scene's
            // builder once it is torn down.
            _container.Resolve<INetworkDiconnectObserver>().SetDisconnectCallback(_container.Resolve<IDisconnectEventBuilder>().Disconnect);

            // The array is typed object so that services of different interface types can be
            // listed together. Each entry is cast to IDisposable when it is added, so any entry
            // whose instance does not implement IDisposable throws InvalidCastException here at
            // startup.
            foreach (object disposable in new object[]
                                          {
                                              _container.Resolve<IAudioControllerBuilder>(), _container.Resolve<IUiLayoutDataProviderBuilder>(),
                                              _container.Resolve<IWeaponSelectorBuilder>(), _container.Resolve<IBattleResultsBuilder>(),
                                              _container.Resolve<IPlayerKillsAndDeathsSaver>(), _container.Resolve<IDisconnectEventBuilder>(),
                                              _container.Resolve<IGameEventsBinder>(), _container.Resolve<ICameraControllerSwitcherBuilder>(),
                                              _container.Resolve<IInputBuilder>(), _container.Resolve<IWindowFSM<EGameWindowType>>(),
                                              gameRoundController, gameRoundLandingAreaController, _container.Resolve<IGameTimeProvider>(),
                                              radar, fullScreenMap, _container.Resolve<IDecalController>(), _container.Resolve<IPlayersTableController>(),
                                              _container.Resolve<ICharacterEvents>(), _container.Resolve<ICharactersStorage>(), inputController,
                                              _container.Resolve<IOfferwallInfoController>(), _container.Resolve<IOfferwallWindowController>()
                                          })
            {
                _disposables.Add((IDisposable) disposable);
            }

            // The window FSM, the performance controller and analytics are cast to IUpdatable
            // before registering. Each must therefore implement it, or the cast throws.
            UnityEventMediator.Register((IUpdatable) _container.Resolve<IWindowFSM<EGameWindowType>>());
            UnityEventMediator.Register(_container.Resolve<IScreenFadeController>());
            UnityEventMediator.Register(_container.Resolve<IWalkingCamera>());
            UnityEventMediator.Register(_container.Resolve<IFollowingCamera>());
            UnityEventMediator.Register(radar);
            UnityEventMediator.Register(fullScreenMap);
            UnityEventMediator.Register(_container.Resolve<IDecalController>());
            UnityEventMediator.Register(_container.Resolve<ICrosshairHitController>());
            // The mode state built above is registered with the same mediator as the scene-wide
            // controllers.
            UnityEventMediator.Register(_gameModeState);
            UnityEventMediator.Register((IUpdatable) battlePerfomance);
            UnityEventMediator.Register((IUpdatable) analyticsEvents);
            UnityEventMediator.Register(gameSceneLogic);
            UnityEventMediator.Register(gameRoundController);
            UnityEventMediator.Register(gameRoundLandingAreaController);
        }

        /// <summary>
        /// Creates the local player's networked view from the shared skin name, then builds the
        /// player with the shared nickname on top of that view. The view has to exist first because
        /// it is passed into the player builder.
        /// </summary>
        private IPlayer BuildLocalPlayer()
        {
            SharedData sharedData = _container.Resolve<SharedData>();
            GameObject playerView = _container.Resolve<IPlayerViewsFactory>().CreateLocalViewNetwork(sharedData.SkinName);
            IPlayer player = _container.Resolve<IPlayerBuilder>().BuildLocalPlayer(sharedData.PlayerNickname, playerView);

            // Both the camera switcher builder and the default weapon selector need the finished
            // player. They run before the player is returned, and so before any builder in
            // Initialization gets it.
            _container.Resolve<ICameraControllerSwitcherBuilder>().Initialize(player);
            _container.Resolve<IWeaponDefaultSelector>().Initialize(player);
            return player;
        }

        private void BindScene()
        {
            // The container hands out the base's own mediator instance. Objects that take
            // IUnityEventMediator therefore share the mediator used by the Register calls.
            _container.Bind<IUnityEventMediator>().FromInstance(UnityEventMediator);
            // Most bindings in this and the following groups are AsSingle. The instance is created
            // at its first Resolve and then reused for every later Resolve or injection.
            _container.Bind<IGameObjectParentStorage>().To<GameObjectParentStorage>().AsSingle();
            _container.Bind<I2DAudioController>().To<AudioController2D>().AsSingle();
            _container.Bind<I3DAudioController>().To<AudioController3D>().AsSingle();
            _container.Bind<IAudioController>().To<SimpleAudioController>().AsSingle();
            // Unlike the other bindings, the input controller is created right here with new and
            // bound as an instance. Every resolve and injection gets that one object.
            _container.Bind<IInputController>().FromInstance(new InputController());
            _container.Bind<IHudController>().To<HudController>().AsSingle();
            _container.Bind<IMessageBox>().To<MessageBoxController>().AsSingle();
            _container.Bind<IScreenFadeController>().To<ScreenFadeController>().AsSingle();
            _container.Bind<IGameSceneLogic>().To<GameSceneLogic>().AsSingle();
            _container.Bind<IGameRoundController>().To<GameRoundController>().AsSingle();
            _container.Bind<IGameRoundLandingAreaController>().To<GameRoundLandingAreaController>().AsSingle();
            _container.Bind<IGameTimeProvider>().To<GameTimeProvider>().AsSingle();
            _container.Bind<IUiLayoutDataProvider>().To<UiLayoutDataProvider>().AsSingle();

            _container.Bind<ICameraControllerSwitcher>().To<CameraControllerSwitcher>().AsSingle();
            _container.Bind<ICameraControllerSwitcherBuilder>().To<CameraControllerSwitcherBuilder>().AsSingle();
            _container.Bind<IWalkingCamera>().To<WalkingCameraController>().AsSingle();
            _container.Bind<IFollowingCamera>().To<FollowingCameraController>().AsSingle();
            _container.Bind<IKillCameraController>().To<KillCameraController>().AsSingle();
            _container.Bind<ISpawnPointProviderPlayer>().To<SpawnPointProviderPlayerController>().AsSingle();
            _container.Bind<ISpawnPointProviderWalkingCamera>().To<SpawnPointProviderWalkingCameraController>().AsSingle();
            // Bound here but only resolved, bound to its view and initialized inside BindModes.
            _container.Bind<ISpawnPointProviderLandingArea>().To<SpawnPointProviderLandingAreaController>().AsSingle();

            _container.Bind<IRadar>().To<RadarController>().AsSingle();
            _container.Bind<IFullScreenMap>().To<FullScreenMapController>().AsSingle();
            // The death area data provider and controller are registered together. Only the
            // controller is resolved and bound to a view in Initialization.
            _container.Bind<IDeathAreaDataProvider>().To<DeathAreaDataProvider>().AsSingle();
            _container.Bind<IDeathAreaController>().To<DeathAreaController>().AsSingle();
            _container.Bind<IGameEventsInfoController>().To<GameEventsInfoController>().AsSingle();
            _container.Bind<IGameEventsBinder>().To<GameEventsBinder>().AsSingle();
            _container.Bind<IDecalController>().To<DecalController>().AsSingle();
            _container.Bind<ICameraShaker>().To<CameraShaker>().AsSingle();
            _container.Bind<ICrosshairHitController>().To<CrosshairHitController>().AsSingle();
            // Resolved in Initialization, where it is also passed to analytics and registered for
            // updates.
            _container.Bind<IBattlePerfomanceController>().To<BattlePerfomanceController>().AsSingle();
        }

        /// <summary>
        /// Characters, their events, the player factories and builders, inventory and item
        /// factories, weapons and bots. These are the registrations that BindItems and BindBots
        /// depend on.
        /// </summary>
        private void BindCharacters()
        {
            _container.Bind<ICharactersStorage>().To<CharactersStorage>().AsSingle();
            _container.Bind<ICharacterEvents>().To<CharacterEvents>().AsSingle();
            _container.Bind<ICharacterEventsBinder>().To<CharacterEventBinder>().AsSingle();
            _container.Bind<IHittingScreenDrawable>().To<HittingScreenController>().AsSingle();
            _container.Bind<IPlayerFactory>().To<PlayerFactory>().AsSingle();
            _container.Bind<IPlayerViewsFactory>().To<PlayerViewsFactory>().AsSingle();
            _container.Bind<IAvatarsContainerBuilder>().To<AvatarsContainerBuilder>().AsSingle();
            _container.Bind<IWeaponsContainerBuilder>().To<WeaponsContainerBuilder>().AsSingle();
            _container.Bind<IPlayerNetworkContainerBuilder>().To<PlayerNetworkContainerBuilder>().AsSingle();
            _container.Bind<IPlayerBuilder>().To<PlayerBuilder>().AsSingle();
            _container.Bind<IPlayerSpawnerBehavior>().To<PlayerSpawnerBehavior>().AsSingle();

            _container.Bind<IInventoryFactory>().To<InventoryFactory>().AsSingle();
            _container.Bind<IInventoryItemFactory>().To<InventoryItemFactory>().AsSingle();
            _container.Bind<IAmmoDataProvider>().To<AmmoDataProvider>().AsSingle();
            _container.Bind<IAmmoFactory>().To<AmmoFactory>().AsSingle();
            _container.Bind<IArmorDataProvider>().To<ArmorDataProvider>().AsSingle();
            _container.Bind<IArmorFactory>().To<ArmorFactory>().AsSingle();
            _container.Bind<IAidKitsDataProvider>().To<AidKitsDataProvider>().AsSingle();
            _container.Bind<IAidKitsFactory>().To<AidKitsFactory>().AsSingle();
            // Start items always use the Deathmatch implementation, whatever mode was read at the
            // start of Initialization.
            _container.Bind<IGameStartItems>().To<DeathmatchStartItems>().AsSingle();

            _container.Bind<IWeaponDataProvider>().To<WeaponDataProvider>().AsSingle();
            _container.Bind<IBulletFactory>().To<BulletFactory>().AsSingle();
            _container.Bind<IWeaponFactory>().To<WeaponFactory>().AsSingle();
            _container.Bind<IWeaponDefaultSelector>().To<WeaponDefaultSelector>().AsSingle();

            // The bot services are registered here. Their sync sender and receiver are registered
            // later, in BindBots.
            _container.Bind<IBotManager>().To<BotManager>().AsSingle();
            _container.Bind<IBotSpawner>().To<BotSpawner>().AsSingle();
            _container.Bind<IBotFactory>().To<BotFactory>().AsSingle();
            _container.Bind<IBotBuilder>().To<BotBuilder>().AsSingle();
            _container.Bind<IBotMediator>().To<BotMediator>().AsSingle();
            _container.Bind<IBotNamesProvider>().To<BotNamesProvider>().AsSingle();
            _container.Bind<IBotsDispersionDataProvider>().To<BotsDispersionDataProvider>().AsSingle();
            _container.Bind<IBotViewsFactory>().To<BotViewsFactory>().AsSingle();
            _container.Bind<IBotManagerUi>().To<BotManagerUiController>().AsSingle();
        }

        /// <summary>
        /// Windows, tables, menus, settings and offerwall controllers for the game window type.
        /// IInventoryWindow and IBattleResultsController are resolved during BindItems and
        /// BindModes.
        /// </summary>
        private void BindWindows()
        {
            // The window controller and the window FSM are both keyed by EGameWindowType.
            _container.Bind<IWindowController<EGameWindowType>>().To<WindowControllerGame<EGameWindowType>>().AsSingle();
            _container.Bind<IWindowFSM<EGameWindowType>>().To<GameWindowFsm>().AsSingle();
            _container.Bind<IUiUtility>().To<UiUtility>().AsSingle();
            _container.Bind<IInventoryWindow>().To<InventoryWindowController>().AsSingle();
            _container.Bind<ITakeBackpackWindowController>().To<TakeBackpackWindowController>().AsSingle();
            _container.Bind<IPlayersTableController>().To<PlayersTableController>().AsSingle();
            _container.Bind<ITabMenuController>().To<TabMenuController>().AsSingle();
            _container.Bind<IBattleResultsController>().To<BattleResultsController>().AsSingle();
            _container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();
            _container.Bind<ISettingsGeneralController<EGameWindowType>>().To<SettingsGeneralController<EGameWindowType>>().AsSingle();
            _container.Bind<ISettingsControlsController<EGameWindowType>>().To<SettingsControlsController<EGameWindowType>>().AsSingle();
            _container.Bind<IOfferwallInfoController>().To<OfferwallInfoControllerGame>().AsSingle();
            _container.Bind<IOfferwallWindowController>().To<OfferwallWindowController>().AsSingle();
            _container.Bind<IOfferwallController>().To<OfferwallController>().AsSingle();
        }

        /// <summary>
        /// Builders wire systems together when Build or Initialize runs in Initialization. Several
        /// of them are also collected for disposal there.
        /// </summary>
        private void BindBuilders()
        {
            _container.Bind<IAudioControllerBuilder>().To<AudioControllerBuilder>().AsSingle();
            _container.Bind<IWindowControllerBuilder>().To<WindowControllerBuilder>().AsSingle();
            _container.Bind<IGameSceneBuilder>().To<GameSceneBuilder>().AsSingle();
            // The network disconnect builder interface is implemented by GameNetworkRulesBuilder.
            _container.Bind<INetworkDisconnectBuilder>().To<GameNetworkRulesBuilder>().AsSingle();
            _container.Bind<IDisconnectEventBuilder>().To<DisconnectEventBuilder>().AsSingle();
            _container.Bind<IHudControllerBuilder>().To<HudControllerBuilder>().AsSingle();
            _container.Bind<IMapBuilder>().To<MapBuilder>().AsSingle();
            _container.Bind<ITabMenuBuilder>().To<TabMenuBuilder>().AsSingle();
            _container.Bind<IUiLayoutDataProviderBuilder>().To<UiLayoutDataProviderBuilder>().AsSingle();
            _container.Bind<IWalkingCameraBuilder>().To<WalkingCameraBuilder>().AsSingle();
            _container.Bind<IBattleResultsBuilder>().To<BattleResultsBuilder>().AsSingle();
            // Registered with the builders; in Initialization it is built with the local player
            // and collected for disposal.
            _container.Bind<IPlayerKillsAndDeathsSaver>().To<PlayerKillsAndDeathsSaver>().AsSingle();
            _container.Bind<IWeaponSelectorBuilder>().To<WeaponSelectorBuilder>().AsSingle();
            _container.Bind<IGameModeStateBuilder>().To<GameModeStateBuilder>().AsSingle();
            _container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
        }

        // The survival landing and the battle results.
        private void BindModes(GameMonoBehaviorStorage storage)
        {
            // Registered before the resolves below, because resolving creates the singletons at
            // that moment.
            _container.Bind<IParachuteFactory>().To<ParachuteFactory>().AsSingle();
            _container.Bind<IAirplaneFactory>().To<AirplaneFactory>().AsSingle();
            _container.Bind<ISpawnPointProviderAirplane>().To<SpawnPointProviderAirplaneController>().AsSingle();
            _container.Bind<IBattleResultsPerson>().To<BattleResultsPersonController>().AsSingle();

            // The landing area provider was bound in BindScene, and the battle results controller
            // in BindWindows. Each provider gets its view before its Initialize call.
            _container.Resolve<ISpawnPointProviderLandingArea>().Bind(storage.SpawnPointProviderLandingAreaView);
            _container.Resolve<ISpawnPointProviderAirplane>().Bind(storage.SpawnPointProviderAirplaneView);
            _container.Resolve<IBattleResultsController>().Bind(storage.BattleResultsView);
            _container.Resolve<IBattleResultsPerson>().Bind(storage.BattleResultsPersonView);
            _container.Resolve<ISpawnPointProviderLandingArea>().Initialize();
            _container.Resolve<ISpawnPointProviderAirplane>().Initialize();
            // The battle results window starts closed when the scene begins.
            _container.Resolve<IBattleResultsController>().Close();
        }

        // Items: loot backpacks, the inventory and take-backpack windows, armor, aid kits and explosive barrels; the local
        // player's inventory joins the window when it is added.
        private void BindItems(GameMonoBehaviorStorage storage)
        {
            // Registrations come first because the resolves below create these singletons and
            // inject their dependencies.
            _container.Bind<IDropItemMediator>().To<DropItemMediator>().AsSingle();
            _container.Bind<IDropItemFactory>().To<DropItemFactory>().AsSingle();
            _container.Bind<IDropItemSpawner>().To<DropItemSpawner>().AsSingle();
            _container.Bind<IDropItemSyncManager>().To<DropItemSyncManager>().AsSingle();
            _container.Bind<ISpawnPointProviderDropItem>().To<SpawnPointProviderDropItemController>().AsSingle();
            _container.Bind<IItemsCollector>().To<ItemsCollector>().AsSingle();
            _container.Bind<IArmorController>().To<ArmorController>().AsSingle();
            _container.Bind<IAidKitsController>().To<AidKitsController>().AsSingle();
            _container.Bind<IABTestFirstDropItemGoodWeapon>().To<ABTestFirstDropItemGoodWeapon>().AsSingle();
            _container.Bind<IBarrelsInfoDataProvider>().To<BarrelsInfoDataProvider>().AsSingle();
            _container.Bind<IBarrelsStorage>().To<BarrelsStorage>().AsSingle();
            _container.Bind<IBarrelsFactory>().To<BarrelsFactory>().AsSingle();
            _container.Bind<IBarrelsSpawner>().To<BarrelsSpawner>().AsSingle();
            _container.Bind<ISpawnPointProviderBarrels>().To<SpawnPointProviderBarrelsController>().AsSingle();

            IInventoryWindow inventoryWindow = _container.Resolve<IInventoryWindow>();
            ITakeBackpackWindowController takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
            inventoryWindow.Bind(storage.InventoryWindowView);
            takeBackpackWindow.Bind(storage.TakeBackpackWindowView);
            // The take-backpack window is bound to its view and then closed, so it starts hidden.
            takeBackpackWindow.Close();
            // Only the local player's addition is handled. It connects the inventory window to
            // that player's inventory, closes the window and initializes armor for that player.
            // Other players are ignored. The handler is attached here and is not detached in
            // Dispose.
            _container.Resolve<ICharactersStorage>().OnAddPlayer += player =>
            {
                if (player.IsLocal)
                {
                    inventoryWindow.Initialize(player.Inventory);
                    inventoryWindow.Close();
                    _container.Resolve<IArmorController>().Initialize(player);
                }
            };

            // These data files are loaded once per scene, before any item or barrel is spawned
            // below.
            _container.Resolve<IArmorDataProvider>().LoadData("Jsons/Armor");
            _container.Resolve<IAidKitsDataProvider>().LoadData("Jsons/AidKits");
            _container.Resolve<IBarrelsInfoDataProvider>().LoadData("Jsons/Barrels");
            // The parent objects are created before the spawn point providers initialize and
            // before any barrel spawn below.
            _container.Resolve<IGameObjectParentStorage>().CreateGameObject("_DropItemsParent");
            _container.Resolve<IGameObjectParentStorage>().CreateGameObject("_BarrelsParent");
            _container.Resolve<ISpawnPointProviderDropItem>().Bind(storage.SpawnPointProviderDropItemView);
            _container.Resolve<ISpawnPointProviderDropItem>().Initialize();
            _container.Resolve<ISpawnPointProviderBarrels>().Bind(storage.SpawnPointProviderBarrelsView);
            _container.Resolve<ISpawnPointProviderBarrels>().Initialize();
            _container.Resolve<IDropItemSyncManager>().Initialize();
            _container.Resolve<IABTestFirstDropItemGoodWeapon>().Initialize();

            // Only the client for which LocalPlayerIsMaster is true spawns barrels. It spawns one
            // per barrel spawn point: with 12 points, CreateAndSpawnBarrels receives 12. Count()
            // enumerates whatever GetAllSpawnPoints returns.
            if (_container.Resolve<INetworkProperties>().LocalPlayerIsMaster)
            {
                _container.Resolve<IBarrelsSpawner>().CreateAndSpawnBarrels(_container.Resolve<ISpawnPointProviderBarrels>().GetAllSpawnPoints().Count());
            }

            // These five objects are the first entries in _disposables, so Dispose disposes them
            // before the bot sync objects and the services collected in Initialization. Each must
            // implement IDisposable or the cast throws.
            foreach (object disposable in new object[]
                                          {
                                              inventoryWindow, _container.Resolve<IArmorController>(), _container.Resolve<IDropItemSyncManager>(),
                                              _container.Resolve<IDropItemMediator>(), _container.Resolve<IBarrelsStorage>()
                                          })
            {
                _disposables.Add((IDisposable) disposable);
            }
        }

        // The bots of every mode: their names, aim and sync.
        private void BindBots()
        {
            // The sync sender and receiver are bound only here, and they depend on the bot
            // services registered in BindCharacters.
            _container.Bind<IBotSyncSender>().To<BotSyncSender>().AsSingle();
            _container.Bind<IBotSyncReceiver>().To<BotSyncReceiver>().AsSingle();
            // The bot names are loaded from "BotNames", which unlike the other data paths has no
            // Jsons/ prefix.
            _container.Resolve<IBotNamesProvider>().LoadData("BotNames");
            _container.Resolve<IBotsDispersionDataProvider>().LoadData("Jsons/BotsDispersion");

            IBotSyncSender botSyncSender = _container.Resolve<IBotSyncSender>();
            IBotSyncReceiver botSyncReceiver = _container.Resolve<IBotSyncReceiver>();
            // Events are bound on both sides before anything runs. Only the sender is registered
            // for per-frame updates; both the sender and the receiver are collected for disposal.
            botSyncSender.BindSendEvents();
            botSyncReceiver.BindReceiveEvents();
            UnityEventMediator.Register(botSyncSender);
            _disposables.Add(botSyncSender);
            _disposables.Add(botSyncReceiver);
        }

        /// <summary>
        /// Teardown order: the mode state first, then every collected object in insertion order,
        /// then the callbacks set on external services are cleared. Analytics is unbound and
        /// disposed last, and the base runs at the very end. If Initialization failed partway, only
        /// the objects added before the failure are in the list, and _gameModeState may still be
        /// null.
        /// </summary>
        public override void Dispose()
        {
            _gameModeState?.Dispose();

            // The loop disposes each entry once, in the order they were added: item objects, bot
            // sync, then the Initialization list.
            foreach (IDisposable disposable in _disposables)
            {
                disposable.Dispose();
            }

            // Both callbacks are reset to null, so these long-lived services stop holding
            // delegates that point into this scene.
            _container.Resolve<INetworkDiconnectObserver>().SetDisconnectCallback(null);
            _container.Resolve<IAds>().SetOnShowAd(null);
            // Game events are unbound before analytics itself is disposed.
            _container.Resolve<IAnalyticsEvents>().UnbindGameEvents();
            _container.Resolve<IAnalyticsEvents>().Dispose();
            base.Dispose();
        }
    }
}
