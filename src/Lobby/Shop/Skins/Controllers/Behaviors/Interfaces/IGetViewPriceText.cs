/*
 * Produces the price text shown in the view for a shop skin.
 */
using ShooterEngine.General.SkinsDataProvider.Data;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces
{
    public interface IGetViewPriceText
    {
        string GetPriceText(ShopSkinData skinData);
    }
}
