/*
 * Contract that supplies the texture for each video button type.
 */
using Engine.PluginWrappers.ShowVideo.Enums;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Interfaces
{
    public interface IVideoTextureDataProvider
    {
        Texture GetSprite(EVideoTextureType spriteType);
    }
}
