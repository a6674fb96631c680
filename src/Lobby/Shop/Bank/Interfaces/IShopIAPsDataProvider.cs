/*
 * Loads in-app purchase data from a JSON path. It then returns one entry by name, or all entries.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Data;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces
{
    public interface IShopIAPsDataProvider
    {
        void LoadData(string iapsJsonPath);
        ShopIAPData GetShopIAPData(string name);
        IEnumerable<ShopIAPData> GetShopIAPDatas();
    }
}
