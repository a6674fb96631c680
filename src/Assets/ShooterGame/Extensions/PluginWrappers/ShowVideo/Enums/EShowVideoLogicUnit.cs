/*
 * Names the units exchanged between video logic and its view. Each LogicUnit attribute gives the
 * payload type, or none when the unit carries no value.
 */
using Engine.LBV.Components;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Enums
{
    public enum EShowVideoLogicUnit
    {
        [LogicUnit(typeof(Texture))] SetTextureButtonClose,
        [LogicUnit(typeof(Texture))] SetTextureButtonDownload,
        [LogicUnit(typeof(string))] PrepareVideo,
        [LogicUnit(typeof(bool))] OnPrepared,
        [LogicUnit] ShowVideo,
        [LogicUnit] OnShowed,
        [LogicUnit(typeof(bool))] OnClose
    }
}
