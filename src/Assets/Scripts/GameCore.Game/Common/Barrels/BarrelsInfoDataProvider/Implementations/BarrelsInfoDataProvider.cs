/*
 * Loads barrel records from a JSON text asset and serves them by barrel type. LoadData must run
 * before GetBarrelData, which throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Implementations
{
    public class BarrelsInfoDataProvider : IBarrelsInfoDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        /// <summary>
        /// Null until LoadData succeeds.
        /// </summary>
        private IDictionary<EBarrelType, BarrelsData> _barrelsData;

        public BarrelsInfoDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string assetPath)
        {
            TextAsset asset = _resourceProvider.LoadAsset<TextAsset>(assetPath);
            // A missing asset throws, and any map loaded earlier stays in place.
            if (asset == null)
            {
                throw new Exception($"Error. Json: {assetPath} - not found in resources.");
            }

            // The JSON's outer keys are dropped and the records are re-keyed by their Type field.
            // If two records share a Type, ToDictionary throws ArgumentException. Calling this
            // again replaces the whole map.
            _barrelsData = JsonMapper.ToObject<Dictionary<string, BarrelsData>>(asset.text).ToDictionary(kvp => kvp.Value.Type, kvp => kvp.Value);
        }

        public BarrelsData GetBarrelData(EBarrelType barrelType)
        {
            if (_barrelsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            // An unknown type throws rather than returning null.
            if (!_barrelsData.ContainsKey(barrelType))
            {
                throw new Exception($"Error. Not found data for barrelType: {barrelType}");
            }

            return _barrelsData[barrelType];
        }
    }
} 
