/*
 * Pairs each bot of a way-point group with a spawn point and a target point, matching them by list
 * index, and reports which pair belongs to a given bot. The constructor throws when the two lists
 * differ in length, so every bot passed in gets exactly one pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotsPolygonWayPointsGroup : IBotsPolygonWayPointsGroup
    {
        /// <summary>
        /// Keyed by bot instance and filled once, in the constructor.
        /// </summary>
        private readonly IDictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayBotsWithTheirPoints;
        private readonly IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayPoints;
        private readonly IList<IBot> _bots;

        public BotsPolygonWayPointsGroup(IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayPoints,
            IList<IBot> bots)
        {
            _wayPoints = wayPoints;
            _bots = bots;
            _wayBotsWithTheirPoints = new Dictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();

            if (_wayPoints.Count != _bots.Count)
            {
                throw new Exception("Error. Bots count should be equal to points count");
            }

            BindBotsWithPoints();
        }

        /// <summary>
        /// Counts bots whose model is alive; BotSpawnerPolygon respawns the group when this count
        /// reaches zero.
        /// </summary>
        public int BotsAliveCount => _bots.Count(b => b.Model.IsLive);

        private void BindBotsWithPoints()
        {
            for (var i = 0; i < _bots.Count; i++)
            {
                // Bot i gets pair i, so the third bot is bound to the third pair; the same bot
                // listed twice would make Dictionary.Add throw.
                _wayBotsWithTheirPoints.Add(_bots[i], _wayPoints[i]);
            }
        }

        public IList<IBot> GetBotsInGroup()
        {
            return _bots;
        }

        public KeyValuePair<SpawnPointInfo, SpawnPointInfo> GetPointForBot(IBot bot)
        {
            if (_wayBotsWithTheirPoints.ContainsKey(bot))
            {
                return _wayBotsWithTheirPoints[bot];
            }

            // A bot that was not passed to the constructor has no pair and ends up here.
            throw new Exception("Error. There is no point for this bot");
        }
    }
}
