/*
 * Kinds of content an item award window can show: currency or skin.
 */
namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums
{
    public enum EItemAwardContentType
    {
        Currency,
        Skin
    }
}
