/*
 * Loads A/B test definitions from a JSON text asset through the resource provider and answers
 * lookups by test id. LoadData must succeed before GetData, which throws while nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.ABTests.Interfaces;
using LitJson;
using UnityEngine;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;

namespace ShooterEngine.General.ABTests.Implementations
{
    public class ABTestsInternalDataProvider : Interfaces.IABTestsInternalDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        
        private IList<Data.ABTestData> _abTestsData;

        public ABTestsInternalDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string jsonAssetPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(jsonAssetPath);

            // A missing asset or empty text throws instead of leaving an empty list, so a wrong
            // path fails at load time rather than at lookup.
            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {jsonAssetPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }
            
            _abTestsData = JsonMapper.ToObject<List<Data.ABTestData>>(jsonAsset.text);
        }

        public Data.ABTestData GetData(Enums.EABTestType testType)
        {
            if (_abTestsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            // Returns null when no entry's Id equals the enum's integer value; if ids repeat, the
            // first match wins.
            return _abTestsData.FirstOrDefault(d => d.Id == (int) testType);
        }
    }
}
