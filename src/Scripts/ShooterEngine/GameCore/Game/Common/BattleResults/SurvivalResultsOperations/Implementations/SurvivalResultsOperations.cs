/*
 * Ends a survival battle for the local player and leads it to the results screen. Initialize
 * resolves its services from the container and starts the calculators and results controllers. It
 * then watches four triggers: the local player's death, another character's death that leaves one
 * alive, a remote disconnect that leaves one alive, and round completion. Each trigger computes
 * rank, reward and danger and passes them to the results controller. The local-death path reaches
 * ShowResultsTable through the kill camera, and the others reach it through a screen fade. Closing
 * the results screen counts the game, saves it and exits the scene.
 */
using System;
using System.Linq;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.General.ScreenFade.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using ShooterEngine.GameCore.Shared;
using Network;
using Network.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.DangerCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using Zenject;
using ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Implementations
{
	public class SurvivalResultsOperations : ISurvivalResultsOperations
	{
        /// <summary>
        /// RPC name sent to all clients when the local player dies.
        /// </summary>
        private const string RpcOnPlayerDieName = "OnPlayerDie";

        /// <summary>
        /// All other dependencies are resolved from this container in Initialize, so none of them
        /// can be used before it runs.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IHudController _hudController;
        private INetworkDiconnectObserver _networkDiconnectObserver;
        private IBattleResultsController _battleResults;
        private IBattleResultsPerson _battleResultsPerson;
        private IGameSceneLogic _gameSceneLogic;
        private ICharactersStorage _charactersStorage;
        private INetworkProperties _networkProperties;
        private IGameRoundController _gameRoundController;
        private INetworkEventSystem _networkEventSystem;
        private IDangerCalculator _dangerCalculator;
        private IAliveCounterBehavior _aliveCounterBehavior;
        private IScreenFadeController _screenFadeController;
        private INetworkConnector _networkConnector;
        private SharedData _sharedData;
        private IKillCameraController _killCamera;
        private IMessageBox _messageBox;
        private IInputController _inputController;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IRankCalculator _rankCalculator;
        private IRewardCalculator _rewardCalculator;
        private ICurrencyStorage<ECurrencyType> _currencyStorage;
        private IWeaponDataProvider _weaponDataProvider;
        private IBotManager _botManager;
        private IAnalyticsEvents _analytics;

        public SurvivalResultsOperations(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Initializes the calculators and results controllers with the local player before any
        /// death or round end can use them.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _hudController = _container.Resolve<IHudController>();
            _networkDiconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
            _battleResults = _container.Resolve<IBattleResultsController>();
            _battleResultsPerson = _container.Resolve<IBattleResultsPerson>();
            _gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            _charactersStorage = _container.Resolve<ICharactersStorage>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _networkEventSystem = _container.Resolve<INetworkEventSystem>();
            _dangerCalculator = _container.Resolve<IDangerCalculator>();
            _aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
            _screenFadeController = _container.Resolve<IScreenFadeController>();
            _networkConnector = _container.Resolve<INetworkConnector>();
            _sharedData = _container.Resolve<SharedData>();
            _killCamera = _container.Resolve<IKillCameraController>();
            _messageBox = _container.Resolve<IMessageBox>();
            _inputController = _container.Resolve<IInputController>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _rankCalculator = _container.Resolve<IRankCalculator>();
            _rewardCalculator = _container.Resolve<IRewardCalculator>();
            _currencyStorage = _container.Resolve<ICurrencyStorage<ECurrencyType>>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _botManager = _container.Resolve<IBotManager>();
            _analytics = _container.Resolve<IAnalyticsEvents>();

            IGameRoundLandingAreaController gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();

            // Disconnect handling is subscribed only after the landing area completes, so a
            // disconnect before then never ends the battle here.
            gameRoundLandingAreaController.AddOnComplete(() => { _networkEventSystem.OnPlayerDisconnected += OnPlayerDisconnected; });

            _rewardCalculator.Initialize(_localPlayer);
            _battleResults.Initialize(_localPlayer);
            _battleResultsPerson.Initialize(_localPlayer);
            _dangerCalculator.Initialize(_localPlayer);

            // Characters already stored are hooked here and later ones through OnAddCharacter, so
            // the death of every stored character is watched.
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                character.OnDie += OtherPlayerDie;
            }

            _charactersStorage.OnAddCharacter += OnAddCharacterToCharactersStorage;

            _localPlayer.Model.OnDie += LocalPlayerOnOnDie;

            // Round completion ends the battle too, through the same fade path.
            _gameRoundController.AddOnComplete(ShowResultsTableWithFade);
        }

        private void OnAddCharacterToCharactersStorage(ICharacter character)
        {
            character.OnDie += OtherPlayerDie;
        }

        /// <summary>
        /// Shows the results once the alive count has reached one while the local player still
        /// lives.
        /// </summary>
        private void OtherPlayerDie()
        {
            if (_aliveCounterBehavior.CurrentAlive == 1 && _localPlayer.Model.IsLive)
            {
                ShowResultsTableWithFade();
            }
        }

        /// <summary>
        /// Handles the local player's own death. It notifies all clients, then hides and locks the
        /// player. The kill camera then calls ShowResultsTable when it finishes, so results are
        /// computed right away and are ready by then.
        /// </summary>
        private void LocalPlayerOnOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists)
        {
            _localPlayer.Die();

            _localPlayer.NetworkContainer.NetworkRpcController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int)weaponType, (int)hitType, (int)damageType, damageOwnerId, weaponId, assists);

            _hudController.DeactivateHudRoot();
            _inputController.SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

            WeaponData weaponData = null;

            // Weapon data is looked up only for firearm damage; other damage types pass null to
            // the kill camera.
            if(damageType == EDamageType.Firearm)
            {
                weaponData = _weaponDataProvider.GetWeaponDataById(weaponId);
            }

            _killCamera.OnDie(damageOwnerId, damageType, weaponData, false, ShowResultsTable);

            CalculateAndSetRank();
            CalculateAndSetReward();
            CalculateAndSetDanger();
        }

        /// <summary>
        /// Ends the battle when a remote player leaves and exactly one other character is still
        /// alive. For example, with only the local player and the leaver alive, the count is 1.
        /// </summary>
        private void OnPlayerDisconnected(int disconnectedPlayerId)
        {
            if (disconnectedPlayerId != _localPlayer.Id &&
                _charactersStorage.GetCharacters().Count(c => c.Id != disconnectedPlayerId && c.Model.IsLive) == 1)
            {
                if (_networkProperties.LocalPlayerIsMaster)
                {
                    // Only the master client writes this room property.
                    _networkProperties.SetProperty("C4", "TRUE");
                }

                // The leaver, if still stored, is marked dead locally.
                _charactersStorage.GetCharacterById(disconnectedPlayerId)?.Die();

                ShowResultsTableWithFade();
            }
        }

        /// <summary>
        /// Unsubscribing from the local death first stops a later death event from computing rank,
        /// reward and danger again, which would credit the reward a second time.
        /// </summary>
        private void ShowResultsTableWithFade()
        {
            _localPlayer.Model.OnDie -= LocalPlayerOnOnDie;
            CalculateAndSetRank();
            CalculateAndSetReward();
            CalculateAndSetDanger();

            // Closes any open game window and message box before the fade.
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _messageBox.Close();

            _hudController.DeactivateHudRoot();

            // The table appears only after the fast fade finishes.
            _screenFadeController.BeginFastFade(ShowResultsTable);
        }

        /// <summary>
        /// Final step shared by the fade path and the kill-camera path.
        /// </summary>
        private void ShowResultsTable()
        {
            _analytics.UnbindGameEvents();

            // Ping-based disconnect detection is turned off before the deliberate disconnect
            // below.
            _networkDiconnectObserver.SetDisconnectByPingEnable(false);
            // Closing the results controller is what leads to leaving the game scene.
            _battleResults.OnClose += BattleResultsControllerOnClose;
            _windowFsm.Advance(EGameWindowType.BattleResultsWindow);
            // ShowDanger throws unless the results controller's Show has already run, so the
            // battle results window must be open by this point.
            _battleResults.ShowDanger();
            _networkConnector.Disconnect();
            _botManager.RemoveAllBots();
            _container.Resolve<IBattleResultsPerson>().Show();
        }

        /// <summary>
        /// Counts the finished game and saves it before leaving the game scene.
        /// </summary>
        private void BattleResultsControllerOnClose()
        {
            _container.Resolve<IBattleResultsPerson>().Close();
            _sharedData.GamesCount++;
            _sharedData.Save();
            _gameSceneLogic.ExitGame();
        }

        private void CalculateAndSetRank()
        {
            int rank = _rankCalculator.CalculateRank();
            _battleResults.SetRank(rank);
        }

        /// <summary>
        /// The base reward is credited here, before the screen appears; the results controller
        /// later adds only the doubled part.
        /// </summary>
        private void CalculateAndSetReward()
        {
            int reward = _rewardCalculator.CalculateReward();
            _currencyStorage.AddCurrency(ECurrencyType.Soft, reward);
            _battleResults.SetReward(reward);
        }

        /// <summary>
        /// The delta is measured against the public danger saved before this battle: 120 before and
        /// 130 after shows +10 on screen.
        /// </summary>
        private void CalculateAndSetDanger()
        {
            int lastDanger = _sharedData.PlayerDangerPublic;

            int newInternalDanger = _dangerCalculator.GetInternalDanger();
            int newPublicDanger = _dangerCalculator.GetPublicDanger();

            _sharedData.PlayerDangerInternal = newInternalDanger;
            _sharedData.PlayerDangerPublic = newPublicDanger;
            _sharedData.Save();

            int dangerDelta = newPublicDanger - lastDanger;

            _battleResults.SetDangerDelta(dangerDelta);
        }

        /// <summary>
        /// Removes the storage, disconnect, local-death and close subscriptions, and disposes the
        /// danger calculator.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= OnAddCharacterToCharactersStorage;

            _networkEventSystem.OnPlayerDisconnected -= OnPlayerDisconnected;

            _localPlayer.Model.OnDie -= LocalPlayerOnOnDie;
            _battleResults.OnClose -= BattleResultsControllerOnClose;

            _dangerCalculator.Dispose();
        }
    }
}
