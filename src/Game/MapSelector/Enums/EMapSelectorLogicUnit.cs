/*
 * Commands for the map selector: left and right presses, showing map info, and setting the map
 * icon.
 */
namespace ShooterEngine.GameCore.Lobby.MapSelector.Enums
{
    public enum EMapSelectorLogicUnit
    {
        LeftButtonPress,
        RightButtonPress,
        ShowMapInfo,
        SetMapIcon,
    }
}
