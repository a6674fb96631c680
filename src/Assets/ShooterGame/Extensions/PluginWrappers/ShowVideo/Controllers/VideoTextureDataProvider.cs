/*
 * Loads video-screen textures from Resources under "Video/" by enum name and caches each result by
 * path.
 */
using System.Collections.Generic;
using Engine.PluginWrappers.ShowVideo.Enums;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Controllers
{
    public class VideoTextureDataProvider : IVideoTextureDataProvider
    {        
        private const string PathForCurrency = "Video/";

        private Dictionary<string, Texture> _cacheSprite;

        public VideoTextureDataProvider()
        {
            _cacheSprite = new Dictionary<string, Texture>();
        }

        public Texture GetSprite(EVideoTextureType spriteType)
        {
            // For example, EVideoTextureType.ButtonClose gives the path "Video/ButtonClose".
            var path = $"{PathForCurrency}{spriteType}";
            return GetSpriteInternal(path);
        }

        private Texture GetSpriteInternal(string path)
        {
            if (!_cacheSprite.ContainsKey(path))
            {
                // Resources.Load returns null for a missing asset. That null is cached too, so the
                // load is not retried.
                _cacheSprite.Add(path, Resources.Load<Texture>(path));
            }
            return _cacheSprite[path];
        }
    }
}
