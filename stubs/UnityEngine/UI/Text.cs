// Stand-in for UnityEngine.UI.Text (Unity UI): a label that keeps its text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
    }
}
