/*
 * Describes one offer as LitJson deserializes it in both offer providers. It holds minimum
 * thresholds, the Id used both for lookup and for the shown-offers bit, the prize with its
 * currency, an icon, and the store package names.
 */
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.General.Offerwall.Storage.Data
{
    public class OfferItemData
    {
        public int MinNumberLaunch { get; set; }
        public int MinTotalTime { get; set; }
        public int MinAdsCount { get; set; }
        public int MinGameStart { get; set; }
        public int MinGameLose { get; set; }
        public int MinGameWin { get; set; }
        public int MinPurchaseIAP { get; set; }

        public int Id { get; set; }
        public int Prize { get; set; }
        public ECurrencyType CurrencyType { get; set; }        
        public Sprite Icon { get; set; }

        public string ImageID { get; set; }
        public string Title { get; set; }

        public string PackageNameAndroid { get; set; }
        public string PackageNameIOS { get; set; }

        /// <summary>
        /// Always returns the Android package name, whatever the platform.
        /// </summary>
        public string PackageName => PackageNameAndroid;
    }
}
