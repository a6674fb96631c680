/*
 * Turns lobby button presses into window changes. Presses arrive as binder events and go to the
 * window state machine. Each resulting change is sent back to the binder as a SelectButton event
 * so the view can mark the active tab. Shop requests are redirected to whichever shop tab the A/B
 * test names, and the coming-soon button falls back to the main menu and shows a localized notice.
 * The constructor subscribes to the state machine's change event, whose handler uses the binder,
 * so BinderInitialize must run before any window change.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Enums;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Interfaces;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.MessageBox.Interfaces;

namespace ShooterEngine.GameCore.Lobby.LobbyWindows.Controllers
{
    public class LobbyWindowsController : ILobbyWindowsController
    {
        private const string CommingSoonMessageCaptionKey = "WARNING";
        private const string CommingSoonMessageTextKey    = "COMMING_SOON";
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType>  _windowFsm;
        private readonly IAudioController              _audioController;
        private readonly IMessageBox                   _messageBox;
        private readonly ITranslator                   _translator;
        private readonly IABTestLobbyShopFirstTab      _aBTestLobbyShopFirstTab;

        /// <summary>
        /// Set only by BinderInitialize and null until then, yet every handler below dereferences
        /// it.
        /// </summary>
        private IBinder<ELobbyWindowsLogicUnit> _binder;

        public LobbyWindowsController(IWindowFSM<ELobbyWindowType> windowFsm,
                                      IAudioController             audioController,
                                      IMessageBox                  messageBox,
                                      ITranslator translator,
                                      IABTestLobbyShopFirstTab aBTestLobbyShopFirstTab)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _messageBox = messageBox;
            _translator = translator;
            _aBTestLobbyShopFirstTab = aBTestLobbyShopFirstTab;
            // LobbyWindowFsm.Dispose clears all subscribers at once, which removes this one as
            // well.
            _windowFsm.OnChangeWindow += ChangeWindow;
        }

        #region Binder

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButtonPressed, SelectButtonPressed);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.CommingSoonPressed,  CommingSoonPressed);
        }

        #endregion

        public void SelectWindow(ELobbyWindowType windowType)
        {
            SelectButtonPressed(windowType);
        }

        #region Update

        private void ChangeWindow(ELobbyWindowType windowType)
        {
            // Both shop windows map to a single ShopSkins highlight, so the shop tab stays marked
            // whichever shop page is open; every other window marks MainMenu.
            if (windowType == ELobbyWindowType.ShopBank || windowType == ELobbyWindowType.ShopSkins)
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.ShopSkins);
            }
            else
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            }
            
        }

        private void SelectButtonPressed(object someObject)
        {
            // Unboxing cast: a payload that is not a boxed ELobbyWindowType throws here, before
            // any window, sound or event change.
            ELobbyWindowType windowType = (ELobbyWindowType)someObject;
            if (windowType == ELobbyWindowType.ShopBank || windowType == ELobbyWindowType.ShopSkins)
            {
                // Either shop request is replaced by the window the A/B test selects.
                windowType = _aBTestLobbyShopFirstTab.WindowToOpen;
            }
            _windowFsm.Advance(windowType);
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            // Advance has already raised SelectButton through ChangeWindow, and this second event
            // carries the original request. For example, pressing ShopBank while the test picks
            // ShopSkins sends ShopSkins and then ShopBank.
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, someObject);
        }

        private void CommingSoonPressed(object someObject)
        {
            // The change event from this Advance already sends SelectButton with MainMenu through
            // ChangeWindow, so the next line sends it a second time.
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
            // Only the caption is upper-cased; the text and the button label are used as the
            // translator returns them.
            _messageBox.ShowMessage(_translator.Get(CommingSoonMessageCaptionKey).ToUpper(),
                                    _translator.Get(CommingSoonMessageTextKey),
                                    null,
                                    _translator.Get("OK"));
        }

        #endregion
        #region Window

        public void Show()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Close, null);
        }

        #endregion
    }
}
