/*
 * Creates an aid kit from a string key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    public interface IAidKitsFactory
    {
        #region Public Methods

        IAidKit CreateAidKit(string key);

        #endregion
    }
}
