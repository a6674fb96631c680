/*
 * Creates, spawns, tracks and removes bots. A bot is made by the factory, set up by the builder,
 * placed by the spawner and then registered with the mediator, in that order. Deathmatch bots get
 * a respawn hook before their first spawn at a player spawn point. Survival bots are placed in the
 * landing area and get no respawn hook. Counting, lookup and removal are all passed straight to
 * the mediator, so they only see bots that were registered through AddBot.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotManager : IBotManager
    {
        private readonly IBotSpawner _botSpawner;
        private readonly IBotFactory _botFactory;
        private readonly IBotBuilder _botBuilder;
        private readonly IBotMediator _botMediator;

        public BotManager(IBotSpawner botSpawner, IBotFactory botFactory, IBotBuilder botBuilder,
            IBotMediator botMediator )
        {
            _botSpawner = botSpawner;
            _botFactory = botFactory;
            _botBuilder = botBuilder;
            _botMediator = botMediator;
        }

        /// <summary>
        /// The count comes from the mediator, so a bot is counted only after AddBot has run at the
        /// end of a create method.
        /// </summary>
        public int BotsCount => _botMediator.BotCounts;

        /// <summary>
        /// The factory call here always creates a local bot; isLocal only reaches the builder.
        /// </summary>
        public IBot CreateSpawnDetmatchBot(bool isLocal)
        {
            var bot = _botFactory.CreateLocalBot(ShooterEngine.General.Enums.EGameMode.Deathmatch);
            _botBuilder.BuildDetmatchBot(bot, isLocal);
            // The respawn hook is attached before the first spawn, so every later death of this
            // bot schedules a respawn; the first spawn passes false, so it gets no
            // invulnerability.
            _botSpawner.ConfigureBotRespawn(bot);
            _botSpawner.SpawnBot(bot, false);
            _botMediator.AddBot(bot);

            return bot;
        }

        /// <summary>
        /// The id is used only when isLocal is false, to create a remote bot; a local bot gets
        /// whatever id the factory gives it.
        /// </summary>
        public IBot CreateSpawnDetmatchBot(int id, bool isLocal)
        {
            var bot = isLocal ? _botFactory.CreateLocalBot(ShooterEngine.General.Enums.EGameMode.Deathmatch) :
                _botFactory.CreateRemoteBot(id, ShooterEngine.General.Enums.EGameMode.Deathmatch);

            _botBuilder.BuildDetmatchBot(bot, isLocal);
            _botSpawner.ConfigureBotRespawn(bot);
            _botSpawner.SpawnBot(bot, false);
            _botMediator.AddBot(bot);

            return bot;
        }

        /// <summary>
        /// Survival bots skip ConfigureBotRespawn, so nothing brings them back after death.
        /// </summary>
        public IBot CreateSpawnSurvivalBot()
        {
            var bot = _botFactory.CreateLocalBot(ShooterEngine.General.Enums.EGameMode.Survival);
            _botBuilder.BuildSurvivalBot(bot);
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);

            return bot;
        }

        public IBot CreateSpawnSurvivalBot(int id, bool isLocal)
        {
            var bot = isLocal ? _botFactory.CreateLocalBot(ShooterEngine.General.Enums.EGameMode.Survival) :
                _botFactory.CreateRemoteBot(id, ShooterEngine.General.Enums.EGameMode.Survival);

            _botBuilder.BuildSurvivalBot(bot);
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);

            return bot;
        }

        /// <summary>
        /// Removal and lookup below go straight to the mediator, which holds the registered bots.
        /// </summary>
        public void RemoveRandomBot()
        {
            _botMediator.RemoveRandomBot();
        }

        public void RemoveAllBots()
        {
            _botMediator.RemoveAllBots();
        }

        public void RemoveBot(int id)
        {
            _botMediator.RemoveBot(id);
        }

        public IEnumerable<IBot> GetBots()
        {
            return _botMediator.GetBots();
        }

        public IBot GetBotById(int id)
        {
            return _botMediator.GetBotById(id);
        }
    }
}
