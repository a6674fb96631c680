/*
 * Loads dispersion data from an asset path and returns a dispersion value for a given games count.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces
{
    public interface IBotsDispersionDataProvider
    {
        void LoadData(string assetPath);
        float GetDispersion(int gamesCount);
    }
}
