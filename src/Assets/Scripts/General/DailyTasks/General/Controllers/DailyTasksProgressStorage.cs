/*
 * Keeps the player's daily task progress, one slot per rank, persisted as JSON in PlayerPrefs.
 * Initialization must run first: it restores saved slots or creates empty ones for ranks 1 to 3.
 * AddProgress changes the progress objects in place using the definitions from the data provider.
 * Nothing is written back until SaveTasks is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.DailyTasks.General.Controllers
{
    internal class DailyTasksProgressStorage : IDailyTasksProgressStorage
    {
        private const string DailyTaskProgressPrefsKey = "dailyTaskProgress";
        private const int RankCount = 3;

        private readonly IDailyTasksDataProvider _dailyTasksDataProvider;

        private IDictionary<int, DailyTaskProgressData> _dailyTaskProgress;

        public DailyTasksProgressStorage(IDailyTasksDataProvider dailyTasksDataProvider)
        {
            _dailyTasksDataProvider = dailyTasksDataProvider;
        }

        public void Initialization()
        {
            var jsonProgress = PlayerPrefs.GetString(DailyTaskProgressPrefsKey, string.Empty);
            if (string.IsNullOrEmpty(jsonProgress))
            {
                _dailyTaskProgress = new Dictionary<int, DailyTaskProgressData>();
                // With no saved progress, keys 1, 2 and 3 are mapped to null, meaning no task is
                // assigned to that rank yet; AddProgress skips null slots.
                for (int i = 1; i <= RankCount; i++)
                {
                    _dailyTaskProgress.Add(i, null);
                }
            }
            else
            {
                _dailyTaskProgress = JsonMapper.ToObject<Dictionary<string, DailyTaskProgressData>>(jsonProgress)
                .ToDictionary(k => int.Parse(k.Key), v => v.Value);
            }
        }

        public IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas()
        {
            return _dailyTaskProgress.Values;
        }

        public DailyTaskProgressData GetDailyTaskProgressDataByRank(int rank)
        {
            return _dailyTaskProgress.ContainsKey(rank) ? _dailyTaskProgress[rank] : null;
        }

        public void AddProgress(EDailyTasksType taskType, int value = 1)
        {
            foreach (var t in _dailyTaskProgress)
            {
                if (t.Value != null)
                {
                    // Throws if the stored task id is not present in the loaded definitions.
                    var taskData = _dailyTasksDataProvider.GetDailyTaskById(t.Value.TaskId);

                    if (!taskData.Enabled)
                    {
                        continue;
                    }

                    if (taskData.TaskType == taskType)
                    {
                        // FullValueForDone tasks complete in one report instead of accumulating.
                        // For the two HitTheTop types a lower reported value counts: with a target
                        // of 3, a value of 2 completes the task and a value of 5 does not. For
                        // other types the value must reach the target.
                        if (taskData.FullValueForDone)
                        {
                            if (taskType == EDailyTasksType.HitTheTopInBattleRoyale ||
                                taskType == EDailyTasksType.HitTheTopInDeatmatch)
                            {
                                if (taskData.Value >= value)
                                {
                                    t.Value.Progress = taskData.Value;
                                }
                            }
                            else
                            {
                                if (taskData.Value <= value)
                                {
                                    t.Value.Progress = taskData.Value;
                                }
                            }
                        }
                        else
                        {
                            // Accumulating tasks add the value and clamp at the target: target 10,
                            // progress 8 and value 5 give 13, which is clamped to 10. A finished
                            // task receives no further progress.
                            if (t.Value.Progress < taskData.Value)
                            {
                                t.Value.Progress += value;

                                if (t.Value.Progress > taskData.Value)
                                {
                                    t.Value.Progress = taskData.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void SaveTasks()
        {
            // Int keys are turned back into strings to match the string-keyed form that
            // Initialization parses.
            var json = JsonMapper.ToJson(_dailyTaskProgress.ToDictionary(k => k.Key.ToString(), v => v.Value));
            PlayerPrefs.SetString(DailyTaskProgressPrefsKey, json);
        }

        public void SetDailyTaskProgressData(DailyTaskProgressData progressData)
        {
            if (progressData == null)
            {
                throw new Exception("Error. Setted progress data is null");
            }
    
            // Indexer assignment replaces the slot for the record's Rank, or adds a new slot if
            // that rank was not present.
            _dailyTaskProgress[progressData.Rank] = progressData;
        }
    }
}
