/*
 * Commands for the region selector: toggling the list, drawing the current region, attaching
 * region rows, and the list button press.
 */
namespace ShooterEngine.GameCore.Login.Enums
{
    public enum ESelectRegionLogicUnit
    {
        SwitchListState,
        DrawCurrentRegion,
        AttachRegionRow,
        ListButtonPressed,
    }
}
