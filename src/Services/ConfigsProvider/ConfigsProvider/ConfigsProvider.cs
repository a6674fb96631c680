/*
 * Loads a JSON text asset through the resource provider into a map from enum-like property keys to
 * float values and returns them as int, float or bool. LoadData must run first; until then the map
 * is empty and every getter throws ArgumentException. Each top-level JSON key names a
 * TConfigProperty member, and the object under it holds the number in its "Value" field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace Engine.Extensions.ConfigsProvider.ConfigsProvider
{
    public class ConfigsProvider<TConfigProperty> : IConfigsProvider<TConfigProperty> where TConfigProperty : struct
    {
        private readonly IUnityResourceProvider _unityResourceProvider;
        private IDictionary<TConfigProperty, float> _properties;

        public ConfigsProvider(IUnityResourceProvider unityResourceProvider)
        {
            _unityResourceProvider = unityResourceProvider;
            _properties = new Dictionary<TConfigProperty, float>();
        }

        public void LoadData(string jsonPath)
        {
            var jsonProperties = _unityResourceProvider.LoadAsset<TextAsset>(jsonPath);
            if (jsonProperties == null)
            {
                // A missing asset or empty text throws before the map is touched, so previously
                // loaded values stay in place.
                throw new Exception($"Erorr. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonProperties.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // Example: {"Speed": {"Value": 2.5}} maps Speed to 2.5; a key that is not a member of
            // TConfigProperty makes Enum.Parse throw, and an entry without a "Value" field throws
            // on lookup.
            _properties = JsonMapper.ToObject<Dictionary<string, Dictionary<string, object>>>(jsonProperties.text)
                .ToDictionary(k => (TConfigProperty) Enum.Parse(typeof(TConfigProperty), k.Key),
                              v => Convert.ToSingle(v.Value["Value"]));
        }

        public int GetIntegerValue(TConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes
                // 2 and 3.5 becomes 4.
                return Convert.ToInt32(_properties[configProperty]);
            }
            throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
        }

        public float GetFloatValue(TConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                return _properties[configProperty];
            }
            throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
        }

        public bool GetBooleanValue(TConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                // Any nonzero value gives true, so 0 is false and 0.5 is true.
                return Convert.ToBoolean(_properties[configProperty]);
            }
            throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
        }

        [Obsolete("Should be removed after LandingAreaTimeTest ABTest")]
        public void SetValue(TConfigProperty configProperty, float value)
        {
            // Only keys already loaded are overwritten; other keys are ignored without error.
            if (_properties.ContainsKey(configProperty))
            {
                _properties[configProperty] = value;
            }
        }
    }
}
