/*
 * Logic unit keys for Polygon spawn points: one getter and sends of player, drop item, area, stand
 * and way group points from view.
 */
namespace ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums
{
    public enum ESpawnPointProviderPolygonLogicUnit
    {
        GetPoints,

        SendPlayerPointFromView,
        SendDropItemsPointsFromView,
        SendAreaPointsFromView,
        SendStandPointsFromView,
        SendWayGroupsPointsFromView
    }
}
