/*
 * Has a single logic unit, SetFadeValue = 0, which is the ILogic type argument of
 * IScreenFadeController.
 */
namespace ShooterEngine.General.ScreenFade.Enums
{
	public enum EScreenFadeLogicUnit
	{
		SetFadeValue = 0,
	}
}
