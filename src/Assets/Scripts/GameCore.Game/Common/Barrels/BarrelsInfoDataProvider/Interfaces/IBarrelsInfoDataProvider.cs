/*
 * Declares LoadData from an asset path and a lookup that returns the BarrelsData for each
 * EBarrelType.
 */
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;

namespace ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces
{
    public interface IBarrelsInfoDataProvider
    {
        void LoadData(string assetPath);

        BarrelsData GetBarrelData(EBarrelType barrelType);
    }
}
