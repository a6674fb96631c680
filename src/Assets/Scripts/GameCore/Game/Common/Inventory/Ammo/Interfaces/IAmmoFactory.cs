/*
 * Creates an ammo item from a string key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    public interface IAmmoFactory
    {
        #region Public Methods

        IAmmo CreateAmmo(string key);

        #endregion
    }
}
