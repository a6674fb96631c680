/*
 * Runs the lobby skin shop: for every skin it spawns one pooled shop card and one pooled player
 * model, wires the card's buy and select buttons, and stores the chosen skin in shared data. The
 * constructor builds two tables keyed by currency type, one of purchase handlers and one of
 * price-text behaviours, so each card is handled according to how it is paid for. BinderInitialize
 * must run before Initialization, because creating views and models raises binder events. Show
 * starts a coroutine that enables or disables the buy buttons of ad-priced skins according to
 * rewarded-ad readiness, and Close stops it. Every unlock, whether by soft currency, in-app
 * purchase or watched ads, opens an award window whose confirmation selects the new skin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Data;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Views;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers
{
    public class ShopSkinsController : IShopSkinsController
    {
        /// <summary>
        /// Pool key of the card prefab; each skin's model is spawned from a pool key equal to the
        /// skin's own name.
        /// </summary>
        private const string ShopSkinViewName = "SkinElement";
        private const string ClickSound = "click";
        /// <summary>
        /// Seconds between the rewarded-ad readiness checks made by MonitorAdReady.
        /// </summary>
        private const float TimeRefreshAdsState = 2f;

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IShowVideo _showVideoController;
        private readonly IGameStatisticStorage _gameStatistics;
        private readonly IAudioController _audioController;
        private readonly ISkinsDataProvider _shopSkinsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly SharedData _sharedData;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IShopSkinsStorage _shopSkinsStorage;
        private readonly IAds _adsController;
        private readonly IUnityAPI _unityAPI;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ILobbyAvatarController _lobbyAvatarController;
        private readonly IItemAwardWindowController _awardWindowController;
        private readonly IIconsDataProvider _iconsDataProvider;
        private readonly ITranslator _translator;
        /// <summary>
        /// Only Soft, IAP and Ad have handlers here; a card's buy callback looks up its handler by
        /// the skin's currency type.
        /// </summary>
        private readonly IDictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>> _buyActions;
        /// <summary>
        /// Hard, Soft and IAP share one default text behaviour. Ad skins get their text from a
        /// behaviour built on the skins storage, and RewardComplitedView asks it again after each
        /// watched ad that does not yet unlock the skin.
        /// </summary>
        private readonly IDictionary<ECurrencyType, IGetViewPriceText> _getPriceTextBehaviors;

        /// <summary>
        /// Both dictionaries are keyed by skin name and filled together in CreateViews.
        /// SelectCurrentSkin and MonitorAdReady look up models and views by the same key, so each
        /// view key must have a matching model.
        /// </summary>
        private IDictionary<string, ShopSkinView> _skinViews;
        private IDictionary<string, GameObject> _skinModels;
        private IBinder<EShopSkinsLogicUnit> _binder;
        /// <summary>
        /// A deferred LINQ query over the provider's data, run again each time MonitorAdReady
        /// enumerates it.
        /// </summary>
        private IEnumerable<ShopSkinData> _adSkinsView;

        /// <summary>
        /// Handle to the coroutine started by Show, kept so that Close can stop it.
        /// </summary>
        private IEnumerator _coroutineMonitor;
        /// <summary>
        /// Set by SetAsFirstSkin so that SortByCurrencyType can move this skin back to the front
        /// after reordering.
        /// </summary>
        private ShopSkinData _firstSkinData;

        public ShopSkinsController(
            IWindowFSM<ELobbyWindowType> windowFsm,
            ICurrencyStorage<ECurrencyType> currencyStorage,
            IItemAwardWindowController awardWindowController,
            ILobbyAvatarController lobbyAvatarController,
            IUnityAPI unityAPI,
            ISkinsDataProvider shopSkinsDataProvider,
            IShopSkinsStorage shopSkinsStorage,
            IIconsDataProvider iconsDataProvider,
            IIAPController iapController,
            IAudioController audioController,
            IPoolWrapper poolWrapper,
            SharedData sharedData,
            IAnalyticsEvents analyticsEvents,
            ITranslator translator,
            IAds adsController,
            IShowVideo showVideoController,
            IGameStatisticStorage gameStatistics
            )
        {
            _adsController = adsController;
            _analyticsEvents = analyticsEvents;
            _audioController = audioController;
            _awardWindowController = awardWindowController;
            _currencyStorage = currencyStorage;
            _iapController = iapController;
            _iconsDataProvider = iconsDataProvider;
            _lobbyAvatarController = lobbyAvatarController;
            _poolWrapper = poolWrapper;
            _sharedData = sharedData;
            _shopSkinsDataProvider = shopSkinsDataProvider;
            _shopSkinsStorage = shopSkinsStorage;
            _translator = translator;
            _unityAPI = unityAPI;
            _windowFsm = windowFsm;
            _showVideoController = showVideoController;
            _gameStatistics = gameStatistics;

            _buyActions = new Dictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>>
            {
                [ECurrencyType.Soft] = BuySoftSkin,
                [ECurrencyType.IAP] = BuyIapSkin,
                [ECurrencyType.Ad] = BuyAdSkin
            };

            var defaultPriceText = new DefaultViewPriceText(_currencyStorage);
            _getPriceTextBehaviors = new Dictionary<ECurrencyType, IGetViewPriceText>
            {
                [ECurrencyType.Soft] = defaultPriceText,
                [ECurrencyType.IAP] = defaultPriceText,
                [ECurrencyType.Hard] = defaultPriceText,
                [ECurrencyType.Ad] = new AdViewPriceText(_shopSkinsStorage)
            };

            // Unsubscribed in Dispose.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// Must be called before Initialization: CreateSkinView and CreateSkinModel raise events
        /// through _binder.
        /// </summary>
        public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EShopSkinsLogicUnit.OpenBankButtonPressed, OpenBankButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.RestorePurchasesPressed, RestorePurchasesPressed);
        }

        /// <summary>
        /// Views and models must exist before the saved skin is selected, because selection walks
        /// both dictionaries.
        /// </summary>
        public void Initialization()
        {
            CreateViews();
            SelectCurrentSkin(_sharedData.SkinName);
        }

        private void CreateViews()
        {
            _skinViews = new Dictionary<string, ShopSkinView>();
            _skinModels = new Dictionary<string, GameObject>();

            var data = _shopSkinsDataProvider.GetShopSkinDatas();
            // Each skin's card and model are spawned and attached in ascending SortId order, and
            // its purchase delegate is set at the same time.
            foreach (var skinData in data.OrderBy(s => s.SortId))
            {
                CreateSkinView(skinData);
                CreateSkinModel(skinData);
                SetPurchaseAction(skinData);
            }

            // Filters the same data by currency; the filter is evaluated lazily, not stored as a
            // list.
            _adSkinsView = data.Where(x => x.CurrencyType == ECurrencyType.Ad);
        }

        [Obsolete]
        public void SortByCurrencyType(ECurrencyType currencyType)
        {
            // Before Initialization there are no views, so the call does nothing.
            if (_skinViews == null) return;

            var siblindId = 0;
            var skinViewsCollection = _skinViews.Values;
            // Example: preferring Soft with C(Soft,1), A(Soft,2) and B(Ad,1) gives sibling indices
            // C=0, A=1, B=2.
            var preferSkins = skinViewsCollection.Where(s => s.CurrencyType == currencyType).OrderBy(s => s.SortId);
            var otherSkins = skinViewsCollection.Where(s => s.CurrencyType != currencyType).OrderBy(s => s.SortId);

            foreach (var skinView in preferSkins.Concat(otherSkins))
            {
                skinView.transform.SetSiblingIndex(siblindId);
                siblindId++;
            }

            // Reordering moves the remembered first skin off index 0, so it is put back in front
            // here.
            if (_firstSkinData != null)
            {
                SetAsFirstSkin(_firstSkinData);
            }
        }

        [Obsolete]
        public void SetAsFirstSkin(ShopSkinData skinName)
        {
            if (_skinViews == null) return;

            // Stored even when no view matches, so a later sort will try again.
            _firstSkinData = skinName;

            var skinView = _skinViews.Values.FirstOrDefault(s => s.SkinName == _firstSkinData.Name);
            if (skinView != null)
            {
                skinView.transform.SetSiblingIndex(0);
                // Also refreshes this card's price text through the behaviour for its currency.
                skinView.SetPriceText(_getPriceTextBehaviors[_firstSkinData.CurrencyType].GetPriceText(_firstSkinData));
            }
        }

        private void CreateSkinModel(ShopSkinData skinData)
        {
            var skinModel = _poolWrapper.Spawn(skinData.Name, Vector3.zero, Quaternion.identity);
            _skinModels[skinData.Name] = skinModel;
            _lobbyAvatarController.AddPlayerModel(skinData.Name, skinModel);
            // The binder receives the model's transform so a listener can place it in the scene.
            _binder.InvokeEvent(EShopSkinsLogicUnit.AttachSkinModel, skinModel.transform);
        }

        private void CreateSkinView(ShopSkinData skinData)
        {
            var viewGo = _poolWrapper.Spawn(ShopSkinViewName, Vector3.zero, Quaternion.identity);
            var skinView = viewGo.GetComponent<ShopSkinView>();

            skinView.SetTranslator(_translator);
            skinView.SetName(skinData.Name);
            skinView.SetIcon(skinData.Icon);
            skinView.SetCurrencyType(skinData.CurrencyType);
            skinView.SetSortId(skinData.SortId);
            skinView.SetSkinName(skinData.Name);

            // A card shows as bought if the skin is a default one or is already in the skins
            // storage.
            skinView.SetIsBuyedState(skinData.IsDefault || _shopSkinsStorage.SkinThereIs(skinData.Name));

            // The store price arrives asynchronously. Until it does, the buy button stays disabled
            // and "-" is shown; if the lookup fails, the button stays disabled and a dash remains.
            if (skinData.CurrencyType == ECurrencyType.IAP)
            {
                skinView.IsButtonBuyEnable = false;
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText("-");
                _iapController.GetPriceString(skinData.SKU,
                    (result, price) =>
                    {
                        skinView.IsButtonBuyEnable = result;
                        skinView.SetPriceText(result ? price : "–");
                    }
                );
            }
            else
            {
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText(_getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
            }

            // The callback captures this skin's data and card, and picks the handler from
            // _buyActions when pressed.
            skinView.SetBuyCallback(() =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound);
                _buyActions[skinData.CurrencyType].Invoke(skinData, skinView);
            });

            skinView.SetSelectCallback(() =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound);
                SelectCurrentSkin(skinData.Name);
            });

            _skinViews[skinData.Name] = skinView;
            _binder.InvokeEvent(EShopSkinsLogicUnit.AttachSkinView, skinView.transform);
        }

        private void SetPurchaseAction(ShopSkinData skinData)
        {
            // Registers the skin with the IAP controller and sets a Purchase delegate. The
            // delegate marks the card as bought and sends a transaction analytics event only when
            // the store returns price details.
            _iapController.RegisterPurchase(skinData);
            skinData.Purchase = () =>
            {
                _skinViews[skinData.Name].SetIsBuyedState(true);
                _iapController.GetPriceIsoAndValue(skinData.SKU, (isExist, currency, price, transactionID) =>
                {
                    if (isExist)
                    {
                        _analyticsEvents.SendEventTransaction(skinData.SKU, currency, price, transactionID);
                    }
                });
            };
        }

        private void BuySoftSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // On success, currency is spent, a negative soft-currency amount is reported, and
            // ownership is saved before the card and award window update. Without enough currency,
            // the bank window opens instead.
            if (_currencyStorage.HaveCurrencyForCost(skinData))
            {
                _currencyStorage.SpendCurrency(skinData);
                _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuyItem, skinData.Name,
                    ESoftCurrencyScreen.Shop, -skinData.CurrencyValue);

                _shopSkinsStorage.AddSkin(skinData.Name);
                _shopSkinsStorage.Save();
                skinView.SetIsBuyedState(true);

                ShowSkinItemAwardWindow(skinData);
                return;
            }

            // нет денег
            _windowFsm.Advance(ELobbyWindowType.ShopBank);
        }

        private void BuyIapSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // A progress window covers the store purchase; the callback returns to the skins
            // window whatever the result. The card's bought state is not changed in this method.
            _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _iapController.Purchase(skinData.SKU, (result) =>
            {
                _windowFsm.Advance(ELobbyWindowType.ShopSkins);
                if (result)
                {
                    _gameStatistics.Increment(EStatisticType.PurchaseIAP);
                    ShowSkinItemAwardWindow(skinData);
                }
            });
        }

        private void BuyAdSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // The video controller is tried first and rewarded ads second; if neither is ready,
            // the press does nothing. The video callback counts a reward every time it runs,
            // whereas the rewarded-ad path counts one only on Finished but sends analytics for
            // every result.
            if (_showVideoController.IsReady)
            {
                _showVideoController.Show(clickDownload =>
                {
                    RewardComplitedView(skinData, skinView);
                    _gameStatistics.Increment(EStatisticType.AdsWatch);
                    _analyticsEvents.SendEventCustomVideo(EVideoAdsWatchPlacement.MainScreen, clickDownload);
                });
            }
            else
            {
                if (_adsController.IsReadyRewarded)
                {
                    _adsController.ShowRewarded(result =>
                    {
                        if (result == EShowResult.Finished)
                        {
                            RewardComplitedView(skinData, skinView);
                            _gameStatistics.Increment(EStatisticType.AdsWatch);
                        }

                        _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.MainScreen, result);
                    });
                }
            }
        }

        private void RewardComplitedView(ShopSkinData skinData, ShopSkinView skinView)
        {
            // Each completed view adds 1 to the stored progress, and the skin unlocks when
            // progress equals CurrencyValue. Example: with CurrencyValue 3, the first two views
            // only refresh the price text and the third unlocks the skin.
            _shopSkinsStorage.AddGetProgress(skinData.Name, 1);
            _shopSkinsStorage.Save();
            if (_shopSkinsStorage.GetGetProgress(skinData.Name) == skinData.CurrencyValue)
            {
                _shopSkinsStorage.AddSkin(skinData.Name);
                _shopSkinsStorage.Save();
                skinView.SetIsBuyedState(true);

                ShowSkinItemAwardWindow(skinData);
            }
            else
            {
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText(_getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
            }
        }

        private void ShowSkinItemAwardWindow(ShopSkinData skinData)
        {
            var icon = skinData.Icon;
            // Builds the localisation key by prefixing "SKIN_NAME_" to the skin's name.
            var name = _translator.Get("SKIN_NAME_" + skinData.Name);

            // A true result selects the skin; the award window is closed in both cases.
            _awardWindowController.ShowSkin(icon, name, (result) =>
            {
                if (result)
                {
                    SelectCurrentSkin(skinData.Name);
                }

                _awardWindowController.Close();
            });
        }

        private void SelectCurrentSkin(string skinName)
        {
            // With no saved name, the first skin flagged IsDefault is used.
            if (string.IsNullOrEmpty(skinName))
            {
                skinName = _shopSkinsDataProvider.GetShopSkinDatas().FirstOrDefault(s => s.IsDefault).Name;
            }

            foreach (var skin in _skinViews)
            {
                // Only the card and model whose key matches are selected and activated. A name
                // matching no key leaves every model hidden but is still saved below.
                skin.Value.SetSelectedState(skin.Key == skinName);
                _skinModels[skin.Key].SetActive(skin.Key == skinName);

                if (skin.Key == skinName)
                {
                    _lobbyAvatarController.SelectModel(skin.Key);
                }
            }

            // The chosen name is written to shared data and saved, so Initialization restores it
            // next time.
            _sharedData.SkinName = skinName;
            _sharedData.Save();
        }

        private void OnLanguageChange()
        {
            // The language can change before Initialization has created any views.
            if (_skinViews == null) return;

            foreach (var skinView in _skinViews)
            {
                skinView.Value.Retranslate();
            }
        }

        private void OpenBankButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.ShopBank);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // Besides opening the bank window, this calls FlipTab on the bank-open analytics
            // controller.
            _analyticsEvents.AnalyticsBankOpenController.FlipTab();
        }

        private void CloseButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.SendEventBankOpen(EBankOpenSource.MainScreen);
        }

        private void RestorePurchasesPressed(object someObject)
        {
            // The same flag that gates the restore here also decides, in Show, whether the restore
            // button is enabled.
            if (_iapController.IsRestoringPurchases == false) return;

            _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _iapController.Restore((result) =>
            {
                // Returns to the skins window whatever the restore result.
                _windowFsm.Advance(ELobbyWindowType.ShopSkins);
            });
        }

        public void Show()
        {
            _binder.InvokeEvent(EShopSkinsLogicUnit.RestoreButtonEnable, _iapController.IsRestoringPurchases);
            _binder.InvokeEvent(EShopSkinsLogicUnit.Open, null);

            // Each Show creates a new coroutine and overwrites the stored handle, so Close can
            // stop only the latest one.
            _coroutineMonitor = MonitorAdReady();
            _unityAPI.StartCoroutineDelegate(_coroutineMonitor);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopSkinsLogicUnit.Close, null);

            // The handle is still null if Close runs before any Show.
            if (_coroutineMonitor != null)
            {
                _unityAPI.StopCoroutineDelegate(_coroutineMonitor);
            }
        }

        private IEnumerator MonitorAdReady()
        {
            // One WaitForSeconds instance is reused for every tick.
            WaitForSeconds delay = new WaitForSeconds(TimeRefreshAdsState);
            while (true)
            {
                // Readiness is read once per tick and applied to every ad-priced card, looked up
                // by skin name.
                bool isReady = _adsController.IsReadyRewarded;
                foreach (var skinData in _adSkinsView)
                {
                    _skinViews[skinData.Name].IsButtonBuyEnable = isReady;
                }

                yield return delay;
            }
        }

        public void Dispose()
        {
            // Only removes the language subscription; pooled views and models are not despawned
            // here.
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
