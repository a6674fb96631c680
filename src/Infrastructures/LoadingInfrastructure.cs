/*
 * Sets up the loading scene by building a scene-level DI container from the shared container,
 * binding a scene-load progress bar and an auto-connector, and tagging analytics with the loading
 * stage. When saved restart data exists, it connects to a server, joins or creates a room matching
 * the saved map and game mode, and then loads the game or the lobby scene. Otherwise it starts the
 * progress bar. Both controllers are registered with the Unity event mediator at the end,
 * whichever branch ran.
 */
using Engine.Entities.SceneLoadProgressBar.Controllers;
using Engine.Entities.SceneLoadProgressBar.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using Network.Interfaces;
using Shared.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.AutoConnector.Controllers;
using ShooterEngine.General.AutoConnector.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.Matchmaking.Interafeces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using Zenject;

namespace Infrastructures
{
    public class LoadingInfrastructure : InfrastructureTemplate
    {
        /// <summary>
        /// Scene-level container created in the constructor; every resolve in Initialization goes
        /// through it, so it must already hold the shared bindings by then.
        /// </summary>
        private readonly DiContainer _container;

        /// <summary>
        /// The base template gets the IUnityAPI resolved from the shared container, not from the
        /// new scene container.
        /// </summary>
        public LoadingInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            // Runs in the constructor, before Initialization resolves navigation, configs,
            // analytics and matchmaking services from _container.
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // The scene must contain a LoadingMonoBehaviorStorage; FindObjectOfType returns null
            // otherwise, and reading its view below would throw.
            LoadingMonoBehaviorStorage monoBehaviorStorage = Object.FindObjectOfType<LoadingMonoBehaviorStorage>();
            ISceneLoadProgressBarController sceneLoadProgressBarController = new SceneLoadProgressBarController<ESceneType>(_container.Resolve<ISceneNavigation<ESceneType>>());
            _container.Bind<ISceneLoadProgressBarController>().FromInstance(sceneLoadProgressBarController);
            // AsSingle means the resolve below and any later resolve of IAutoConnector in this
            // container return the same instance, which is the one registered with the mediator.
            _container.Bind<IAutoConnector>().To<AutoConnector>().AsSingle();
            sceneLoadProgressBarController.Bind(monoBehaviorStorage.ProgressBarControllerView);

            IAutoConnector autoConnector = _container.Resolve<IAutoConnector>();
            ISceneNavigation<ESceneType> sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            IConfigsProvider<EConfigProperty> configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            ISharedRestartGameDataController restartGameDataController = _container.Resolve<ISharedRestartGameDataController>();
            IAnalyticsEvents analyticsEvents = _container.Resolve<IAnalyticsEvents>();

            analyticsEvents.SetCurrentScene(ESceneType.Loading);
            analyticsEvents.AnalyticsBattleFinishController.SetGameStage(ShooterEngine.General.AnalyticsEvents.Enums.EStageGameType.Load);
            // The auto-restart flag is the same condition that picks the branch below, so
            // analytics marks a battle start as auto-restarted exactly when a rejoin is attempted.
            analyticsEvents.AnalyticsBattleStartController.SetAutoRestart(restartGameDataController.HasData);
            
            if (restartGameDataController.HasData)
            {
                // The matchmaking callback runs only after the auto-connector reports a
                // connection.
                autoConnector.ConnectToBestServer(new[]
                                                  {
                                                      CloudRegionCode.asia,
                                                      CloudRegionCode.ru,
                                                      CloudRegionCode.eu,
                                                      CloudRegionCode.us,
                                                      CloudRegionCode.jp,
                                                      CloudRegionCode.cae,
                                                  },
                                                  () =>
                                                  {
                                                      // Room capacity depends on the saved mode:
                                                      // Deathmatch uses the deathmatch config value and
                                                      // every other mode uses the survival value. The same
                                                      // number is passed as the room size and to the SQL
                                                      // filter, so they stay consistent.
                                                      int maxPlayersCount = restartGameDataController.GetData().GameMode == EGameMode.Deathmatch
                                                          ? configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch)
                                                          : configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival);
                                                      
                                                      // Matchmaking, rules, shared data and the A/B test
                                                      // group are resolved only here, after connecting,
                                                      // and only on the restart path.
                                                      _container.Resolve<INetworkMatchmaking<EGameMode>>()
                                                                .JoinOrCreateRoom(restartGameDataController.GetData().MapKey,
                                                                                  maxPlayersCount,
                                                                                  restartGameDataController.GetData().GameMode,
                                                                                  _container.Resolve<IMatchmakingRules>().GetSqlFilter(restartGameDataController.GetData().GameMode, maxPlayersCount),
                                                                                  _container.Resolve<SharedData>().PlayerDangerInternal,
                                                                                  _container.Resolve<ShooterEngine.General.ABTests.Interfaces.IABTestLandingAreaTime>().GroupId,
                                                                                  result =>
                                                                                  {
                                                                                      // Restart data is cleared before checking the
                                                                                      // result, whether or not the join succeeded, so a
                                                                                      // later load of this scene does not retry unless new
                                                                                      // data is saved.
                                                                                      restartGameDataController.RemoveData();

                                                                                      if (result)
                                                                                      {
                                                                                          // A successful join loads the game scene
                                                                                          // asynchronously; a failed one falls back to loading
                                                                                          // the lobby synchronously.
                                                                                          sceneNavigation.LoadSceneAsync(ESceneType.Game);
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          sceneNavigation.LoadScene(ESceneType.Lobby);
                                                                                      }
                                                                                  });
                                                  });
            }
            else
            {
                // The progress bar is started only when there is no restart data; on the restart
                // path, the scene change comes from the matchmaking callback instead.
                sceneLoadProgressBarController.Initialization();
            }

            // Registration happens after both branches, so the mediator receives both controllers
            // regardless of restart data.
            UnityEventMediator.Register(autoConnector);
            UnityEventMediator.Register(sceneLoadProgressBarController);
        }
    }
}
