/*
 * Exposes average frame rate, average ping and peak ping as rounded integers.
 */
namespace ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces
{
    public interface IBattlePerfomanceController
    {
        #region Public Methods

        int GetAverageFps();

        int GetAveragePing();

        int GetMaxPing();

        #endregion
    }
}
