// Stand-in for UnityEngine.CanvasRenderer (Unity UI module): keeps the colour a UI element is drawn with.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        public void SetColor(Color color) => _color = color;
    }
}
