/*
 * Runs the training ground mode. The constructor binds the spawn point provider, alive counter,
 * survival player info, bot factory and bot spawner as singletons. Initialize readies the spawn
 * points and round, caps characters from config, sets up player info and inventory operations, and
 * creates the training bots. It then builds the walking camera at the player point, whose callback
 * ties the action button to opening and collecting drop items. CustomUpdate ticks four parts, and
 * Dispose releases two of them.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.Operations.Implementations;
using ShooterEngine.GameCore.Game.Polygon.Operations.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Controllers;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Implementations;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using Zenject;

namespace GameCore.Game.Polygon
{
    public class GameModeStatePolygon : IGameModeState
    {
        private readonly DiContainer _container;
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
        /// <summary>
        /// View bound to the spawn point provider in Initialize.
        /// </summary>
        private readonly IView<ESpawnPointProviderPolygonLogicUnit> _pointProviderPolygonView;

        private IGameRoundController _gameRoundController;
        private IAliveCounterBehavior _aliveCounterBehavior;
        private IPlayerInfoController _playerInfoController;
        /// <summary>
        /// Created with new in Initialize, not resolved from the container.
        /// </summary>
        private IInventoryOperationsPolygon _inventoryOperations;

        public GameModeStatePolygon(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView,
            IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView)
        {
            _container = container;
            _playerInfoView = playerInfoView;
            _pointProviderPolygonView = pointProviderPolygonView;

            _container.Bind<ISpawnPointProviderPolygon>().To<SpawnPointProviderPolygonController>().AsSingle();
            _container.Bind<IAliveCounterBehavior>().To<AliveCounterBehavior>().AsSingle();
            _container.Bind<IPlayerInfoController>().To<PlayerInfoControllerSurvival>().AsSingle();
            _container.Bind<IBotFactoryPolygon>().To<BotFactoryPolygon>().AsSingle();
            _container.Bind<IBotSpawnerPolygon>().To<BotSpawnerPolygon>().AsSingle();
        }

        public void Initialize(IPlayer localPlayer)
        {
            ISpawnPointProviderPolygon spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();

            _gameRoundController = _container.Resolve<IGameRoundController>();
            _aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            _inventoryOperations = new InventoryOperationsPolygon(_container);

            // The provider is bound and initialized before any bot creation reads its points.
            spawnPointProvider.Bind(_pointProviderPolygonView);
            spawnPointProvider.Initialize();

            _gameRoundController.Initialize(EGameMode.Polygon);

            int maxCharactersCount = _container.Resolve<IConfigsProvider<EConfigProperty>>().GetIntegerValue(EConfigProperty.MaxCharactersCountInPolygon);
            // The cap is set before the alive counter initializes, and the same value limits bot
            // creation below.
            _aliveCounterBehavior.SetMaxCharactersCount(maxCharactersCount);
            _aliveCounterBehavior.Initialize();

            _playerInfoController.Bind(_playerInfoView);
            _playerInfoController.Initialization(localPlayer.Model, localPlayer.StatisticContainer);

            _inventoryOperations.Initialize(localPlayer);
            // Bots are created before the camera is built, so they exist when the player appears.
            CreateTrainingBots(spawnPointProvider, maxCharactersCount);

            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, spawnPointProvider.GetPlayerPoint(), () =>
            {
                // The action button is subscribed only when the builder invokes this callback.
                _container.Resolve<IInputController>().SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            });
        }

        // One bot group a way, then one stand bot a stand point and one area bot an area point, while the polygon has room.
        private void CreateTrainingBots(ISpawnPointProviderPolygon spawnPointProvider, int maxCharactersCount)
        {
            // Way groups ignore the character cap, while stand and area loops each stop at
            // whichever comes first: points exhausted or the cap reached. For example, with a cap
            // of 10 and storage at 8 before the stand loop, at most two stand bots are made,
            // provided each new bot counts toward CharactersCount.
            IBotSpawnerPolygon botSpawner = _container.Resolve<IBotSpawnerPolygon>();
            ICharactersStorage charactersStorage = _container.Resolve<ICharactersStorage>();

            foreach (IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayPoints in spawnPointProvider.GetAllWayPointsGroups())
            {
                // One bot per point pair, with the pair itself unused. ToList creates them all
                // now, before the group is built.
                IList<IBot> bots = wayPoints.Select(point => CreateTrainingBot(EBotPolygonType.WayBot)).ToList();
                var wayPointsGroup = new BotsPolygonWayPointsGroup(wayPoints, bots);
                // Respawn is configured before the first spawn, for way groups and single bots
                // alike.
                botSpawner.ConfigureWayBotsGroupRespawn(wayPointsGroup);
                botSpawner.SpawnWayBotsGroup(wayPointsGroup);
            }

            // Only the count of points is used; which point each bot takes is left to the spawner.
            int standPointsCount = spawnPointProvider.GetAllStandPoints().Count();
            for (int i = 0; i < standPointsCount && charactersStorage.CharactersCount < maxCharactersCount; i++)
            {
                IBot bot = CreateTrainingBot(EBotPolygonType.StandBot);
                botSpawner.ConfigureStandBotRespawn(bot);
                botSpawner.SpawnStandBot(bot);
            }

            int areaPointsCount = spawnPointProvider.GetAllAreaPoints().Count();
            for (int i = 0; i < areaPointsCount && charactersStorage.CharactersCount < maxCharactersCount; i++)
            {
                IBot bot = CreateTrainingBot(EBotPolygonType.AreaBot);
                botSpawner.ConfigureAreaBotRespawn(bot);
                botSpawner.SpawnAreaBot(bot);
            }
        }

        private IBot CreateTrainingBot(EBotPolygonType botType)
        {
            // Every training bot uses the first shop skin's name, and First() throws
            // InvalidOperationException when there are no shop skins.
            IBot bot = _container.Resolve<IBotFactoryPolygon>().CreateBot(botType);
            _container.Resolve<IBotBuilder>().BuildPolygonBot(bot, _container.Resolve<ISkinsDataProvider>().GetShopSkinDatas().First().Name);
            // Each bot is added to the mediator before the caller configures or spawns it.
            _container.Resolve<IBotMediator>().AddBot(bot);
            return bot;
        }

        public void CustomUpdate(float deltaTime)
        {
            // Ticks the round, alive counter, player info and inventory operations, in that order.
            _gameRoundController.CustomUpdate(deltaTime);
            _aliveCounterBehavior.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
            _inventoryOperations.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            // The null checks let Dispose run before Initialize. The round controller and alive
            // counter are not disposed here.
            _playerInfoController?.Dispose();
            _inventoryOperations?.Dispose();
        }
    }
}
