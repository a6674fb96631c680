/*
 * Wires the room creator's create-room action: when it fires, the lobby is blocked, then a room is
 * created or joined on the network using the current map, a player cap read from config for the
 * chosen mode, shared player data and the landing-area test group. The network reply decides the
 * next scene. On success the Polygon scene loads for Polygon mode and the Game scene loads for any
 * other mode. On failure a translated error box is shown, and its OK button returns to Login.
 * Nothing is registered on the controller until Build runs.
 */
using System.Collections.Generic;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Network.Interfaces;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameModeProvider.Interfaces;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.MapSelector.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomCreator.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class RoomCreatorControllerBuilder : IRoomCreatorControllerBuilder
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IMapSelector _mapSelector;
        private readonly IMessageBox _messageBox;
        private readonly INetworkRoomCreator<EGameMode> _networkRoomCreator;
        private readonly IRoomCreatorController _roomCreatorController;
        private readonly ISceneNavigation<global::General.Enums.ESceneType> _sceneNavigation;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly ITranslator _translator;
        private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;
        private readonly SharedData _sharedData;

        public RoomCreatorControllerBuilder(IRoomCreatorController roomCreatorController,
            IConfigsProvider<EConfigProperty> configsProvider,
            IStateController<ELobbyState> stateController,
            INetworkRoomCreator<EGameMode> networkRoomCreator,
            IMapSelector mapSelector,
            ISceneNavigation<global::General.Enums.ESceneType> sceneNavigation,
            SharedData sharedData, ITranslator translator,
            IMessageBox messageBox, IABTestLandingAreaTime aBTestLandingAreaTime)
        {
            _configsProvider = configsProvider;
            _mapSelector = mapSelector;
            _messageBox = messageBox;
            _networkRoomCreator = networkRoomCreator;
            _roomCreatorController = roomCreatorController;
            _sceneNavigation = sceneNavigation;
            _sharedData = sharedData;
            _stateController = stateController;
            _translator = translator;
            _aBTestLandingAreaTime = aBTestLandingAreaTime;
        }

        public void Build()
        {
            // Maps each mode to the config key that holds its player cap. The table is built once
            // per Build call and captured by the callback, so a mode outside these three keys
            // would make the indexer throw KeyNotFoundException when a room is created.
            Dictionary<EGameMode, EConfigProperty> maxPlayersCountConfigsDictionary =
                new Dictionary<EGameMode, EConfigProperty>
                {
                    {EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch},
                    {EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival},
                    {EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon}
                };

            _roomCreatorController.SetOnCreateRoom((roomName, gameMode) =>
            {
                // The target scene is chosen before the network call so the result callback can
                // load it; for example, Survival and Deathmatch both map to Game, and only Polygon
                // maps to its own scene.
                global::General.Enums.ESceneType sceneForLoading = gameMode == EGameMode.Polygon
                    ? global::General.Enums.ESceneType.Polygon
                    : global::General.Enums.ESceneType.Game;


                // The lobby enters Blocked before the request starts, so that state is already set
                // while the asynchronous result is pending.
                _stateController.Advance(ELobbyState.Blocked);

                var currentMapKey = _mapSelector.GetCurrentMapKey();

                // The map key is sent as its ToString text. The cap is read from config each time
                // a room is created, so a config change applies to the next room.
                _networkRoomCreator.CreateJoinRoom(roomName, currentMapKey.ToString(),
                    _configsProvider.GetIntegerValue(maxPlayersCountConfigsDictionary[gameMode]), gameMode,
                    _sharedData.PlayerDangerInternal, _aBTestLandingAreaTime.GroupId, result =>
                    {
                        // The boolean reports whether the room was created or joined, and only
                        // true leads into the match scene.
                        if (result)
                        {
                            _sceneNavigation.LoadSceneAsync(sceneForLoading);
                        }
                        else
                        {
                            // On failure, nothing navigates until the player presses OK, which
                            // then loads the Login scene.
                            _messageBox.ShowMessage(
                                _translator.Get("ERROR"),
                                _translator.Get("CONNECTION_FAILED"),
                                () => { _sceneNavigation.LoadScene(global::General.Enums.ESceneType.Login); }, _translator.Get("OK")
                            );
                        }
                    });
            });
        }
    }
}
