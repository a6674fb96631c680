/*
 * Places bots at random free spawn points and handles their timed respawn. Deathmatch spawns use
 * player spawn points, and survival spawns use landing-area points. Both paths turn the nav-mesh
 * agent off, set position and rotation, call Spawn and reset HP to the maximum.
 * ConfigureBotRespawn subscribes to the bot's death event. After SpawnBotDelay seconds, a
 * coroutine respawns the bot with invulnerability, but only if it still qualifies.
 */
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSpawner : IBotSpawner
    {
        /// <summary>
        /// The respawn wait in seconds, passed to WaitForSeconds.
        /// </summary>
        private const float SpawnBotDelay = 2.0f;

        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IGameRoundController _gameRoundController;
        private readonly IUnityAPI _unityApi;
        private readonly ICharactersStorage _charactersStorage;

        public BotSpawner(ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea, IGameRoundController gameRoundController,
            IUnityAPI unityApi, ICharactersStorage charactersStorage)
        {
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _gameRoundController = gameRoundController;
            _unityApi = unityApi;
            _charactersStorage = charactersStorage;
        }

        public void ConfigureBotRespawn(IBot bot)
        {
            // The handler stays subscribed, so each death of the bot starts a new delayed respawn
            // coroutine.
            bot.Model.OnDie += (hitType, damageType, weaponData, damageOwnerId, weaponName, assits) =>
            {
                _unityApi.StartCoroutineDelegate(SpawnDelay(bot, SpawnBotDelay));
            };
        }

        private IEnumerator SpawnDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            // These conditions are checked after the wait because things can change during it: the
            // round may have ended, or the bot may have left the character storage. Remote bots
            // are never respawned here.
            if (_gameRoundController.RoundInProgress && bot != null && bot.IsLocal &&
                _charactersStorage.GetCharacterById(bot.Id) != null)
            {
                // A respawn passes true, so unlike the first spawn the bot starts invulnerable.
                SpawnBot(bot, true);
            }
        }

        public void SpawnBot(IBot bot, bool invulnerability)
        {
            // The agent stays off for the whole placement and is switched back on only once the
            // bot is at its new point.
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            SpawnBot(bot, _spawnPointProvider, invulnerability);
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        public void SpawnBotInLangingArea(IBot bot)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            SpawnBot(bot, _spawnPointProviderLandingArea, false);
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        private void SpawnBot(IBot bot, ISpawnPointProvider spawnPointProvider, bool invulnerability)
        {
            // A random free point is taken from whichever provider the caller passed.
            var spawnPoint = spawnPointProvider.GetRandomFreeSpawnPoint(10f);
            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);

            // Spawn runs after position and rotation are set. Invulnerability follows Spawn, and
            // HP is restored to MaxHp last, so a respawned bot starts at full health.
            bot.Spawn();

            if (invulnerability)
            {
                bot.StartInvulnerability();
            }

            bot.Model.SetHp(bot.Model.MaxHp);
        }
    }
}
