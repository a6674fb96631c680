/*
 * Builds the application-wide Zenject container once at startup. It binds Unity helpers, configs,
 * saved data, localization, Photon network objects, ads, analytics, video, external data,
 * security, AB tests, shop and game data, loading most of them from JSON resources as it goes.
 * Order matters because later steps resolve earlier bindings. For example, the configs provider
 * and the settings both resolve the resource provider, and ExternalConfigProvider resolves
 * IExternalDataProvider. Scene containers attach through Inject as children. Quit and pause calls
 * save daily task progress before forwarding to the registered listeners.
 */
using System.Collections.Generic;
using Engine.Extensions.ConfigsProvider.ConfigsProvider;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.CurrencyStorage.Controllers;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.SceneNavigation.Controllers;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Controllers;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Controllers;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Controllers;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Advertisings.UnityAdsSDK;
using Engine.PluginWrappers.ExternalProvider.Controllers;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.IAPs.Controllers;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.IAPs.UnityIAP;
using Engine.PluginWrappers.Localization.Controllers;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecurityData.Controllers;
using Engine.PluginWrappers.SecurityData.Interfaces;
using Engine.PluginWrappers.ShowVideo.Controllers;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using General.Enums;
using LitJson;
using Lobby.Matchmaking.Implematations;
using Network.Interfaces;
using Network.PhotonCloud;
using PluginWrappers.Analytics.Interface;
using PluginWrappers.Analytics.UnityAnalytics;
using Shared.Interfaces;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Controllers;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Implementations;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Controllers;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Matchmaking.Interafeces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.ABTests.Implementations;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Implementations;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.DailyTasks.General.Controllers;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameModeProvider.Controllers;
using ShooterEngine.General.GameModeProvider.Interfaces;
using ShooterEngine.General.GameStatistic.Controllers;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.Offerwall.AppRuntime.Controllers;
using ShooterEngine.General.Offerwall.AppRuntime.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Controllers;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using ShooterEngine.General.PlayerSettings.Controllers;
using ShooterEngine.General.PlayerSettings.Interfaces;
using ShooterEngine.General.Pool;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Controllers;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using UnityEngine;
using Zenject;

public class SharedContainer
{
    /// <summary>
    /// Resource paths for JSON data. Each is passed to a LoadData or LoadAsset call below.
    /// </summary>
    private const string ConfigsPath = "Jsons/Configs";
    private const string ABTestsPath = "Jsons/ABTests";
    private const string SettingsPath = "Jsons/Settings";
    private const string SkinsPath = "Jsons/Skins";
    private const string SKUPath = "Jsons/SKU";
    private const string DailyTasksPath = "Jsons/DailyTasks";
    private const string OfferwallPath = "Jsons/Offerwall";
    private const string MapsPath = "Jsons/Maps";
    private const string LeaguesPath = "Jsons/Leagues";

    /// <summary>
    /// Objects notified by OnApplicationQuit and OnApplicationPause. They are added only during
    /// construction.
    /// </summary>
    private readonly IList<IApplicationQuitListener> _quitListeners = new List<IApplicationQuitListener>();
    private readonly IList<IApplicationPauseListener> _pauseListeners = new List<IApplicationPauseListener>();

    /// <summary>
    /// Coroutine runner backed by a persistent host object, separate from the IUnityAPI passed in.
    /// Player settings and the external data loader use it.
    /// </summary>
    private readonly IUnityAPI _sharedCoroutines;

    /// <summary>
    /// Root container, whose bindings are visible to any container given to Inject.
    /// </summary>
    public DiContainer Container { get; }

    public SharedContainer(IUnityAPI unityApi)
    {
        Container = new DiContainer();

        // The host survives scene loads through DontDestroyOnLoad, so coroutines started through
        // it keep running across scenes.
        var coroutineHost = new GameObject("SharedCoroutineHost").AddComponent<SharedCoroutineHost>();
        Object.DontDestroyOnLoad(coroutineHost.gameObject);
        _sharedCoroutines = new UnityAPI(coroutineHost.StartCoroutine, coroutineHost.StopCoroutine, coroutineHost.StopAllCoroutines);

        // The caller's IUnityAPI is bound as given, while the shared coroutine API stays private
        // to this class.
        Container.Bind<IUnityAPI>().FromInstance(unityApi);
        Container.Bind<ISceneNavigation<ESceneType>>().To<SceneNavigation<ESceneType>>().AsSingle();
        Container.Bind<IUnityResourceProvider>().To<UnityResourceProvider>().AsSingle();
        Container.Bind<IUnityTimeProvider>().To<UnityUnityTimeProvider>().AsSingle();

        // Resolving here needs the resource provider bound just above. Data is loaded before
        // binding, so consumers get ready data.
        var configsProvider = new ConfigsProvider<EConfigProperty>(Container.Resolve<IUnityResourceProvider>());
        configsProvider.LoadData(ConfigsPath);
        Container.Bind<IConfigsProvider<EConfigProperty>>().FromInstance(configsProvider);

        // The settings JSON is a flat string map. Keys such as UnityAdsGameId, ABTestsFileId,
        // OfferwallFileId and SecurityDataPassword are read in BindPluginWrappers, and a missing
        // key throws there.
        var settings = JsonMapper.ToObject<Dictionary<string, string>>(
            Container.Resolve<IUnityResourceProvider>().LoadAsset<TextAsset>(SettingsPath).text);

        // SharedData is loaded once and shared, and the translator closures below read and save
        // its language.
        SharedData sharedData = new SharedDataLoader().Load();
        Container.Bind<SharedData>().FromInstance(sharedData);
        Container.Bind<ISharedRestartGameDataController>().To<SharedRestartGameDataController>().AsSingle();

        // Currency and statistics are loaded from saved data before binding, so consumers see
        // stored values.
        var currencyStorage = new CurrencyStorage<ECurrencyType>();
        currencyStorage.Load();
        Container.Bind<ICurrencyStorage<ECurrencyType>>().FromInstance(currencyStorage);

        var gameStatisticStorage = new GameStatisticStorage();
        gameStatisticStorage.Load();
        Container.Bind<IGameStatisticStorage>().FromInstance(gameStatisticStorage);

        // The translator gets the language through a getter and persists changes by writing
        // SharedData.SystemLanguage and saving.
        var translator = new I2TranslateController(() => sharedData.SystemLanguage, language =>
        {
            sharedData.SystemLanguage = language;
            sharedData.Save();
        });
        translator.Initialize();
        Container.Bind<ITranslator>().FromInstance(translator);

        // Each helper binds and resolves within the same container, so a later helper can resolve
        // anything an earlier one bound.
        BindNetwork();
        BindPluginWrappers(unityApi, sharedData, settings);
        BindABTests();
        BindShop();
        BindGameData();

        // Matchmaking rules are bound as a singleton, created on first resolve.
        Container.Bind<IMatchmakingRules>().To<EloMatchmakingRules>().AsSingle();

        // Player settings use the persistent coroutine runner rather than the injected IUnityAPI.
        var playerSettings = new PlayerSettingsDataProvider(_sharedCoroutines);
        playerSettings.Load();
        Container.Bind<IPlayerSettingsDataProvider>().FromInstance(playerSettings);

        // The app runtime receives both quit and pause notifications.
        var appRuntime = new AppRuntimeController();
        appRuntime.Initialize();
        Container.Bind<IAppRuntime>().FromInstance(appRuntime);
        _quitListeners.Add(appRuntime);
        _pauseListeners.Add(appRuntime);
    }

    private void BindNetwork()
    {
        // One persistent Network object hosts the Photon components so they outlive scene changes.
        var network = new GameObject("Network");
        Object.DontDestroyOnLoad(network);

        // The single PhotonRooms component serves five interfaces, so matchmaking, room creation,
        // joining and room data all go through one instance.
        var rooms = network.AddComponent<PhotonRooms<EGameMode>>();
        var objectCreator = new PhotonObjectCreator();
        Container.Bind<INetworkConnector>().FromInstance(network.AddComponent<PhotonConnector>());
        Container.Bind<INetworkPingProvider<CloudRegionCode>>().FromInstance(network.AddComponent<PhotonPingProvider>());
        Container.Bind<INetworkMatchmaking<EGameMode>>().FromInstance(rooms);
        Container.Bind<INetworkRoomCreator<EGameMode>>().FromInstance(rooms);
        Container.Bind<INetworkRoomJoiner<EGameMode>>().FromInstance(rooms);
        Container.Bind<INetworkRoomsProvider>().FromInstance(rooms);
        Container.Bind<INetworkRoomDataProvider<EGameMode>>().FromInstance(rooms);
        Container.Bind<INetworkProperties>().FromInstance(network.AddComponent<PhotonRoomProperties>());
        Container.Bind<INetworkEventSystem>().FromInstance(network.AddComponent<PhotonEventSystem>());
        Container.Bind<INetworkDiconnectObserver>().FromInstance(network.AddComponent<PhotonDisconnectObserver>());
        Container.Bind<INetworkTimeProvider>().To<PhotonTimeProvider>().AsSingle();
        // The object creator likewise backs both the creation and the object-event interfaces.
        Container.Bind<INetworkObjectCreator>().FromInstance(objectCreator);
        Container.Bind<INetworkObjectEventProvider>().FromInstance(objectCreator);
    }

    private void BindPluginWrappers(IUnityAPI unityApi, SharedData sharedData, IDictionary<string, string> settings)
    {
        // The settings indexer throws if UnityAdsGameId is absent from the settings JSON.
        var ads = new UnityAdsController(settings["UnityAdsGameId"]);
        // Requests interstitial and rewarded ad types together through the flags combination.
        ads.Initialize(null, unityApi, EAdsType.Interstitial | EAdsType.Rewarded);
        Container.Bind<IAds>().FromInstance(ads);

        Container.Bind<IAnalytics>().To<UnityAnalyticsController>().AsSingle();
        Container.Bind<IAnalyticsEvents>().To<AnalyticsEvents>().AsSingle();
        // Resolved immediately so analytics events are initialized at startup and registered for
        // pause notifications.
        IAnalyticsEvents analyticsEvents = Container.Resolve<IAnalyticsEvents>();
        analyticsEvents.Initialize();
        _pauseListeners.Add(analyticsEvents);

        // Video logic is built onto a persistent GameObject before Initialize, then bound as
        // IShowVideo.
        var showVideo = new ShowVideoController(new VideoTextureDataProvider());
        var showVideoObject = new GameObject("ShowVideo");
        Object.DontDestroyOnLoad(showVideoObject);
        new ShowVideoBuilder().Build(showVideo, showVideoObject);
        showVideo.Initialize(sharedData);
        Container.Bind<IShowVideo>().FromInstance(showVideo);

        // Both storages are initialized before being bound as instances.
        var stringStorage = new ExternalStringStorage();
        stringStorage.Initialization();
        var textureStorage = new ExternalTextureStorage();
        textureStorage.Initialization();
        Container.Bind<IExternalStringStorage>().FromInstance(stringStorage);
        Container.Bind<IExternalTextureStorage>().FromInstance(textureStorage);
        Container.Bind<IExternalDataLoader>().FromInstance(new GoogleDriveDataLoader(_sharedCoroutines));
        Container.Bind<IExternalDataProvider>().To<ExternalDataProvider>().AsSingle();

        var externalConfigProvider = new ExternalConfigProvider(Container.Resolve<IExternalDataProvider>());
        // Maps each external config type to a file id from settings.
        externalConfigProvider.Initialization(new Dictionary<EConfigType, string>
                                              {
                                                  { EConfigType.ABTests, settings["ABTestsFileId"] },
                                                  { EConfigType.Offerwall, settings["OfferwallFileId"] }
                                              });
        Container.Bind<IExternalConfigProvider>().FromInstance(externalConfigProvider);

        // The encryption key comes from the SecurityDataPassword setting.
        Container.Bind<IEncryptController>().FromInstance(new EncryptController(settings["SecurityDataPassword"]));
        Container.Bind<ISecurityDataProvider>().To<SecurityDataProvider>().AsSingle();
    }

    private void BindABTests()
    {
        // All three AB test services are bound before any is resolved. Their data is then loaded
        // internal first, external second, and group storage last.
        Container.Bind<IABTestsInternalDataProvider>().To<ABTestsInternalDataProvider>().AsSingle();
        Container.Bind<IABTestsExternalDataProvider>().To<ABTestsExternalDataProvider>().AsSingle();
        Container.Bind<IABTestsGroupsStorage>().To<ABTestsGroupsStorage>().AsSingle();
        Container.Resolve<IABTestsInternalDataProvider>().LoadData(ABTestsPath);
        Container.Resolve<IABTestsExternalDataProvider>().LoadData();
        Container.Resolve<IABTestsGroupsStorage>().Load();

        // The specific AB tests are initialized only after the data and group storage are loaded.
        Container.Bind<IABTestLandingAreaTime>().To<ABTestLandingAreaTime>().AsSingle();
        Container.Bind<IABTestLobbyShopFirstTab>().To<ABTestLobbyShopFirstTab>().AsSingle();
        Container.Resolve<IABTestLandingAreaTime>().Initialize();
        Container.Resolve<IABTestLobbyShopFirstTab>().Initialize();
    }

    private void BindShop()
    {
        // Skin data is loaded before the skins storage is bound and loaded.
        Container.Bind<ISkinsDataProvider>().To<SkinsDataProvider>().AsSingle();
        Container.Resolve<ISkinsDataProvider>().LoadData(SkinsPath);
        Container.Bind<IShopSkinsStorage>().To<ShopSkinsStorage>().AsSingle();
        Container.Resolve<IShopSkinsStorage>().Load();
        Container.Bind<IIconsDataProvider>().To<IconsDataProvider>().AsSingle();

        Container.Bind<ISKUDataProvider>().To<SKUDataProvider>().AsSingle();
        Container.Resolve<ISKUDataProvider>().LoadData(SKUPath);
        Container.Bind<IPurchaseController>().To<PurchaseController>().AsSingle();
        // The IAP controller initializes with every SKU from the loaded SKU data, so SKU loading
        // must come first.
        var iapController = new UnityIAPController(Container.Resolve<IPurchaseController>());
        iapController.Initialize(Container.Resolve<ISKUDataProvider>().GetAllSKU());
        Container.Bind<IIAPController>().FromInstance(iapController);
    }

    private void BindGameData()
    {
        // The providers are bound first, then the data is loaded and the progress storage
        // initialized. OnApplicationQuit and OnApplicationPause later resolve this storage to save
        // tasks.
        Container.Bind<IDailyTasksDataProvider>().To<DailyTasksDataProvider>().AsSingle();
        Container.Bind<IDailyTasksProgressStorage>().To<DailyTasksProgressStorage>().AsSingle();
        Container.Resolve<IDailyTasksDataProvider>().LoadData(DailyTasksPath);
        Container.Resolve<IDailyTasksProgressStorage>().Initialization();

        Container.Bind<IOfferwallStorage>().To<OfferwallStorage>().AsSingle();
        Container.Bind<IOfferwallInternalDataProvider>().To<OfferwallInternalDataProvider>().AsSingle();
        Container.Bind<IOfferwallExternalDataProvider>().To<OfferwallExternalDataProvider>().AsSingle();
        // Offerwall storage is initialized first, then the internal JSON data and the external
        // data are loaded.
        Container.Resolve<IOfferwallStorage>().Initialization();
        Container.Resolve<IOfferwallInternalDataProvider>().LoadData(OfferwallPath);
        Container.Resolve<IOfferwallExternalDataProvider>().LoadData();

        Container.Bind<IMapInfoDataProvider>().To<MapInfoDataProvider>().AsSingle();
        Container.Resolve<IMapInfoDataProvider>().LoadData(MapsPath);
        Container.Bind<ILeagueDataProvider>().To<LeagueDataProvider>().AsSingle();
        Container.Resolve<ILeagueDataProvider>().LoadData(LeaguesPath);

        // Survival, Deathmatch and Polygon are switched on here before the provider is bound.
        var gameModeProvider = new GameModeProvider();
        gameModeProvider.SetGameModeState(EGameMode.Survival, true);
        gameModeProvider.SetGameModeState(EGameMode.Deathmatch, true);
        gameModeProvider.SetGameModeState(EGameMode.Polygon, true);
        Container.Bind<IGameModeProvider>().FromInstance(gameModeProvider);

        // The pool wrapper is created on first resolve, since nothing here resolves it.
        Container.Bind<IPoolWrapper>().To<PoolWrapper>().AsSingle();
    }

    public void Inject(DiContainer container)
    {
        // Scene containers become children, so their lookups fall back to these shared bindings.
        container.Parent = Container;
    }

    public void OnApplicationQuit()
    {
        // Daily task progress is saved before the listeners run.
        Container.Resolve<IDailyTasksProgressStorage>().SaveTasks();
        foreach (IApplicationQuitListener listener in _quitListeners)
        {
            listener.OnApplicationQuit();
        }
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Saves on every pause change, whether pausing or resuming, since pauseStatus is not
        // checked.
        Container.Resolve<IDailyTasksProgressStorage>().SaveTasks();
        foreach (IApplicationPauseListener listener in _pauseListeners)
        {
            listener.OnApplicationPause(pauseStatus);
        }
    }
}
