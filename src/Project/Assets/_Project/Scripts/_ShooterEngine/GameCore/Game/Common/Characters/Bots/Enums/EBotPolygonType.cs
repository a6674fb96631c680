/*
 * Lists the three polygon bot kinds that IBotFactoryPolygon.CreateBot takes: standing, area and
 * waypoint bots.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Enums
{
    public enum EBotPolygonType
    {
        StandBot,
        AreaBot,
        WayBot,
    }
}
