/*
 * Lobby version of the offerwall button controller. Besides toggling visibility through the
 * binder, it sends the view a translated label and the offer's currency sprite. It also resends
 * the label whenever the translator reports a language change. The constructor subscribes to that
 * change and Dispose unsubscribes, so Dispose is what detaches this controller from the
 * translator. BinderInitialize must run before any show, hide or language change reaches the
 * binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using System;

namespace ShooterEngine.General.Offerwall.Common.Controllers
{
    public class OfferwallInfoControllerLobby : IOfferwallInfoController, ILogic<EOfferwallInfoLogicUnit>, IDisposable
    {
        private readonly ITranslator _translator;
        private readonly IIconsDataProvider _iconsDataProvider;
        private Action _onButtonPress;
        private bool _isShowOfferwall;
        private IBinder<EOfferwallInfoLogicUnit> _binder;

        public OfferwallInfoControllerLobby(ITranslator translator, IIconsDataProvider iconsDataProvider)
        {
            _translator = translator;
            _iconsDataProvider = iconsDataProvider;

            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;         
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.ButtonOfferPress, ButtonOfferPress);
        }

        public void SetOnOfferwallButtonPress(Action onButtonPress)
        {
            _onButtonPress = onButtonPress;
        }

        public void SetIsShowOfferwall(bool state)
        {
            _isShowOfferwall = state;
        }

        public void ShowButton(OfferItemData offer)
        {
            // Message and currency are sent before Show so the view already has its content when
            // it becomes active. The flag turns repeat calls into no-ops until
            // SetIsShowOfferwall(false) clears it.
            if(_isShowOfferwall == false)
            {
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetMessage, _translator.Get("OFFERWALL_BUTTON"));
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetCurrency, _iconsDataProvider.GetCurrencySprite(offer.CurrencyType));
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.Show);
                _isShowOfferwall = true;
            }
        }

        public void HideButton()
        {
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.Hide);
        }

        /// <summary>
        /// Sends the retranslated label whether or not the button is shown, so a hidden button
        /// reappears in the current language.
        /// </summary>
        private void OnLanguageChange()
        {
            var offerDescription = _translator.Get("OFFERWALL_BUTTON");
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.SetMessage, offerDescription);
        }

        private void ButtonOfferPress(object someObject)
        {
            _onButtonPress?.Invoke();
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
            _onButtonPress = null;
        }
    }
}
