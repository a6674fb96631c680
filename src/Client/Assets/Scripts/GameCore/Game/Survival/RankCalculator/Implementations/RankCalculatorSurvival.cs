/*
 * Gives the local player's placing in a Survival round from the number of characters still alive.
 * A living player shares the current alive count as rank, and a dead player ranks one below it.
 */
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.RankCalculator.Implementations
{
    public class RankCalculatorSurvival : IRankCalculator
    {
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly ICharactersStorage _charactersStorage;
        
        private ICharacter _localPlayer;
        
        public RankCalculatorSurvival(
            IAliveCounterBehavior aliveCounterBehavior, 
            ICharactersStorage charactersStorage)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _charactersStorage = charactersStorage;
        }
        
        /// <summary>
        /// Looks up the local character lazily and caches it once found; a null result is looked up
        /// again on the next access.
        /// </summary>
        private ICharacter Player => _localPlayer ?? (_localPlayer = _charactersStorage.GetLocalCharacter());
        
        /// <summary>
        /// Ranks for 5 alive: local player alive gives 5, dead gives 6. When the local player is
        /// the sole survivor, the rank is 1.
        /// </summary>
        public int CalculateRank()
        {
            if (_aliveCounterBehavior.CurrentAlive == 1 && _aliveCounterBehavior.GetAliveCharacters().FirstOrDefault() == Player)
            {
                return 1;
            }

            if (Player == null || !Player.Model.IsLive)
            {
                return _aliveCounterBehavior.CurrentAlive + 1;
            }

            return _aliveCounterBehavior.CurrentAlive;
        }
    }
}
