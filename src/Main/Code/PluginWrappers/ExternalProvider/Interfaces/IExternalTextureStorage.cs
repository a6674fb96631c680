/*
 * Keyed texture store: Set stores a Texture2D and Get reads it back.
 */
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
    public interface IExternalTextureStorage
    {
        Texture2D Get(string key);
        void Set(string key, Texture2D texture);
    }
}
