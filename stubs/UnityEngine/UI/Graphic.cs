// Stand-in for UnityEngine.UI.Graphic and Image (Unity UI): a UI element with a colour under a canvas; an image keeps its sprite, fill and aspect.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        public RectTransform rectTransform => (RectTransform)transform;

        public Canvas canvas
        {
            get
            {
                var root = transform.root.gameObject;
                return GetComponentInParent<Canvas>() ?? (root.IsPlaceholder ? root.AddComponent<Canvas>() : null);
            }
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
