/*
 * Declares three ways to spawn a player at a spawn point: directly, with a fade and an onSpawned
 * callback, or by airdrop. The first two take an invulnerability flag.
 */
using System;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces
{
    public interface IPlayerSpawnerBehavior
    {
        void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability);
        void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability, Action onSpawned);
        void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint);
    }
}
