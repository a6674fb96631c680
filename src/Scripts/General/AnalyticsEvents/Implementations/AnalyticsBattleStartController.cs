/*
 * Holds the values of a battle_start analytics event between calls and turns them into the event's
 * parameter dictionary; AnalyticsEvents fills it with SetBattleValues and reads GetParameters
 * right before logging.
 */
using System.Collections.Generic;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleStartController : IAnalyticsBattleStartController
    {
        bool _autoRestart;
        string _battleId;
        string _skinSpawns;
        string _map;
        string _gameMode;

        public void SetAutoRestart(bool autoRestart)
        {
            _autoRestart = autoRestart;
        }

        /// <summary>
        /// The map and mode enums are stored by name via ToString. The auto flag is not touched
        /// here, so it keeps its last SetAutoRestart value across battles until Clear.
        /// </summary>
        public void SetBattleValues(string battleId, string skinSpawns, EBattleFinishMap map, EGameMode gameMode)
        {
            _battleId = battleId;
            _skinSpawns = skinSpawns;
            _map = map.ToString();
            _gameMode = gameMode.ToString();
        }

        /// <summary>
        /// Builds a new dictionary on each call; fields never set come through as null, and auto as
        /// false.
        /// </summary>
        public Dictionary<string, object> GetParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                ["battle_id"] = _battleId,
                ["skin_spawns"] = _skinSpawns,
                ["map"] = _map,
                ["current_mode"] = _gameMode,
                ["auto"] = _autoRestart
            };

            return parameters;
        }

        public void Clear()
        {
            _battleId = null;
            _skinSpawns = null;
            _map = null;
            _gameMode = null;
            _autoRestart = false;
            _battleId = null;
            _skinSpawns = null;
            _map = null;
            _gameMode = null;
        }
    }
}
