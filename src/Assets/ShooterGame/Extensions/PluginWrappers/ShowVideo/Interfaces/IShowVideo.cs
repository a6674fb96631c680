/*
 * Video logic over EShowVideoLogicUnit units, with a readiness flag and a show call that reports a
 * bool.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.ShowVideo.Enums;

namespace Engine.PluginWrappers.ShowVideo.Interfaces
{
    public interface IShowVideo : ILogic<EShowVideoLogicUnit>
    {
        bool IsReady { get; }

        void Show(Action<bool> onComplited);
    }
}
