/*
 * Declares creating and placing a given number of barrels.
 */
namespace ShooterEngine.GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsSpawner
    {
        void CreateAndSpawnBarrels(int count);
    }
}
