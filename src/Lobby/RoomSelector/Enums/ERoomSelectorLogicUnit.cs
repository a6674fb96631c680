/*
 * Commands for the room selector window. They attach a room, handle the close, create and update
 * presses, show or hide the no rooms notice, and show or close the window.
 */
namespace ShooterEngine.GameCore.Lobby.RoomSelector.Enums
{
    public enum ERoomSelectorLogicUnit
    {
        AttachRoom,
        CloseButtonPressed,
        CreateButtonPressed,
        UpdateButtonPressed,
        NoRoomsFoundShow,
        NoRoomsFoundHide,
        ShowWindow,
        CloseWindow,
    }
}
