/*
 * Spawn point queries for a polygon map, exposed as a logic keyed by
 * ESpawnPointProviderPolygonLogicUnit: single points for the player, a random area or a free stand
 * given a minimum distance, plus full lists of drop item, area and stand points.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;

namespace ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderPolygon : ILogic<ESpawnPointProviderPolygonLogicUnit>
    {
        void Initialize();
        SpawnPointInfo GetPlayerPoint();
        SpawnPointInfo GetRandomAreaPoint();
        SpawnPointInfo GetFreeStandPoint(float minDistance);

        IList<SpawnPointInfo> GetAllDropItemsPoints();
        IList<SpawnPointInfo> GetAllAreaPoints();
        IList<SpawnPointInfo> GetAllStandPoints();
        /// <summary>
        /// Way points come as groups, each one a list of point pairs.
        /// </summary>
        IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups();
    }
}
