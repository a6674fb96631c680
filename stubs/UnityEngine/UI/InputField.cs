// Stand-in for UnityEngine.UI.InputField (Unity UI): an editable text field; the player types into it.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }
}
