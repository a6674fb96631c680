/*
 * Ends a match on the client when a disconnect is handled, and reacts when the local player object
 * is disposed. Build stores the player and subscribes to its OnDispose event, so the player
 * reference is shared by Disconnect, the dispose handler and Dispose. Disconnect reports
 * analytics, locks input and hides the local and remote human characters. It then removes bots and
 * ends the round, and shows an error box whose OK button returns to the Login scene. When the
 * player is disposed, the handler detaches it and either closes the kill camera or starts a
 * walking camera flight.
 */
using System;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Enums;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.General.ScreenFade.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.MessageBox.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class DisconnectEventBuilder : IDisconnectEventBuilder, IDisposable
    {
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly IBattleResultsController _battleResultsController;
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IGameRoundController _gameRoundController;
        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly IHudController _hudController;
        private readonly IInputController _inputController;
        private readonly IKillCameraController _killCameraController;
        private readonly IMessageBox _messageBox;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private readonly IScreenFadeController _screenFadeController;
        private readonly ISpawnPointProviderWalkingCamera _pointProviderWalkingCamera;
        private readonly ITranslator _translator;
        private readonly IWalkingCamera _walkingCamera;
        private readonly IWindowFSM<EGameWindowType> _windowFSM;
        /// <summary>
        /// Set by Build and cleared by OnPlayerDispose and Dispose, so it is null before Build and
        /// after the player is gone.
        /// </summary>
        private IPlayer _player;

        public DisconnectEventBuilder(IInputController inputController
            , IBotManager botManager
            , ICharactersStorage charactersStorage
            , IBattleResultsController battleResultsController
            , IAnalyticsEvents analyticsEvents
            , IGameRoundController gameRoundController
            , IMessageBox messageBox
            , ISceneNavigation<ESceneType> sceneNavigation
            , ISpawnPointProviderWalkingCamera pointProviderWalkingCamera
            , IKillCameraController killCameraController
            , IHudController hudController
            , IConfigsProvider<EConfigProperty> configsProvider
            , IGameRoundLandingAreaController gameRoundLandingAreaController
            , IWalkingCamera walkingCamera
            , ITranslator translator
            , IScreenFadeController screenFadeController
            , IWindowFSM<EGameWindowType> windowFSM)
        {
            _analyticsEvents = analyticsEvents;
            _battleResultsController = battleResultsController;
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _configsProvider = configsProvider;
            _gameRoundController = gameRoundController;
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _hudController = hudController;
            _inputController = inputController;
            _killCameraController = killCameraController;
            _messageBox = messageBox;
            _pointProviderWalkingCamera = pointProviderWalkingCamera;
            _sceneNavigation = sceneNavigation;
            _screenFadeController = screenFadeController;
            _translator = translator;
            _walkingCamera = walkingCamera;
            _windowFSM = windowFSM;
        }

        public void Build(IPlayer player)
        {
            _player = player;
            // This subscription is what later drives OnPlayerDispose; without Build the dispose
            // handling never runs.
            _player.OnDispose += OnPlayerDispose;
        }

        public void Disconnect()
        {
            // The battle-finish analytics are sent only while the battle results window is closed.
            if (!_battleResultsController.IsOpen)
            {
                int botCount = _botManager.BotsCount;
                // The human count is the mode's configured character limit minus current bots; for
                // example, a configured limit of 20 with 6 bots gives 14. Any mode other than
                // Survival uses the Deathmatch limit.
                int playerCount = _gameRoundController.CurrentGameMode == EGameMode.Survival
                    ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival) - botCount
                    : _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch) - botCount;
                _analyticsEvents.AnalyticsBattleFinishController.SetBalance(botCount, playerCount);
                _analyticsEvents.SendEventBattleFinish(EBattleFinishReason.Disconnect, EBattleFinishPlayerResult.NoResult, 0 ,0);
            }
            
            // The cursor is released and game input is blocked before teardown begins.
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            // Skipped when Build was never called or the player has already been disposed.
            if (_player != null)
            {
                _player.AvatarsContainer.AvatarController.SetVisible(false);
                _player.WeaponsContainer.SetWeaponsVisibleState(false);
                _player.WeaponsContainer.CurrentWeapon?.SetVisible(false);
                _player.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
            }

            _hudController.HideAllElements();
            // The HUD is hidden and bots are removed before both round controllers are told the
            // game is over.
            _botManager.RemoveAllBots();
            _gameRoundController.GameOver();
            _gameRoundLandingAreaController.GameOver();

            // Only remote human characters are hidden here; bots were removed above and the local
            // character was handled through _player.
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                if (!character.IsBot && !character.IsLocal)
                {
                    character.Model.SetVisible(false);
                    character.WeaponsContainer.CurrentWeapon?.SetVisible(false);
                    character.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
                }
            }

            if (!_battleResultsController.IsOpen)
            {
                // The Login scene loads only from the message box callback, so it waits until the
                // user presses OK.
                _messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("DICTONNECT_BY_CLIENT"),
                    () =>
                    {
                        _sceneNavigation.LoadSceneAsync(ESceneType.Login);
                    }, _translator.Get("OK"));
                
                _windowFSM.Advance(EGameWindowType.NothingWindow);
                
                _inputController.SetCursorLockState(false);
                _inputController.SetInputLockState(true);
            }
        }

        /// <summary>
        /// Runs once per Build, when the player raises OnDispose; it unsubscribes and clears the
        /// camera parent while the reference is still valid.
        /// </summary>
        private void OnPlayerDispose()
        {
            _player.OnDispose -= OnPlayerDispose;
            _player.AvatarsContainer.AvatarCameraController?.SetCameraParent(null);
            _player = null;

            // An active kill camera is stopped and hidden; otherwise the walking camera starts
            // from a random airplane spawn point.
            if (_killCameraController.IsShowing)
            {
                _killCameraController.StopAndHide();
            }
            else
            {
                SpawnPointInfo spawnPointWalkingCamera = _pointProviderWalkingCamera.GetRandomAirplaneSpawnPoint();
                _walkingCamera.Play(spawnPointWalkingCamera, () =>
                {
                    // After the walking camera callback fires, a long fade starts only if the
                    // screen is currently unfaded.
                    if (_screenFadeController.IsUnfaded)
                    {
                        _screenFadeController.BeginLongFade(null, false);
                    }
                });
            }
        }

        /// <summary>
        /// Only drops the player reference; it does not unsubscribe from OnDispose.
        /// </summary>
        public void Dispose()
        {
            _player = null;
        }
    }
}
