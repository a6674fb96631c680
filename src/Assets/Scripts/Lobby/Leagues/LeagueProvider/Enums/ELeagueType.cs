/*
 * League tiers, declared in order from NoLeagueYet, then Bronze, up to Royal.
 */
namespace ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums
{
    public enum ELeagueType
    {
        NoLeagueYet,
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond,
        Royal
    }
}
