/*
 * Disk cache for textures keyed by data id. Each texture is stored as a PNG file named by its key
 * in a folder under persistentDataPath. A PlayerPrefs JSON map gives each key a counter, which is
 * persisted and increases with each new key. When a new key would push the map past LimitItems
 * entries, the entries with the lowest counters, i.e. the oldest added, are evicted along with
 * their files. Initialization must run before Get or Set.
 */
using System.Collections.Generic;
using System.IO;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
    public class ExternalTextureStorage : IExternalTextureStorage
    {
        /// <summary>
        /// At most 15 entries are kept. Set makes room before adding a new key.
        /// </summary>
        private const int LimitItems = 15;
        private const string StoragePrefsKey = "ExternalTextureStorage.KeyPrefs";
        private const string StoragePeekPrefsKey = "ExternalTextureStoragePeek.KeyPrefs";

        /// <summary>
        /// Highest counter handed out so far. Each new key takes ++_storagePeek, so counters rise
        /// by one per new key until a reset to 0.
        /// </summary>
        private int _storagePeek;
        private string _storagePath;
        private Dictionary<string, int> _dataStorage;

        public ExternalTextureStorage()
        {

        }

        public void Initialization()
        {
            _storagePath = $"{Application.persistentDataPath}/TextureStorage/";

            string saveData = PlayerPrefs.GetString(StoragePrefsKey);
            _storagePeek = PlayerPrefs.GetInt(StoragePeekPrefsKey);
            if (string.IsNullOrEmpty(saveData))
            {
                // With no saved map the counter restarts at 0, whatever value PlayerPrefs held.
                _storagePeek = 0;
                _dataStorage = new Dictionary<string, int>();

                // Deletes every file left in the folder so it matches the empty map.
                ClearCache();
            }
            else
            {
                _dataStorage = JsonMapper.ToObject<Dictionary<string, int>>(saveData);
            }

            // Trims a restored map that is over the limit. For example, 18 saved entries lose
            // their 3 lowest counters. The trimmed map is written to PlayerPrefs only on the next
            // Save.
            CheckStorageSize();
        }

        public Texture2D Get(string key)
        {
            if (_dataStorage.ContainsKey(key))
            {
                var texture = LoadItem(key);
                if (texture == null)
                {
                    // A key whose file is gone is dropped from the map. That change is persisted
                    // only on the next Save.
                    _dataStorage.Remove(key);
                }

                return texture;
            }
            else
            {
                return null;
            }
        }

        public void Set(string key, Texture2D texture)
        {
            if (!_dataStorage.ContainsKey(key))
            {
                // Reserves one place: with 15 entries the oldest is evicted down to 14, and the
                // add below brings the count back to 15.
                CheckStorageSize(1);
                _dataStorage.Add(key, ++_storagePeek);
            }
            else
            {
                // Existing key: its old file is deleted and rewritten below. Its counter is
                // unchanged, so replacing does not make it newer.
                RemoveItem(key);
            }

            SaveItem(key, texture);
            Save();
        }

        private void Save()
        {
            string saveData = JsonMapper.ToJson(_dataStorage);
            PlayerPrefs.SetString(StoragePrefsKey, saveData);
            PlayerPrefs.SetInt(StoragePeekPrefsKey, _storagePeek);
        }

        private void SaveItem(string key, Texture2D texture)
        {
            var bytes = texture.EncodeToPNG();

            if (!Directory.Exists(_storagePath))
            {
                Directory.CreateDirectory(_storagePath);
            }

            // The key is used directly as a file name under the storage folder, so it must be a
            // valid file name.
            File.WriteAllBytes(_storagePath + key, bytes);
        }

        private Texture2D LoadItem(string key)
        {
            // A missing folder means every stored file is gone, so the map and counter are reset
            // and saved before returning null.
            if (!Directory.Exists(_storagePath))
            {
                Directory.CreateDirectory(_storagePath);

                _dataStorage.Clear();
                _storagePeek = 0;
                Save();
                return null;
            }
            else if (File.Exists(_storagePath + key))
            {
                var bytes = File.ReadAllBytes(_storagePath + key);
                // The 0x0 size is only a starting size; LoadImage resizes the texture to the
                // decoded image.
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(bytes);
                return texture;
            }
            else
            {
                return null;
            }
        }

        private void RemoveItem(string key)
        {
            if (File.Exists(_storagePath + key))
            {
                File.Delete(_storagePath + key);
            }
        }

        private void ClearCache()
        {
            if (Directory.Exists(_storagePath))
            {
                string[] oldFilePaths = Directory.GetFiles(_storagePath);
                foreach (string filePath in oldFilePaths)
                    File.Delete(filePath);
            }
        }

        private void CheckStorageSize(int needPlaces = 0)
        {
            // needPlaces lowers the target: with 0 the loop trims to 15 entries, with 1 to 14.
            while (_dataStorage.Count > LimitItems - needPlaces)
            {
                // Each pass removes the entry with the lowest counter and deletes its file.
                var key = GetMinItem();
                _dataStorage.Remove(key);

                RemoveItem(key);
            }
        }

        private string GetMinItem()
        {
            string key = null;
            // Starts above every counter handed out, so the first entry always wins. On an empty
            // map the result stays null.
            int min = _storagePeek + 1;

            foreach (var pair in _dataStorage)
            {
                if (pair.Value < min)
                {
                    key = pair.Key;
                    min = pair.Value;
                }
            }

            return key;
        }


    }
}
