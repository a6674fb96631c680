// Stand-in for UnityEngine.UI.RawImage (Unity UI): a texture shown through a UV rectangle that it keeps.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
