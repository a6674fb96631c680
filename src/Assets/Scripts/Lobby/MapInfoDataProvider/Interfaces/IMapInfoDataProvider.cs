/*
 * Loads map info from an asset path. It then lists all map keys and all map infos, and returns the
 * info for one EMapType key.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Data;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces
{
    public interface IMapInfoDataProvider
    {
        void LoadData(string mapInfoAssetPath);
        IEnumerable<EMapType> GetAllMapsKeys();
        IEnumerable<MapInfoData> GetAllMapsInfo();
        MapInfoData GetMapInfo(EMapType mapKey);
    }
}
