/*
 * Persistent string cache keyed by data id. Each entry holds the text and the local time it was
 * stored. The whole dictionary is kept as one JSON string in PlayerPrefs. Initialization must run
 * before Get or Set to restore or create the dictionary. Every Set rewrites the full JSON, so
 * saving costs more as entries grow.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Datas;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
    public class ExternalStringStorage : IExternalStringStorage
    {
        private const string ExternalStringStoragePrefsKey = "ExternalStringStorage.KeyPrefs";
        private Dictionary<string, StringDataItem> _dataStorage;

        public ExternalStringStorage()
        {

        }

        public void Initialization()
        {
            // PlayerPrefs returns an empty string for an absent key, so a first run starts with an
            // empty dictionary.
            string saveData = PlayerPrefs.GetString(ExternalStringStoragePrefsKey);
            if (String.IsNullOrEmpty(saveData))
            {
                _dataStorage = new Dictionary<string, StringDataItem>();
            }
            else
            {
                _dataStorage = JsonMapper.ToObject<Dictionary<string, StringDataItem>>(saveData);
            }
        }

        public StringDataItem Get(string key)
        {
            if (_dataStorage.ContainsKey(key))
            {
                return _dataStorage[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds or replaces the entry, then persists the whole map.
        /// </summary>
        public void Set(string key, StringDataItem dataItem)
        {
            if (_dataStorage.ContainsKey(key))
            {
                _dataStorage[key] = dataItem;
            }
            else
            {
                _dataStorage.Add(key, dataItem);
            }

            Save();
        }

        public void Set(string key, string response)
        {
            // The stamp is the current local time; ExternalDataProvider measures entry age against
            // it.
            var dataItem = new StringDataItem
            {
                Time = DateTime.Now,
                Data = response
            };

            Set(key, dataItem);
        }

        private void Save()
        {
            string saveData = JsonMapper.ToJson(_dataStorage);
            PlayerPrefs.SetString(ExternalStringStoragePrefsKey, saveData);
        }

    }
}
