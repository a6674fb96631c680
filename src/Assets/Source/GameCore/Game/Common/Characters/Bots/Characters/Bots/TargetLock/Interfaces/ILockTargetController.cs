/*
 * Contract binding lock-target logic to ELockTargetLogicUnit units, adding no members of its own.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Enums;

namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface ILockTargetController : ILogic<ELockTargetLogicUnit>
    {
    }
}
