/*
 * Saves a provisional battle_finish or video_ads_watch event to PlayerPrefs when the app is paused
 * during loading, a battle or a shown ad. It logs that event on the next launch only if the app
 * stayed away long enough to count as closed. OnApplicationPause(true) writes each event's
 * parameters as JSON together with a timestamp, and OnApplicationPause(false) deletes them again.
 * At startup, Initialize compares each stored timestamp with the current time, logs snapshots
 * older than five seconds and then removes the keys. Scene and battle data arrive through
 * SetCurrentScene, SetBattleData and InitializeGame, and the battle-finish parameters are built by
 * the finish controller shared with AnalyticsEvents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishPauseController : IAnalyticsBattleFinishPauseController, IDisposable
    {
        /// <summary>
        /// Keys for the pending battle_finish snapshot: the first holds the event parameters as
        /// JSON, the second the pause time in round-trip ("o") format; both are written together on
        /// pause and deleted together on resume or at the next Initialize.
        /// </summary>
        private const string PlayerPrefsBattleFinishKey = "AnalyticsBattleFinish";
        private const string PlayerPrefsBattleFinishPauseTimeKey = "AnalyticsBattleFinishPauseTime";

        /// <summary>
        /// Same pair of keys for a pending video_ads_watch snapshot, written and removed under the
        /// same rules as the battle-finish pair.
        /// </summary>
        private const string PlayerPrefsAdsWatchKey = "AnalyticsAdsWatch";
        private const string PlayerPrefsAdsWatchPauseTimeKey = "AnalyticsAdsWatchPauseTime";

        /// <summary>
        /// A saved snapshot is logged at startup only if more than these 5 seconds passed since the
        /// pause; the comparison is strict, so exactly 5 seconds does not count.
        /// </summary>
        private static readonly TimeSpan DeltaTimeToRegardAsExit = new TimeSpan(0, 0, 5);

        private readonly IAnalyticsBattleFinishController _analyticsBattleFinishController;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IAds _adsController;
        private readonly SharedData _sharedData;
        private readonly IAnalytics _analytics;
        private readonly IAnalyticsUnitsConverter _analyticsEventsConverter;

        /// <summary>
        /// Set by InitializeGame and cleared by Dispose; while true, OnApplicationPause reads the
        /// round and performance controllers, so both must have been supplied.
        /// </summary>
        private bool _wasInitializedGame;
        private IGameRoundController _gameRoundController;
        private IBattlePerfomanceController _battlePerfomance;

        private ESceneType _currentScene;
        private string _battleId;
        private EGameMode _gameMode;

        public AnalyticsBattleFinishPauseController(IAnalyticsBattleFinishController analyticsBattleFinishController, IUnityTimeProvider timeProvider,
            IAds adsController, SharedData sharedData, IAnalytics analytics, IAnalyticsUnitsConverter analyticsUnitsConverter)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
            _timeProvider = timeProvider;
            _adsController = adsController;
            _sharedData = sharedData;
            _analytics = analytics;
            _analyticsEventsConverter = analyticsUnitsConverter;
        }

        /// <summary>
        /// Runs both startup checks; each one logs a snapshot left by a pause that never resumed,
        /// if it is old enough, and removes its keys whether or not it logged.
        /// </summary>
        public void Initialize()
        {
            CheckBattleResults();
            CheckAdsWatch();
        }

        public void SetCurrentScene(ESceneType currentScene)
        {
            _currentScene = currentScene;
        }

        public void SetBattleData(string battleId, EGameMode gameMode)
        {
            _battleId = battleId;
            _gameMode = gameMode;
        }

        public void InitializeGame(IGameRoundController gameRoundController, IBattlePerfomanceController battlePerfomance)
        {
            _wasInitializedGame = true;
            _gameRoundController = gameRoundController;
            _battlePerfomance = battlePerfomance;
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // The ad branch runs only when IsShowing is true at this moment, so on resume the ad
            // keys are deleted only if the ad still reports showing; otherwise they stay until the
            // next Initialize, which judges them by the 5-second rule.
            if (_adsController.IsShowing)
            {
                OnPauseAdsWatch(pauseStatus);
            }

            // The loading and in-game branches are separate ifs, so in the Loading scene after
            // InitializeGame both run, the loading one first.
            if (_currentScene == ESceneType.Loading)
            {
                // In the loading scene no round stats are read, so duration, FPS and ping values
                // are all zero.
                OnPauseBattleFinish(pauseStatus, 0, 0, 0, 0);
            }

            if (_wasInitializedGame)
            {
                // Duration is the round's elapsed time rounded to an int by Mathf.RoundToInt, e.g.
                // 12.6 becomes 13 and 12.5 becomes 12, since halves round to even.
                OnPauseBattleFinish(pauseStatus, Mathf.RoundToInt(_gameRoundController.GetTimePassed()),
                    _battlePerfomance.GetAverageFps(), _battlePerfomance.GetAveragePing(), _battlePerfomance.GetMaxPing());
            }
        }

        /// <summary>
        /// On pause, records a failed ad view as the outcome, with the placement chosen by scene:
        /// Lobby maps to MainScreen and Game to BattleResult, while any other scene writes nothing.
        /// On resume the snapshot is dropped so it is never logged.
        /// </summary>
        private void OnPauseAdsWatch(bool pauseStatus)
        {
            if (pauseStatus)
            {
                if (_currentScene == ESceneType.Lobby)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        ["placement"] = _analyticsEventsConverter.GetStringValue(EVideoAdsWatchPlacement.MainScreen),
                        ["result"] = _analyticsEventsConverter.GetStringValue(Engine.PluginWrappers.Advertisings.Enums.EShowResult.Failed)
                    };

                    PlayerPrefs.SetString(PlayerPrefsAdsWatchKey, JsonMapper.ToJson(parameters));
                    PlayerPrefs.SetString(PlayerPrefsAdsWatchPauseTimeKey, _timeProvider.DateTime.ToString("o", CultureInfo.InvariantCulture));
                }
                else if (_currentScene == ESceneType.Game)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        ["placement"] = _analyticsEventsConverter.GetStringValue(EVideoAdsWatchPlacement.BattleResult),
                        ["result"] = _analyticsEventsConverter.GetStringValue(Engine.PluginWrappers.Advertisings.Enums.EShowResult.Failed)
                    };

                    PlayerPrefs.SetString(PlayerPrefsAdsWatchKey, JsonMapper.ToJson(parameters));
                    PlayerPrefs.SetString(PlayerPrefsAdsWatchPauseTimeKey, _timeProvider.DateTime.ToString("o", CultureInfo.InvariantCulture));
                }
            }
            else
            {
                PlayerPrefs.DeleteKey(PlayerPrefsAdsWatchKey);
                PlayerPrefs.DeleteKey(PlayerPrefsAdsWatchPauseTimeKey);
            }
        }

        /// <summary>
        /// Builds the same parameters a normal battle finish would, but with reason CloseGame,
        /// NoResult, zero soft reward and rank, and the fixed map GameOne. Skipped when the shared
        /// finish controller already reports WasDataCreated, so a battle whose real finish data was
        /// already built does not also get a close-game snapshot.
        /// </summary>
        private void OnPauseBattleFinish(bool pauseStatus, int duration, int averageFps, int averagePing, int maxPing)
        {
            if (pauseStatus)
            {
                if (!_analyticsBattleFinishController.WasDataCreated)
                {
                    _analyticsBattleFinishController.SetBattleData(_battleId, _sharedData.SkinName, _sharedData.GamesCount,
                        EBattleFinishMap.GameOne);
                    _analyticsBattleFinishController.SetValues(duration, EBattleFinishReason.CloseGame, EBattleFinishPlayerResult.NoResult,
                        0, 0,
                        averageFps, averagePing, maxPing, _gameMode);

                    // The parameters are read before ResetWasDataCreated is called; the flag it
                    // acts on is the same one SendEventBattleFinish in AnalyticsEvents checks
                    // before logging a real finish.
                    Dictionary<string, object> parameters = _analyticsBattleFinishController.GetParameters();
                    _analyticsBattleFinishController.ResetWasDataCreated();

                    PlayerPrefs.SetString(PlayerPrefsBattleFinishKey, JsonMapper.ToJson(parameters));
                    PlayerPrefs.SetString(PlayerPrefsBattleFinishPauseTimeKey, _timeProvider.DateTime.ToString("o", CultureInfo.InvariantCulture));
                }
            }
            else
            {
                PlayerPrefs.DeleteKey(PlayerPrefsBattleFinishKey);
                PlayerPrefs.DeleteKey(PlayerPrefsBattleFinishPauseTimeKey);
            }
        }

        /// <summary>
        /// Startup check. Example: paused at 10:00:00 and relaunched at 10:00:04 gives 4 s, not
        /// above the limit, so nothing is logged; relaunched at 10:00:30, the stored battle_finish
        /// is logged. A missing or unparsable time logs nothing. In every case both keys are
        /// removed at the end, so a snapshot is considered at most once.
        /// </summary>
        private void CheckBattleResults()
        {
            // RoundtripKind keeps the DateTimeKind that the "o" format stored with the pause time.
            bool wasSavedPauseTime = DateTime.TryParse(PlayerPrefs.GetString(PlayerPrefsBattleFinishPauseTimeKey),
                CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var pauseTime);

            if (wasSavedPauseTime)
            {
                if (_timeProvider.DateTime.Subtract(pauseTime) > DeltaTimeToRegardAsExit)
                {
                    string dataJson = PlayerPrefs.GetString(PlayerPrefsBattleFinishKey);

                    if (dataJson != null)
                    {
                        Dictionary<string, object> parameters = JsonMapper.ToObject<Dictionary<string, object>>(dataJson);
                        _analytics.Log("battle_finish", parameters);
                    }
                }
            }

            PlayerPrefs.DeleteKey(PlayerPrefsBattleFinishKey);
            PlayerPrefs.DeleteKey(PlayerPrefsBattleFinishPauseTimeKey);
        }

        /// <summary>
        /// Same check as CheckBattleResults for the ad snapshot: it is logged as video_ads_watch
        /// under the same 5-second rule, and both keys are always cleared afterwards.
        /// </summary>
        private void CheckAdsWatch()
        {
            bool wasSavedPauseTime = DateTime.TryParse(PlayerPrefs.GetString(PlayerPrefsAdsWatchPauseTimeKey),
                CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var pauseTime);

            if (wasSavedPauseTime)
            {
                if (_timeProvider.DateTime.Subtract(pauseTime) > DeltaTimeToRegardAsExit)
                {
                    string dataJson = PlayerPrefs.GetString(PlayerPrefsAdsWatchKey);

                    if (dataJson != null)
                    {
                        Dictionary<string, object> parameters = JsonMapper.ToObject<Dictionary<string, object>>(dataJson);
                        _analytics.Log("video_ads_watch", parameters);
                    }
                }
            }

            PlayerPrefs.DeleteKey(PlayerPrefsAdsWatchKey);
            PlayerPrefs.DeleteKey(PlayerPrefsAdsWatchPauseTimeKey);
        }

        /// <summary>
        /// Only clears the game flag, so later pauses stop reading the round and performance
        /// controllers; the scene, battle id and mode stay as they were set.
        /// </summary>
        public void Dispose()
        {
            _wasInitializedGame = false;
        }
    }
}
