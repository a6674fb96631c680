/*
 * Declares a group of waypoint bots with a count of living members and the list of its bots. It
 * also returns a pair of SpawnPointInfo values for a given bot.
 */
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotsPolygonWayPointsGroup
    {
        int BotsAliveCount { get; }
        
        IList<IBot> GetBotsInGroup();
        
        KeyValuePair<SpawnPointInfo, SpawnPointInfo> GetPointForBot(IBot bot);
    }
}
