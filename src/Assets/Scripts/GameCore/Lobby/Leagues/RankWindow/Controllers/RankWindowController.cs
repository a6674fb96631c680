/*
 * Drives the rank window: view button presses arrive as binder events, and the controller answers
 * by reading league data and the player's danger values from SharedData and sending labels and
 * states back through the same binder. SharedData is the shared state here; it holds public and
 * internal danger plus MaxLeague, and every change to it in this class is followed by Save.
 * BinderInitialize must run before Initialize, Show or Close. Claiming a reward pays each league
 * between MaxLeague and the league of the public danger value, then raises MaxLeague so those
 * leagues are not paid again.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Controllers
{
    public class RankWindowController : IRankWindowController
    {
        /// <summary>
        /// Step by which the debug add and remove buttons change both danger values at once.
        /// </summary>
        private const int AddRemoveDangerValue = 100;

        private readonly IConfigsProvider<General.Enums.EConfigProperty> _configsProvider;
        private readonly ICurrencyStorage<General.Enums.ECurrencyType> _currencyStorage;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly ILeagueDataProvider _leagueDataProvider;
        private readonly ITranslator _translator;
        private readonly IWindowFSM<Lobby.Enums.ELobbyWindowType> _windowFsm;
        private readonly SharedData _sharedData;
        /// <summary>
        /// Set only in BinderInitialize; Initialize, Show, Close and every update method use it, so
        /// BinderInitialize has to run first or they throw on null.
        /// </summary>
        private IBinder<ERankWindowLogicUnit> _binder;

        public RankWindowController(
            IWindowFSM<Lobby.Enums.ELobbyWindowType> windowFsm,
            SharedData sharedData,
            ILeagueDataProvider leagueDataProvider,
            IItemAwardWindowController itemAwardWindowController,
            ITranslator translator,
            ICurrencyStorage<General.Enums.ECurrencyType> currencyStorage,
            IConfigsProvider<General.Enums.EConfigProperty> configsProvider)
        {
            _configsProvider = configsProvider;
            _currencyStorage = currencyStorage;
            _itemAwardWindowController = itemAwardWindowController;
            _leagueDataProvider = leagueDataProvider;
            _sharedData = sharedData;
            _translator = translator;
            _windowFsm = windowFsm;
        }

        /// <summary>
        /// Routes view button presses, which arrive as binder events whose payload is ignored, to
        /// the handlers below.
        /// </summary>
        public void BinderInitialize(IBinder<ERankWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERankWindowLogicUnit.OpenButtonPress, OpenButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.CloseButtonPress, CloseButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.RewardButtonPress, RewardButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.AddDangerButtonPress, AddDangerButtonPress);
            _binder.AddListenerObject(ERankWindowLogicUnit.RemoveDangerButtonPress, RemoveDangerButtonPress);
        }

        /// <summary>
        /// Sends all league data to the view for its range labels, shows the debug danger controls
        /// only when the config marks a debug build, then marks the current league and sets the
        /// reward button. Danger texts are left for Show.
        /// </summary>
        public void Initialize()
        {
            var leaguesData = _leagueDataProvider.GetAllLeaguesData();
            _binder.InvokeEvent(ERankWindowLogicUnit.InitializeView, leaguesData);

            var debugBuild = _configsProvider.GetBooleanValue(General.Enums.EConfigProperty.IsDebugBuild);
            _binder.InvokeEvent(ERankWindowLogicUnit.SetInternalDangerVisible, debugBuild);

            UpdateRewardButtonState();
        }

        /// <summary>
        /// The current league comes from the public danger value, not the internal one. The reward
        /// button is shown only when that league is above MaxLeague, the highest league already
        /// rewarded, so an equal or lower league hides it.
        /// </summary>
        private void UpdateRewardButtonState()
        {
            var maxLeague = _sharedData.MaxLeague;

            var currentLeague
                = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            _binder.InvokeEvent(ERankWindowLogicUnit.SetCurrentLeagueElement, currentLeague);

            if (currentLeague > maxLeague)
            {
                _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, true);
                return;
            }

            _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, false);

        }

        private void UpdateDangerValues()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.SetDangerText, _sharedData.PlayerDangerPublic.ToString());
            _binder.InvokeEvent(ERankWindowLogicUnit.SetInternalDangerText, _sharedData.PlayerDangerInternal.ToString());
        }

        /// <summary>
        /// Raises MaxLeague to the current league and persists it; this method never lowers
        /// MaxLeague when danger drops.
        /// </summary>
        private void UpdateMaxLeagueValue()
        {
            var maxLeague = _sharedData.MaxLeague;

            var currentLeague
                = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            if (currentLeague > maxLeague)
            {
                _sharedData.MaxLeague = currentLeague;

                _sharedData.Save();
            }
        }

        /// <summary>
        /// Navigation is left to the window state machine; the payload is unused.
        /// </summary>
        private void OpenButtonPress(object someObject)
        {
            _windowFsm.Advance(Lobby.Enums.ELobbyWindowType.RankWindow);
        }

        private void CloseButtonPress(object someObject)
        {
            _windowFsm.Advance(Lobby.Enums.ELobbyWindowType.MainMenu);
        }

        /// <summary>
        /// Rechecks the league condition instead of relying on the button's visibility, so a press
        /// when no new league has been reached does nothing.
        /// </summary>
        private void RewardButtonPress(object someObject)
        {
            var maxLeague = _sharedData.MaxLeague;

            var newLeague
                = _leagueDataProvider.GetLeagueTypeFromValue(_sharedData.PlayerDangerPublic);

            if (newLeague > maxLeague)
            {
                // Sums the reward of each league passed since the last claim, skipping MaxLeague
                // itself. For example, with MaxLeague at enum value 1 and the current league at 3,
                // the rewards of leagues 2 and 3 are added.
                var rewardValue = 0;
                for (var i = maxLeague + 1; i <= newLeague; i++)
                {
                    rewardValue += _leagueDataProvider.GetLeagueData(i).RewardValue;
                }

                // Currency is credited before the award window opens, and the window's callback
                // only closes it, so closing it does not affect the grant.
                _currencyStorage.AddCurrency(General.Enums.ECurrencyType.Soft, rewardValue);
                _itemAwardWindowController.ShowCurrency(General.Enums.ECurrencyType.Soft, _translator.Get("REWARD"),
                    rewardValue.ToString(), result => { _itemAwardWindowController.Close(); });

                // Recording the new MaxLeague after the grant is what keeps the same leagues from
                // being paid again on the next press.
                UpdateMaxLeagueValue();
                _binder.InvokeEvent(ERankWindowLogicUnit.SetRewardButtonState, false);
            }
        }


        /// <summary>
        /// The debug check is repeated here because the handler runs whenever the button event
        /// fires. Raises both danger values by the step with no upper limit, saves, then refreshes
        /// the league marker, reward button and texts.
        /// </summary>
        private void AddDangerButtonPress(object someObject)
        {
            var debugBuild = _configsProvider.GetBooleanValue(General.Enums.EConfigProperty.IsDebugBuild);

            if (debugBuild)
            {
                _sharedData.PlayerDangerPublic += AddRemoveDangerValue;
                _sharedData.PlayerDangerInternal += AddRemoveDangerValue;
                _sharedData.Save();
                UpdateRewardButtonState();
                UpdateDangerValues();
            }
        }

        private void RemoveDangerButtonPress(object someObject)
        {
            var debugBuild = _configsProvider.GetBooleanValue(General.Enums.EConfigProperty.IsDebugBuild);

            // Both values must stay above zero after the step or nothing changes; for example, 150
            // drops to 50, but 100 is left as is because 0 is not allowed.
            if (debugBuild
                && _sharedData.PlayerDangerPublic - AddRemoveDangerValue > 0
                && _sharedData.PlayerDangerInternal - AddRemoveDangerValue > 0)
            {
                _sharedData.PlayerDangerPublic -= AddRemoveDangerValue;
                _sharedData.PlayerDangerInternal -= AddRemoveDangerValue;
                _sharedData.Save();
                UpdateRewardButtonState();
                UpdateDangerValues();
            }
        }


        /// <summary>
        /// Refreshes the danger texts each time the window opens, since Initialize does not set
        /// them.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.Show, null);
            UpdateDangerValues();
        }

        public void Close()
        {
            _binder.InvokeEvent(ERankWindowLogicUnit.Hide, null);
        }
    }
}
