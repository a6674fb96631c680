/*
 * Declares loading one Unity asset, or every asset of a type, from a resource path.
 */
using UnityEngine;

namespace Engine.Extensions.Unity.UnityResourceProviders.Interfaces
{
    public interface IUnityResourceProvider
    {
        T LoadAsset<T>(string assetPath) where T : Object;
        T[] LoadAssets<T>(string assetsPath) where T : Object;
    }
}
