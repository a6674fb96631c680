/*
 * Maps a currency type to its sprite. Each currency has a big sprite and a regular sprite.
 */
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces
{
    public interface IIconsDataProvider
    {
        Sprite GetCurrencyBigSprite(ECurrencyType currencyType);
        Sprite GetCurrencySprite(ECurrencyType currencyType);
    }
}
