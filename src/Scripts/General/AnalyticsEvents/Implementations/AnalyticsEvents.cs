/*
 * Central analytics facade: each SendEvent method builds a parameter dictionary, converting enums
 * to strings through an AnalyticsUnitsConverter, and logs it under a fixed event name on
 * IAnalytics. The constructor creates the per-event controllers and passes the battle-finish
 * controller to the pause controller. InitializeGame and BindGameEvents later hand the same
 * controller to the characters calculator and the events binder, so all four share one
 * battle-finish state. The expected order is Initialize at startup, SetCurrentScene and
 * SetBattleData as they change, InitializeGame and BindGameEvents for a battle, and then
 * SendEventBattleFinish. Application pauses are forwarded so that a battle or ad cut off by
 * closing the app can still be reported at the next launch.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using General.Enums;
using LitJson;
using PluginWrappers.Analytics.Interface;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsEvents : IAnalyticsEvents, IDisposable, IUpdatable, IApplicationPauseListener
    {
        private readonly IAnalytics _analytics;
        private readonly SharedData _sharedData;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IAds _adsController;
        private readonly IAnalyticsBattleFinishPauseController _analyticsBattleFinishPauseController;
        private readonly IAnalyticsUnitsConverter _analyticsUnitsConverter;

        private IGameRoundController _gameRoundController;
        private IBattlePerfomanceController _battlePerfomance;

        private IAnalyticsBattleFinishEventsBinder _analyticsBattleFinishEventsBinder;
        private IAnalyticsBattleFinishCharactersCalculator _analyticsBattleFinishCharactersCalculator;

        /// <summary>
        /// _wasInitializedGame gates SendEventBattleFinish; _wasSentTechProblems limits
        /// tech_problems to one event until Dispose.
        /// </summary>
        private bool _wasInitializedGame;
        private bool _wasSentTechProblems;

        private ESceneType _currentScene;
        private string _battleId;
        private EGameMode _gameMode;

        public AnalyticsEvents(IAnalytics analytics, SharedData sharedData, IUnityTimeProvider timeProvider, IAds adsController)
        {
            _analytics = analytics;
            _sharedData = sharedData;

            _timeProvider = timeProvider;
            _adsController = adsController;

            AnalyticsChangeSettingsController = new AnalyticsChangeSettingsController();
            AnalyticsBankOpenController = new AnalyticsBankOpenController();

            AnalyticsBattleFinishController = new AnalyticsBattleFinishController();
            AnalyticsBattleStartController = new AnalyticsBattleStartController();

            _analyticsUnitsConverter = new AnalyticsUnitsConverter();

            // The pause controller receives the same finish controller, time provider and
            // converter as this class, so its offline snapshots use the same state and string
            // mappings as live events.
            _analyticsBattleFinishPauseController = new AnalyticsBattleFinishPauseController(AnalyticsBattleFinishController, _timeProvider,
                _adsController, _sharedData, _analytics, _analyticsUnitsConverter);
        }

        public IAnalyticsChangeSettingsController AnalyticsChangeSettingsController { get; }
        public IAnalyticsBankOpenController AnalyticsBankOpenController { get; }
        public IAnalyticsBattleFinishController AnalyticsBattleFinishController { get; }
        public IAnalyticsBattleStartController AnalyticsBattleStartController { get; }

        /// <summary>
        /// Run at startup: it lets the pause controller log battle_finish or video_ads_watch
        /// snapshots left by an earlier run that closed while paused.
        /// </summary>
        public void Initialize()
        {
            _analyticsBattleFinishPauseController.Initialize();
        }

        /// <summary>
        /// Creates a fresh characters calculator on each call, wired to the shared finish
        /// controller and to roundInProgressFunc, and then enables the pause controller's in-game
        /// snapshot using the same round and performance controllers.
        /// </summary>
        public void InitializeGame(Func<bool> roundInProgressFunc, IGameRoundController gameRoundController,
            IBattlePerfomanceController battlePerfomance,
            ICharactersStorage charactersStorage)
        {
            _wasInitializedGame = true;
            _gameRoundController = gameRoundController;
            _battlePerfomance = battlePerfomance;

            _analyticsBattleFinishCharactersCalculator = new AnalyticsBattleFinishCharactersCalculator(charactersStorage);
            _analyticsBattleFinishCharactersCalculator.Initialize(AnalyticsBattleFinishController, roundInProgressFunc);

            _analyticsBattleFinishPauseController.InitializeGame(_gameRoundController, _battlePerfomance);
        }

        /// <summary>
        /// The scene is passed on in two places: the settings controller gets its name as the
        /// change_settings source, and the pause controller uses the value to choose the ad
        /// placement and the loading-scene snapshot.
        /// </summary>
        public void SetCurrentScene(ESceneType currentScene)
        {
            _currentScene = currentScene;
            AnalyticsChangeSettingsController.SetCurrentScene(_currentScene.ToString());
            _analyticsBattleFinishPauseController.SetCurrentScene(_currentScene);
        }

        /// <summary>
        /// Creates a new binder over the shared finish controller for this battle;
        /// UnbindGameEvents, SendEventBattleFinish and Dispose detach it.
        /// </summary>
        public void BindGameEvents(IPlayer localPlayer, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            _analyticsBattleFinishEventsBinder = new AnalyticsBattleFinishEventsBinder(AnalyticsBattleFinishController);
            _analyticsBattleFinishEventsBinder.Bind(localPlayer, characterEvents, charactersStorage);
        }

        public void UnbindGameEvents()
        {
            _analyticsBattleFinishEventsBinder?.Unbind();
        }

        /// <summary>
        /// Battle id and mode are kept here for battle_start and battle_finish and copied into the
        /// pause controller for close-game snapshots, so set them before the battle starts.
        /// </summary>
        public void SetBattleData(string battleId, EGameMode gameMode)
        {
            _battleId = battleId;
            _gameMode = gameMode;
           _analyticsBattleFinishPauseController.SetBattleData(_battleId, _gameMode);
        }

        /// <summary>
        /// item_id is added only when it is non-empty; category, screen and value are always sent.
        /// </summary>
        public void SendEventSoftCurrency(ESoftCurrencyCategory category, string itemId, ESoftCurrencyScreen screen, int amount)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["category"] = _analyticsUnitsConverter.GetStringValue(category),
                ["screen"] = _analyticsUnitsConverter.GetStringValue(screen),
                ["value"] = amount
            };

            if (!string.IsNullOrEmpty(itemId))
            {
                parameters["item_id"] = itemId;
            }

            _analytics.Log("soft_currency", parameters);
        }

        /// <summary>
        /// The map is always GameOne and the skin comes from SharedData; the auto flag is whatever
        /// SetAutoRestart last set on the start controller.
        /// </summary>
        public void SendEventBattleStart()
        {
            AnalyticsBattleStartController.SetBattleValues(_battleId, _sharedData.SkinName, EBattleFinishMap.GameOne, _gameMode);
            Dictionary<string, object> parameters = AnalyticsBattleStartController.GetParameters();
            _analytics.Log("battle_start", parameters);
        }

        public void SendEventOfferwallShow(int appNumberLaunch, int appTotalTime)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["app_number_launch"] = appNumberLaunch,
                ["app_total_time"] = appTotalTime
            };

            _analytics.Log("offerwall_show", parameters);
        }

        public void SendEventOfferwallClick(bool clickResult, int appNumberLaunch, int appTotalTime)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["click_result"] = clickResult,
                ["app_number_launch"] = appNumberLaunch,
                ["app_total_time"] = appTotalTime
            };

            _analytics.Log("offerwall_click", parameters);
        }

        /// <summary>
        /// Skips when the shared finish controller already reports WasDataCreated, or before
        /// InitializeGame, when the round and performance controllers are not yet set. The binder
        /// is unbound first so character events stop feeding the controller while its values are
        /// fixed and read. Duration is the round time rounded to an int.
        /// </summary>
        public void SendEventBattleFinish(EBattleFinishReason finishReason, EBattleFinishPlayerResult playerResult, int softReward, int rank)
        {
            if (AnalyticsBattleFinishController.WasDataCreated || !_wasInitializedGame)
            {
                return;
            }

            _analyticsBattleFinishEventsBinder?.Unbind();

            AnalyticsBattleFinishController.SetBattleData(_battleId, _sharedData.SkinName, _sharedData.GamesCount, EBattleFinishMap.GameOne);
            AnalyticsBattleFinishController.SetValues(Mathf.RoundToInt(_gameRoundController.GetTimePassed()), finishReason,
                playerResult, softReward, rank,
                _battlePerfomance.GetAverageFps(), _battlePerfomance.GetAveragePing(), _battlePerfomance.GetMaxPing(), _gameMode);

            Dictionary<string, object> parameters = AnalyticsBattleFinishController.GetParameters();
            _analytics.Log("battle_finish", parameters);
        }

        /// <summary>
        /// Logs only when some setting pair differs and then clears, so repeated calls without new
        /// changes send nothing.
        /// </summary>
        public void SendEventChangeSettings()
        {
            if (AnalyticsChangeSettingsController.WasChanged)
            {
                Dictionary<string, object> parameters = AnalyticsChangeSettingsController.GetParameters();
                _analytics.Log("change_settings", parameters);
                AnalyticsChangeSettingsController.Clear();
            }
        }

        public void SendEventVideoAdsWatch(EVideoAdsWatchPlacement placement, Engine.PluginWrappers.Advertisings.Enums.EShowResult result)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["placement"] = _analyticsUnitsConverter.GetStringValue(placement),
                ["result"] = _analyticsUnitsConverter.GetStringValue(result)
            };

            _analytics.Log("video_ads_watch", parameters);
        }

        /// <summary>
        /// click_download is sent as the string "True" or "False", unlike click_result in
        /// offerwall_click, which is sent as a bool.
        /// </summary>
        public void SendEventCustomVideo(EVideoAdsWatchPlacement placement, bool clickDownload)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["placement"] = _analyticsUnitsConverter.GetStringValue(placement),
                ["click_download"] = clickDownload.ToString()
            };

            _analytics.Log("custom_video_watch", parameters);
        }

        /// <summary>
        /// Source and player data are set just before reading, and the controller is cleared after
        /// logging so no values carry over into the next bank_open.
        /// </summary>
        public void SendEventBankOpen(EBankOpenSource source)
        {
            AnalyticsBankOpenController.SetSource(_analyticsUnitsConverter.GetStringValue(source));
            AnalyticsBankOpenController.SetPlayerData(_sharedData.PlayerDangerPublic, _sharedData.Kills, _sharedData.Deaths);
            Dictionary<string, object> parameters = AnalyticsBankOpenController.GetParameters();

            _analytics.Log("bank_open", parameters);
            AnalyticsBankOpenController.Clear();
        }

        /// <summary>
        /// Convert.ToSingle narrows the decimal to the nearest float, so the price goes out with
        /// single precision; for example, 0.1m becomes the float nearest to 0.1.
        /// </summary>
        public void SendEventTransaction(string sku, string currency, decimal price, string transactionID)
        {
            float floatPrice = Convert.ToSingle(price);

            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["sku"] = sku,
                ["currency"] = currency,
                ["price"] = floatPrice,
                ["payment_id"] = transactionID
            };

            _analytics.Log("transaction", parameters);
        }

        public void SendEventUiScreen(EUiScreen screen)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["screen"] = _analyticsUnitsConverter.GetStringValue(screen)
            };

            _analytics.Log("ui_screen", parameters);
        }

        public void SendEventUiButton(EUiButton button)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["button"] = _analyticsUnitsConverter.GetStringValue(button)
            };

            _analytics.Log("ui_button", parameters);
        }

        public void SendEventRankRewardReceived(string rank, int reward)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["rank"] = rank,
                ["reward"] = reward
            };

            _analytics.Log("rank_reward_received", parameters);
        }

        /// <summary>
        /// The task list is serialized into one JSON string, so missions_list is a string value,
        /// not a list.
        /// </summary>
        public void SendEventDailyChallenge(EDailyChallengeResult result, string taskName, IList<string> currentTasks)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["result"] = _analyticsUnitsConverter.GetStringValue(result),
                ["name_challenge"] = taskName,
                ["missions_list"] = JsonMapper.ToJson(currentTasks)
            };

            _analytics.Log("day_challenge", parameters);
        }

        /// <summary>
        /// Sent at most once per lifetime of this object; later calls return early until Dispose
        /// resets the flag. The FPS count goes out under details.
        /// </summary>
        public void SendEventTechProblems(ETechProblemsId problemId, int fpsCount)
        {
            if (_wasSentTechProblems)
            {
                return;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["problem_id"] = _analyticsUnitsConverter.GetStringValue(problemId),
                ["details"] = fpsCount
            };

            _analytics.Log("tech_problems", parameters);
            _wasSentTechProblems = true;
        }

        public void SendEventPreferredRegion(CloudRegionCode preferredRegion)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["region"] = preferredRegion.ToString()
            };

            _analytics.Log("preferred_region", parameters);
        }

        public void SendEventABTestStart(ShooterEngine.General.ABTests.Enums.EABTestType abTestType, int groupId)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["ab_test_name"] = _analyticsUnitsConverter.GetStringValue(abTestType),
                ["cohort_id"] = groupId
            
            };

            _analytics.Log("ab_test_start", parameters);
        }

        /// <summary>
        /// Passed through unchanged; the pause controller decides what to snapshot on pause and
        /// drops snapshots on resume.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            _analyticsBattleFinishPauseController.OnApplicationPause(pauseStatus);
        }

        /// <summary>
        /// The calculator exists only after InitializeGame, so updates before that do nothing.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _analyticsBattleFinishCharactersCalculator?.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Detaches game events, disposes the pause controller and the calculator, clears each of
        /// the four per-event controllers and resets both flags; the controller instances
        /// themselves are kept.
        /// </summary>
        public void Dispose()
        {
            _analyticsBattleFinishEventsBinder?.Unbind();
            _analyticsBattleFinishPauseController?.Dispose();
            _analyticsBattleFinishCharactersCalculator?.Dispose();
            AnalyticsBankOpenController?.Clear();
            AnalyticsBattleFinishController?.Clear();
            AnalyticsChangeSettingsController?.Clear();
            AnalyticsBattleStartController?.Clear();

            _wasInitializedGame = false;
            _wasSentTechProblems = false;
        }
    }
}
