/*
 * Sets up the lobby scene. A fresh Zenject DiContainer is passed to SharedContainer.Inject. The
 * lobby controllers, builders, shop, daily-task and offerwall services are then bound as
 * singletons. Initialization finds the scene's LobbyMonoBehaviorStorage, attaches each view to its
 * controller, runs the builders, opens the first windows and finishes initialising, collecting
 * objects that need cleanup into _disposables. Dispose releases those objects in the order they
 * were added, clears two shared callbacks and then calls the base Dispose. Services resolved here
 * but not bound in this file, such as IAnalyticsEvents, SharedData, IAds and the currency storage,
 * must be reachable through what SharedContainer.Inject set up, or Resolve throws.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.AudioController.Controllers;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.StateController.Controllers;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using Engine.PluginWrappers.Advertisings.Interfaces;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using Network.Interfaces;
using ShooterEngine.GameCore.Lobby;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Controllers;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Controllers;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Controllers;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Controllers;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Controllers;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Controllers;
using ShooterEngine.GameCore.Lobby.MainMenu.Interfaces;
using ShooterEngine.GameCore.Lobby.MapSelector.Controllers;
using ShooterEngine.GameCore.Lobby.MapSelector.Interfaces;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Controllers;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Controllers;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomCreator.Controllers;
using ShooterEngine.GameCore.Lobby.RoomCreator.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Controllers;
using ShooterEngine.GameCore.Lobby.RoomSelector.Interfaces;
using ShooterEngine.GameCore.Lobby.SearchGame.Controllers;
using ShooterEngine.GameCore.Lobby.SearchGame.Interfaces;
using ShooterEngine.GameCore.Lobby.SelectMode.Controllers;
using ShooterEngine.GameCore.Lobby.SelectMode.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Controllers;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Lobby.StartModeGame.Controllers;
using ShooterEngine.GameCore.Lobby.StartModeGame.Interfaces;
using ShooterEngine.GameCore.Login.Controllers;
using ShooterEngine.GameCore.Login.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.AutoConnector.Controllers;
using ShooterEngine.General.AutoConnector.Interfaces;
using ShooterEngine.General.ABTests.Implementations;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Controllers;
using ShooterEngine.General.DailyTasks.Lobby.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Controllers;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.General.Offerwall.Common.Controllers;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.SettingsWindow.Controllers;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.General.WindowFSM.Controllers;
using Zenject;
using Object = UnityEngine.Object;

namespace Infrastructures
{
    public class LobbyInfrastructure : InfrastructureTemplate
    {
        /// <summary>
        /// Path of the lobby sounds, and the number of 2D audio sources created for them; both go
        /// only to Initialize2DAudio.
        /// </summary>
        private const string LobbySoundsPath = "Sounds/Lobby";
        private const int LobbyAudioSourcesCount = 10;
        /// <summary>
        /// Path handed to IShopIAPsDataProvider.LoadData before the bank and skins controllers are
        /// initialised.
        /// </summary>
        private const string BankPath = "Jsons/Bank";

        /// <summary>
        /// Container owned by the lobby. Every AsSingle binding gives one instance per container,
        /// so repeated Resolve calls, such as the three for IShopBankController, all return the
        /// object that was bound to its view.
        /// </summary>
        private readonly DiContainer _container;
        /// <summary>
        /// Holds only what Initialization and InitializeShopsAndAwards add; services not listed
        /// here are not disposed by this class.
        /// </summary>
        private readonly IList<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>
        /// The base constructor takes IUnityAPI from the shared container, because the lobby
        /// container is only created in the body.
        /// </summary>
        public LobbyInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            // Created empty; whatever SharedContainer.Inject provides is the only source for the
            // services this class resolves without binding them.
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // FindObjectOfType returns null when the scene has no active LobbyMonoBehaviorStorage.
            // In that case the first view access below throws NullReferenceException, after the
            // bindings are already in place.
            LobbyMonoBehaviorStorage monoBehaviorStorage = Object.FindObjectOfType<LobbyMonoBehaviorStorage>();
            _container.Resolve<IAnalyticsEvents>().SetCurrentScene(ESceneType.Lobby);

            // Both binding passes must come before any Resolve of a lobby type. Zenject builds
            // AsSingle instances lazily, on first Resolve, so nothing lobby-specific exists yet.
            BindLobby();
            BindShopsAndAwards();

            // Audio is set up with LobbySoundsPath and 10 sources before the audio builder's Build
            // runs further down.
            IAudioController audioController = _container.Resolve<IAudioController>();
            audioController.Initialize2DAudio(LobbySoundsPath, LobbyAudioSourcesCount);

            // Kept in locals because they are used again later: for initialisation, the start-game
            // callback, UnityEventMediator registration and disposal.
            IWindowController<ELobbyWindowType> windowController = _container.Resolve<IWindowController<ELobbyWindowType>>();
            IMainMenuController mainMenuController = _container.Resolve<IMainMenuController>();
            ILobbyPlayerInfo lobbyPlayerInfo = _container.Resolve<ILobbyPlayerInfo>();
            ISelectModeController selectModeController = _container.Resolve<ISelectModeController>();
            ISearchGameController searchGameController = _container.Resolve<ISearchGameController>();
            IRoomSelectorController roomSelectorController = _container.Resolve<IRoomSelectorController>();
            IRoomCreatorController roomCreatorController = _container.Resolve<IRoomCreatorController>();
            IMapSelector mapSelector = _container.Resolve<IMapSelector>();
            ISettingsGeneralController<ELobbyWindowType> settingsGeneralController = _container.Resolve<ISettingsGeneralController<ELobbyWindowType>>();
            ISettingsServerController settingsServerController = _container.Resolve<ISettingsServerController>();
            IAutoConnector autoConnector = _container.Resolve<IAutoConnector>();
            SharedData sharedData = _container.Resolve<SharedData>();

            // Every controller gets its scene view here, before any builder, ShowWindow or
            // Initialization call below. The search game controller receives the field named
            // SerachGameView.
            _container.Resolve<IMessageBox>().Bind(monoBehaviorStorage.MessageBoxControllerView);
            mainMenuController.Bind(monoBehaviorStorage.MainMenuView);
            _container.Resolve<ILobbyWindowsController>().Bind(monoBehaviorStorage.LobbyWindowsView);
            lobbyPlayerInfo.Bind(monoBehaviorStorage.LobbyPlayerInfoView);
            selectModeController.Bind(monoBehaviorStorage.SelectModeView);
            searchGameController.Bind(monoBehaviorStorage.SerachGameView);
            roomSelectorController.Bind(monoBehaviorStorage.RoomSelectorControllerView);
            roomCreatorController.Bind(monoBehaviorStorage.RoomCreatorControllerView);
            mapSelector.Bind(monoBehaviorStorage.MapSelectorControllerView);
            settingsGeneralController.Bind(monoBehaviorStorage.SettingsGeneralView);
            _container.Resolve<ISettingsControlsController<ELobbyWindowType>>().Bind(monoBehaviorStorage.SettingsControlsView);
            _container.Resolve<ISettingsLanguageController>().Bind(monoBehaviorStorage.SettingsLanguageView);
            settingsServerController.Bind(monoBehaviorStorage.SettingsServerView);
            _container.Resolve<IShopBankController>().Bind(monoBehaviorStorage.ShopBankView);
            _container.Resolve<IShopSkinsController>().Bind(monoBehaviorStorage.ShopSkinsView);
            _container.Resolve<IPurchaseInProgressController>().Bind(monoBehaviorStorage.PurchaseInProgressView);
            _container.Resolve<IRankWindowController>().Bind(monoBehaviorStorage.RankWindowView);
            _container.Resolve<IItemAwardWindowController>().Bind(monoBehaviorStorage.ItemAwardWindowView);
            _container.Resolve<ILobbyAvatarInputController>().Bind(monoBehaviorStorage.LobbyAvatarInputView);
            _container.Resolve<IDailyTasksWindowController>().Bind(monoBehaviorStorage.DailyTasksWindowView);
            _container.Resolve<IDailyTaskSkipMessage>().Bind(monoBehaviorStorage.DailyTaskSkipMessageView);
            _container.Resolve<IOfferwallInfoController>().Bind(monoBehaviorStorage.OfferwallInfoLobbyView);
            _container.Resolve<IOfferwallWindowController>().Bind(monoBehaviorStorage.OfferwallWindowView);

            // The builders run only after all views are attached; the audio builder is also kept
            // for disposal.
            IAudioControllerBuilder audioControllerBuilder = _container.Resolve<IAudioControllerBuilder>();
            audioControllerBuilder.Build();
            _container.Resolve<IWindowControllerBuilder>().Build();
            // SearchGame is added by hand, then all windows are closed and only MainMenu and
            // General are shown. Reversing the close and show calls would close those two again.
            windowController.AddWindow(ELobbyWindowType.SearchGame, searchGameController);
            windowController.CloseAllWindows();
            windowController.ShowWindow(ELobbyWindowType.MainMenu);
            windowController.ShowWindow(ELobbyWindowType.General);

            _container.Resolve<IMainMenuControllerBuilder>().Build();
            _container.Resolve<ISelectModeControllerBuilder>().Build();
            IStartModeGameController startModeGameController = _container.Resolve<IStartModeGameController>();
            // When a mode is chosen, the SearchGame window opens first, then the game starts for
            // that mode. Both controllers are singletons captured by the lambda, so it works on
            // the same objects bound to views above.
            selectModeController.SetOnStartGameCallback(gameMode =>
            {
                windowController.ShowWindow(ELobbyWindowType.SearchGame);
                startModeGameController.StartGame(gameMode);
            });
            _container.Resolve<IRoomCreatorControllerBuilder>().Build();
            _container.Resolve<INetworkLobbyBuilder>().Build();

            // Nickname and PlayerDangerPublic come from SharedData, which this container does not
            // bind itself.
            lobbyPlayerInfo.SetNickname(sharedData.PlayerNickname);
            lobbyPlayerInfo.SetDanger(sharedData.PlayerDangerPublic);
            // DrawBalanceView has no controller, so the view itself is given the currency storage.
            monoBehaviorStorage.DrawBalanceView.Initialize(_container.Resolve<ICurrencyStorage<ECurrencyType>>());
            settingsGeneralController.Initialize();
            mapSelector.Initialization();
            roomSelectorController.Initialization();
            // Runs after the views are bound and the builders have run. It adds its own
            // disposables first.
            InitializeShopsAndAwards();

            // Only these three, plus the daily tasks window in InitializeShopsAndAwards, are
            // handed to UnityEventMediator.
            UnityEventMediator.Register(autoConnector);
            UnityEventMediator.Register(roomSelectorController);
            UnityEventMediator.Register(settingsServerController);

            // Dispose walks the list in order. InitializeShopsAndAwards has already added five
            // entries, so the daily tasks window is released before mainMenuController. The shop
            // controllers resolved here are the same singletons bound to their views.
            _disposables.Add(mainMenuController);
            _disposables.Add(lobbyPlayerInfo);
            _disposables.Add(roomCreatorController);
            _disposables.Add(audioControllerBuilder);
            _disposables.Add(_container.Resolve<IShopBankController>());
            _disposables.Add(_container.Resolve<IShopSkinsController>());
        }

        /// <summary>
        /// Every binding is AsSingle. Binding one contract twice in this container makes its
        /// Resolve throw, so each service belongs in only one of the two binding methods.
        /// </summary>
        private void BindLobby()
        {
            _container.Bind<IWindowController<ELobbyWindowType>>().To<WindowControllerLobby<ELobbyWindowType>>().AsSingle();
            _container.Bind<IWindowFSM<ELobbyWindowType>>().To<LobbyWindowFsm>().AsSingle();
            _container.Bind<IStateController<ELobbyState>>().To<StateController<ELobbyState>>().AsSingle();
            _container.Bind<I2DAudioController>().To<AudioController2D>().AsSingle();
            _container.Bind<I3DAudioController>().To<AudioController3D>().AsSingle();
            _container.Bind<IAudioController>().To<SimpleAudioController>().AsSingle();
            _container.Bind<IMessageBox>().To<MessageBoxController>().AsSingle();
            _container.Bind<IAutoConnector>().To<AutoConnector>().AsSingle();
            _container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();

            _container.Bind<ILobbyWindowsController>().To<LobbyWindowsController>().AsSingle();
            _container.Bind<IMainMenuController>().To<MainMenuController>().AsSingle();
            _container.Bind<ILobbyPlayerInfo>().To<LobbyPlayerInfoController>().AsSingle();
            _container.Bind<ISelectModeController>().To<SelectModeController>().AsSingle();
            _container.Bind<IStartModeGameController>().To<StartModeGameController>().AsSingle();
            _container.Bind<ISearchGameController>().To<SearchGameController>().AsSingle();
            _container.Bind<IRoomSelectorController>().To<RoomSelectorController>().AsSingle();
            _container.Bind<IRoomCreatorController>().To<RoomCreatorController>().AsSingle();
            _container.Bind<IMapSelector>().To<MapSelectorController>().AsSingle();
            _container.Bind<ISettingsGeneralController<ELobbyWindowType>>().To<SettingsGeneralController<ELobbyWindowType>>().AsSingle();
            _container.Bind<ISettingsControlsController<ELobbyWindowType>>().To<SettingsControlsController<ELobbyWindowType>>().AsSingle();
            _container.Bind<ISettingsLanguageController>().To<SettingsLanguageController>().AsSingle();
            _container.Bind<ISettingsServerController>().To<SettingsServerController>().AsSingle();

            _container.Bind<IAudioControllerBuilder>().To<AudioControllerBuilder>().AsSingle();
            _container.Bind<IWindowControllerBuilder>().To<WindowControllerBuilder>().AsSingle();
            _container.Bind<IMainMenuControllerBuilder>().To<MainMenuControllerBuilder>().AsSingle();
            _container.Bind<ISelectModeControllerBuilder>().To<SelectModeControllerBuilder>().AsSingle();
            _container.Bind<IRoomCreatorControllerBuilder>().To<RoomCreatorControllerBuilder>().AsSingle();
            _container.Bind<INetworkLobbyBuilder>().To<NetworkLobbyBuilder>().AsSingle();
        }

        /// <summary>
        /// ILobbyAvatarController and IDailyTaskAwardBehavior are never resolved directly in this
        /// file. Being lazy singletons, they are created only when another binding's constructor
        /// asks for them.
        /// </summary>
        private void BindShopsAndAwards()
        {
            _container.Bind<ILobbyAvatarInputController>().To<LobbyAvatarInputController>().AsSingle();
            _container.Bind<ILobbyAvatarController>().To<LobbyAvatarController>().AsSingle();
            _container.Bind<IItemAwardWindowController>().To<ItemAwardWindowController>().AsSingle();
            _container.Bind<IShopIAPsDataProvider>().To<ShopIAPsDataProvider>().AsSingle();
            _container.Bind<IShopBankController>().To<ShopBankController>().AsSingle();
            _container.Bind<IShopSkinsController>().To<ShopSkinsController>().AsSingle();
            _container.Bind<IPurchaseInProgressController>().To<PurchaseInProgressController>().AsSingle();
            _container.Bind<IRankWindowController>().To<RankWindowController>().AsSingle();
            _container.Bind<IDailyTaskAwardBehavior>().To<DailyTaskAwardBehavior>().AsSingle();
            _container.Bind<IDailyTaskSkipMessage>().To<DailyTaskSkipMessageController>().AsSingle();
            _container.Bind<IDailyTasksWindowController>().To<DailyTasksWindowController>().AsSingle();
            _container.Bind<IOfferwallInfoController>().To<OfferwallInfoControllerLobby>().AsSingle();
            _container.Bind<IOfferwallWindowController>().To<OfferwallWindowController>().AsSingle();
            _container.Bind<IOfferwallController>().To<OfferwallController>().AsSingle();
            _container.Bind<IABTestLobbyShopFirstLots>().To<ABTestLobbyShopFirstLots>().AsSingle();
            _container.Bind<IABTestLobbyShopOneAdLot>().To<ABTestLobbyShopOneAdLot>().AsSingle();
        }

        /// <summary>
        /// Bank data is loaded from BankPath before the bank and skins controllers are initialised.
        /// The two A/B tests are initialised after those controllers.
        /// </summary>
        private void InitializeShopsAndAwards()
        {
            IDailyTasksWindowController dailyTasksWindowController = _container.Resolve<IDailyTasksWindowController>();
            IOfferwallInfoController offerwallInfoController = _container.Resolve<IOfferwallInfoController>();

            _container.Resolve<IShopIAPsDataProvider>().LoadData(BankPath);
            _container.Resolve<IShopBankController>().Initialization();
            _container.Resolve<IShopSkinsController>().Initialization();
            _container.Resolve<IABTestLobbyShopFirstLots>().Initialize();
            _container.Resolve<IABTestLobbyShopOneAdLot>().Initialize();
            _container.Resolve<IRankWindowController>().Initialize();
            dailyTasksWindowController.Initialization();
            // The award window, skip message and offerwall window are closed and the offerwall
            // button hidden, so these start out not shown.
            _container.Resolve<IItemAwardWindowController>().Close();
            _container.Resolve<IDailyTaskSkipMessage>().Close();
            _container.Resolve<IOfferwallWindowController>().Close();
            offerwallInfoController.HideButton();
            _container.Resolve<IOfferwallController>().Initialization();

            // The daily tasks window is the only controller from this group given to
            // UnityEventMediator. It and four others enter _disposables ahead of the entries
            // Initialization adds afterwards.
            UnityEventMediator.Register(dailyTasksWindowController);
            _disposables.Add(dailyTasksWindowController);
            _disposables.Add(_container.Resolve<IDailyTaskSkipMessage>());
            _disposables.Add(offerwallInfoController);
            _disposables.Add(_container.Resolve<IOfferwallWindowController>());
            _disposables.Add(_container.Resolve<IItemAwardWindowController>());
        }

        /// <summary>
        /// Disposes the collected objects first, then passes null to the disconnect and ad-show
        /// callbacks, and calls the base Dispose last. Both services are resolved at this point, so
        /// they must still be resolvable from the container.
        /// </summary>
        public override void Dispose()
        {
            foreach (IDisposable disposable in _disposables)
            {
                disposable.Dispose();
            }

            _container.Resolve<INetworkDiconnectObserver>().SetDisconnectCallback(null);
            _container.Resolve<IAds>().SetOnShowAd(null);
            base.Dispose();
        }
    }
}
