/*
 * Keeps an on/off flag for each game mode, all starting off, and lists the modes that are switched
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameModeProvider.Interfaces;

namespace ShooterEngine.General.GameModeProvider.Controllers
{
    public class GameModeProvider : IGameModeProvider
    {
        private Dictionary<EGameMode, bool> _gameModeStates;

        public GameModeProvider()
        {
            _gameModeStates = new Dictionary<EGameMode, bool>();
            // Seeding every defined EGameMode value means GetGameModeState never throws for a
            // defined mode. A cast value outside the enum throws KeyNotFoundException there until
            // it is set.
            var values = Enum.GetValues(typeof(EGameMode));
            foreach (var value in values)
                _gameModeStates.Add((EGameMode) value, false);
        }

        public void SetGameModeState(EGameMode gameMode, bool enable)
        {
            _gameModeStates[gameMode] = enable;
        }

        public bool GetGameModeState(EGameMode gameMode)
        {
            return _gameModeStates[gameMode];
        }
        
        public IEnumerable<EGameMode> GetAllEnableMode()
        {
            // The query is lazy: it reads the flags when it is enumerated, not when this method
            // returns.
            return _gameModeStates.Where(x=>x.Value == true).Select(x=>x.Key);
        }
    }
}
