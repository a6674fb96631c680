/*
 * Describes one purchasable product; ProductType is cast numerically to Unity's ProductType.
 */
using Engine.PluginWrappers.IAPs.Enums;

namespace Engine.PluginWrappers.IAPs.Data
{
    public class ShopPurchaseData
    {
        public string SKU { get; set; }
        public EProductType ProductType { get; set; }
    }
}
