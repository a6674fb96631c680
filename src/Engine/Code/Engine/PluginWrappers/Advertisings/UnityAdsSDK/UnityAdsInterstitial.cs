/*
 * Interstitial format on Unity Ads with a fixed placement; readiness is asked of the SDK on each
 * check. Show reports Finished as soon as the show is requested, not when the ad ends. It reports
 * Failed when the placement is not ready.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
    public class UnityAdsInterstitial : Interfaces.IAdsInterstitial
    {
        private const string PlacementID = "video";

        public bool IsReady => Advertisement.IsReady(PlacementID);

        public void Initialize()
        {

        }

        public void Show(Action<EShowResult> onComplited)
        {
            if(IsReady)
            {
                Advertisement.Show(PlacementID);
                onComplited?.Invoke(EShowResult.Finished);
            }
            else
            {
                onComplited?.Invoke(EShowResult.Failed);
            }
        }

        public void Dispose()
        {

        }
    }
}
