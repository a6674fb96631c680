/*
 * Takes an auto-restart flag and the battle values (id, skin spawns, map and game mode) through
 * setters, returns a string-to-object parameter dictionary from GetParameters, and has a Clear
 * method that takes no arguments.
 */
using System.Collections.Generic;
using ShooterEngine.General.AnalyticsEvents.Enums;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsBattleStartController
	{
		void SetAutoRestart(bool autoRestart);
		void SetBattleValues
		(
			string battleId,
			string skinSpawns,
			EBattleFinishMap map,
			General.Enums.EGameMode gameMode
		);
		Dictionary<string, object> GetParameters();
		void Clear();
	}
}
