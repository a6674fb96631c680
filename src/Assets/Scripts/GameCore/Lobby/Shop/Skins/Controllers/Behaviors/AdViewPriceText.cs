/*
 * Formats a skin's price label as its stored progress over the value it requires.
 */
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Data;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors
{
    public class AdViewPriceText : IGetViewPriceText
    {
        private readonly IShopSkinsStorage _shopSkinsStorage;

        public AdViewPriceText(IShopSkinsStorage shopSkinsStorage)
        {
            _shopSkinsStorage = shopSkinsStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            // Progress is looked up by the skin's name. For example, progress 2 with a
            // CurrencyValue of 5 gives "2/5".
            return $"{_shopSkinsStorage.GetGetProgress(skinData.Name)}/{skinData.CurrencyValue}";
        }
    }
}
