/*
 * Runs one deathmatch match. The constructor binds rank, reward, player info and bot controllers
 * as singletons. Initialize then wires the round, player info, rewards, battle results, a walking
 * camera that awards start items, and bots, and the master client fills the room with bots. On
 * local death the player is announced by RPC, hidden and locked, shown the kill camera, then
 * respawned. At the round's end the reward is paid, the results are shown after a fade and the
 * network is left, and closing the results exits the game. Initialize must run before CustomUpdate
 * or Dispose, which use the fields it sets.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Deathmatch.RankCalculator.Implementations;
using ShooterEngine.GameCore.Game.Deathmatch.RewardCalculator.Implementations;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.General.ScreenFade.Interfaces;
using Zenject;

namespace GameCore.Game.Deathmatch
{
    public class GameModeStateDeathmatch : IGameModeState
    {
        /// <summary>
        /// Name of the RPC sent to all clients when the local player dies.
        /// </summary>
        private const string RpcOnPlayerDieName = "OnPlayerDie";
        /// <summary>
        /// Minimum distance passed when picking a free respawn point.
        /// </summary>
        private const float FreeSpawnPointDistance = 10f;

        private readonly DiContainer _container;
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
        private IPlayer _localPlayer;
        private IGameRoundController _gameRoundController;
        private IPlayerInfoController _playerInfoController;
        private IBotDeathmatchController _botDeathmatchController;
        private IBattleResultsController _battleResults;

        public GameModeStateDeathmatch(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView)
        {
            _container = container;
            _playerInfoView = playerInfoView;

            // Bound in the constructor so Initialize can resolve them. AsSingle makes every
            // Resolve return one instance, so the controller disposed in Dispose is the one
            // initialized here.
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
            // OnRoundComplete runs when the round controller completes; no state here removes it.
            _gameRoundController.AddOnComplete(OnRoundComplete);

            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            _playerInfoController.Bind(_playerInfoView);
            _playerInfoController.Initialization(localPlayer.Model, localPlayer.StatisticContainer);
            _container.Resolve<IRewardCalculator>().Initialize(localPlayer);
            // Dispose removes this handler.
            localPlayer.Model.OnDie += LocalPlayerOnDie;
            _battleResults = _container.Resolve<IBattleResultsController>();
            _battleResults.Initialize(localPlayer);
            _container.Resolve<IBattleResultsPerson>().Initialize(localPlayer);

            // The camera starts at a random spawn point, not a free one. IGameStartItems is
            // resolved only when the builder invokes the callback.
            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderPlayer>().GetRandomSpawnPoint(),
                () => _container.Resolve<IGameStartItems>().Award(localPlayer));

            _botDeathmatchController = _container.Resolve<IBotDeathmatchController>();
            _botDeathmatchController.Initialization();
            _container.Resolve<IBotManagerUi>().Initialization();
            FillRoomWithBots();
        }

        private void FillRoomWithBots()
        {
            // The cap counts every character in storage. With a cap of 8 and one player present,
            // the loop asks for 7 bots.
            int maxCharactersCount = _container.Resolve<IConfigsProvider<EConfigProperty>>().GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch);
            ICharactersStorage charactersStorage = _container.Resolve<ICharactersStorage>();
            IBotManager botManager = _container.Resolve<IBotManager>();

            // Only the master client adds bots, and the master check is repeated on each pass. The
            // loop ends only once bot creation raises CharactersCount to the cap.
            while (_container.Resolve<INetworkProperties>().LocalPlayerIsMaster && charactersStorage.CharactersCount < maxCharactersCount)
            {
                botManager.CreateSpawnDetmatchBot(true);
            }
        }

        /// <summary>
        /// Death is handled locally first, then broadcast, then the view is torn down and the kill
        /// camera is shown.
        /// </summary>
        private void LocalPlayerOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists)
        {
            _localPlayer.Die();
            // Arguments go out as weaponType, hitType, damageType, which differs from this
            // handler's parameter order. Without an RPC controller the broadcast is skipped, but
            // the local steps still run.
            _localPlayer.NetworkContainer.NetworkRpcController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int) weaponType, (int) hitType, (int) damageType, damageOwnerId, weaponId, assists);

            _container.Resolve<IHudController>().DeactivateHudRoot();
            _container.Resolve<IInputController>().SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

            // Firearm equals Weapon (0), so weapon data is looked up for any Weapon damage; Barrel
            // and DeathArea pass null.
            WeaponData weaponData = damageType == EDamageType.Firearm ? _container.Resolve<IWeaponDataProvider>().GetWeaponDataById(weaponId) : null;
            // When the kill camera finishes, the player respawns with a fade at a free point at
            // least 10 units away.
            _container.Resolve<IKillCameraController>().OnDie(damageOwnerId, damageType, weaponData, true,
                () => _container.Resolve<IPlayerSpawnerBehavior>().SpawnPlayerWithFade(_localPlayer,
                    _container.Resolve<ISpawnPointProviderPlayer>().GetRandomFreeSpawnPoint(FreeSpawnPointDistance), true, null));
        }

        // The round's end as SurvivalResultsOperations ends a match: the rank and the reward (paid here) on the results, shown after a fade.
        private void OnRoundComplete()
        {
            // The reward is computed once, so the currency added and the amount shown on the
            // results always match.
            int reward = _container.Resolve<IRewardCalculator>().CalculateReward();
            _container.Resolve<ICurrencyStorage<ECurrencyType>>().AddCurrency(ECurrencyType.Soft, reward);
            _battleResults.SetReward(reward);
            _battleResults.SetRank(_container.Resolve<IRankCalculator>().CalculateRank());

            // The window, message box and HUD are cleared before the fade starts, and ShowResults
            // runs as the fade's callback.
            _container.Resolve<IWindowFSM<EGameWindowType>>().Advance(EGameWindowType.NothingWindow);
            _container.Resolve<IMessageBox>().Close();
            _container.Resolve<IHudController>().DeactivateHudRoot();
            _container.Resolve<IScreenFadeController>().BeginFastFade(ShowResults);
        }

        private void ShowResults()
        {
            // Analytics game events are unbound and ping-based disconnect is switched off before
            // Disconnect is called below.
            _container.Resolve<IAnalyticsEvents>().UnbindGameEvents();
            _container.Resolve<INetworkDiconnectObserver>().SetDisconnectByPingEnable(false);
            // Subscribed before the results window opens, so a close is never missed; Dispose
            // removes it.
            _battleResults.OnClose += OnResultsClose;
            _container.Resolve<IWindowFSM<EGameWindowType>>().Advance(EGameWindowType.BattleResultsWindow);
            _container.Resolve<INetworkConnector>().Disconnect();
            _container.Resolve<IBotManager>().RemoveAllBots();
            _container.Resolve<IBattleResultsPerson>().Show();
        }

        private void OnResultsClose()
        {
            _container.Resolve<IBattleResultsPerson>().Close();
            SharedData sharedData = _container.Resolve<SharedData>();
            // The game count is raised and saved before exit.
            sharedData.GamesCount++;
            sharedData.Save();
            _container.Resolve<IGameSceneLogic>().ExitGame();
        }

        /// <summary>
        /// Only the round and player info are ticked here.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _gameRoundController.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Assumes Initialize has run, since these fields are null before it. Removing
        /// OnResultsClose when it was never added is harmless.
        /// </summary>
        public void Dispose()
        {
            _localPlayer.Model.OnDie -= LocalPlayerOnDie;
            _battleResults.OnClose -= OnResultsClose;
            _playerInfoController.Dispose();
            _botDeathmatchController.Dispose();
        }
    }
}
