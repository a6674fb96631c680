/*
 * Serves strings and textures by id, from local storages first and from the loader otherwise. A
 * string stored less than LifeTimeString seconds ago is returned at once; older or missing strings
 * are reloaded. Only successful responses are written back. Textures have no age check, so any
 * cached texture is returned. The FromCache methods never load.
 */
using System;
using Engine.PluginWrappers.ExternalProvider.Datas;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
    public class ExternalDataProvider : IExternalDataProvider
    {
        /// <summary>
        /// Lifetime in seconds. An entry stored 999 s ago is still served; at 1000 s it is
        /// reloaded.
        /// </summary>
        public const int LifeTimeString = 1000;

        private readonly IExternalStringStorage _stringStorage;
        private readonly IExternalTextureStorage _textureStorage;
        private readonly IExternalDataLoader _externalDataLoader;

        public ExternalDataProvider(IExternalStringStorage stringStorage, IExternalTextureStorage textureStorage, IExternalDataLoader externalDataLoader)
        {
            _stringStorage = stringStorage;
            _textureStorage = textureStorage;
            _externalDataLoader = externalDataLoader;
        }

        public void GetString(string dataId, Action<bool, string> onLoaded)
        {
            var data = _stringStorage.Get(dataId);
            if (!CheckForRelevance(data))
            {
                // If the load fails, any stale entry stays in storage but is not passed on. The
                // callback gets the loader's response instead.
                _externalDataLoader.LoadString(dataId, (success, response) =>
                {
                    if (success)
                    {
                        _stringStorage.Set(dataId, response);
                    }

                    onLoaded?.Invoke(success, response);
                });

            }
            else
            {
                // Cache hits call onLoaded synchronously, before GetString returns. Loads call it
                // whenever the loader does.
                onLoaded?.Invoke(true, data.Data);
            }
        }

        public void GetTexture(string dataId, Action<bool, Texture2D> onLoaded)
        {
            var texture = _textureStorage.Get(dataId);
            if (texture == null)
            {
                _externalDataLoader.LoadTexture(dataId, (success, response) =>
                {
                    if (success)
                    {
                        _textureStorage.Set(dataId, response);
                    }

                    onLoaded?.Invoke(success, response);
                });
            }
            else
            {
                onLoaded?.Invoke(true, texture);
            }
        }

        public string GetStringFromCache(string dataId)
        {
            var data = _stringStorage.Get(dataId);
            return data?.Data;
        }

        public Texture2D GetTextureFromCache(string dataId)
        {
            return _textureStorage.Get(dataId);
        }

        private bool CheckForRelevance(StringDataItem data)
        {
            if (data == null)
            {
                return false;
            }

            // Compares against local DateTime.Now, the same clock ExternalStringStorage uses to
            // stamp entries.
            return (DateTime.Now - data.Time).TotalSeconds < LifeTimeString;
        }

    }
}
