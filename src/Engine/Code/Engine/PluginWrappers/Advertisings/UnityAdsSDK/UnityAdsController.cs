/*
 * Implements IAds on top of the Unity Ads SDK for interstitial and rewarded formats. Banner calls
 * do nothing, and the offerwall reports Failed at once. Initialize starts the SDK with the stored
 * game id and creates only the formats flagged in adsType. A Show call for a format that was not
 * created does nothing and never calls onComplete. The optional onShowAd callback receives true
 * before a show and false after its completion callback.
 */
using System;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
    public class UnityAdsController : IAds
    {
        public bool IsShowing { get; private set; }

        /// <summary>
        /// False when Initialize did not create this format.
        /// </summary>
        public bool IsReadyInterstitial => _adsInterstitial?.IsReady == true;
        public bool IsReadyRewarded => _adsRewarded?.IsReady == true;
        public bool IsReadyOfferwall => false;

        private readonly string _gameId;
        private UnityAdsInterstitial _adsInterstitial;
        private UnityAdsRewarded _adsRewarded;

        private Action<bool> _onShowAd;

        public UnityAdsController(string gameId)
        {
            _gameId = gameId;
        }

        public void Initialize(GameObject gameObject, IUnityAPI unityAPI, EAdsType adsType)
        {
            IsShowing = false;

            Advertisement.Initialize(_gameId);

            // adsType is treated as a flag set: Interstitial | Rewarded creates both formats, and
            // a value with neither flag creates none.
            if ((adsType & EAdsType.Interstitial) > 0)
            {
                _adsInterstitial = new UnityAdsInterstitial();
                _adsInterstitial.Initialize();
            }

            if ((adsType & EAdsType.Rewarded) > 0)
            {
                _adsRewarded = new UnityAdsRewarded();
                _adsRewarded.Initialize();
            }
        }

        public void SetOnShowAd(Action<bool> onShowAd)
        {
            _onShowAd = onShowAd;
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }

        public void ShowInterstitial(Action<EShowResult> onComplete)
        {
            if (_adsInterstitial != null)
            {
                _onShowAd?.Invoke(true);
                _adsInterstitial.Show(result =>
                {
                    // onComplete is called without a null check, so callers must pass one whenever
                    // the format exists.
                    onComplete(result);
                    _onShowAd?.Invoke(false);
                });
            }
        }

        public void ShowRewarded(Action<EShowResult> onComplete)
        {
            if (_adsRewarded != null)
            {
                // Only rewarded shows set IsShowing. Interstitial shows leave it false.
                IsShowing = true;
                _onShowAd?.Invoke(true);
                _adsRewarded.Show(result =>
                {
                    IsShowing = false;
                    onComplete(result);
                    _onShowAd?.Invoke(false);
                });
            }
        }

        public void ShowOfferwall(Action<EShowResult> onComplited)
        {
            // Always fails, since this wrapper has no offerwall.
            onComplited?.Invoke(EShowResult.Failed);
        }

        public void Dispose()
        {
            _adsInterstitial?.Dispose();
            _adsRewarded?.Dispose();
            // Dropping the callback stops any true/false notices from completions that arrive
            // after Dispose.
            _onShowAd = null;
            IsShowing = false;
        }

    }
}
