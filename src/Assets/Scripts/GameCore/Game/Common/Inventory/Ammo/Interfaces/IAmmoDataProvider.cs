/*
 * Declares the ammo data source. Data is loaded from a JSON path, then read by key, all at once,
 * or through a random key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;

    public interface IAmmoDataProvider
    {
        #region Public Methods

        void LoadData(string ammoJsonPath);
        AmmoData GetAmmoData(string ammoKey);

        IEnumerable<AmmoData> GetAllAmmoData();

        string GetRandomAmmoKey();

        #endregion
    }
}
