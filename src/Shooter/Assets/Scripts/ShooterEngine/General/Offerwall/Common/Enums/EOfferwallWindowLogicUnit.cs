/*
 * Lists the offerwall window logic units, explicitly 0 to 3; IOfferwallWindowController is an
 * ILogic over them.
 */
namespace ShooterEngine.General.Offerwall.Common.Enums
{
	public enum EOfferwallWindowLogicUnit
	{
		Show = 0,
		Close = 1,
		ButtonSelectPress = 2,
		ButtonClosePress = 3,
	}
}
