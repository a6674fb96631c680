/*
 * Keeps a registry of bots keyed by their Id and calls Destroy on each bot as it leaves, so
 * callers add, look up, hide or remove bots through this one place. Adding a bot whose Id is
 * already present is ignored, and removing an unknown Id does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotMediator : IBotMediator
    {
        /// <summary>
        /// Keyed by bot.Id, so it holds at most one bot per Id.
        /// </summary>
        private readonly IDictionary<int, IBot> _bots;

        public BotMediator()
        {
            _bots = new Dictionary<int, IBot>();
        }

        public int BotCounts => _bots.Count;

        public void AddBot(IBot bot)
        {
            if (!_bots.ContainsKey(bot.Id))
            {
                _bots.Add(bot.Id, bot);
            }
        }

        public void RemoveBot(IBot bot)
        {
            if (_bots.ContainsKey(bot.Id))
            {
                bot.Destroy();
                _bots.Remove(bot.Id);
            }
        }

        public void RemoveBot(int id)
        {
            if (_bots.ContainsKey(id))
            {
                _bots[id].Destroy();
                _bots.Remove(id);
            }
        }

        public void RemoveRandomBot()
        {
            if (_bots.Count > 0)
            {
                // Takes the first entry in the dictionary's enumeration order; the Count check
                // above ensures this is a real entry and not the default pair.
                var bot = _bots.FirstOrDefault();
                bot.Value.Destroy();
                _bots.Remove(bot.Key);
            }
        }

        public void RemoveAllBots()
        {
            foreach (var bot in _bots)
            {
                bot.Value.Destroy();
            }

            // Clearing once after the loop keeps the dictionary unchanged while it is being
            // enumerated, which Dictionary requires.
            _bots.Clear();
        }

        public IEnumerable<IBot> GetBots()
        {
            // Returns the dictionary's own value collection, so later adds and removes are visible
            // through it.
            return _bots.Values;
        }

        public IBot GetBotById(int id)
        {
            // Unknown Ids give null rather than throwing.
            return _bots.ContainsKey(id) ? _bots[id] : null;
        }

        public void HideAllBots()
        {
            foreach (var bot in _bots.Values)
            {
                bot.ControllersContainer.AvatarController.SetVisible(false);
                bot.WeaponsContainer.SetWeaponsVisibleState(false);
            }
        }
    }
}
