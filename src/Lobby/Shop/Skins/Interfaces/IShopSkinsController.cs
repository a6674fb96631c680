/*
 * Defines the disposable skins shop window, which takes EShopSkinsLogicUnit commands and needs
 * Initialization. It also has two members marked Obsolete: one sorts skins by currency type, and
 * one places a given skin first.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Enums;
using ShooterEngine.General.Enums;
using ShooterEngine.General.SkinsDataProvider.Data;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces
{
    public interface IShopSkinsController : ILogic<EShopSkinsLogicUnit>, IWindow, IDisposable
    {
        void Initialization();
        [Obsolete]
        void SortByCurrencyType(ECurrencyType currencyType);
        [Obsolete]
        void SetAsFirstSkin(ShopSkinData skinName);
    }
}
