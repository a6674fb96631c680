/*
 * Builds a SQL-style filter string for matchmaking that requires an exact game mode and A/B test
 * group, plus a rating close to the local player's rating.
 */
#region namespaces

using ShooterEngine.GameCore.Lobby.Matchmaking.Interafeces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.Enums;
using ShooterEngine.General.ABTests.Interfaces;

#endregion

namespace Lobby.Matchmaking.Implematations
{
	public class EloMatchmakingRules : IMatchmakingRules
	{
		#region Constants

		public const int AvailableEloDelta = 500;

		#endregion

		#region Fields & Resources

		private readonly SharedData _sharedData;
		private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;

		#endregion

		#region Class lifecycle

		public EloMatchmakingRules(SharedData sharedData, IABTestLandingAreaTime aBTestLandingAreaTime)
		{
			_sharedData = sharedData;
			_aBTestLandingAreaTime = aBTestLandingAreaTime;
		}

		#endregion

		#region Public methods

		public string GetSqlFilter(EGameMode gameMode, int maxPlayers)
		{
			var availableEloDelta = AvailableEloDelta;

			// Both rating bounds are exclusive: with a PlayerDangerInternal of 1200 and the delta
			// of 500, C5 must lie strictly between 700 and 1700. gameMode is written as its enum
			// name.
			return $"{"C4"} = 'FALSE' " +
				$"AND {"C2"} == '{gameMode}' " +
				$"AND {"C5"} > {_sharedData.PlayerDangerInternal-availableEloDelta} " +
				$"AND {"C5"} < {_sharedData.PlayerDangerInternal+availableEloDelta} " +
				$"AND {"C7"} = {_aBTestLandingAreaTime.GroupId}";
		}

		#endregion
	}
}
