/*
 * Grants a purchased product by turning its product ID into a shop skin and storing that skin's
 * name.
 */
using Engine.PluginWrappers.IAPs.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Interfaces;

namespace Engine.PluginWrappers.IAPs.Controllers
{
    public class PurchaseController : IPurchaseController
    {
        private readonly ISkinsDataProvider _skinsDataProvider;
        private readonly IShopSkinsStorage _shopSkinsStorage;

        public PurchaseController(ISkinsDataProvider skinsDataProvider, IShopSkinsStorage shopSkinsStorage)
        {
            _skinsDataProvider = skinsDataProvider;
            _shopSkinsStorage = shopSkinsStorage;
        }

        public void Purchase(string productID)
        {
            var skinData = _skinsDataProvider.GetShopSkinDataBySKU(productID);
            // An ID with no matching skin returns without any change, so unknown products grant
            // nothing.
            if (skinData == null)
            {
                return;
            }

            _shopSkinsStorage.AddSkin(skinData.Name);
            // Saves right after adding so the granted skin is persisted.
            _shopSkinsStorage.Save();
        }
    }
}
