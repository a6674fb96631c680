namespace ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces
{
    public interface ISurvivalResultsOperations
    {
    }
}
