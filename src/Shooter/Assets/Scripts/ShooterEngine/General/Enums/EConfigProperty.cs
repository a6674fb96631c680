/*
 * Names the configuration keys: round and close timings, debug and AB test flags, kill rates and
 * default rewards for each mode, camera far distance, character limits for each mode, ping and
 * pause disconnect settings, death area size and speed, and the online ping limit. Values are
 * explicit from 0 to 23, so each key's integer stays the same if members are reordered.
 */
namespace ShooterEngine.General.Enums
{
	public enum EConfigProperty
	{
		RoomRoundDurationDeathmatch = 0,
		RoomRoundDurationSurvival = 1,
		RoomLandingAreaDuration = 2,
		RoomTimeToCloseSurvival = 3,
		RoomTimeToCloseDeatmatch = 4,
		IsDebugBuild = 5,
		AreABTestsEnabled = 6,
		SurvivalKillRate = 7,
		SurvivalDefaultBattleReward = 8,
		DeathmatchKillRate = 9,
		DeathmatchDefaultBattleReward = 10,
		CameraGameFar = 11,
		MaxCharactersCountInDeathmatch = 12,
		MaxCharactersCountInSurvival = 13,
		MaxCharactersCountInPolygon = 14,
		DisconnectMaxPing = 15,
		DisconnectMaxPingTimeOut = 16,
		DisconnectByPingEnable = 17,
		DisconnectApplicationPauseTimeoutLobby = 18,
		DisconnectApplicationPauseTimeoutGame = 19,
		DeathAreaStartSize = 20,
		DeathAreaEndSize = 21,
		DeathAreaDecreaseSpeed = 22,
		MaxPingForOnlinePlay = 23,
	}
}
