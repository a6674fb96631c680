/*
 * Contract exposing a readable and writable float named UnlockMagniture on a lock target.
 */
namespace ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces
{
    public interface ILockTarget
    {
        float UnlockMagniture { get; set; }
    }
}
