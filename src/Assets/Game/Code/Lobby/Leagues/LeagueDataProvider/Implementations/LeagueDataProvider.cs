/*
 * Loads league definitions from a JSON text asset into a dictionary keyed by league type and
 * answers lookups against it. LoadData must succeed first, because every query throws while no
 * data is loaded. The JSON object's keys are league type names, and LitJson maps each value into
 * LeagueData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Implementations
{
    public class LeagueDataProvider : ILeagueDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<ELeagueType, LeagueData> _leaguesData;

        public LeagueDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string leaguesJsonPath)
        {
			// A missing asset and an empty text both throw before parsing, which leaves any
			// previously loaded data untouched.
			TextAsset jsonAsset = _resourceProvider.LoadAsset<TextAsset>(leaguesJsonPath);
            if (jsonAsset == null)
            {
	            throw new Exception($"Error. Json: {leaguesJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception("Error. Json file is empty.");
            }
            
			// Enum.Parse here is case-sensitive and throws ArgumentException for a key that names
			// no ELeagueType. Because assignment happens only after the whole conversion finishes,
			// a failure keeps the previous field value.
			_leaguesData = JsonMapper
                .ToObject<Dictionary<string, LeagueData>>
                (jsonAsset.text).ToDictionary(
                    kvp => (ELeagueType) Enum.Parse(typeof(ELeagueType), kvp.Key),
                    kvp => kvp.Value);    
        }

        public LeagueData GetLeagueData(ELeagueType leagueType)
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            if (!_leaguesData.ContainsKey(leagueType))
            {
                throw new Exception($"Error. Not found data for leagueType: {leagueType}");
            }

            return _leaguesData[leagueType];            
        }

        /// <summary>
        /// Ranges are inclusive at both ends and are checked in the dictionary's enumeration order,
        /// returning the first match's own LeagueType. For example, with LowValue 100 and HighValue
        /// 199, the values 100 and 199 match but 200 does not. A value that falls in no range
        /// yields NoLeagueYet.
        /// </summary>
        public ELeagueType GetLeagueTypeFromValue(int value)
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            foreach (var item in _leaguesData.Values)
            {
                if (value >= item.LowValue && value <= item.HighValue)
                {
                    return item.LeagueType;
                }
            }

            return ELeagueType.NoLeagueYet;
        }

        public IEnumerable<LeagueData> GetAllLeaguesData()
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            return _leaguesData.Values;
        }
    }
}
