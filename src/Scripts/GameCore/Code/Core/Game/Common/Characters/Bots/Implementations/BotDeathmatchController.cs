/*
 * Keeps the deathmatch character count at a configured maximum by spawning and removing bots,
 * acting only while the local player is master. The constructor reads the maximum and subscribes
 * to master changes. Initialization must be called separately to subscribe to the storage's player
 * add and remove events. Dispose removes only the master-change subscription.
 */
using System;
using Engine.Extensions.ConfigsProvider.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotDeathmatchController : IBotDeathmatchController, IDisposable
    {
        #region ClassPrivateFields

        private readonly ICharactersStorage _charactersStorage;
        private readonly IBotManager _botManager;
        private readonly INetworkProperties _networkProperties;
        private readonly IGameRoundController _gameRoundController;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly int _maxCharactersCount;

        #endregion

        #region ClassLifeCycles

        public BotDeathmatchController(ICharactersStorage charactersStorage, IBotManager botManager, 
            INetworkProperties networkProperties, IConfigsProvider<EConfigProperty> configsProvider,
            IGameRoundController gameRoundController, INetworkEventSystem networkEventSystem)
        {
            _charactersStorage = charactersStorage;
            _botManager = botManager;
            _networkProperties = networkProperties;
            _gameRoundController = gameRoundController;
            _networkEventSystem = networkEventSystem;
            _maxCharactersCount = configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch);

            _networkEventSystem.OnChangeMaster += OnNetworkChangeMaster;
           
        }

        #endregion

        #region ClassPublicMethods

        public void Initialization()
        {
            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;
        }

        #endregion

        #region ClassPrivateMethods

        /// <summary>
        /// When a player leaves, one replacement bot is spawned, but only during a running round
        /// and while the count is below the maximum.
        /// </summary>
        private void CharactersStorageOnRemovePlayer(IPlayer player)
        {
            if (_networkProperties.LocalPlayerIsMaster && _gameRoundController.RoundInProgress &&
                _charactersStorage.CharactersCount < _maxCharactersCount)
            {
                _botManager.CreateSpawnDetmatchBot(true);
            }
        }

        private void CharactersStorageOnAddPlayer(IPlayer player)
        {
            // A join that pushes the count over the maximum removes one random bot. This handler
            // does not check the round state.
            if (_networkProperties.LocalPlayerIsMaster && _charactersStorage.CharactersCount > _maxCharactersCount)
            {
                _botManager.RemoveRandomBot();
            }
        }

        private void OnNetworkChangeMaster(int masterId)
        {
            if(_networkProperties.LocalPlayerIsMaster)
            {
                // On becoming master, the count is trimmed first, then filled. With max 8, 10
                // characters and 1 bot, one bot is removed and the trim stops at 9 because no bots
                // remain. With 6 characters, two bots are spawned. The fill loop relies on each
                // spawned bot entering the storage so that CharactersCount grows.
                while (_charactersStorage.CharactersCount > _maxCharactersCount && _botManager.BotsCount > 0)
                {
                    _botManager.RemoveRandomBot();
                }
                while (_charactersStorage.CharactersCount < _maxCharactersCount)
                {
                    _botManager.CreateSpawnDetmatchBot(true);
                }
            }
        }

        #endregion

        public void Dispose()
        {
            _networkEventSystem.OnChangeMaster -= OnNetworkChangeMaster;
        }
    }
}
