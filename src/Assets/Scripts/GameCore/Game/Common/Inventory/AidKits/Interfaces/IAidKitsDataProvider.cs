/*
 * Declares the aid kit data source. LoadData takes a JSON path, and entries are then fetched one
 * at a time by string key or all at once.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    #region Usings
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data;
    #endregion

    public interface IAidKitsDataProvider
    {
        #region Public Methods

        void LoadData(string aidKitsJsonPath);

        AidKitData GetAidKitData(string aidKitKey);

        IEnumerable<AidKitData> GetAllAidKitsData();

        #endregion
    }
}
