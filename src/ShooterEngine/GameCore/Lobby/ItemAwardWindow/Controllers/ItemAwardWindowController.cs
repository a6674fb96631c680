/*
 * Drives a reward popup through a binder. BinderInitialize must run before any Show or Close call,
 * because it stores the binder and subscribes the two button handlers. Each Show call stores one
 * closing callback, replacing any earlier one that has not fired, and sends the window data as a
 * Show event. The select button reports true and the close button reports false. The callback is
 * then cleared, so it fires at most once per show.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Data;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Controllers
{
    public class ItemAwardWindowController : IItemAwardWindowController, ILogic<EItemAwardWindowLogicUnity>, IDisposable
    {
        private readonly IIconsDataProvider _iconProvider;
        private readonly ITranslator _translator;
        private Action<bool> _onClosed;

        private IBinder<EItemAwardWindowLogicUnity> _binder;

        public ItemAwardWindowController(IIconsDataProvider iconProvider, ITranslator translator)
        {
            _iconProvider = iconProvider;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonSelectPress, ButtonSelectPress);
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonClosePress, ButtonClosePress);
        }

        public void ShowSkin(Sprite sprite, string title, Action<bool> onClosed)
        {
            _onClosed = onClosed;

            var data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Skin,
                Sprite = sprite,
                Title = title,
                Caption = string.Empty,
                ButtonText = _translator.Get("SELECT")
            };

            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }

        public void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed)
        {
            _onClosed = onClosed;

            var data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Currency,
                Sprite = _iconProvider.GetCurrencyBigSprite(currencyType),
                Title = title,
                Caption = caption,
                ButtonText = _translator.Get("TAKE")
            };

            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }

        public void Close()
        {
            // Closing from code neither invokes nor clears the stored callback; only the button
            // handlers do that.
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Close, null);
        }

		private void ButtonSelectPress(object someObject)
		{
			_onClosed?.Invoke(true);
			// Cleared after invoking, so a repeated press before the next Show reports nothing.
			_onClosed = null;
		}

		private void ButtonClosePress(object someObject)
		{
			_onClosed?.Invoke(false);
			_onClosed = null;
		}

		public void Dispose()
		{
			// With the callback dropped, any later button press reports nothing until Show sets a
			// new one.
			_onClosed = null;
		}
	}
}
