/*
 * Runs the bank tab of the lobby shop: it builds one pooled offer view per in-app purchase entry,
 * routes button events through a binder shared with the bank view, and completes purchases.
 * BinderInitialize must run before Initialization, Show or Close, since each of them raises events
 * on the stored binder, and the data provider must already be loaded or Initialization throws. A
 * buy press moves the window state machine to a progress window, and the purchase callback returns
 * it to the bank and, on success, credits soft currency, shows the award and reports analytics and
 * statistics. Dispose detaches the language-change handler registered in the constructor.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Data;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Views;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Controllers
{
    public class ShopBankController : IShopBankController, IDisposable
    {
        private const string ClickSound = "click";
        private const string IapViewName = "IAPElement";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IShopIAPsDataProvider _shopIaPsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ITranslator _translator;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly IGameStatisticStorage _gameStatistics;
        /// <summary>
        /// Views spawned by the latest Initialization call; kept so a language change can re-render
        /// each of their texts.
        /// </summary>
        private readonly IList<ShopIAPView> _iapViews;

        private IBinder<EShopBankLogicUnit> _binder;

        public ShopBankController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController,
            IIAPController iapController, IShopIAPsDataProvider shopIaPsDataProvider, IPoolWrapper poolWrapper,
            ICurrencyStorage<ECurrencyType> currencyStorage, IWindowFSM<ELobbyWindowType> windowFSM,
            IAnalyticsEvents analyticsEvents, IItemAwardWindowController itemAwardWindowController,
            ITranslator translator, IGameStatisticStorage gameStatistics)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _shopIaPsDataProvider = shopIaPsDataProvider;
            _poolWrapper = poolWrapper;
            _currencyStorage = currencyStorage;
            _iapController = iapController;
            _analyticsEvents = analyticsEvents;
            _translator = translator;
            _itemAwardWindowController = itemAwardWindowController;
            _gameStatistics = gameStatistics;

            _iapViews = new List<ShopIAPView>();

            // Subscribed for the controller's whole life; Dispose is the only place that removes
            // it, so without Dispose the translator keeps calling this instance.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;

            // The view raises these two events from its button clicks; both handlers ignore the
            // payload object.
            _binder.AddListenerObject(EShopBankLogicUnit.OpenSkinsButtonPressed, OpenSkinsButtonPressed);
            _binder.AddListenerObject(EShopBankLogicUnit.CloseButtonPressed, CloseButtonPressed);
        }

        public void Initialization()
        {
            // The list is rebuilt on every call, so it tracks just the views spawned by this call.
            _iapViews.Clear();

            foreach (var shopIapData in _shopIaPsDataProvider.GetShopIAPDatas())
            {
                var viewObject = _poolWrapper.Spawn(IapViewName, Vector3.zero, Quaternion.identity, null);
                var iapView = viewObject.GetComponent<ShopIAPView>();
                _iapViews.Add(iapView);

                iapView.SetTranslator(_translator);
                iapView.SetIcon(shopIapData.Icon);
                iapView.SetAmountText(shopIapData.SoftAmount, shopIapData.Bonus);
                // The buy button stays disabled with a placeholder price until the store reports a
                // price; if the lookup fails it stays disabled and shows a dash, so an unpriced
                // offer can't be bought.
                iapView.IsButtonBuyEnable = false;
                iapView.SetPriceText("-");
                _iapController.GetPriceString(shopIapData.SKU, (result, price) =>
                {
                    iapView.IsButtonBuyEnable = result;
                    iapView.SetPriceText(result ? price : "–");
                });
                // The foreach variable is fresh on each iteration, so each view's callback buys
                // its own entry rather than the last one.
                iapView.SetBuyCallback(() => { PurchaseItem(shopIapData); });

                // Hands the transform to the bank view, which parents it under its offers
                // container and resets its scale.
                _binder.InvokeEvent(EShopBankLogicUnit.AttachView, iapView.transform);
            }
        }

        private void PurchaseItem(ShopIAPData shopIapData)
        {
            // Switching to the progress window first covers the bank while the store works; the
            // callback below returns to the bank on both success and failure.
            _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);

            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _iapController.Purchase(shopIapData.SKU, purchaseResult =>
            {
                _windowFsm.Advance(ELobbyWindowType.ShopBank);

                if (purchaseResult)
                {
                    // The "## ###" pattern puts a literal space between digit groups, so 1500
                    // shows as "1 500".
                    _itemAwardWindowController.ShowCurrency(ECurrencyType.Soft, _translator.Get("REWARD"),
                        shopIapData.SoftAmount.ToString("## ###"),
                        result => { _itemAwardWindowController.Close(); });

                    _currencyStorage.AddCurrency(ECurrencyType.Soft, shopIapData.SoftAmount);
                    _analyticsEvents.SendEventSoftCurrency(
                        General.AnalyticsEvents.Enums.ESoftCurrencyCategory.BuySoft, string.Empty,
                        General.AnalyticsEvents.Enums.ESoftCurrencyScreen.Shop, shopIapData.SoftAmount);
                    _gameStatistics.Increment(EStatisticType.PurchaseIAP);

                    // The transaction event needs the store's currency code, price and transaction
                    // ID, so it is sent from a second lookup and dropped when that lookup fails;
                    // the currency has already been credited by then.
                    _iapController.GetPriceIsoAndValue(shopIapData.SKU, (result, currency, price, transactionID) =>
                    {
                        if (result)
                        {
                            _analyticsEvents.SendEventTransaction(
                                shopIapData.SKU, currency, price, transactionID);
                        }
                    });
                }
            });
        }

        private void OpenSkinsButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.ShopSkins);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.AnalyticsBankOpenController.FlipTab();
        }

        private void CloseButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _analyticsEvents.SendEventBankOpen(General.AnalyticsEvents.Enums.EBankOpenSource.MainScreen);
        }

        /// <summary>
        /// Re-renders each amount text so the translated FREE and TOTAL words follow the new
        /// language.
        /// </summary>
        private void OnLanguageChange()
        {
            foreach (var iapView in _iapViews)
            {
                iapView.UpdateTranslation();
            }
        }

        public void Show()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Close);
        }

        public void Dispose()
        {
            // Undoes the subscription made in the constructor, which would otherwise outlive the
            // controller.
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
