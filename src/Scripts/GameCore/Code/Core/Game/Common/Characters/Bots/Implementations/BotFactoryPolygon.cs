/*
 * Creates local bots for the polygon mode using the same setup as BotFactory: a free id, a name
 * from that id, a character model, fresh containers, an AI model, dispersion from the games count
 * and the player's danger values. The bot type picks one of three AI logics. That logic is
 * registered with the Unity event mediator without a separate executor, and it is disposed and
 * unregistered when the bot is disposed.
 */
using System;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Model;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Shared;
using CharacterModel = ShooterEngine.GameCore.Game.Common.Characters.CharacterModel;
using Random = UnityEngine.Random;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotFactoryPolygon : IBotFactoryPolygon
    {
        #region ClassPrivateFields

        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly SharedData _sharedData;

        #endregion

        #region ClassLifeCycles

        public BotFactoryPolygon(ISpawnPointProviderPolygon spawnPointProvider, IBotsDispersionDataProvider botsDispersionDataProvider,
            ICharactersStorage charactersStorage, IUnityEventMediator unityEventMediator, IBotNamesProvider botNamesProvider,
            IInventoryFactory inventoryFactory, SharedData sharedData)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;
            _spawnPointProvider = spawnPointProvider;
            _inventoryFactory = inventoryFactory;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
        }
        #endregion

        #region ClassPublicMethods

        /// <summary>
        /// Every bot made here is local, because the private overload is only called with true, so
        /// the danger branch below always runs.
        /// </summary>
        public IBot CreateBot(EBotPolygonType botType)
        {
            var id = GenerateId();
            return CreateBot(id, true, botType);
        }

       

        private IBot CreateBot(int id, bool isLocal, EBotPolygonType botType)
        {
            var name = _botNamesProvider.GetRandomBotNameById(id);
            var characterModel = new CharacterModel(name, 100, 100);
            var bot = new Bot(id, isLocal, characterModel, new BotControllersContainer(), new WeaponsContainer(),
                new BotAiModel(EBotAiState.Moving, EBotAiState.FindsTarget), _inventoryFactory.CreateEmptyInventory());

            var playerGameRoundsCount = _sharedData.GamesCount;
            // Dispersion follows the player's games count, the same lookup BotFactory uses.
            var lockTargetDispersion = _botsDispersionDataProvider.GetDispersion(playerGameRoundsCount);

            bot.AiModel.SetLockTargetDispersion(lockTargetDispersion);

            if (isLocal)
            {
                bot.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
                bot.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);
            }

            IBotAiLogic botAiLogic = null;

            // StandBot and WayBot logic needs only the bot. AreaBot logic also reads the
            // characters storage and the polygon spawn points. Any other type leaves the logic
            // null.
            if (botType == EBotPolygonType.StandBot)
            {
                botAiLogic = new BotPolygonStandAiLogic(bot);
            }else if(botType == EBotPolygonType.WayBot)
            {
                botAiLogic = new BotPolygonWayAiLogic(bot);
            }
            else if (botType == EBotPolygonType.AreaBot)
            {
                botAiLogic = new BotPolygonAreaAiLogic(bot, _charactersStorage, _spawnPointProvider);
            }

            _unityEventMediator.Register(botAiLogic);

            // Disposes the logic and then removes it from the mediator, pairing with the Register
            // call above.
            bot.OnDispose += () =>
            {
                botAiLogic.Dispose();
                _unityEventMediator.UnRegister(botAiLogic);
            };
            return bot;
        }

        /// <summary>
        /// Random.Range(1000, 9999) with ints yields 1000..9998, which gives 8999 possible ids.
        /// Draws repeat until the id is free in the characters storage.
        /// </summary>
        private int GenerateId()
        {
            while (true)
            {
                var rndId = Random.Range(1000, 9999);

                if (_charactersStorage.GetCharacterById(rndId) == null)
                    return rndId;
            }
        }

        #endregion
    }
}
