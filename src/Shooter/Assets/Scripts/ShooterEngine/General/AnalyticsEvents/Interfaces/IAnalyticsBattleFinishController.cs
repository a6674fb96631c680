/*
 * Declares a contract whose setters and adders take battle values, plain counts and counts keyed
 * by weapon name, and whose GetParameters returns a dictionary from string to object. The
 * interface itself fixes no call order and no rule for how repeated Add calls combine.
 */
using System.Collections.Generic;
using ShooterEngine.General.AnalyticsEvents.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsBattleFinishController
	{
		bool WasDataCreated { get; }

		void SetBattleData
		(
			string battleId,
			string skinSpawns,
			int gamesCount,
			EBattleFinishMap map
		);

		void SetValues
		(
			int duration,
			EBattleFinishReason finishReason,
			EBattleFinishPlayerResult playerResult,
			int softReward,
			int rank,
			int averageFps,
			int averagePing,
			int maxPing,
			General.Enums.EGameMode gameMode
		);

		void SetBalance
		(
			int botsCount,
			int playersCount
		);

		void AddLootTake(int count);
		void AddMapOpen(int count);
		void AddMapZoomIn(int count);
		void AddMapZoomOut(int count);

		void AddUseWeaponShot
		(
			string weaponName,
			int shotsCount
		);

		void AddUseWeaponHit
		(
			string weaponName,
			int hitsCount
		);

		void AddUseWeaponKill
		(
			string weaponName,
			int killsCount
		);

		void AddUseWeaponDamage
		(
			string weaponName,
			int damageValue
		);

		void SetGameStage(EStageGameType gameStage);

		void SetUseManualLanding();

		void SetAdsWatch();

		/// <summary>
		/// Values are typed as object, so a reader must cast each entry.
		/// </summary>
		Dictionary<string, object> GetParameters();

		void ResetWasDataCreated();

		void Clear();
	}
}
