/*
 * Runs the lobby daily-task list. Initialization builds one row per stored progress slot, reusing
 * saved progress or drawing a fresh task of the slot's rank, spawns a pooled DailyTaskView for
 * each and asks the window view to parent it. Each row is a DailyTaskUpdatable kept in
 * _dailyTaskUpdatables, and UpdateDailyTaskView wires its button either to collect a finished
 * task's reward or to open the skip dialog. CustomUpdate, called every frame, runs two countdowns:
 * the delay before a task may be skipped, and the 24-hour lock after a reward is taken, after
 * which the row gets a new task. BinderInitialize must run before Initialization.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Engine.Extensions.Unity;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.Lobby.Views;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.DailyTasks.Lobby.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;

namespace ShooterEngine.General.DailyTasks.Lobby.Controllers
{
    internal class DailyTasksWindowController : IDailyTasksWindowController
    {
        #region PrivateVars

        /// <summary>
        /// Pool key used to spawn task row views.
        /// </summary>
        private const string DailyTaskViewName = "DailyTask";
        /// <summary>
        /// Lock time after a reward is collected, before the row gets a new task.
        /// </summary>
        private readonly TimeSpan DailyDelayTimeSpan = new TimeSpan(24, 0, 0);

        private readonly IPoolWrapper _poolWrapper; 
        private readonly ITranslator _translator;
        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;
        private readonly IIconsDataProvider _iconsDataProvider;
        private readonly IDailyTaskAwardBehavior _dailyTaskAwardBehavior;
        private readonly IAds _ads;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IDailyTaskSkipMessage _dailyTaskSkipMessage;
        private readonly IUnityTimeProvider _unityTimeProvider;
        private readonly IAnalyticsEvents _analytics;
        /// <summary>
        /// Live rows; GetUniqueDailyTaskData reads their task types so that a freshly drawn task
        /// never repeats one already shown.
        /// </summary>
        private readonly IList<DailyTaskUpdatable> _dailyTaskUpdatables;

        private IBinder<EDailyTasksWindowLogicUnit> _binder;
        #endregion PrivateVars

        #region PublicVars

        public int DailyTaskCount = 3;
        #endregion PublicVars

        public DailyTasksWindowController(IPoolWrapper poolWrapper, ITranslator translator, IDailyTasksDataProvider dailyTasksDataProvider, IIconsDataProvider iconsDataProvider,
            IDailyTaskAwardBehavior dailyTaskAwardBehavior, IAds ads, ICurrencyStorage<ECurrencyType> currencyStorage, IDailyTasksProgressStorage dailyTasksProgressStorage, IDailyTaskSkipMessage dailyTaskSkipMessage,
            IUnityTimeProvider unityTimeProvider, IAnalyticsEvents analytics)
        {
            _poolWrapper = poolWrapper; 
            _translator = translator;
            _dailyTasksDataProvider = dailyTasksDataProvider;
            _iconsDataProvider = iconsDataProvider;
            _dailyTaskAwardBehavior = dailyTaskAwardBehavior;
            _ads = ads;
            _currencyStorage = currencyStorage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _dailyTaskSkipMessage = dailyTaskSkipMessage;
            _unityTimeProvider = unityTimeProvider;
            _analytics = analytics;

            _dailyTaskUpdatables = new List<DailyTaskUpdatable>();

            // Unsubscribed in Dispose.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// Redraws every row so its texts use the new language.
        /// </summary>
        private void OnLanguageChange()
        {
            foreach (var dailyTaskUpdatable in _dailyTaskUpdatables)
                UpdateDailyTaskView(dailyTaskUpdatable);
        }

        #region BinderExecution

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Each entry of the stored list is a slot; a null entry means the slot has no saved task
        /// yet.
        /// </summary>
        public void Initialization()
        {
            var data = _dailyTasksProgressStorage.GetDailyTaskProgressDatas();
            // Rank of the next kept slot. It only advances for slots that produce a row, so with
            // slots [saved, null, null] the two empty ones draw rank 2 and rank 3 tasks.
            int rank = 1;
            bool isCreatedNewTask = false;

            // Iterates a copy of the stored list.
            foreach (var dailyTaskProgressData in data.ToArray())
            {
                // Saved slots look up their task by id. Empty slots draw a random task of the
                // current rank whose type isn't used by a row already built.
                var dailyTaskData = dailyTaskProgressData != null ? _dailyTasksDataProvider.GetDailyTaskById(dailyTaskProgressData.TaskId) : GetUniqueDailyTaskData(rank);

                // Disabled tasks get no row and don't advance rank.
                if (!dailyTaskData.Enabled)
                    continue;

                // Marks that storage holds new data that must be saved after the loop.
                if (dailyTaskProgressData == null)
                    isCreatedNewTask = true;

                var view = _poolWrapper.Spawn(DailyTaskViewName, Vector3.zero, Quaternion.identity, null).GetComponent<DailyTaskView>();
                // Empty slots get fresh progress starting at zero, stamped with the current time
                // so their skip countdown starts now.
                var dailyTaskProgDat = dailyTaskProgressData ?? CreateDailyTaskProgressData(dailyTaskData);
                _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgDat);

                var newDailyTaskUpdatable = new DailyTaskUpdatable()
                {
                    Data = dailyTaskData,
                    ProgressData = dailyTaskProgDat,
                    View = view
                };

                UpdateDailyTaskView(newDailyTaskUpdatable);
                _dailyTaskUpdatables.Add(newDailyTaskUpdatable);

                _binder.InvokeEvent(EDailyTasksWindowLogicUnit.AttachObject, view.transform);

                rank++;
            }

            // Saved only when a new task was drawn; rows loaded from storage change nothing here
            // that needs saving.
            if (isCreatedNewTask)
                _dailyTasksProgressStorage.SaveTasks();
        }

        /// <summary>
        /// Value and FullValueForDone are copied, so the progress record carries its own goal.
        /// </summary>
        private DailyTaskProgressData CreateDailyTaskProgressData(DailyTaskData dailyTaskData)
        {
            return new DailyTaskProgressData()
            {
                Rank = dailyTaskData.Rank,
                TaskId = dailyTaskData.Id,
                Progress = 0,
                TargetProgress = dailyTaskData.Value,
                FullValueForDone = dailyTaskData.FullValueForDone,
                CreateTaskTime = _unityTimeProvider.DateTime
            };
        }

        /// <summary>
        /// Picks at random among enabled tasks of the given rank whose type isn't on any live row.
        /// OrderBy on a random key shuffles them before FirstOrDefault takes one, which gives null
        /// when none qualify.
        /// </summary>
        private DailyTaskData GetUniqueDailyTaskData(int rank)
        {
            return _dailyTasksDataProvider.GetAllDailyTasks().Where(t => t != null && t.Enabled && _dailyTaskUpdatables.All(u => u.Data.TaskType != t.TaskType) && t.Rank == rank).OrderBy(r => UnityEngine.Random.value).FirstOrDefault();
        }

        /// <summary>
        /// The old row is still in _dailyTaskUpdatables while the new task is drawn, so the
        /// replacement always has a different type from the task it replaces. The pooled view is
        /// reused; only the data and progress are new.
        /// </summary>
        private DailyTaskUpdatable ReplaceDailyTaskToNew(DailyTaskUpdatable dailyTaskUpdatable)
        {
            var dailyTaskData = GetUniqueDailyTaskData(dailyTaskUpdatable.Data.Rank);
            var dailyTaskProgDat = CreateDailyTaskProgressData(dailyTaskData);
            var newDailyTaskUpdatable = new DailyTaskUpdatable
            {
                Data = dailyTaskData,
                ProgressData = dailyTaskProgDat,
                View = dailyTaskUpdatable.View,
            };
            _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgDat);
            _dailyTasksProgressStorage.SaveTasks();
            // DailyTaskUpdatable is a struct, so Remove finds the entry by comparing its field
            // values.
            _dailyTaskUpdatables.Remove(dailyTaskUpdatable);
            _dailyTaskUpdatables.Add(newDailyTaskUpdatable);

            return newDailyTaskUpdatable;
        }

        /// <summary>
        /// Redraws one row from its progress and rebinds the row's button each time it runs.
        /// </summary>
        private void UpdateDailyTaskView(DailyTaskUpdatable dailyTaskUpdatable)
        {
            // A start time means the reward was taken, and the row stays locked until
            // DailyDelayTimeSpan passes.
            if(dailyTaskUpdatable.ProgressData.StartTimerTime.HasValue)
            {
                dailyTaskUpdatable.View.SetLockState(true);
            }
            else
            {
                dailyTaskUpdatable.View.SetLockState(false);
                // For all-or-nothing tasks the text is 1/1 only when Progress equals Value
                // exactly. Otherwise it is Progress/Value; for example, Progress 3 of Value 5
                // gives "3/5" and a bar of 0.6.
                var progress = dailyTaskUpdatable.Data.FullValueForDone ? (dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value ? "1/1" : "0/1") : $"{dailyTaskUpdatable.ProgressData.Progress}/{dailyTaskUpdatable.Data.Value}";
                var progressBarValue = dailyTaskUpdatable.Data.FullValueForDone ? (dailyTaskUpdatable.ProgressData.Progress == dailyTaskUpdatable.Data.Value ? 1f : 0f) : (float)dailyTaskUpdatable.ProgressData.Progress / (float)dailyTaskUpdatable.Data.Value;
                // The task description is looked up under DailyTasks/ plus the task type, and
                // Value fills its {0} placeholder.
                dailyTaskUpdatable.View.SetInfo(string.Format(_translator.Get($"DailyTasks/{dailyTaskUpdatable.Data.TaskType.ToString()}"), dailyTaskUpdatable.Data.Value), progress, progressBarValue);
                dailyTaskUpdatable.View.SetReward(_iconsDataProvider.GetCurrencySprite(dailyTaskUpdatable.Data.RewardType), dailyTaskUpdatable.Data.RewardValue);

                if (dailyTaskUpdatable.IsCompleted)
                {
                    dailyTaskUpdatable.View.SetTakeRewarInfo(_translator.Get("TAKE"));
                    // Collecting locks the row and starts the 24-hour timer on the shared progress
                    // object, which CustomUpdate then counts down.
                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        dailyTaskUpdatable.View.SetLockState(true);
                        dailyTaskUpdatable.ProgressData.StartTimerTime = _unityTimeProvider.DateTime;
                        // Progress is reset before Award is called, so Award receives a zeroed
                        // record.
                        dailyTaskUpdatable.ProgressData.Progress = 0;
                        _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);
                        _analytics.SendEventDailyChallenge(ShooterEngine.General.AnalyticsEvents.Enums.EDailyChallengeResult.Finish, dailyTaskUpdatable.Data.TaskType.ToString(), _dailyTaskUpdatables.Select(t => t.Data.TaskType.ToString()).ToList());
                    });
                }
                else
                {
                    // No creation time means the skip delay has passed, so the skip button shows
                    // enabled at once. While the time is set, CheckAvailableSkipTimer fills in the
                    // countdown.
                    if (!dailyTaskUpdatable.ProgressData.CreateTaskTime.HasValue)
                        dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);

                    dailyTaskUpdatable.View.SetActionCallback(() =>
                    {
                        // A skip grants the task's reward as if it were done, then swaps in a new
                        // task and draws it.
                        Action skipAction = () =>
                        {
                            _dailyTaskAwardBehavior.Award(dailyTaskUpdatable.Data, dailyTaskUpdatable.ProgressData);
                            var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                            UpdateDailyTaskView(newDailyTaskUpdatable);
                        };

                        // The task's reward type and value fill the dialog's completion side. The
                        // result is true for apply and false for cancel.
                        _dailyTaskSkipMessage.Show(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost, dailyTaskUpdatable.Data.RewardType, dailyTaskUpdatable.Data.RewardValue, result =>
                        {
                            if (result)
                            {
                                if (dailyTaskUpdatable.Data.SkipType == ECurrencyType.Ad)
                                {
                                    // For an ad skip nothing is granted unless the ad finishes;
                                    // the dialog closes whatever the ad's outcome.
                                    _ads.ShowRewarded((adsResult) =>
                                    {
                                        if (adsResult == EShowResult.Finished)
                                        {
                                            skipAction();
                                            _analytics.SendEventVideoAdsWatch(ShooterEngine.General.AnalyticsEvents.Enums.EVideoAdsWatchPlacement.MainScreen, EShowResult.Finished);
                                        }

                                        _dailyTaskSkipMessage.Close();
                                    });
                                }
                                else
                                {
                                    // Paid skip: the reward and the replacement come first, then
                                    // the skip cost is spent.
                                    skipAction();
                                    _currencyStorage.SpendCurrency(dailyTaskUpdatable.Data.SkipType, dailyTaskUpdatable.Data.SkipCost);
                                    _dailyTaskSkipMessage.Close();
                                }

                                // Sent as soon as apply is pressed; for ad skips that is before
                                // the ad's result is known. For paid skips the task list already
                                // holds the replacement.
                                _analytics.SendEventDailyChallenge(ShooterEngine.General.AnalyticsEvents.Enums.EDailyChallengeResult.Skip, dailyTaskUpdatable.Data.TaskType.ToString(), _dailyTaskUpdatables.Select(t => t.Data.TaskType.ToString()).ToList());
                            }
                            else
                            {
                                _dailyTaskSkipMessage.Close();
                            }
                        });
                    });
                }
            }
        }

        #endregion BinderExecution

        #region IUpdatable

        /// <summary>
        /// Per-frame tick: for each row, the lock timer is checked first, then the skip timer.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            foreach (var dailyTaskUpdatable in _dailyTaskUpdatables)
            {
                // A replacement edits _dailyTaskUpdatables, so the loop stops there, because
                // continuing a foreach over a changed List would throw. The remaining rows are
                // checked next frame.
                if (CheckAvailableNewTasksTimer(dailyTaskUpdatable))
                    break;

                CheckAvailableSkipTimer(dailyTaskUpdatable);
            }
        }

        /// <summary>
        /// Counts down CreateTaskTime plus SkipTimeMinutes on unfinished rows. For example, a task
        /// created at 10:00 with 90 minutes shows 1h 0m 0s with skip disabled at 10:30.
        /// </summary>
        private void CheckAvailableSkipTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (!dailyTaskUpdatable.IsCompleted)
            {
                if (dailyTaskUpdatable.ProgressData.CreateTaskTime.HasValue)
                {
                    var time = dailyTaskUpdatable.ProgressData.CreateTaskTime.Value.Add(new TimeSpan(0, dailyTaskUpdatable.Data.SkipTimeMinutes, 0)).Subtract(_unityTimeProvider.DateTime);
                    if (time.TotalSeconds <= 0)
                    {
                        // Clearing the creation time ends the countdown, and the change is saved
                        // so the skip stays open after a restart.
                        dailyTaskUpdatable.ProgressData.CreateTaskTime = null;
                        dailyTaskUpdatable.View.SetSkipInfo(string.Empty, _translator.Get("SKIP"), true);
                        _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskUpdatable.ProgressData);
                        _dailyTasksProgressStorage.SaveTasks();
                    }
                    else
                    {
                        dailyTaskUpdatable.View.SetSkipInfo(string.Format("{0}h {1}m {2}s", time.Hours, time.Minutes, time.Seconds), _translator.Get("SKIP"), false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a row's 24-hour lock has run out and the row was replaced.
        /// </summary>
        private bool CheckAvailableNewTasksTimer(DailyTaskUpdatable dailyTaskUpdatable)
        {
            if (dailyTaskUpdatable.ProgressData.StartTimerTime.HasValue)
            {
                // Remaining lock time; for example, a reward collected at 12:00 gives 16h 0m 0s at
                // 20:00.
                var time = dailyTaskUpdatable.ProgressData.StartTimerTime.Value.Add(DailyDelayTimeSpan).Subtract(_unityTimeProvider.DateTime);
                if (time.TotalSeconds <= 0)
                {                    
                    var newDailyTaskUpdatable = ReplaceDailyTaskToNew(dailyTaskUpdatable);
                    UpdateDailyTaskView(newDailyTaskUpdatable);
                    return true;
                }
                else
                {
                    dailyTaskUpdatable.View.SetLockInfo(string.Format("{0}h {1}m {2}s", time.Hours, time.Minutes, time.Seconds));
                }
            }

            return false;
        }

        #endregion IUpdatable

        /// <summary>
        /// Releases the language subscription taken in the constructor.
        /// </summary>
        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }

    /// <summary>
    /// One task row: the task definition, its mutable progress record and its pooled view. Copies
    /// share the same progress and view objects, so lambdas that captured a copy still change the
    /// live row.
    /// </summary>
    internal struct DailyTaskUpdatable
    {
        public DailyTaskData Data;
        public DailyTaskProgressData ProgressData;
        public DailyTaskView View;

        /// <summary>
        /// Complete once Progress reaches or passes the target; for example, Progress 5 with Value
        /// 5 is complete.
        /// </summary>
        public bool IsCompleted => ProgressData.Progress >= Data.Value;
    }
}
