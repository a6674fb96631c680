/*
 * Fills and opens the offerwall window and reports how it was closed. Show turns an offer into
 * OfferwallWindowData with translated, highlighted texts, stores the caller's callback and raises
 * Show. The select button, the close button or a call to Close then raises Close and passes true
 * for select, false otherwise. The callback is cleared after it runs, so each Show produces at
 * most one result.
 */
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.Offerwall.Common.Data;
using ShooterEngine.General.Offerwall.Common.Enums;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using System;

namespace ShooterEngine.General.Offerwall.Common.Controllers
{
    public class OfferwallWindowController : IOfferwallWindowController, ILogic<EOfferwallWindowLogicUnit>, IDisposable
    {
        private readonly IIconsDataProvider _iconsDataProvider;
        private readonly ITranslator _translator;
        private Action<bool> _onWindowClose;
        private IBinder<EOfferwallWindowLogicUnit> _binder;

        public OfferwallWindowController(IIconsDataProvider iconsDataProvider,ITranslator translator)
        {
            _iconsDataProvider = iconsDataProvider;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EOfferwallWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.ButtonSelectPress, OnSelectPress);
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.ButtonClosePress, OnClosePress);
        }

        public void Show(OfferItemData offerItem, Action<bool> onWindowClose)
        {
            // Each translated string serves as a format with one placeholder; for a Prize of 100
            // the argument becomes "<color=yellow>100</color>".
            OfferwallWindowData windowData = new OfferwallWindowData
            {
                Title = string.Format(_translator.Get("OFFERWALL_WINDOW_TITLE"), SetColor(offerItem.Title)),
                Caption = string.Format(_translator.Get("OFFERWALL_WINDOW_CAPTION"), SetColor(offerItem.Prize)),
                ButtonText = string.Format(_translator.Get("OFFERWALL_WINDOW_BUTTON"), SetColor(offerItem.Prize)),
                OfferIcon = offerItem.Icon,
                CurrencyIcon = _iconsDataProvider.GetCurrencySprite(offerItem.CurrencyType)
            };

            // A second Show before the window closes replaces the earlier callback, which then
            // never runs.
            _onWindowClose = onWindowClose;
            _binder.InvokeEvent(EOfferwallWindowLogicUnit.Show, windowData);
        }

        public void Close()
        {
            // A programmatic close takes the same path as the close button, so the caller receives
            // false.
            OnClosePress(null);
        }

        private void OnClosePress(object someObject)
        {
            _binder.InvokeEvent(EOfferwallWindowLogicUnit.Close);
            _onWindowClose?.Invoke(false);
            _onWindowClose = null;
        }

        private void OnSelectPress(object someObject)
        {          
            _binder.InvokeEvent(EOfferwallWindowLogicUnit.Close);
            _onWindowClose?.Invoke(true);
            _onWindowClose = null;
        }

        /// <summary>
        /// Wraps any value in a Unity rich-text colour tag by string concatenation, so a null value
        /// leaves the tag body empty.
        /// </summary>
        private string SetColor(object message)
        {
            return "<color=yellow>" + message + "</color>";
        }

        public void Dispose()
        {
            _onWindowClose = null;
        }
    }
}
