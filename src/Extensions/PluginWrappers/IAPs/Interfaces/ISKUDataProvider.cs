/*
 * Loads purchase data from a JSON path and lists every SKU entry.
 */
using System.Collections.Generic;
using Engine.PluginWrappers.IAPs.Data;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
    public interface ISKUDataProvider
    {
        void LoadData(string purchaseJsonPath);
        IEnumerable<ShopPurchaseData> GetAllSKU();
    }
}
