/*
 * Loads death area data from a JSON file path and serves step data by index.
 */
using ShooterEngine.GameCore.Game.Survival.DeathArea.Data;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces
{
    public interface IDeathAreaDataProvider
    {
        void LoadData(string jsonPath);

        DeathAreaStepData GetStepData(int index);
    }
}
