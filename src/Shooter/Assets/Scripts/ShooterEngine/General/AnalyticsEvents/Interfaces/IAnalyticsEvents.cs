/*
 * Acts as a single entry point for analytics. It exposes four sub-controllers (settings, bank
 * open, battle finish and battle start) and takes game and scene context through Initialize,
 * InitializeGame, SetCurrentScene and SetBattleData. It binds to in-game character events and
 * offers one SendEvent method for each analytics event. It is also disposable, updatable and an
 * application pause listener.
 */
using System;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using General.Enums;
using ABTestsEnums = ShooterEngine.General.ABTests.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsEvents : IDisposable, IUpdatable, IApplicationPauseListener
	{
		/// <summary>
		/// The four sub-controller properties are get-only, so callers can read each one through
		/// this interface but cannot replace it.
		/// </summary>
		IAnalyticsChangeSettingsController AnalyticsChangeSettingsController { get; }
		IAnalyticsBankOpenController AnalyticsBankOpenController { get; }
		IAnalyticsBattleFinishController AnalyticsBattleFinishController { get; }
		IAnalyticsBattleStartController AnalyticsBattleStartController { get; }

		void Initialize();

		/// <summary>
		/// Round state is passed as a Func&lt;bool&gt; and not as a bool, so each time the
		/// implementation invokes it, it gets the current value instead of one fixed when this call
		/// was made.
		/// </summary>
		void InitializeGame
		(
			Func<bool> roundInProgressFunc,
			IGameRoundController gameRoundController,
			IBattlePerfomanceController battlePerfomance,
			ICharactersStorage charactersStorage
		);
		/// <summary>
		/// SetCurrentScene and SetBattleData have the same names and parameter lists as the methods
		/// on IAnalyticsBattleFinishPauseController.
		/// </summary>
		void SetCurrentScene(ESceneType currentScene);
		void SetBattleData(string battleId,EGameMode gameMode);

		/// <summary>
		/// Takes the same three arguments as IAnalyticsBattleFinishEventsBinder.Bind, and
		/// UnbindGameEvents is the matching call without parameters.
		/// </summary>
		void BindGameEvents
		(
			IPlayer localPlayer,
			ICharacterEvents characterEvents,
			ICharactersStorage charactersStorage
		);

		void UnbindGameEvents();

		/// <summary>
		/// IAnalyticsUnitsConverter has GetStringValue overloads for both ESoftCurrencyCategory and
		/// ESoftCurrencyScreen.
		/// </summary>
		void SendEventSoftCurrency
		(
			ESoftCurrencyCategory category, 
			string itemId, 
			ESoftCurrencyScreen screen, 
			int amount
		);

		/// <summary>
		/// Both offerwall events take the launch count and total time as ints, the same types as
		/// IAppRuntime.NumberLaunch and TotalTime.
		/// </summary>
		void SendEventOfferwallShow(int appNumberLaunch, int appTotalTime);

		void SendEventOfferwallClick
		(
			bool clickResult, 
			int appNumberLaunch, 
			int appTotalTime
		);

		/// <summary>
		/// Takes no arguments, while AnalyticsBattleStartController exposes a GetParameters
		/// dictionary; SendEventChangeSettings and AnalyticsChangeSettingsController have the same
		/// shape.
		/// </summary>
		void SendEventBattleStart();

		void SendEventBattleFinish
		(
			EBattleFinishReason finishReason,
			EBattleFinishPlayerResult playerResult,
			int softReward,
			int rank
		);

		void SendEventChangeSettings();

		/// <summary>
		/// EShowResult and EVideoAdsWatchPlacement each have a string overload in
		/// IAnalyticsUnitsConverter.
		/// </summary>
		void SendEventVideoAdsWatch
		(
			EVideoAdsWatchPlacement placement, 
			EShowResult result
		);

		void SendEventCustomVideo(EVideoAdsWatchPlacement placement, bool clickDownload);

		void SendEventBankOpen(EBankOpenSource source);

		/// <summary>
		/// The price is a decimal, so fractional currency amounts such as 0.99 are held exactly
		/// instead of being rounded as a binary float would be.
		/// </summary>
		void SendEventTransaction
		(
			string sku,
			string currency,
			decimal price,
			string transactionID
		);

		void SendEventUiScreen(EUiScreen screen);

		void SendEventUiButton(EUiButton button);

		void SendEventRankRewardReceived(string rank, int reward);

		void SendEventDailyChallenge
		(
			EDailyChallengeResult result,
			string taskType,
			System.Collections.Generic.IList<string> currentTasks
		);

		void SendEventTechProblems
		(
			ETechProblemsId problemId,
			int fpsCount
		);

		void SendEventPreferredRegion(CloudRegionCode preferredRegion);

		/// <summary>
		/// ABTestsEnums is an alias for ShooterEngine.General.ABTests.Enums, and the group is
		/// passed as an int.
		/// </summary>
		void SendEventABTestStart
		(
			ABTestsEnums.EABTestType abTestType,
			int groupId
		);
	}
}
