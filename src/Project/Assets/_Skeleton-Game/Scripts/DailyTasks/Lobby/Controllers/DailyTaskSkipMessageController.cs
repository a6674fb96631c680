/*
 * Drives the confirmation dialog for skipping a daily task. Show builds a
 * DailyTaskSkipMessageWindowData from translated strings, currency icons and the player's balance
 * or ad readiness, and sends it to the view through the binder. The view's apply and cancel
 * presses come back through the same binder and report true or false to the callback passed to
 * Show. BinderInitialize must run before Show or Close, since both send events through the stored
 * binder.
 */
using System;
using UnityEngine;
using Engine.LBV;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;
using ShooterEngine.General.DailyTasks.Lobby.Data;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;

namespace ShooterEngine.General.DailyTasks.Lobby.Controllers
{
    public class DailyTaskSkipMessageController : IDailyTaskSkipMessage
    {
        #region PrivateVars

        private readonly IIconsDataProvider _iconsProvider;
        private readonly ITranslator _translator;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IAds _adsController;

        /// <summary>
        /// Callback for the currently open dialog; it is cleared after the first button press, so
        /// one Show reports at most once.
        /// </summary>
        private Action<bool> _onClosed;

        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;

        #endregion PrivateVars

        public DailyTaskSkipMessageController(IIconsDataProvider iconsProvider, ITranslator translator, IAds adsController, ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _iconsProvider = iconsProvider;
            _adsController = adsController;
            _translator = translator;
            _currencyStorage = currencyStorage;
        }

        #region BinderExecution

        /// <summary>
        /// Subscribes to the two button events the view sends; the view itself listens for Show and
        /// Close.
        /// </summary>
        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress, ButtonApplyPress); 
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress, ButtonCancelPress); 
        }

        /// <summary>
        /// Stores the callback, replacing any earlier one not yet answered, then sends the data
        /// with the Show event. complitedCurrency and complitedPrice fill the reward side of the
        /// dialog, shown next to the skip cost.
        /// </summary>
        public void Show(ECurrencyType skipCurrency, int skipPrice, ECurrencyType complitedCurrency, int complitedPrice, Action<bool> onClosed)
        {
            _onClosed = onClosed;
            var windowData = new DailyTaskSkipMessageWindowData()
            {
                Message = _translator.Get("DAILY_TASK_MSG"),
                MessageSkip = GetMessageSkipTask(skipCurrency),
                MessageComplited = _translator.Get("DAILY_TASK_MSG_COMPLITED"),
                PriceSkip = skipPrice,
                PriceComplited = complitedPrice,
                SpriteSkipIcon = _iconsProvider.GetCurrencySprite(skipCurrency),
                SpriteComplitedIcon = _iconsProvider.GetCurrencySprite(complitedCurrency),
                ButtonApplyEnable = GetButtonApplyEnableState(skipCurrency, skipPrice),
                IsShowSkipPrice = GetShowSkipPriceState(skipCurrency, skipPrice)
            };

            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Show, windowData);
        }

        /// <summary>
        /// Ad skips get their own text; every other currency gets the shared skip text.
        /// </summary>
        private string GetMessageSkipTask(ECurrencyType currency)
        {
            if (currency == ECurrencyType.Ad)
                return _translator.Get("DAILY_TASK_MSG_SKIP_AD");

            return _translator.Get("DAILY_TASK_MSG_SKIP");
        }

        public void Close()
        {
            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Close, null); 
        }

        #endregion BinderExecution

        #region BinderListener

        /// <summary>
        /// Reports false and clears the callback; hiding the dialog is left to the caller, which
        /// calls Close.
        /// </summary>
        private void ButtonCancelPress(object someObject)
        {
            if (_onClosed != null)
                _onClosed(false);

            _onClosed = null;
        }

        /// <summary>
        /// Reports true; the caller then pays or shows an ad and calls Close itself.
        /// </summary>
        private void ButtonApplyPress(object someObject)
        {
            if (_onClosed != null)
                _onClosed(true);

            _onClosed = null;
        }

        #endregion BinderListener

        #region PrivateMethods

        /// <summary>
        /// The price row is hidden for ad skips, which cost a watched ad rather than an amount.
        /// </summary>
        private bool GetShowSkipPriceState(ECurrencyType currency, int price)
        {
            if (currency == ECurrencyType.Ad)
                return false;

            return true;
        }

        /// <summary>
        /// Apply is enabled for an ad skip only when a rewarded ad is ready, and for Soft only when
        /// the storage reports enough currency for the price. For any other currency it is always
        /// enabled.
        /// </summary>
        private bool GetButtonApplyEnableState(ECurrencyType currency, int price)
        {
            if (currency == ECurrencyType.Ad)
                return _adsController.IsReadyRewarded;
            if (currency == ECurrencyType.Soft)
                return _currencyStorage.HaveCurrencyForCost(currency, price);

            return true;
        }

        #endregion PrivateMethods

        /// <summary>
        /// Drops a pending callback, so a press arriving afterwards calls nothing.
        /// </summary>
        public void Dispose()
        {
            _onClosed = null;
        }
    }
}
