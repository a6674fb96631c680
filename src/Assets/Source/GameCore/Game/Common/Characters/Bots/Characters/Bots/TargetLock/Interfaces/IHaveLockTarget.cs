/*
 * Contract for objects that accept an ILockTarget assigned to them.
 */
namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface IHaveLockTarget
    {
        void SetLockTarget(ILockTarget lockTarget);
    }
}
