/*
 * Coordinates bots in a survival round through the flight, airdrop and landing phases. Before
 * landing, the master client keeps the roster balanced by removing a bot when a player joins and
 * spawning one when a player leaves. StartFlight hooks the airplane's jump-area event and builds
 * an airdrop controller, which CustomUpdate drives each frame until the plane leaves the jump
 * area. After landing completes, each boarded bot is hidden. On its local death it is scheduled
 * for removal, and its inventory is dropped as a networked backpack. A master change either
 * refills bots or clears dead characters, depending on whether the flight has started.
 */
namespace BelnoBex.GameCore.Game.Common.Characters.Bots.Implementations
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
    using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
    using ShooterEngine.GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
    using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
    using ShooterEngine.General.Enums;
    using Engine.Extensions.ConfigsProvider.Interfaces;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.Extensions.Unity.UnityApi.Interfaces;
    using UnityEngine;

    public class BotSurvivalController : IBotSurvivalController, IUpdatable, IDisposable
    {
        /// <summary>
        /// Seconds a dead local bot remains before ExitBotDelay removes it from the bot manager.
        /// </summary>
        private const float ExitBotDealy = 2;
        /// <summary>
        /// Height added to a dead bot's position for its backpack; a bot at y = 3 drops loot at y =
        /// 4.15.
        /// </summary>
        private const float BackpackDropItemYOffset = 1.15f;
        
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDropItemSpawner _dropItemSpawner;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly IBotManager _botManager;
        private readonly Network.Interfaces.INetworkProperties _networkProperties;
        private readonly Network.Interfaces.INetworkEventSystem _networkEventSystem;
        private readonly ISpawnPointProvidersContainer _spawnPointsContainer;
        private readonly IUnityAPI _unityAPI;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        private IAirplaneController _airplane;
        private BotSurvivalAirdropController _airdropController;
        
        /// <summary>
        /// Fetched once by whichever of StartFlight or LangingComplete runs first; the other reuses
        /// this same sequence.
        /// </summary>
        private IEnumerable<IBot> _boardingBots;
        /// <summary>
        /// Stays true until StartFlight runs; OnNetworkChangeMaster uses it to choose between
        /// spawning bots and removing dead characters.
        /// </summary>
        private bool _waitForStartFlighting = true;

        public BotSurvivalController(
            IGameRoundLandingAreaController gameRoundLandingAreaController,
            Network.Interfaces.INetworkProperties networkProperties,
            ISpawnPointProvidersContainer spawnPointProvidersContainer,
            IBotManager botManager,
            IDropItemSyncManager dropItemSyncManager, 
            Network.Interfaces.INetworkEventSystem networkEventSystem,
            ICharactersStorage charactersStorage, 
            IDropItemSpawner dropItemSpawner, 
            IUnityAPI unityAPI,
            IConfigsProvider<EConfigProperty> configsProvider)
        {
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _spawnPointsContainer = spawnPointProvidersContainer;

            _dropItemSyncManager = dropItemSyncManager;
            _charactersStorage = charactersStorage;

            _networkProperties = networkProperties;
            _networkEventSystem = networkEventSystem;
            
            _dropItemSpawner = dropItemSpawner;
            _botManager = botManager;
            
            _unityAPI = unityAPI;
            _configsProvider = configsProvider;
        }

        /// <summary>
        /// Must be called before any of these events can be handled, since it registers the landing
        /// callback and the storage and master-change handlers.
        /// </summary>
        public void Initialization()
        {
            _gameRoundLandingAreaController.AddOnComplete(LangingComplete);
           
            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;

            _networkEventSystem.OnChangeMaster += OnNetworkChangeMaster;
        }
        
        private void CharactersStorageOnAddPlayer(IPlayer player)
        {
            // Only the master adjusts bots; on other clients a player joining does nothing here.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.RemoveRandomBot();
            }
        }
        
        private void CharactersStorageOnRemovePlayer(IPlayer player)
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.CreateSpawnSurvivalBot();
            }
        }
        
        //Логика после приземления игроков
        private void LangingComplete()
        {
        
            // Balancing stops at landing, so players who join or leave afterwards no longer add or
            // remove bots.
            _charactersStorage.OnAddPlayer -= CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer -= CharactersStorageOnRemovePlayer;
            
            if (_boardingBots == null)
            {
                _boardingBots = _botManager.GetBots();
            }
            
            //Логика после приземления ботов
            foreach (var bot in _boardingBots)
            {
                bot.ControllersContainer.AvatarController.SetVisible(false);
                // A death handler is attached to each boarded bot; only the local copy of the bot
                // schedules removal and spawns loot.
                bot.OnDie += () =>
                {
                    if (bot.IsLocal)
                    {         
                        _unityAPI.StartCoroutineDelegate(ExitBotDelay(bot, ExitBotDealy));

                        // A bot with an empty inventory leaves no backpack.
                        if (bot.Inventory.ItemsCount != 0)
                        {
                            var items = bot.Inventory.GetAllIInventoryItemData();
                            
                            //Вычисляем дропаем айтем
                            var botPosition = bot.Position;
                            var itemPosition = new Vector3(botPosition.x, botPosition.y + BackpackDropItemYOffset, botPosition.z);
                            
                            //спавним рюкзак с лутом в заранее определённой точке
                            CreateDropItem(items, itemPosition);
                        }
                    }
                };
            }
        }
        
        /// <summary>
        /// Runs as a coroutine started through the Unity API; after delay seconds the bot is
        /// removed by its id.
        /// </summary>
        private IEnumerator ExitBotDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);
            _botManager.RemoveBot(bot.Id);
        }

        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            //формируем содержимое дроп итема
            var items = string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            
            //cоздаём дроп итем
            var itemDrop = _dropItemSpawner.CreateAndSpawnDropItem(position, items);
            // The drop is spawned locally first, then the spawned item is passed to the sync
            // manager.
            _dropItemSyncManager.SendCreateItem(itemDrop);
        }
        
        public void StartFlight(IAirplaneController airplane)
        {
            _airplane = airplane;
            _airplane.OnJumpArea += OnAirplaneCanJumpState;

            // From now on, master changes remove dead characters instead of filling slots with
            // bots.
            _waitForStartFlighting = false;
            
            if (_boardingBots == null)
            {
                _boardingBots = _botManager.GetBots();
            }
            
            // Built from the airplane, the player spawn point provider and the boarded bots; it
            // lives until the plane leaves the jump area or Dispose runs.
            _airdropController = new BotSurvivalAirdropController(airplane, _spawnPointsContainer.SpawnPointProviderPlayer, _boardingBots);
        }
        
        private void OnAirplaneCanJumpState(bool inAreaJump)
        {
            if (_airdropController == null)
            {
                return;
            }
            
            _airdropController.SetAirplaneCanJumpState(inAreaJump);

            // Leaving the jump area ends the airdrop; dropping the reference makes CustomUpdate
            // and later jump-area events skip it.
            if (!inAreaJump)
            {
                _airdropController = null;
            }
        }

        private void OnNetworkChangeMaster(int masterId)
        {
            if (_airdropController != null)
            {
                // A running airdrop is told about the switch before any roster changes below.
                _airdropController.ChangeMaster();
            }

            if (_networkProperties.LocalPlayerIsMaster)
            {
                var maxCharactersCount = _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival);
                //Удаляем лишних ботов, если мастером стал клиент
                while (_charactersStorage.CharactersCount > maxCharactersCount && _botManager.BotsCount > 0)
                {
                    _botManager.RemoveRandomBot();
                }
                
                //Спавним ботов, если полёт ещё не начался
                if (_waitForStartFlighting)
                {
                    // Before the flight, empty slots are filled with bots; 17 characters and a
                    // maximum of 20 spawn three. The loop relies on each created bot raising
                    // CharactersCount.
                    while (_charactersStorage.CharactersCount < maxCharactersCount)
                    {
                        _botManager.CreateSpawnSurvivalBot();
                    }
                    
                    return;
                }
                
                //Удаляем неживых игроков и неживых ботов
                var deadPlayers = new List<ICharacter>(_charactersStorage.GetPlayers().Where(x => !x.Model.IsLive));
                foreach (var dead in deadPlayers)
                {
                    _charactersStorage.RemoveCharacter(dead);
                }
                var deadBots = _botManager.GetBots().Where(x => !x.Model.IsLive);
                // ToList likewise snapshots the dead bots before RemoveBot alters the manager's
                // collection.
                foreach (var dead in deadBots.ToList())
                {
                    _botManager.RemoveBot(dead.Id);
                }
            }
        }
        
        public void CustomUpdate(float deltaTime)
        { 
            // There is no airdrop controller before StartFlight or after the plane leaves the jump
            // area, so the frame is skipped.
            if (_airdropController == null)
            {
                return;
            }
            
            _airdropController.Update(deltaTime);
        }

        public void Dispose()
        {
            // Cleanup covers the airdrop controller, the airplane hook and the master-change
            // handler; the airplane is only unhooked if StartFlight ran.
            if (_airdropController != null)
            {
                _airdropController.Dispose();
            }
            
            if (_airplane != null)
            {
                _airplane.OnJumpArea -= OnAirplaneCanJumpState;
            }            

            _networkEventSystem.OnChangeMaster -= OnNetworkChangeMaster;
        }
    }
}
