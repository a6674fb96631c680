// Stand-in for UnityEngine.UI.RawImage (Unity UI): keeps the texture it shows and its UV rectangle.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
