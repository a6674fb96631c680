/*
 * Picks a random spawn point farther than a minimum distance from a bot, as a movement
 * destination; the list of points is fixed when the object is built.
 */
using UnityEngine;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotFindMoveTargetBehavior : IBotFindMoveTargetBehavior
    {
        private readonly SpawnPointInfo[] _spawnPoints;

        public BotFindMoveTargetBehavior(ISpawnPointProvider spawnPointProvider)
        {
            _spawnPoints = spawnPointProvider.GetAllSpawnPoints().ToArray();
        }

        public Vector3? FindMoveTargetPosition(IBot bot, float minDistance)
        {
            // Draws are random with replacement, so a far point can be missed. For example, with 4
            // points and only 1 far, all 4 draws can land on near points and the method returns
            // null. With no points it also returns null.
            for(int i = 0; i < _spawnPoints.Length; i++)
            {
                int index = Random.Range(0, _spawnPoints.Length);
                SpawnPointInfo spawnPoint = _spawnPoints[index];

                if(Vector3.Distance(spawnPoint.Position, bot.Position) > minDistance)
                    return spawnPoint.Position;
            }

            return null;
        }
    }
}
