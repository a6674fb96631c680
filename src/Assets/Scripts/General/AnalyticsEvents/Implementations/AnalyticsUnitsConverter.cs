/*
 * Translates enum values from ten analytics-related categories into the fixed lowercase,
 * underscore-separated strings sent with analytics events. The constructor builds one dictionary
 * per enum type and fills it once, and after that the tables are only read. Each GetStringValue
 * overload is chosen by the compile-time type of its argument and indexes the matching dictionary.
 * A value that was never added makes the lookup throw KeyNotFoundException instead of returning a
 * fallback string.
 */
using System.Collections.Generic;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsUnitsConverter : IAnalyticsUnitsConverter
    {
        /// <summary>
        /// Each of the ten readonly tables maps one enum type to its labels. Only the constructor
        /// writes to them, so the label set stays fixed for the lifetime of the instance.
        /// </summary>
        private readonly IDictionary<ESoftCurrencyCategory, string> _softCurrencyCategory;
        private readonly IDictionary<ESoftCurrencyScreen, string> _softCurrencyScreen;
        private readonly IDictionary<EBankOpenSource, string> _bankOpenSource;
        private readonly IDictionary<EVideoAdsWatchPlacement, string> _videoAdsWatchPlacement;
        private readonly IDictionary<EShowResult, string> _videoAdsWatchResult;
        private readonly IDictionary<EUiScreen, string> _uiScreen;
        private readonly IDictionary<EUiButton, string> _uiButton;
        private readonly IDictionary<EDailyChallengeResult, string> _dailyChallengeResult;
        private readonly IDictionary<ETechProblemsId, string> _techProblemsId;
        private readonly IDictionary<EABTestType, string> _abTestTypes;

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so listing the same enum
        /// member twice in one table fails at construction. A new enum member needs its own Add
        /// line here, or its GetStringValue call will throw when the event is sent.
        /// </summary>
        public AnalyticsUnitsConverter()
        {
            _softCurrencyCategory = new Dictionary<ESoftCurrencyCategory, string>();
            _softCurrencyScreen = new Dictionary<ESoftCurrencyScreen, string>();
            _bankOpenSource = new Dictionary<EBankOpenSource, string>();
            _videoAdsWatchPlacement = new Dictionary<EVideoAdsWatchPlacement, string>();
            _videoAdsWatchResult = new Dictionary<EShowResult, string>();
            _uiScreen = new Dictionary<EUiScreen, string>();
            _uiButton = new Dictionary<EUiButton, string>();
            _dailyChallengeResult = new Dictionary<EDailyChallengeResult, string>();
            _techProblemsId = new Dictionary<ETechProblemsId, string>();
            _abTestTypes = new Dictionary<EABTestType, string>();

            _softCurrencyCategory.Add(ESoftCurrencyCategory.BuyItem, "buy_item");
            _softCurrencyCategory.Add(ESoftCurrencyCategory.BuySoft, "buy_soft");
            _softCurrencyCategory.Add(ESoftCurrencyCategory.Reward, "reward");
            
            _softCurrencyScreen.Add(ESoftCurrencyScreen.BattleResults, "battle_results");
            _softCurrencyScreen.Add(ESoftCurrencyScreen.Shop, "shop");
            
            // Only MainScreen is mapped for bank opening, so any other EBankOpenSource value has
            // no label. The same "main_screen" text is reused in the placement table below, but
            // the tables are independent, so equal strings in different tables do not collide.
            _bankOpenSource.Add(EBankOpenSource.MainScreen, "main_screen");
            
            _videoAdsWatchPlacement.Add(EVideoAdsWatchPlacement.BattleResult, "battle_result");
            _videoAdsWatchPlacement.Add(EVideoAdsWatchPlacement.MainScreen, "main_screen");
            
            // Ad show results use the advertising plugin wrapper's EShowResult enum rather than an
            // analytics enum. Only these three outcomes have labels.
            _videoAdsWatchResult.Add(EShowResult.Failed, "failed");
            _videoAdsWatchResult.Add(EShowResult.Skipped, "skipped");
            _videoAdsWatchResult.Add(EShowResult.Finished, "finished");
            
            _uiScreen.Add(EUiScreen.MainMenu, "screen_main_menu");
            
            _uiButton.Add(EUiButton.StartBattle, "start_battle");
            _uiButton.Add(EUiButton.Deathmatch, "deathmatch");
            _uiButton.Add(EUiButton.Survival, "survival");
            _uiButton.Add(EUiButton.Polygon, "polygon");
            
            _dailyChallengeResult.Add(EDailyChallengeResult.Finish, "finish");
            _dailyChallengeResult.Add(EDailyChallengeResult.Skip, "skip");
            
            _techProblemsId.Add(ETechProblemsId.FpsLag, "fps_lag");
            
            // A/B test labels spell out the test name in the same underscore form; for example,
            // LobbyShopOneAdLotTest becomes "lobby_shop_one_ad_lot_test".
            _abTestTypes.Add(EABTestType.LandingAreaTimeTest, "landing_area_time_test");
            _abTestTypes.Add(EABTestType.LobbyShopFirstLotsTest, "lobby_shop_first_lots_test");
            _abTestTypes.Add(EABTestType.LobbyShopFirstTabTest, "lobby_shop_first_tab_test");
            _abTestTypes.Add(EABTestType.LobbyShopOneAdLotTest, "lobby_shop_one_ad_lot_test");
            _abTestTypes.Add(EABTestType.FirstDropItemGoodWeaponTest, "first_drop_item_good_weapon_test");
        }

        /// <summary>
        /// This is an indexer lookup with no fallback. BuyItem returns "buy_item", while an
        /// unmapped member or an out-of-range cast value throws KeyNotFoundException.
        /// </summary>
        public string GetStringValue(ESoftCurrencyCategory softCurrencyCategory)
        {
            return _softCurrencyCategory[softCurrencyCategory];
        }
        
        public string GetStringValue(ESoftCurrencyScreen softCurrencyScreen)
        {
            return _softCurrencyScreen[softCurrencyScreen];
        }
        
        public string GetStringValue(EBankOpenSource bankOpenSource)
        {
            return _bankOpenSource[bankOpenSource];
        }
        
        public string GetStringValue(EVideoAdsWatchPlacement videoAdsWatchPlacement)
        {
            return _videoAdsWatchPlacement[videoAdsWatchPlacement];
        }
        
        public string GetStringValue(EShowResult videoAdsWatchResult)
        {
            return _videoAdsWatchResult[videoAdsWatchResult];
        }

        public string GetStringValue(EUiScreen uiScreen)
        {
            return _uiScreen[uiScreen];
        }

        public string GetStringValue(EUiButton uiButton)
        {
            return _uiButton[uiButton];
        }

        public string GetStringValue(EDailyChallengeResult dailyChallengeResult)
        {
            return _dailyChallengeResult[dailyChallengeResult];
        }

        public string GetStringValue(ETechProblemsId techProblemsId)
        {
            return _techProblemsId[techProblemsId];
        }

        public string GetStringValue(EABTestType abTestType)
        {
            return _abTestTypes[abTestType];
        }
    }
}
