/*
 * Persists a count for each statistic type as JSON in PlayerPrefs. Load must run first, because
 * _dataStorage is null until it builds the dictionary, either empty or from the saved string.
 * Increment bumps a count and saves the whole dictionary at once. Get reads a count and returns 0
 * for a type never counted.
 */
using System;
using System.Collections.Generic;
using MiniJson;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.GameStatistic.Controllers
{
    public class GameStatisticStorage : IGameStatisticStorage
    {
        private const string PrefsKey = "GameStatisticController.DataStorage";

        private Dictionary<EStatisticType, int> _dataStorage;

        public void Load()
        {
            var jsonString = PlayerPrefs.GetString(PrefsKey, string.Empty);
            if (string.IsNullOrEmpty(jsonString))
            {
                _dataStorage = new Dictionary<EStatisticType, int>();
            }
            else
            {
                _dataStorage = LoadInternal(jsonString);
            }
        }

        public void Increment(EStatisticType statisticType)
        {
            if (_dataStorage.ContainsKey(statisticType))
                _dataStorage[statisticType]++;
            else
                _dataStorage.Add(statisticType, 1);

            // Saving on every increment keeps the stored string in step with memory, at the cost
            // of one write per call.
            Save();
        }

        public int Get(EStatisticType statisticType)
        {
            if (_dataStorage.ContainsKey(statisticType))
                return _dataStorage[statisticType];

            return 0;
        }

        private void Save()
        {
            var jsonString = Json.Serialize(_dataStorage);
            PlayerPrefs.SetString(PrefsKey, jsonString);
        }

        private Dictionary<EStatisticType, int> LoadInternal(string jsonString)
        {
            // Saved entries are matched to enum members by name. Every member gets an entry, 0
            // when its name is absent, and saved names that are no longer in the enum are dropped.
            var types = Enum.GetValues(typeof(EStatisticType)) as EStatisticType[];
            Dictionary<EStatisticType, int> defaultDictionary = new Dictionary<EStatisticType, int>(types.Length);

            var valuesData = Json.Deserialize(jsonString) as Dictionary<string, object>;

            foreach (var type in types)
            {
                var value = 0;
                object dataObject;
                if (valuesData.TryGetValue(type.ToString(), out dataObject))
                {
                    // Convert.ToInt32 accepts whatever numeric type the JSON parser returns for
                    // the entry, such as a long.
                    value = Convert.ToInt32(dataObject);
                }

                defaultDictionary.Add(type, value);
            }

            return defaultDictionary;
        }
    }
}
