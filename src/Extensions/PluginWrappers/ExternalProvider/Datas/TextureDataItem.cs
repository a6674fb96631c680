/*
 * Holds a Texture2D together with a DateTime value.
 */
using System;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Datas
{
    public class TextureDataItem
    {
        public DateTime Time { get; set; }
        public Texture2D Texture { get; set; }
    }
}
