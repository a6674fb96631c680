/*
 * Interstitial ad that is initialized, checked for readiness, shown with a result callback, and
 * disposable.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;

namespace Engine.PluginWrappers.Advertisings.Interfaces
{
    public interface IAdsInterstitial : IDisposable
    {
        bool IsReady { get; }

        void Initialize();
        void Show(Action<EShowResult> onComplited);
    }
}
