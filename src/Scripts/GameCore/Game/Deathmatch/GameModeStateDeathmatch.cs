using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Deathmatch.RankCalculator.Implementations;
using ShooterEngine.GameCore.Game.Deathmatch.RewardCalculator.Implementations;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.ScreenFade.Interfaces;
using Zenject;

namespace GameCore.Game.Deathmatch
{
    public class GameModeStateDeathmatch : IGameModeState
    {
        private const string RpcOnPlayerDieName = "OnPlayerDie";
        private const float FreeSpawnPointDistance = 10f;

        private readonly DiContainer _container;
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
        private IPlayer _localPlayer;
        private IGameRoundController _gameRoundController;
        private IPlayerInfoController _playerInfoController;
        private IBotDeathmatchController _botDeathmatchController;

        public GameModeStateDeathmatch(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView)
        {
            _container = container;
            _playerInfoView = playerInfoView;

            _container.Bind<IRankCalculator>().To<RankCalculatorDeathmatch>().AsSingle();
            _container.Bind<IRewardCalculator>().To<RewardCalculatorDeathmatch>().AsSingle();
            _container.Bind<IPlayerInfoController>().To<PlayerInfoControllerDeathmatch>().AsSingle();
            _container.Bind<IBotDeathmatchController>().To<BotDeathmatchController>().AsSingle();
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _gameRoundController.Initialize(EGameMode.Deathmatch);
            _gameRoundController.AddOnComplete(OnRoundComplete);

            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            _playerInfoController.Bind(_playerInfoView);
            _playerInfoController.Initialization(localPlayer.Model, localPlayer.StatisticContainer);
            _container.Resolve<IRewardCalculator>().Initialize(localPlayer);
            localPlayer.Model.OnDie += LocalPlayerOnDie;

            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderPlayer>().GetRandomSpawnPoint(),
                () => _container.Resolve<IGameStartItems>().Award(localPlayer));

            _botDeathmatchController = _container.Resolve<IBotDeathmatchController>();
            _botDeathmatchController.Initialization();
            _container.Resolve<IBotManagerUi>().Initialization();
            FillRoomWithBots();
        }

        private void FillRoomWithBots()
        {
            int maxCharactersCount = _container.Resolve<IConfigsProvider<EConfigProperty>>().GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch);
            ICharactersStorage charactersStorage = _container.Resolve<ICharactersStorage>();
            IBotManager botManager = _container.Resolve<IBotManager>();

            while (_container.Resolve<INetworkProperties>().LocalPlayerIsMaster && charactersStorage.CharactersCount < maxCharactersCount)
            {
                botManager.CreateSpawnDetmatchBot(true);
            }
        }

        private void LocalPlayerOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists)
        {
            _localPlayer.Die();
            _localPlayer.NetworkContainer.NetworkRpcController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int) weaponType, (int) hitType, (int) damageType, damageOwnerId, weaponId, assists);

            _container.Resolve<IHudController>().DeactivateHudRoot();
            _container.Resolve<IInputController>().SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

            _container.Resolve<IKillCameraController>().OnDie(damageOwnerId, damageType, _container.Resolve<IWeaponDataProvider>().GetWeaponDataById(weaponId), true,
                () => _container.Resolve<IPlayerSpawnerBehavior>().SpawnPlayerWithFade(_localPlayer,
                    _container.Resolve<ISpawnPointProviderPlayer>().GetRandomFreeSpawnPoint(FreeSpawnPointDistance), true, null));
        }

        private void OnRoundComplete()
        {
            int rank = _container.Resolve<IRankCalculator>().CalculateRank();
            int reward = _container.Resolve<IRewardCalculator>().CalculateReward();
            _container.Resolve<ICurrencyStorage<ECurrencyType>>().AddCurrency(ECurrencyType.Soft, reward);
            _container.Resolve<IAnalyticsEvents>().SendEventBattleFinish(EBattleFinishReason.Normal,
                rank == 1 ? EBattleFinishPlayerResult.Win : EBattleFinishPlayerResult.Lose, reward, rank);

            SharedData sharedData = _container.Resolve<SharedData>();
            sharedData.GamesCount++;
            sharedData.Save();

            _container.Resolve<IHudController>().DeactivateHudRoot();
            _container.Resolve<IBotManager>().RemoveAllBots();
            _container.Resolve<IScreenFadeController>().BeginFastFade(_container.Resolve<IGameSceneLogic>().ExitGame);
        }

        public void CustomUpdate(float deltaTime)
        {
            _gameRoundController.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            _localPlayer.Model.OnDie -= LocalPlayerOnDie;
            _playerInfoController.Dispose();
            _botDeathmatchController.Dispose();
        }
    }
}
