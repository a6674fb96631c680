/*
 * Player settings and stats kept across sessions as one JSON string in Unity PlayerPrefs, with a
 * default profile for first runs. Save writes the whole object, and SharedDataLoader reads it
 * back.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace ShooterEngine.GameCore.Shared
{
    public class SharedData
    {
        public CloudRegionCode PreferredRegion { get; set; }
        public EGameUiLayoutMode GameUiLayoutMode { get; set; }
        public ELeagueType MaxLeague { get; set; }
        public float MusicVolume { get; set; }
        public float SoundVolume { get; set; }
        public int GamesCount { get; set; }
        public int PlayerDangerInternal { get; set; }
        public int PlayerDangerPublic { get; set; }
        public string PlayerNickname { get; set; }
        public string SkinName { get; set; }
        public string SystemLanguage { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int CountShowCustomVideo { get; set; }

        /// <summary>
        /// Raised by Save after the JSON is built but before it is stored in PlayerPrefs.
        /// </summary>
        public event Action OnChange;

        public void Save()
        {
            // Every public property is serialized. The key is the class name, which
            // SharedDataLoader reads back through the same nameof.
            var json = LitJson.JsonMapper.ToJson(this);
            OnChange?.Invoke();
            UnityEngine.PlayerPrefs.SetString(nameof(SharedData), json);
        }

        public static SharedData GetDefault()
        {
            // Random.Range with int arguments excludes the maximum, so the nickname number runs
            // from 1000 to 9998. Both danger values start at 1000, the minimum the loader clamps
            // to. Kills, Deaths, SkinName and SystemLanguage keep their type defaults.
            var sharedData = new SharedData
            {
                PlayerNickname = string.Format($"Player{UnityEngine.Random.Range(1000, 9999)}"),
                SoundVolume = 0.5f,
                MusicVolume = 0.5f,
                PreferredRegion = CloudRegionCode.none,
                PlayerDangerPublic = 1000,
                PlayerDangerInternal = 1000,
                MaxLeague = ELeagueType.NoLeagueYet,
                GamesCount = 0,
                GameUiLayoutMode = EGameUiLayoutMode.UiLayoutDefault,
                CountShowCustomVideo = 0
            };
            return sharedData;
        }
    }
}
