/*
 * Fetches strings or textures by id through callbacks. It also offers a synchronous string read
 * from cache that returns at once.
 */
using System;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
    public interface IExternalDataProvider
    {
        void GetString(string dataId, Action<bool, string> onLoaded);
        void GetTexture(string dataId, Action<bool, Texture2D> onLoaded);
        string GetStringFromCache(string dataId);
    }
}
