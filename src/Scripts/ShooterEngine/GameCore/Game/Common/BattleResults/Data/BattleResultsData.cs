/*
 * Carries the win flag and translated result texts that Show passes to the view.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Data
{
    public class BattleResultsData
    {
        public bool IsWinned { get; internal set; }
        public string ResultMessage { get; internal set; }
        public string TopRankString { get; internal set; }
    }
}
