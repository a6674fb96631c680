/*
 * Loads death-area step settings from a JSON text asset into a dictionary keyed by integer step
 * index, and serves lookups from it. LoadData must run first; until then the dictionary is empty,
 * so every lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Data;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using UnityEngine;
using LitJson;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Controllers
{
	public class DeathAreaDataProvider : IDeathAreaDataProvider
	{
		private readonly IUnityResourceProvider _resourceProvider;

		private IDictionary<int, DeathAreaStepData> _stepDatas;

		public DeathAreaDataProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
			_stepDatas = new Dictionary<int, DeathAreaStepData>();
		}

		public void LoadData(string jsonPath)
		{
			var json = _resourceProvider.LoadAsset<TextAsset>(jsonPath);

			if (json == null)
			{
				var message = $"Error. Json: {jsonPath} - not found in resources.";

				throw new Exception(message);
			}

			if (string.IsNullOrEmpty(json.text))
			{
				var message = $"Error. Json file is empty.";

				throw new Exception(message);
			}

			// The JSON root is an object whose keys are step numbers written as strings, e.g.
			// {"1": {...}}, and int.Parse turns "1" into 1. A non-numeric key throws, and so do
			// two keys that parse to the same number ("1" and "01") when ToDictionary builds the
			// result. If any of this throws, the previous dictionary is kept.
			_stepDatas =
				JsonMapper.ToObject<Dictionary<string, DeathAreaStepData>>(json.text)
					.ToDictionary(k => int.Parse(k.Key), v => v.Value);
		}

		public DeathAreaStepData GetStepData(int index)
		{
			if (_stepDatas == null)
			{
				var message = "Error. Data not loaded.";

				throw new Exception(message);
			}

			return GetAmmoData(index);
		}

		public DeathAreaStepData GetAmmoData(int indexKey)
		{
			if (_stepDatas.ContainsKey(indexKey))
			{
				return _stepDatas[indexKey];
			}

			// A missing index gives null rather than an exception, so callers must check for it.
			return null;
		}
	}
}
