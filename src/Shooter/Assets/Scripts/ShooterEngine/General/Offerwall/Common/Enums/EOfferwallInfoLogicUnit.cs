/*
 * Lists the offerwall info logic units, explicitly 0 to 4; IOfferwallInfoController is an ILogic
 * over them.
 */
namespace ShooterEngine.General.Offerwall.Common.Enums
{
	public enum EOfferwallInfoLogicUnit
	{
		Show = 0,
		Hide = 1,
		ButtonOfferPress = 2,
		SetMessage = 3,
		SetCurrency = 4,
	}
}
