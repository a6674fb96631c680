/*
 * Creates deathmatch and survival bots with a character model, fresh containers and an empty
 * inventory, an AI model, and mode-specific AI logic plus an executor, both registered with the
 * Unity event mediator. Local bots get a fresh id that is absent from the characters storage,
 * while remote bots use the id they are given. In both cases the name is derived from that id. Aim
 * dispersion comes from the player's games count, and local bots copy the player's danger values.
 * Disposing a bot disposes and unregisters its AI objects.
 */
using System;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Model;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.Enums;
using CharacterModel = ShooterEngine.GameCore.Game.Common.Characters.CharacterModel;
using Random = UnityEngine.Random;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotFactory : IBotFactory
    {
        #region ClassPrivateFields

        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IBotNamesProvider _botNamesProvider;
        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IInventoryFactory _inventoryFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;
        private readonly IBotsDispersionDataProvider _botsDispersionDataProvider;
        private readonly SharedData _sharedData;
        private readonly IUnityAPI _unityAPI;

        #endregion

        #region ClassLifeCycles

        public BotFactory(ICharactersStorage charactersStorage,
            IUnityEventMediator unityEventMediator,
            IBotNamesProvider botNamesProvider,
            ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
            IInventoryFactory inventoryFactory,
            IDropItemMediator dropItemMediator,
            IDeathAreaController deathAreaController,
            IBotsDispersionDataProvider botsDispersionDataProvider,
            SharedData sharedData, IUnityAPI unityAPI)
        {
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _botNamesProvider = botNamesProvider;
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _inventoryFactory = inventoryFactory;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
            _botsDispersionDataProvider = botsDispersionDataProvider;
            _sharedData = sharedData;
            _unityAPI = unityAPI;
        }
        #endregion

        #region ClassPublicMethods

        public IBot CreateLocalBot(EGameMode gameMode)
        {
            var id = GenerateId();
            return CreateBot(id, true, gameMode);
        }

        public IBot CreateRemoteBot(int id, EGameMode gameMode)
        {
            return CreateBot(id, false, gameMode);
        }

        private IBot CreateBot(int id, bool isLocal, EGameMode gameMode)
        {
            var name = _botNamesProvider.GetRandomBotNameById(id);
            // Every bot's model is built with the values 100 and 100 alongside its name.
            var characterModel = new CharacterModel(name, 100, 100);
            // Each bot gets its own new controller and weapon containers. It also gets an AI model
            // started with the Moving and FindsTarget states.
            var bot = new Bot(id, isLocal, characterModel, new BotControllersContainer(), new WeaponsContainer(),
                new BotAiModel(EBotAiState.Moving, EBotAiState.FindsTarget), _inventoryFactory.CreateEmptyInventory());

            // Dispersion is looked up by the player's total games count, so bots created later can
            // get a different value.
            var playerGameRoundsCount = _sharedData.GamesCount;
            var lockTargetDispersion = _botsDispersionDataProvider.GetDispersion(playerGameRoundsCount);

            bot.AiModel.SetLockTargetDispersion(lockTargetDispersion);

            // Only local bots copy the player's internal and public danger values into their
            // statistics.
            if (isLocal)
            {
                bot.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
                bot.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);
            }

            // Only Deathmatch and Survival assign logic and an executor. For any other mode, both
            // stay null when passed on below.
            IBotAiLogic botAiLogic = null;
            IBotAiExecutor botAiExecutor = null;

            if(gameMode == EGameMode.Deathmatch)
            {
                botAiLogic = new BotDeathmatchAiLogic(bot, _charactersStorage, _spawnPointProvider, _unityAPI);
                botAiExecutor = new BotAiLogicExecutor(bot);

            }
            else if (gameMode == EGameMode.Survival)
            {
                // Survival logic also takes the landing-area spawn points, the drop item mediator
                // and the death area controller.
                botAiLogic = new BotSurvivalAiLogic(bot, _charactersStorage, _spawnPointProvider,
                    _spawnPointProviderLandingArea, _dropItemMediator, _unityAPI, _deathAreaController);
                botAiExecutor = new BotAiLogicExecutor(bot);
            }

          
            _unityEventMediator.Register(botAiLogic);
            _unityEventMediator.Register(botAiExecutor);

            // Each AI object is disposed before it is removed from the mediator. The
            // null-conditional calls cover modes that left them null.
            bot.OnDispose += () =>
            {
                botAiLogic?.Dispose();
                botAiExecutor?.Dispose();
                _unityEventMediator.UnRegister(botAiLogic);
                _unityEventMediator.UnRegister(botAiExecutor);
            };
            return bot;
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so ids fall in 1000..9998. The
        /// loop redraws until the storage has no character with the drawn id.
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
