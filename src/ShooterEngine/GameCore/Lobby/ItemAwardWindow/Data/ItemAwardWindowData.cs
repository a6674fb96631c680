/*
 * Carries the popup's display values from the controller to the view. The setters are internal, so
 * only code in the same assembly can fill it.
 */
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Data
{
    public class ItemAwardWindowData
    {
        public EItemAwardContentType ContentType { get; internal set; }
        public Sprite Sprite { get; internal set; }
        public string Title { get; internal set; }
        public string ButtonText { get; internal set; }
        public string Caption { get; internal set; }
    }
}
