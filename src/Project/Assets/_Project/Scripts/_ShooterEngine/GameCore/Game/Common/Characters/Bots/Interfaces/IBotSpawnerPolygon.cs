/*
 * Declares two calls for each polygon bot kind, one that configures respawn and one that spawns.
 * Standing and area bots are handled one bot at a time. Waypoint bots are handled as a whole
 * IBotsPolygonWayPointsGroup.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSpawnerPolygon
    {
        void ConfigureStandBotRespawn(IBot bot);
        void ConfigureAreaBotRespawn(IBot bot);
        void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup);

        void SpawnStandBot(IBot bot);
        void SpawnAreaBot(IBot bot);
        void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup);   
        
    }
}
