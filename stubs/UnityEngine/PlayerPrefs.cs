// Stand-in for UnityEngine.PlayerPrefs (Unity engine): keys kept in a JSON file under Application.persistentDataPath, written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            _values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                : new Dictionary<string, object>();
        }

        public static string GetString(string key) => GetString(key, string.Empty);

        public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var value) && value is string s ? s : defaultValue;

        public static int GetInt(string key) => GetInt(key, 0);

        /// <summary>
        /// Json.NET reads whole numbers back as long, which is why SetInt stores a long and this
        /// getter checks for one.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var value) && value is long l ? (int)l : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, (long)value);

        public static void DeleteKey(string key)
        {
            _values.Remove(key);
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values));

        private static void Set(string key, object value)
        {
            _values[key] = value;
            Save();
        }
    }
}
