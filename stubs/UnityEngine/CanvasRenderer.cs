// Stand-in for UnityEngine.CanvasRenderer (Unity UI module): keeps the colour and alpha a UI element is drawn with.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        private Color _color = Color.white;
        private float _alpha = 1f;

        public void SetColor(Color color) => _color = color;

        public Color GetColor() => _color;

        /// <summary>
        /// Separate from the colour here; Unity's SetAlpha sets GetColor().a.
        /// </summary>
        public void SetAlpha(float alpha) => _alpha = alpha;

        public float GetAlpha() => _alpha;
    }
}
