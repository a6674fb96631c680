/*
 * Connects a bot management panel to the bot manager through a binder keyed by
 * EBotManagerUiLogicUnit. The panel's add, remove and remove-all requests arrive as binder events
 * with an object payload and run against IBotManager. Each of them answers by sending the new bot
 * count back. The constructor subscribes to master changes and language changes, and Dispose
 * removes both subscriptions. BinderInitialize must run before Initialization and before either
 * network or language event fires, because every outgoing message goes through _binder.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Controllers
{
    public class BotManagerUiController : IBotManagerUi
    {
        private readonly IBotManager _botManager;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly ITranslator _translator;

        /// <summary>
        /// Null until BinderInitialize assigns it.
        /// </summary>
        private IBinder<EBotManagerUiLogicUnit> _binder;

        public BotManagerUiController(IBotManager botManager, INetworkEventSystem networkEventSystem, ITranslator translator)
        {
            _botManager = botManager;
            _networkEventSystem = networkEventSystem;
            _translator = translator;

            _networkEventSystem.OnChangeMaster += OnChangeMaster;
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBotManagerUiLogicUnit.AddBot, AddBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveBot, RemoveBot);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.RemoveAllBots, RemoveAllBots);

            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetTranslator, _translator);
        }

        public void Initialization()
        {
            // Buttons are enabled only on the master client; every other client is sent false.
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, _networkEventSystem.LocalPlayerIsMaster);
        }

        /// <summary>
        /// Sends nothing when the local player is not the new master, so this handler only ever
        /// enables the buttons.
        /// </summary>
        private void OnChangeMaster(int playerId)
        {
            if (_networkEventSystem.LocalPlayerIsMaster)
            {
                _binder.InvokeEvent(EBotManagerUiLogicUnit.SetButtonsActiveState, true);
            }
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.Retranslate, null);
        }

        /// <summary>
        /// The payload is unboxed to int, so any other boxed type throws InvalidCastException. Zero
        /// or a negative number adds nothing but still resends the count. For example, a payload of
        /// 3 gives three CreateSpawnDetmatchBot(true) calls, then one SetNumberOfBots message.
        /// </summary>
        private void AddBot(object someObject)
        {
            var number = (int)someObject;

            for (var i = 0; i < number; i++)
            {
                _botManager.CreateSpawnDetmatchBot(true);
            }

            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        private void RemoveBot(object someObject)
        {
            var number = (int)someObject;

            for (var i = 0; i < number; i++)
            {
                _botManager.RemoveRandomBot();
            }

            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        private void RemoveAllBots(object someObject)
        {
            _botManager.RemoveAllBots();

            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        public void UpdateNumberOfBots()
        {
            _binder.InvokeEvent(EBotManagerUiLogicUnit.SetNumberOfBots, _botManager.BotsCount);
        }

        public void Dispose()
        {
            _networkEventSystem.OnChangeMaster -= OnChangeMaster;
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
