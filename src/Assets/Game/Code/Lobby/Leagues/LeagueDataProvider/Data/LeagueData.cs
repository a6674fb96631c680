/*
 * Plain mutable record pairing a league type with a low and high integer value and a currency
 * reward. It has no logic or validation.
 */
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Data
{
    public class LeagueData
    {
        public ELeagueType LeagueType { get; set; }
        public int LowValue { get; set; }
        public int HighValue { get; set; }
        public ECurrencyType RewardType { get; set; }
        public int RewardValue { get; set; }
    }
}
