/*
 * Names the death area logic commands for showing, sizing, positioning and hiding the area.
 */
namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Enums
{
    public enum EDeathAreaLogicUnit
    {
        Show,
        SetSize,
        GetPositionFromLogic,
        SetPositionFromView,
        SetPosition,
        Hide
    }
}
