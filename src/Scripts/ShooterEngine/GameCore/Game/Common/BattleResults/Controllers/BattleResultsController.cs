/*
 * Builds the end-of-battle results screen from a rank, a reward and a danger change that are set
 * before it opens. It drives its view through a binder, and the view's button presses come back
 * through the same binder. Show fills in kills and reward, credits daily tasks, ends the round and
 * sends analytics. ShowDanger can only follow Show. The double-reward button plays a rewarded
 * video or ad and then credits the extra currency. The OK and close buttons share one close path,
 * which reports the battle finish, clears the reward and raises OnClose.
 */
using System;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Data;
using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.GameCore.Shared.Data;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using Network;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.BattleResults.Controllers
{
    public class BattleResultsController : IBattleResultsController
    {
        /// <summary>
        /// Multiplier for the rewarded-ad offer: with a reward of 50 the offer window shows 100,
        /// and accepting it credits the extra 50.
        /// </summary>
        private const int RewardBonusCoefficient = 2;

        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly global::Shared.Interfaces.ISharedRestartGameDataController _sharedRestartGameDataController;
        private readonly IGameRoundController _gameRoundController;
        private readonly ITranslator _translator;
        private readonly INetworkProperties _networkProperties;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly SharedData _sharedData;
        private readonly IAds _adsController;
        private readonly IShowVideo _showVideoController;
        private readonly IGameStatisticStorage _gameStatistics;

        /// <summary>
        /// Round values set through the setters before Show; a rank of 1 counts as a win everywhere
        /// in this class.
        /// </summary>
        private int _rank;
        private int _reward;
        /// <summary>
        /// Extra soft currency credited after the doubled reward is accepted; it is kept until
        /// Dispose and added to the reward in the battle-finish analytics event.
        /// </summary>
        private int _bonusReward;
        private int _dangerDelta;
        private int _kills;
        /// <summary>
        /// Read in Show so that OkButtonPress can pass the same map on to the restart data.
        /// </summary>
        private string _mapKey;

        private IPlayer _player;
        private IBinder<EBattleResultsLogicUnit> _binder;

        public BattleResultsController(IDailyTasksProgressStorage dailyTasksProgressStorage,
            IGameRoundController gameRoundController,
            global::Shared.Interfaces.ISharedRestartGameDataController sharedRestartGameDataController,
            ITranslator translator, INetworkProperties networkProperties,
            ISkinsDataProvider skinsDataProvider,
            SharedData sharedData,
            ICurrencyStorage<ECurrencyType> currencyStorage,
            IAnalyticsEvents analyticsEvents,
            IAds adsController,
            IShowVideo showVideoController,
            IGameStatisticStorage gameStatistics)
        {
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedRestartGameDataController = sharedRestartGameDataController;
            _gameRoundController = gameRoundController;
            _translator = translator;
            _networkProperties = networkProperties;
            _currencyStorage = currencyStorage;
            _analyticsEvents = analyticsEvents;
            _sharedData = sharedData;
            _adsController = adsController;
            _showVideoController = showVideoController;
            _gameStatistics = gameStatistics;
        }

        /// <summary>
        /// True from Show until Close; ShowDanger refuses to run while it is false.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Raised at the end of Show, with true when the player finished first.
        /// </summary>
        public event Action<bool> OnOpen;

        /// <summary>
        /// Raised by both the OK and close buttons, after the battle-finish event is sent and the
        /// reward is cleared.
        /// </summary>
        public event Action OnClose;

        /// <summary>
        /// Routes the view's four button presses to this controller; it must run before any method
        /// that uses _binder.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBattleResultsLogicUnit.RewardButtonPress, DoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress, TakeDoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OkButtonPress, OkButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseButtonPress, CloseButtonPress);
        }

        /// <summary>
        /// Stores the player whose kill count Show reads, and resets the open flag for a new round.
        /// </summary>
        public void Initialize(IPlayer player)
        {
            _player = player;
            IsOpen = false;
        }

        public void SetRank(int rank)
        {
            _rank = rank;
        }

        public void SetReward(int reward)
        {
            _reward = reward;
        }

        public void SetDangerDelta(int dangerDelta)
        {
            _dangerDelta = dangerDelta;
        }

        public void SetDoubleRewardButtonState(bool state)
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, state);
        }

        /// <summary>
        /// Expects SetRank and SetReward to have run already, because both the texts and the
        /// analytics use those values.
        /// </summary>
        public void Show()
        {
            IsOpen = true;

            _kills = _player.StatisticContainer.Kills;

            _mapKey = (string) _networkProperties.GetProperty("mapKey");

            // The double-reward button is offered only when a rewarded ad is ready and there is
            // something to double; a zero reward keeps it off.
            bool isReady = _adsController.IsReadyRewarded && _reward>0;

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetKillsText, _kills.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText, _reward.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, isReady);

            AddProgressToDailyTask();

            // Only first place counts as a win.
            bool isWinned = _rank == 1;

            // For rank 1 the rank text is the translated TOP, a space and #1; for rank 4 it is
            // just #4.
            BattleResultsData battleResultsData = new BattleResultsData()
            {
                IsWinned = isWinned,
                ResultMessage = isWinned
                    ? _translator.Get("BATTLE_RESULT_WIN")
                    : _translator.Get("BATTLE_RESULT_LOSE"),
                TopRankString = $"{(isWinned ? (_translator.Get("TOP") + " ") : string.Empty)}#{_rank}",
            };

            _binder.InvokeEvent(EBattleResultsLogicUnit.Show, battleResultsData);

            // Ends the round once the results are on screen.
            _gameRoundController.GameOver();

            // Reports only the base reward here; the bonus is reported separately when it is
            // taken.
            SendAnalyticsReward(_reward);

            OnOpen?.Invoke(isWinned);

            _analyticsEvents.AnalyticsBattleFinishController.SetGameStage(EStageGameType.GameFinish);
        }

        /// <summary>
        /// Credits one played match and the finishing rank to the tasks of the current mode; modes
        /// other than Deathmatch and Survival add nothing.
        /// </summary>
        private void AddProgressToDailyTask()
        {
            if (_gameRoundController.CurrentGameMode == EGameMode.Deathmatch)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayDeatmatch, 1);
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInDeatmatch, _rank);
            }
            else if (_gameRoundController.CurrentGameMode == EGameMode.Survival)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayBattleRoyale, 1);
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInBattleRoyale, _rank);
            }
        }

        /// <summary>
        /// Fills the danger section from the delta set earlier and from the public danger already
        /// stored in the shared data.
        /// </summary>
        public void ShowDanger()
        {
            if (!IsOpen)
                throw new Exception("Error. Show method must be called before ShowDanger for BattleResultsController.");

            // Positive values get a plus sign, while negatives carry their own minus and zero
            // shows as 0: 5 gives +5, -3 gives -3.
            string sign = _dangerDelta > 0 ? "+" : string.Empty;

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerRewardText, $"{sign}{_dangerDelta}");
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetTotalDangerText, $"{_sharedData.PlayerDangerPublic}");

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, true);
        }

        /// <summary>
        /// Hides the view without raising OnClose, sending analytics or clearing the reward; those
        /// happen only through the button handlers.
        /// </summary>
        public void Close()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.Hide);
            IsOpen = false;
        }

        /// <summary>
        /// Tries the video controller first and falls back to the rewarded ad; if neither is ready,
        /// the press does nothing. In both cases the offer window opens only from the callback,
        /// showing twice the current reward.
        /// </summary>
        private void DoubleRewardButtonPress(object someObject)
        {
            if(_showVideoController.IsReady)
            {
                _showVideoController.Show((clickDownload) =>
                {
                    _binder.InvokeEvent(EBattleResultsLogicUnit.OpenRewardWindow, $"{_reward * RewardBonusCoefficient}");
                    _analyticsEvents.SendEventCustomVideo(EVideoAdsWatchPlacement.BattleResult, clickDownload);
                    _gameStatistics.Increment(EStatisticType.AdsWatch);
                });
            }
            else if(_adsController.IsReadyRewarded)
            {
                _adsController.ShowRewarded((result) =>
                {
                    // Only a finished ad opens the reward window, but the watch event is sent for
                    // every result.
                    if (result == EShowResult.Finished)
                    {
                        _binder.InvokeEvent(EBattleResultsLogicUnit.OpenRewardWindow, $"{_reward * RewardBonusCoefficient}");
                        _analyticsEvents.AnalyticsBattleFinishController.SetAdsWatch();
                        _gameStatistics.Increment(EStatisticType.AdsWatch);
                    }

                    _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.BattleResult, result);
                });
            }
        }

        /// <summary>
        /// Credits only the difference, because the base reward was already added to the currency
        /// when it was calculated. With a reward of 50 the bonus is 50, and the reward text then
        /// shows 100.
        /// </summary>
        private void TakeDoubleRewardButtonPress(object someObject)
        {
            _bonusReward = ((_reward * RewardBonusCoefficient) - _reward);
            _currencyStorage.AddCurrency(ECurrencyType.Soft, _bonusReward);

            SendAnalyticsReward(_bonusReward);

            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow);
            // Turns the offer button off so the bonus is no longer offered from this screen.
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, false);

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText,
                (_reward + _bonusReward).ToString());
        }

        /// <summary>
        /// Saves the map and mode for a restart before closing; the plain close button skips this
        /// step.
        /// </summary>
        private void OkButtonPress(object someObject)
        {
            _sharedRestartGameDataController.SetData(new SharedRestartGameData(_mapKey, _gameRoundController.CurrentGameMode));
            CloseWindow();
        }

        private void CloseButtonPress(object someObject)
        {
            CloseWindow();
        }

        /// <summary>
        /// Shared close path: it hides the reward window and the danger section, sends the
        /// battle-finish event, and clears the reward before notifying listeners.
        /// </summary>
        private void CloseWindow()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, false);

            SendAnalyticsBattleFinish();

            // Cleared after the analytics call, so the event still carries the reward.
            _reward = 0;
            OnClose?.Invoke();
        }

        private void SendAnalyticsBattleFinish()
        {
            EBattleFinishPlayerResult result = _rank == 1 ? 
                EBattleFinishPlayerResult.Win : EBattleFinishPlayerResult.Lose;

            // Reports the base reward plus any bonus taken, for example 50 + 50 = 100.
            _analyticsEvents.SendEventBattleFinish(EBattleFinishReason.Normal, result, _reward + _bonusReward, _rank);
        }

        private void SendAnalyticsReward(int reward)
        {
            _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.Reward, string.Empty, ESoftCurrencyScreen.BattleResults, reward);
        }

        /// <summary>
        /// Drops all event subscribers and the bonus; the other round values stay until the setters
        /// or Show overwrite them.
        /// </summary>
        public void Dispose()
        {
            OnOpen = null;
            OnClose = null;

            _bonusReward = 0;
        }
    }
}
