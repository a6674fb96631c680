/*
 * Creates a bullet from its name string.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces
{
    public interface IBulletFactory
    {
        #region Public Methods

        IBullet CreateBullet(string bulletName);

        #endregion
    }
}
