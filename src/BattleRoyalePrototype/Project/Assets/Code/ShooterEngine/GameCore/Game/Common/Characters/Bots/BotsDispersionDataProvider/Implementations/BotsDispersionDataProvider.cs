/*
 * Loads a JSON table that maps a number of games played to a dispersion percent, and turns a games
 * count into a dispersion multiplier. LoadData must run first; GetDispersion throws until it has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Implementations
{
    public class BotsDispersionDataProvider : IBotsDispersionDataProvider
    {
        private const float BaseDipersion = 0.4f;
        
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<int, int> _dispersions;

        public BotsDispersionDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string assetPath)
        {
            var jsonFile = _resourceProvider.LoadAsset<TextAsset>(assetPath);

            if (jsonFile == null)
            {
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.", assetPath));
            }

            var dictionaryDemo = JsonMapper.ToObject<Dictionary<string, ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Data.BotDispersionData>>(jsonFile.text);
            
            // The JSON keys are dropped and the entries are re-keyed by GamesCount, so two entries
            // with the same GamesCount make ToDictionary throw ArgumentException. Sorting by key
            // lets the lookup reach the smallest threshold first.
            _dispersions = dictionaryDemo.ToDictionary(k => k.Value.GamesCount, v=> v.Value.DispersionPercent).OrderBy(k=>k.Key).ToDictionary(k=>k.Key,v=>v.Value);
        }

        public float GetDispersion(int gamesCount)
        {
            if (_dispersions == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            foreach (var dispersion in _dispersions)
            {
                // Returns 40 divided by the percent of the first threshold that is not below
                // gamesCount. With {10: 50, 30: 100}, a count of 5 gives 0.8 and 25 gives 0.4,
                // while 31 falls through to BaseDipersion.
                if (gamesCount <= dispersion.Key)
                {
                    var result = (40f / dispersion.Value);
                    return  result;
                }
            }

            const float result1 = BaseDipersion;
            return result1;
        }
    }
}
