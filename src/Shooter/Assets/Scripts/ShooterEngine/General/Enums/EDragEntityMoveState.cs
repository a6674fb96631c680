/*
 * Lists the move states, explicitly 0 to 3, that IDragEntity.SetMoveState receives.
 */
namespace ShooterEngine.General.Enums
{
	public enum EDragEntityMoveState
	{
		Stop = 0,
		Drag = 1,
		Scroll = 2,
		FreeScroll = 3,
	}
}
