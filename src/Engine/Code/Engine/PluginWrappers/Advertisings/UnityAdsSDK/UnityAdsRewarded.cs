/*
 * Rewarded format on Unity Ads with a fixed placement. Show does not check readiness itself. The
 * result arrives later through the SDK's result callback and is cast straight to EShowResult, so
 * that enum's numbers must match the SDK's ShowResult.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
    public class UnityAdsRewarded : Interfaces.IAdsRewarded
    {
        private const string PlacementID = "rewardedVideo";

        public bool IsReady => Advertisement.IsReady(PlacementID);

        public void Initialize()
        {

        }

        public void Show(Action<EShowResult> onComplited)
        {
            ShowOptions options = new ShowOptions { resultCallback = result => onComplited?.Invoke((EShowResult)result) };

            Advertisement.Show(PlacementID, options);
        }

        public void Dispose()
        {

        }
    }
}
