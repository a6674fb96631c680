/*
 * Loads PlayerSettings.json from streaming assets with a WWW request run as a coroutine through
 * IUnityAPI, and hands the parsed PlayerSettingsData to callers. GetPlayerSettings answers at once
 * when data is present and otherwise queues the callback. LoadAssets drains that queue after a
 * successful parse. Load must be called, or queued callbacks never run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.General.PlayerSettings.Data;
using ShooterEngine.General.PlayerSettings.Interfaces;
using LitJson;
using UnityEngine;

namespace ShooterEngine.General.PlayerSettings.Controllers
{
    public class PlayerSettingsDataProvider : IPlayerSettingsDataProvider
    {
        public static readonly string AssetsPath = Path.Combine(Application.streamingAssetsPath, "PlayerSettings.json");
        private const string FileName = "PlayerSettings.json";

        private readonly IUnityAPI _unityAPI;
        private PlayerSettingsData _playerSettings;
        private List<Action<PlayerSettingsData>> _actionsList;

        public PlayerSettingsDataProvider(IUnityAPI unityAPI)
        {
            _actionsList = new List<Action<PlayerSettingsData>>();
            _unityAPI = unityAPI;
        }

        public void Load()
        {
            _unityAPI.StartCoroutineDelegate(LoadAssets(AssetsPath));
        }

        private IEnumerator LoadAssets(string assetPath)
        {
            WWW www = new WWW(assetPath);
            yield return www;

            // On a request error the message is logged and queued callbacks stay pending, because
            // the list is cleared only after a successful parse.
            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    _playerSettings = JsonMapper.ToObject<PlayerSettingsData>(www.text);
                    foreach (var action in _actionsList)
                    {
                        action?.Invoke(_playerSettings);
                    }
                    _actionsList.Clear();
                }
                else
                {
                    Debug.LogError(www.error);
                }
            }
        }

        /// <summary>
        /// Callbacks registered before loading run in registration order once parsing succeeds, and
        /// each one is invoked once.
        /// </summary>
        public void GetPlayerSettings(Action<PlayerSettingsData> onLoaded)
        {
            if (_playerSettings == null)
            {
                _actionsList.Add(onLoaded);
            }
            else
            {
                onLoaded?.Invoke(_playerSettings);
            }
        }

        public void Dispose()
        {
            _actionsList = null;
        }
    }
}
