/*
 * Declares creation, removal and integer-id lookup of bots. Both creation methods have overloads
 * with and without an explicit id.
 */
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotManager
    {
        int BotsCount { get; }
        
        IBot CreateSpawnDetmatchBot(bool isLocal);
        IBot CreateSpawnDetmatchBot(int id, bool isLocal);
        /// <summary>
        /// Unlike its deathmatch counterpart, the survival overload without an id also takes no
        /// local flag.
        /// </summary>
        IBot CreateSpawnSurvivalBot();
        IBot CreateSpawnSurvivalBot(int id,bool isLocal);

        void RemoveRandomBot();
        void RemoveAllBots();
        void RemoveBot(int id);
        
        IEnumerable<IBot> GetBots();        
        IBot GetBotById(int id);
    }
}
