/*
 * Describes a disposable controller that is given the current scene, the battle id and game mode,
 * a round controller and a battle performance controller, and is told about application pause
 * changes through OnApplicationPause. Initialize and InitializeGame are separate calls, and only
 * InitializeGame receives the round and performance controllers.
 */
using General.Enums;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsBattleFinishPauseController : System.IDisposable
	{
		void Initialize();
		void SetCurrentScene(ESceneType currentScene);
		void SetBattleData(string battleId, EGameMode gameMode);
		void InitializeGame
		(
			IGameRoundController gameRoundController,
			IBattlePerfomanceController battlePerfomance
		);
		void OnApplicationPause(bool pauseStatus);
	}
}
