/*
 * Logic units for target locking. Both carry no payload, since their LogicUnit attributes name no
 * type.
 */
namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Enums
{
    #region Usings

    using Engine.LBV.Components;

    #endregion

    public enum ELockTargetLogicUnit
    {
        [LogicUnit]
        FindTargetFromPlayers,

        [LogicUnit]
        FindedTarget,
    }
}
