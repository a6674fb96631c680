/*
 * Logic unit keys for the radar: adding, clicks, death area, size, points and position.
 */
namespace ShooterEngine.GameCore.Game.Common.Map.Radar.Enums
{
    public enum ERadarLogicUnit
    {
        Add,
        OnClickRadar,

        SetDeathArea,
        SetDeathAreaEnable,

        SetMapSize,
        SetPointsData,
        SetRadarPosition
    }
}
