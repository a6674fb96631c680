/*
 * Declares creating one barrel through CreateBarrelStart.
 */
namespace ShooterEngine.GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsFactory
    {
        IBarrel CreateBarrelStart();
    }
}
