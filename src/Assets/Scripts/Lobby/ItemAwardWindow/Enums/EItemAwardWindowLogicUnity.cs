/*
 * Commands for the item award window: select and close presses, showing and closing.
 */
namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums
{
    public enum EItemAwardWindowLogicUnity
    {
        ButtonSelectPress,
        ButtonClosePress,
        Show,
        Close,
    }
}
