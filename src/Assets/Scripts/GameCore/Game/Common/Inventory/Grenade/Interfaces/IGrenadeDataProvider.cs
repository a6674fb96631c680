/*
 * Declares the grenade data source, shaped like the ammo one. Data is loaded from a JSON path,
 * then read by key, as all entries, or through a random key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    #region Usings
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data;
    #endregion

    public interface IGrenadeDataProvider
    {
        #region Public Methods

        void LoadData(string grenadeJsonPath);

        GrenadeData GetGrenadeData(string grenadeKey);

        IEnumerable<GrenadeData> GetAllGrenadeData();

        string GetRandomGrenadeKey();

        #endregion
    }
}
