/*
 * Loads daily task definitions from a JSON text asset and serves them by id, by rank or at random
 * within a rank. LoadData must run before any getter, because the task dictionary stays null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.DailyTasks.General.Controllers
{
    internal class DailyTasksDataProvider : IDailyTasksDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<int, DailyTaskData> _dailyTasks;

        public DailyTasksDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string jsonPath)
        {
            var json = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
            if (json == null)
            {
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.", jsonPath));
            }

            if (string.IsNullOrEmpty(json.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // JSON object keys arrive as strings and are parsed to int ids. A non-numeric key
            // makes int.Parse throw FormatException and aborts the load.
            _dailyTasks = JsonMapper.ToObject<Dictionary<string, DailyTaskData>>(json.text)
                .ToDictionary(k => int.Parse(k.Key), v => v.Value);
        }

        public IEnumerable<DailyTaskData> GetAllDailyTasks()
        {
            return _dailyTasks.Values;
        }

        public DailyTaskData GetDailyTaskById(int id)
        {
            if (_dailyTasks.ContainsKey(id))
            {
                return _dailyTasks[id];
            }
            throw new Exception(string.Format("Error. Not found daily task data, by id: {0}", id));
        }

        public IEnumerable<DailyTaskData> GetDailyTasksByRank(int rank)
        {
            // The Where is deferred, so the filter runs when the caller enumerates, against the
            // dictionary as it is at that time.
            return _dailyTasks.Values.Where(d => d.Rank == rank);
        }

        public DailyTaskData GetRandomDailyTaskByRank(int rank)
        {
            // Gives every task a random sort key, then keeps the first task of the requested rank.
            // If no task has that rank, the result is the default value.
            return _dailyTasks.Values.OrderBy(r => UnityEngine.Random.value).Where(r => r.Rank == rank).FirstOrDefault();
        }
    }
}
