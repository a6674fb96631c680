/*
 * Gives the default price label for a skin: its currency value formatted with the "## ###"
 * pattern, so 2500 reads "2 500" and 1234567 reads "1234 567", since extra digits go to the
 * leftmost group.
 */
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.SkinsDataProvider.Data;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors
{
    public class DefaultViewPriceText : IGetViewPriceText
    {
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;

        public DefaultViewPriceText(ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _currencyStorage = currencyStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            return skinData.CurrencyValue.ToString("## ###");
        }
    }
}
