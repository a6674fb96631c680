/*
 * Defines the only camera shaker logic unit, Shake, with a float payload.
 */
namespace ShooterEngine.GameCore.Game.Common.CameraShaker.Enums
{
    using Engine.LBV.Components;

    public enum ECameraShakerLogicUnit
    {
        [LogicUnit(typeof(float))]
        Shake,
    }
}
