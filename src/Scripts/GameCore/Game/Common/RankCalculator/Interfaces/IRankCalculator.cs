/*
 * Declares a calculator that produces a rank as an integer.
 */
namespace ShooterEngine.GameCore.Game.Common.RankCalculator.Interfaces
{
    public interface IRankCalculator
    {
        int CalculateRank();
    }
}
