/*
 * Lists the daily task kinds with explicit values from 0 to 17, so each member's integer stays the
 * same if members are reordered or new ones are added at the end.
 * IDailyTasksProgressStorage.AddProgress takes one of these values, together with an amount that
 * defaults to 1.
 */
namespace ShooterEngine.General.DailyTasks.General.Enums
{
	public enum EDailyTasksType
	{
		DealDamage = 0,
		HitTheTopInBattleRoyale = 1,
		HitTheTopInDeatmatch = 2,
		KillEnemiesInBattleRoyale = 3,
		KillEnemiesInDeatmatch = 4,
		KillEnemiesWitchSniperRifleInBatlleRoyale = 5,
		KillEnemiesWithMashineGunInBatlleRoyale = 6,
		KillEnemiesWithMelee = 7,
		KillEnemiesWithPistolsInBatlleRoyale = 8,
		KillEnemiesWithRifleInBatlleRoyale = 9,
		KillEnemiesWithShotgunInBatlleRoyale = 10,
		KillEnemiesWithSubmashineGunInBatlleRoyale = 11,
		MakeHeadshots = 12,
		OpenPlayerDropItem = 13,
		OpenStartDropItem = 14,
		PlayBattleRoyale = 15,
		PlayDeatmatch = 16,
		RecoverHpWithAidKitsInBatlleRoyale = 17,
	}
}
