/*
 * Downloads text and textures from Google Drive by file id and merges concurrent requests for the
 * same id. LoadString and LoadTexture store each callback in a list per id. Only the first request
 * for an id starts a coroutine through the injected IUnityAPI; later requests join the list. When
 * the download ends, every callback in the list gets the success flag and the result, then the id
 * is removed so the next request downloads again. Success means the WWW error string was null or
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
    public class GoogleDriveDataLoader : IExternalDataLoader
    {
        private const string GoogleDriveFormat = "https://drive.google.com/uc?id={0}&export=download";
        
        private readonly IUnityAPI _unityAPI;
        /// <summary>
        /// Pending string callbacks keyed by id. A key exists only while a download for that id is
        /// running.
        /// </summary>
        private readonly Dictionary<string, List<Action<bool, string>>> _subscriberString;
        private readonly Dictionary<string, List<Action<bool, Texture2D>>> _subscriberTextures;

        public GoogleDriveDataLoader(IUnityAPI unityAPI)
        {
            _unityAPI = unityAPI;
            _subscriberString = new Dictionary<string, List<Action<bool, string>>>();
            _subscriberTextures = new Dictionary<string, List<Action<bool, Texture2D>>>();
        }
        
        public void LoadString(string dataId, Action<bool, string> onLoaded)
        {
            // A present id means a download is already running, so this callback waits for it and
            // no second download starts.
            if (_subscriberString.ContainsKey(dataId))
            {
                _subscriberString[dataId].Add(onLoaded);
            }
            else
            {
                _subscriberString.Add(dataId, new List<Action<bool, string>>{onLoaded});
                StartStringLoading(dataId);
            }
        }

        public void LoadTexture(string dataId, Action<bool, Texture2D> onLoaded)
        {
            if (_subscriberTextures.ContainsKey(dataId))
            {
                _subscriberTextures[dataId].Add(onLoaded);
            }
            else
            {
                _subscriberTextures.Add(dataId, new List<Action<bool, Texture2D>>{onLoaded});
                StartTextureLoading(dataId);
            }
        }
        
        private void StartStringLoading(string dataId)
        {
            string url = String.Format(GoogleDriveFormat, dataId);
            _unityAPI.StartCoroutineDelegate(LoadingFromURL(url, (result) =>
            {
                bool isSuccess = string.IsNullOrEmpty(result.error);
                var text = result.text;
                // The key can be missing if Dispose cleared the map during the download. In that
                // case no callback is invoked.
                if (_subscriberString.ContainsKey(dataId))
                    foreach (var subscriber in _subscriberString[dataId]) subscriber?.Invoke(isSuccess, text);
                // Removing the id after notifying makes a later LoadString for the same id start a
                // fresh download instead of joining a finished one.
                _subscriberString.Remove(dataId);
            }));
        }
        
        private void StartTextureLoading(string dataId)
        {
            string url = String.Format(GoogleDriveFormat, dataId);
            _unityAPI.StartCoroutineDelegate(LoadingFromURL(url, (result) =>
            {
                bool isSuccess = string.IsNullOrEmpty(result.error);
                var texture = result.texture;
                if (_subscriberTextures.ContainsKey(dataId))
                    foreach (var subscriber in _subscriberTextures[dataId]) subscriber?.Invoke(isSuccess, texture);
                _subscriberTextures.Remove(dataId);
            }));
        }
        
        private IEnumerator LoadingFromURL (string url, Action<WWW> callback)
        {
            // Polls isDone once per frame, then passes the finished WWW to the callback, which
            // reads error, text or texture from it.
            WWW www = new WWW(url);
            while (!www.isDone) yield return null;
            callback(www);
        }

        public void Dispose()
        {
            // Waiting callbacks are dropped. Running coroutines still finish but find no entry to
            // notify.
            _subscriberString.Clear();
            _subscriberTextures.Clear();
        }
    }
}
