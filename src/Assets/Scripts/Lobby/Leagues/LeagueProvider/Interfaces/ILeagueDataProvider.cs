/*
 * Loads league data from a JSON asset path. It then returns the data for a league type, converts
 * an integer value to its league type, and lists all leagues.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces
{
    public interface ILeagueDataProvider
    {
        void LoadData(string jsonAssetPath);
        LeagueData GetLeagueData(ELeagueType leagueType);
        ELeagueType GetLeagueTypeFromValue(int value);
        IEnumerable<LeagueData> GetAllLeaguesData();
    }
}
