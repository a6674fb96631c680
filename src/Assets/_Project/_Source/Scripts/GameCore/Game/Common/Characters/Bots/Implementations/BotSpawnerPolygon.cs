/*
 * Respawns polygon bots after they die and places them at spawn points. The Configure methods
 * subscribe to a bot's OnDie event and start a coroutine through the Unity API wrapper, which
 * waits SpawnBotDelay seconds and then respawns the bot. Stand and area bots respawn one at a
 * time, while way-point bots wait until their whole group is dead and then respawn together. Every
 * spawn goes through SpawnBot, which turns off the nav mesh agent, moves and rotates the avatar,
 * spawns the bot, restores full HP and turns the agent back on.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotSpawnerPolygon : IBotSpawnerPolygon
    {
        /// <summary>
        /// Seconds between a death and its respawn; also handed to GetFreeStandPoint.
        /// </summary>
        private const float SpawnBotDelay = 2.0f;

        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly IUnityAPI _unityApi;
        private readonly IGameRoundController _gameRoundController;

        public BotSpawnerPolygon(ISpawnPointProviderPolygon spawnPointProvider, IUnityAPI unityApi,
            IGameRoundController gameRoundController)
        {
            _spawnPointProvider = spawnPointProvider;
            _unityApi = unityApi;
            _gameRoundController = gameRoundController;
        }

        public void ConfigureStandBotRespawn(IBot bot)
        {
            // Each call adds another handler, so configuring the same bot twice schedules two
            // respawns per death.
            bot.Model.OnDie += (hitType, damageType, weaponData, damageOwnerId, weaponName, assits) =>
            {
                _unityApi.StartCoroutineDelegate(
                    SpawnDelay(EBotPolygonType.StandBot, bot, SpawnBotDelay));
            };
        }

        public void ConfigureAreaBotRespawn(IBot bot)
        {
            bot.Model.OnDie += (hitType, damageType, weaponData, damageOwnerId, weaponName, assits) =>
            {
                _unityApi.StartCoroutineDelegate(
                    SpawnDelay(EBotPolygonType.AreaBot, bot, SpawnBotDelay));
            };
        }

        public void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup)
        {
            foreach (var botsGroup in botsWayPointsGroup.GetBotsInGroup())
            {
                botsGroup.Model.OnDie += (hitType, damageType, weaponData, damageOwnerId, weaponName, assits) =>
                {
                    // Checked on every death in the group, so only the death that leaves no bot
                    // alive starts the respawn; with three bots, the first two deaths do nothing
                    // and the third schedules the group.
                    if (botsWayPointsGroup.BotsAliveCount == 0)
                    {
                        _unityApi.StartCoroutineDelegate(
                            SpawnDelayForGroup(botsWayPointsGroup, SpawnBotDelay));  
                    }                   
                };
            }
        }

        private IEnumerator SpawnDelay(EBotPolygonType botType, IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The round may have ended during the wait, or the bot may no longer be local; in
            // those cases the bot is not respawned.
            if (!_gameRoundController.RoundInProgress || bot == null || !bot.IsLocal) yield break;

            switch (botType)
            {
                case EBotPolygonType.StandBot:
                    SpawnStandBot(bot);
                    break;
                case EBotPolygonType.AreaBot:
                    SpawnAreaBot(bot);
                    break;
            }
        }

        private IEnumerator SpawnDelayForGroup(IBotsPolygonWayPointsGroup botsGroup, float delay)
        {
            yield return new WaitForSeconds(delay);
            
            SpawnWayBotsGroup(botsGroup);
        }      

        public void SpawnStandBot(IBot bot)
        {
            var spawnPoint = _spawnPointProvider.GetFreeStandPoint(SpawnBotDelay);
            SpawnBot(bot, spawnPoint);
        }

        public void SpawnAreaBot(IBot bot)
        {
            var spawnPoint = _spawnPointProvider.GetRandomAreaPoint();
            SpawnBot(bot, spawnPoint);
        }

        public void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup)
        {
            var botsGroup = wayPointsGroup.GetBotsInGroup();

            foreach (var bot in botsGroup)
            {
                var points = wayPointsGroup.GetPointForBot(bot);

                // Key is where the bot appears; Value is the point it is then sent towards, with
                // its AI state set to Moving.
                var spawnPoint = points.Key;
                var secondPoint = points.Value;
                
                SpawnBot(bot, spawnPoint);
                bot.ControllersContainer.AvatarController.SetTargetPosition(secondPoint.Position);
                bot.AiModel.RaiseCurrentAiMoveState(AI.Enums.EBotAiState.Moving,
                    secondPoint.Position);
            }
        }

        private void SpawnBot(IBot bot, SpawnPointInfo spawnPoint)
        {
            // The agent is off while the position and rotation are set directly, and it is
            // switched back on only after the bot is spawned and healed.
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);

            bot.Spawn();

            // Each new life starts at full health.
            bot.Model.SetHp(bot.Model.MaxHp);

            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }
    }
}
