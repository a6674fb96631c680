/*
 * Loads currency sprites from Unity Resources under a folder prefix, using the currency enum's
 * name and an optional "Big" suffix. Each loaded sprite is cached by its path, so later requests
 * for the same icon skip the load.
 */
using System.Collections.Generic;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.IconsDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.IconsDataProvider.Controllers
{
    public class IconsDataProvider : IIconsDataProvider
    {
        private const string PathForCurrency = "CurrencyIcons/";
        private const string SufixBigCurrency = "Big";

        private Dictionary<string, Sprite> _cacheSprite;

        public IconsDataProvider()
        {
            _cacheSprite = new Dictionary<string, Sprite>();
        }

        public Sprite GetCurrencyBigSprite(ECurrencyType currencyType)
        {
            // The enum's name is joined into the path, so a value named X gives
            // "CurrencyIcons/XBig".
            string path = PathForCurrency + currencyType + SufixBigCurrency;

            return GetSpriteInternal(path);
        }

        public Sprite GetCurrencySprite(ECurrencyType currencyType)
        {
            string path = PathForCurrency + currencyType;

            return GetSpriteInternal(path);
        }

        private Sprite GetSpriteInternal(string path)
        {
            // Resources.Load returns null when nothing is found, and that null is cached too, so a
            // missing sprite is not looked up again.
            if (!_cacheSprite.ContainsKey(path))
            {
                _cacheSprite.Add(path, Resources.Load<Sprite>(path));
            }

            return _cacheSprite[path];
        }
    }
}
