/*
 * Creates a grenade from a string key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    public interface IGrenadeFactory
    {
        #region Public Methods

        IGrenade CreateGrenade(string key);

        #endregion
    }
}
