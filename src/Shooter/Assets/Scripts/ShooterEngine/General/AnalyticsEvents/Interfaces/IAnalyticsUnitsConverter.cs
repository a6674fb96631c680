/*
 * Turns each analytics enum into a string through ten GetStringValue overloads, one per enum type,
 * covering soft currency, bank source, video ads, UI screens and buttons, daily challenges, tech
 * problems and AB tests. The compiler picks the overload from the argument's static enum type, so
 * a new enum needs its own overload here.
 */
using Engine.PluginWrappers.Advertisings.Enums;
using ShooterEngine.General.AnalyticsEvents.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsUnitsConverter
	{
		string GetStringValue(ESoftCurrencyCategory softCurrencyCategory);
		string GetStringValue(ESoftCurrencyScreen softCurrencyScreen);
		string GetStringValue(EBankOpenSource bankOpenSource);
		string GetStringValue(EVideoAdsWatchPlacement videoAdsWatchPlacement);
		string GetStringValue(EShowResult showResult);
		string GetStringValue(EUiScreen uiScreen);
		string GetStringValue(EUiButton uiButton);
		string GetStringValue(EDailyChallengeResult dailyChallengeResult);
		string GetStringValue(ETechProblemsId techProblemsId);
		string GetStringValue(General.ABTests.Enums.EABTestType abTestType);
	}
}
