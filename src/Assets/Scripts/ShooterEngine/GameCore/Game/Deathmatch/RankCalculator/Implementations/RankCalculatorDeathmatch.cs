/*
 * Ranks the local human player among all stored characters by kills first, then fewer deaths, then
 * more assists, and returns a 1-based position. OrderBy is stable, so characters tied on all three
 * keep their storage order. For example, with kill counts 5, 3 and 3, a local player with 3 kills
 * and 1 death ranks 2. If no character is both local and not a bot, FindIndex returns -1 and the
 * result is 0.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Deathmatch.RankCalculator.Implementations
{
    public class RankCalculatorDeathmatch : IRankCalculator
    {
        private readonly ICharactersStorage _charactersStorage;

        public RankCalculatorDeathmatch(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public int CalculateRank()
        {
            List<ICharacter> playerOrders =  _charactersStorage.GetCharacters().OrderByDescending(c=>c.StatisticContainer.Kills).ThenBy(c=>c.StatisticContainer.Deaths).ThenByDescending(c=>c.StatisticContainer.Assists).ToList();
            int rank = playerOrders.FindIndex(x => x.IsLocal && x.IsBot == false) + 1;
            return rank;
        }
    }
}
