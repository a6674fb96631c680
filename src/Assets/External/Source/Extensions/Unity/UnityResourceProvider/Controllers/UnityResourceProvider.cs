/*
 * Loads assets by path under Unity Resources folders; a single load yields null when nothing of
 * type T matches, and a bulk load yields an empty array.
 */
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using UnityEngine;

namespace Engine.Extensions.Unity.UnityResourceProviders.Controllers
{
	public class UnityResourceProvider : IUnityResourceProvider
	{
		public T LoadAsset<T>(string assetPath) where T : Object
		{
			return Resources.Load<T>(assetPath);
		}

		public T[] LoadAssets<T>(string assetsPath) where T : Object
		{
			return Resources.LoadAll<T>(assetsPath);
		}
	}
}
