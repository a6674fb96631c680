/*
 * Declares a registry of bots. Bots can be added, looked up by id, listed, counted and hidden, and
 * removed singly, at random or all at once.
 */
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotMediator
    {
        void AddBot(IBot bot);
        void RemoveBot(IBot bot);
        void RemoveBot(int id);
        void RemoveRandomBot();
        void RemoveAllBots();
        int BotCounts { get; }
        IEnumerable<IBot> GetBots();
        IBot GetBotById(int id);
        void HideAllBots();
    }
}
