/*
 * Lists four fade states, explicitly 0 to 3, each finished state directly following its
 * in-progress state.
 */
namespace ShooterEngine.General.ScreenFade.Enums
{
	public enum EScreenFadeState
	{
		FadeInProgres = 0,
		Faded = 1,
		UnfadeInProgress = 2,
		Unfaded = 3,
	}
}
