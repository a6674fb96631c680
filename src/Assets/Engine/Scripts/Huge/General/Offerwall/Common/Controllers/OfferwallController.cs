/*
 * Picks at most one offer for another app, shows a button for it once its image loads, and, when
 * the player accepts, opens the store page and grants soft currency. Initialization requests
 * player settings, CheckOffers waits for the external offer list or falls back to the internal
 * one, and CheckOfferwalls takes the first eligible offer from GetFreeOffer and CheckOfferItem.
 * Subscribers from SubscribeOfferwallResultState are held until that check finishes and answered
 * at once after it. Storage keeps which offers were accepted and the launch count and play time of
 * the last acceptance, which time and launch thresholds are measured from.
 */
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.Offerwall.AppRuntime.Interfaces;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using ShooterEngine.General.PlayerSettings.Data;
using ShooterEngine.General.PlayerSettings.Interfaces;
using System;
using System.Text;
using UnityEngine;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.ExternalProvider.Interfaces;

namespace ShooterEngine.General.Offerwall.Common.Controllers
{
    public class OfferwallController : IOfferwallController
    {
        /// <summary>
        /// Joined with the offer's PackageNameAndroid in ButtonOfferPress to form the store link.
        /// </summary>
        private const string AppStoreURL = "market://details?id=";
        /// <summary>
        /// Static, so the show event goes out at most once per process across all instances, and
        /// only after an image loads successfully.
        /// </summary>
        private static bool sendEventAnaliticsOfferwallShow;
        private readonly IAppRuntime _appRuntimeController;
        private readonly IOfferwallWindowController _offerwallWindowController;
        private readonly IPlayerSettingsDataProvider _playerSettingsDataProvider;
        private readonly IOfferwallInfoController _offerwallInfoController;
        private readonly IGameStatisticStorage _gameStatisticController;
        private readonly IExternalDataProvider _externalDataProvider;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly IOfferwallInternalDataProvider _offerwallInternalDataProvider;
        private readonly IOfferwallExternalDataProvider _offerwallExternalDataProvider;
        private readonly IOfferwallStorage _offerwallStorage;
        /// <summary>
        /// The offer chosen by CheckOfferwalls, or null when none qualified; ButtonOfferPress reads
        /// it after the button has been shown.
        /// </summary>
        private OfferItemData _currentOfferItem;
        /// <summary>
        /// Set at the end of CheckOfferwalls; from then on, subscribers are answered immediately
        /// instead of being stored.
        /// </summary>
        private bool _offerwallChecked;
        /// <summary>
        /// Holds one pending subscriber; a second subscription before the check replaces the first.
        /// </summary>
        private Action<bool> _onOfferwallStateCallback;

        public OfferwallController(ICurrencyStorage<ECurrencyType> currencyStorage, IPlayerSettingsDataProvider playerSettingsDataProvider,                                                                                    
                                   IOfferwallExternalDataProvider offerwallExternalDataProvider, IOfferwallWindowController offerwallWindowController,
                                   IOfferwallInternalDataProvider offerwallInternalDataProvider, IOfferwallInfoController offerwallInfoController,
                                   IGameStatisticStorage gameStatisticController, IAnalyticsEvents analyticsEvents,                                
                                   IAppRuntime appRuntimeController, IOfferwallStorage offerwallStorage, IExternalDataProvider externalDataProvider)
        {
            _offerwallWindowController = offerwallWindowController;
            _currencyStorage = currencyStorage;
            _appRuntimeController = appRuntimeController;
            _offerwallInternalDataProvider = offerwallInternalDataProvider;
            _offerwallExternalDataProvider = offerwallExternalDataProvider;
            _offerwallStorage = offerwallStorage;
            _playerSettingsDataProvider = playerSettingsDataProvider;
            _analyticsEvents = analyticsEvents;
            _offerwallInfoController = offerwallInfoController;
            _gameStatisticController = gameStatisticController;
            _externalDataProvider = externalDataProvider;

            // The press handler is wired up here, but the button only appears after
            // _currentOfferItem has been set and given an icon.
            _offerwallInfoController.SetOnOfferwallButtonPress(ButtonOfferPress);
        }

        public void Initialization()
        {
            // Nothing is checked until this is called; the settings arrive through a callback, and
            // their package name is the one GetFreeOffer skips.
            _playerSettingsDataProvider.GetPlayerSettings(CheckOffers);
        }  

        public void SubscribeOfferwallResultState(Action<bool> offerwallState)
        {
            // After the check, the answer is whether an offer was chosen, which is true even if
            // that offer's image failed to load.
            if (_offerwallChecked) offerwallState?.Invoke(_currentOfferItem != null);
            else _onOfferwallStateCallback = offerwallState;
        }

        private void CheckOffers(PlayerSettingsData playerSettings)
        {
            // A load failure takes precedence and switches to the internal list; if the external
            // list is still loading, the same check runs again once OnLoaded fires.
            if (_offerwallExternalDataProvider.IsLoadFail) CheckOfferwalls(playerSettings, _offerwallInternalDataProvider);
            else if (_offerwallExternalDataProvider.IsLoaded) CheckOfferwalls(playerSettings, _offerwallExternalDataProvider);
            else _offerwallExternalDataProvider.OnLoaded += () => CheckOffers(playerSettings);
        }

        private void CheckOfferwalls(PlayerSettingsData playerSettings, IOfferwallDataProvider offerwallDataProvider)
        {
            _currentOfferItem = GetFreeOffer(playerSettings.PackageName, offerwallDataProvider);
            // Copied to a local because the field is cleared below before the asynchronous texture
            // callback may run; the lambda still reaches the subscriber through this copy.
            Action<bool> offerwallStateCallback = _onOfferwallStateCallback;

            if (_currentOfferItem != null)
            {
                // The button is shown and the subscriber is told true only on success; on failure,
                // neither happens, and the subscriber gets no call.
                _externalDataProvider.GetTexture(_currentOfferItem.ImageID, (success, texture) =>
                {
                    if (success)
                    {
                        if (!sendEventAnaliticsOfferwallShow)
                        {
                            _analyticsEvents.SendEventOfferwallShow(_appRuntimeController.NumberLaunch, _appRuntimeController.TotalTime);
                            sendEventAnaliticsOfferwallShow = true;
                        }

                        // The sprite covers the whole texture with its pivot at the centre.
                        Rect rect = new Rect(0, 0, texture.width, texture.height);
                        Vector2 vector = new Vector2(0.5f, 0.5f);
                        _currentOfferItem.Icon = Sprite.Create(texture, rect, vector);

                        _offerwallInfoController.ShowButton(_currentOfferItem);

                        offerwallStateCallback?.Invoke(true);
                    }
                });
            }
            else
            {
                // With no offer, the pending subscriber is told false synchronously.
                _onOfferwallStateCallback?.Invoke(false);
            }

            _onOfferwallStateCallback = null;
            _offerwallChecked = true;
        }

        private OfferItemData GetFreeOffer(string packageName, IOfferwallDataProvider offerwallDataProvider)
        {
            // When the runtime is not enabled, no offer is ever returned.
            if (_appRuntimeController.Enable)
            {
                for (int i = 0; i < offerwallDataProvider.OffersCount; i++)
                {
                    OfferItemData offer = offerwallDataProvider.GetOffer(i);

                    // Skips offers for the settings' own package and offers already marked as
                    // shown, which ButtonOfferPress does after an acceptance.
                    if (offer.PackageName == packageName || _offerwallStorage.GetOfferShowState(offer.Id))
                    {
                        continue;
                    }

                    // The first offer that passes, in provider order, wins; later ones are not
                    // examined.
                    if (CheckOfferItem(offer, _offerwallStorage))
                    {
                        return offer;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Builds multi-line text naming each threshold the offer misses, using the same tests as
        /// CheckOfferItem. For example, with TotalTime 500, LastTotalTime 200 and MinTotalTime 600,
        /// the gap of 300 is below 600, so "fail to MinTotalTime: 300" is appended.
        /// </summary>
        private string OfferwallDebug(OfferItemData offer, IOfferwallStorage storage)
        {
            var failReason = new StringBuilder("Check offerwall for" + offer.PackageName + Environment.NewLine);

            if (_appRuntimeController.TotalTime - storage.LastTotalTime < offer.MinTotalTime)
            {

                failReason.AppendLine("fail to MinTotalTime: " + (_appRuntimeController.TotalTime - storage.LastTotalTime));
            }

            if (_appRuntimeController.NumberLaunch - storage.LastNumberLaunch < offer.MinNumberLaunch)
            {

                failReason.AppendLine("fail to MinNumberLaunch: " + (_appRuntimeController.NumberLaunch - storage.LastNumberLaunch));
            }

            if (_gameStatisticController.Get(EStatisticType.AdsWatch) < offer.MinAdsCount)
            {

                failReason.AppendLine("fail to MinAdsCount: " + _gameStatisticController.Get(EStatisticType.AdsWatch));
            }

            if (_gameStatisticController.Get(EStatisticType.GameStart) < offer.MinGameStart)
            {

                failReason.AppendLine("fail to MinGameStart: " + _gameStatisticController.Get(EStatisticType.GameStart));
            }

            if (_gameStatisticController.Get(EStatisticType.GameWin) < offer.MinGameWin)
            {

                failReason.AppendLine("fail to MinGameWin: " + _gameStatisticController.Get(EStatisticType.GameWin));
            }

            if (_gameStatisticController.Get(EStatisticType.GameLose) < offer.MinGameLose)
            {

                failReason.AppendLine("fail to MinGameLose: " + _gameStatisticController.Get(EStatisticType.GameLose));
            }

            if (_gameStatisticController.Get(EStatisticType.PurchaseIAP) < offer.MinPurchaseIAP)
            {

                failReason.AppendLine("fail to MinPurchaseIAP: " + _gameStatisticController.Get(EStatisticType.PurchaseIAP));
            }

            return failReason.ToString();
        }
        /// <summary>
        /// Every threshold must be met. Time and launches count from the last accepted offer, while
        /// the statistics are totals. For example, with NumberLaunch 12, LastNumberLaunch 10 and
        /// MinNumberLaunch 3, the gap of 2 is below 3, so this returns false.
        /// </summary>
        private bool CheckOfferItem(OfferItemData offer, IOfferwallStorage storage)
        {
            if (_appRuntimeController.TotalTime - storage.LastTotalTime < offer.MinTotalTime)
            {
                return false;
            }

            if (_appRuntimeController.NumberLaunch - storage.LastNumberLaunch < offer.MinNumberLaunch)
            {
                return false;
            }

            if (_gameStatisticController.Get(EStatisticType.AdsWatch) < offer.MinAdsCount)
            {
                return false;
            }

            if (_gameStatisticController.Get(EStatisticType.GameStart) < offer.MinGameStart)
            {
                return false;
            }

            if (_gameStatisticController.Get(EStatisticType.GameWin) < offer.MinGameWin)
            {
                return false;
            }

            if (_gameStatisticController.Get(EStatisticType.GameLose) < offer.MinGameLose)
            {
                return false;
            }

            if (_gameStatisticController.Get(EStatisticType.PurchaseIAP) < offer.MinPurchaseIAP)
            {
                return false;
            }

            return true;
        }
        private void ButtonOfferPress()
        {
            // The window reports whether the player accepted; the click event is sent for both
            // answers.
            _offerwallWindowController.Show(_currentOfferItem, (result) => 
            {
                if (result)
                {
                    // On acceptance, the store page opens and the prize is added before the state
                    // is persisted; the button is then hidden.
                    Application.OpenURL(AppStoreURL + _currentOfferItem.PackageNameAndroid);

                    _currencyStorage.AddCurrency(ECurrencyType.Soft, _currentOfferItem.Prize);
                    // Marking the offer as shown removes it from later GetFreeOffer passes, and
                    // SetLastShow restarts the time and launch gaps that the next offer is
                    // measured against.
                    _offerwallStorage.SetOfferShowState(_currentOfferItem.Id, true);
                    _offerwallStorage.SetLastShow(_appRuntimeController.NumberLaunch, _appRuntimeController.TotalTime);
                    _offerwallStorage.Save();

                    _offerwallInfoController.SetIsShowOfferwall(false);
                    _offerwallInfoController.HideButton();
                }

                _analyticsEvents.SendEventOfferwallClick(result, _appRuntimeController.NumberLaunch, _appRuntimeController.TotalTime);
            });
        }
    }
}
