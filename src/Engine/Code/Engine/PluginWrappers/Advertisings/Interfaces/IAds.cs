/*
 * Rewarded ad access: showing and ready states, a show-state callback, and display with a result
 * callback.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;

namespace Engine.PluginWrappers.Advertisings.Interfaces
{
    public interface IAds
    {
        bool IsShowing { get; }
        bool IsReadyRewarded { get; }

        void SetOnShowAd(Action<bool> onShowAd);
        void ShowRewarded(Action<EShowResult> onComplete);
    }
}
