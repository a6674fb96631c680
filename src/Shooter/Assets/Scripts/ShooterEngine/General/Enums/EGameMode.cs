/*
 * Lists the game modes with Nothing as 0, which is also the default value of any EGameMode that
 * has not been assigned.
 */
namespace ShooterEngine.General.Enums
{
	public enum EGameMode
	{
		Nothing = 0,
		Deathmatch = 1,
		Survival = 2,
		Polygon = 3,
	}
}
