/*
 * Lists the map identifiers; each explicit value is one less than the number in the name, so Map01
 * is 0 and Map03 is 2.
 */
namespace ShooterEngine.General.Enums
{
	public enum EMapType
	{
		Map01 = 0,
		Map02 = 1,
		Map03 = 2,
	}
}
