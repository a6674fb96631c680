/*
 * Loads strings or textures by id, reporting success and the value through a callback rather than
 * a return value.
 */
using System;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
    public interface IExternalDataLoader
    {
        void LoadString(string dataId, Action<bool, string> onLoaded);
        void LoadTexture(string dataId, Action<bool, Texture2D> onLoaded);
    }
}
