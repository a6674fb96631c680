/*
 * Sets up and runs the survival game mode on top of a Zenject container. The constructor binds the
 * survival-specific implementations as singletons. Initialize resolves them and wires them around
 * the local player in sequence. CustomUpdate ticks them each frame, and Dispose releases five of
 * them. The round controller and the death area start only when the landing-area phase completes,
 * through a callback registered in Initialize. The item buttons are subscribed from the callback
 * given to the walking camera builder, and only the master client fills the room with survival
 * bots up to the configured character count.
 */
using BelnoBex.GameCore.Game.Common.Characters.Bots.Implementations;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Implementations;
using ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
using ShooterEngine.GameCore.Game.DangerCalculator.Implementations;
using ShooterEngine.GameCore.Game.DangerCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Implementations;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Operations.Implementations;
using ShooterEngine.GameCore.Game.Survival.RankCalculator.Implementations;
using ShooterEngine.GameCore.Game.Survival.RewardCalculator.Implementations;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using ShooterEngine.General.Enums;
using Zenject;

namespace GameCore.Game.Survival
{
    public class GameModeStateSurvival : IGameModeState
    {
        /// <summary>
        /// Resource path handed to the death-area data provider, which loads it before the
        /// death-area controller is initialized with its start size.
        /// </summary>
        private const string DeathAreaDataPath = "Jsons/DeathArea";

        /// <summary>
        /// Bindings added in the constructor are resolved from this same container in Initialize
        /// and in the helper methods, so the constructor's registrations must exist before those
        /// calls.
        /// </summary>
        private readonly DiContainer _container;
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
        private readonly IView<EAidsControllerLogicUnit> _aidKitsView;

        /// <summary>
        /// Assigned only in Initialize, so CustomUpdate must not run before it; Dispose tolerates
        /// these still being null through its ?. calls.
        /// </summary>
        private IGameRoundController _gameRoundController;
        private IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private IAliveCounterBehavior _aliveCounterBehavior;
        private IPlayerInfoController _playerInfoController;
        private IInventoryOperationsSurvival _inventoryOperations;
        private ILandingOperationsSurvival _landingOperations;
        private ISurvivalResultsOperations _survivalResultsOperations;
        private IBotSurvivalController _botSurvivalController;

        /// <summary>
        /// Registers each survival interface with AsSingle, so every later Resolve of one of them
        /// returns the same instance within this container.
        /// </summary>
        public GameModeStateSurvival(DiContainer container, IView<EDeathAreaLogicUnit> deathAreaView,
            IView<EPlayerInfoLogicUnit> playerInfoView, IView<EAidsControllerLogicUnit> aidKitsView)
        {
            _container = container;
            _playerInfoView = playerInfoView;
            _aidKitsView = aidKitsView;

            _container.Bind<IAliveCounterBehavior>().To<AliveCounterBehavior>().AsSingle();
            _container.Bind<IRankCalculator>().To<RankCalculatorSurvival>().AsSingle();
            _container.Bind<IRewardCalculator>().To<RewardCalculatorSurvival>().AsSingle();
            _container.Bind<IDangerCalculator>().To<DangerCalculatorSurvival>().AsSingle();
            _container.Bind<IPlayerInfoController>().To<PlayerInfoControllerSurvival>().AsSingle();
            _container.Bind<ILandingOperationsSurvival>().To<LandingOperationsSurvival>().AsSingle();
            _container.Bind<ISurvivalResultsOperations>().To<SurvivalResultsOperations>().AsSingle();
            _container.Bind<ISpawnPointProvidersContainer>().To<SpawnPointProvidersContainer>().AsSingle();
            _container.Bind<IBotSurvivalController>().To<BotSurvivalController>().AsSingle();
        }

        /// <summary>
        /// Resolves the services into fields and wires them in a fixed sequence: death-area data is
        /// loaded before the controller is initialized, and the maximum count is set before the
        /// alive counter is initialized.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            IConfigsProvider<EConfigProperty> configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            IDeathAreaController deathAreaController = _container.Resolve<IDeathAreaController>();

            _gameRoundController = _container.Resolve<IGameRoundController>();
            _gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
            _aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            // Built directly with the container instead of resolved, so it is not a container
            // singleton and each Initialize call creates a new instance.
            _inventoryOperations = new InventoryOperationsSurvival(_container);
            _landingOperations = _container.Resolve<ILandingOperationsSurvival>();
            _survivalResultsOperations = _container.Resolve<ISurvivalResultsOperations>();
            _botSurvivalController = _container.Resolve<IBotSurvivalController>();

            _container.Resolve<IDeathAreaDataProvider>().LoadData(DeathAreaDataPath);
            deathAreaController.Initialize(configsProvider.GetFloatValue(EConfigProperty.DeathAreaStartSize));

            // The same configured maximum caps both the alive counter and the bot fill further
            // down.
            _aliveCounterBehavior.SetMaxCharactersCount(configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival));
            _aliveCounterBehavior.Initialize();

            // The view is bound before Initialization passes in the player's model and statistic
            // container.
            _playerInfoController.Bind(_playerInfoView);
            _playerInfoController.Initialization(localPlayer.Model, localPlayer.StatisticContainer);

            _gameRoundLandingAreaController.Initialize();
            // Deferred: the round controller is initialized for survival mode and the death area
            // starts running only when the landing-area controller reports completion, not during
            // Initialize itself.
            _gameRoundLandingAreaController.AddOnComplete(() =>
            {
                _gameRoundController.Initialize(EGameMode.Survival);
                deathAreaController.Run();
            });

            _container.Resolve<IAidKitsController>().Bind(_aidKitsView);
            _inventoryOperations.Initialize(localPlayer);
            // Receives the inventory operations created above, which were initialized with the
            // same player on the previous line.
            _landingOperations.Initialize(localPlayer, _inventoryOperations);
            _survivalResultsOperations.Initialize(localPlayer);
            _botSurvivalController.Initialization();
            _container.Resolve<IBotManagerUi>().Initialization();
            FillRoomWithBots(configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival));

            // The camera is placed at a random landing-area spawn point, and SubscribeItemsButtons
            // is passed as a callback, so the action and aid-kit buttons are wired only when the
            // builder calls it.
            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderLandingArea>().GetRandomSpawnPoint(), SubscribeItemsButtons);
        }

        /// <summary>
        /// Creates survival bots one at a time until the character storage holds maxCharactersCount
        /// characters, relying on each CreateSpawnSurvivalBot call to raise CharactersCount. For
        /// example, with a maximum of 10 and 1 character stored, nine bots are created. With 10 or
        /// more stored, or on a client that is not master, none are created.
        /// </summary>
        private void FillRoomWithBots(int maxCharactersCount)
        {
            ICharactersStorage charactersStorage = _container.Resolve<ICharactersStorage>();
            IBotManager botManager = _container.Resolve<IBotManager>();

            // Both the master flag and the count are evaluated again on every pass, so the loop
            // stops as soon as either condition fails.
            while (_container.Resolve<INetworkProperties>().LocalPlayerIsMaster && charactersStorage.CharactersCount < maxCharactersCount)
            {
                botManager.CreateSpawnSurvivalBot();
            }
        }

        /// <summary>
        /// Routes the action button to opening and collecting dropped items, and the aid-kit button
        /// to trying to use an aid kit, both on the inventory operations.
        /// </summary>
        private void SubscribeItemsButtons()
        {
            IInputController inputController = _container.Resolve<IInputController>();
            inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            inputController.SubscribeButtons(EInputEvents.AidKitButton, _inventoryOperations.TryToUseAidKit);
        }

        /// <summary>
        /// Ticks the landing area first, then the round, alive counter, player info, landing, bots
        /// and inventory, passing the same frame delta to all of them.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _gameRoundLandingAreaController.CustomUpdate(deltaTime);
            _gameRoundController.CustomUpdate(deltaTime);
            _aliveCounterBehavior.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
            _landingOperations.CustomUpdate(deltaTime);
            _botSurvivalController.CustomUpdate(deltaTime);
            _inventoryOperations.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// The ?. guards allow Dispose to run before Initialize has assigned these fields.
        /// </summary>
        public void Dispose()
        {
            _landingOperations?.Dispose();
            _inventoryOperations?.Dispose();
            _survivalResultsOperations?.Dispose();
            _botSurvivalController?.Dispose();
            _playerInfoController?.Dispose();
        }
    }
}
