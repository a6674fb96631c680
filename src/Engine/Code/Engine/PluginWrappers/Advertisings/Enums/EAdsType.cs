/*
 * Flags enum: each value is a separate bit, so Interstitial | Rewarded equals 3.
 */
using System;

namespace Engine.PluginWrappers.Advertisings.Enums
{
    [Flags]
    public enum EAdsType
    {
        Interstitial = 1,
        Rewarded = 2
    }
}
