// Stand-in for UnityEngine.UI.ScrollRect and Scrollbar (Unity UI): the vertical scrollbar's value (0 to 1); a placeholder scroll view gets a blank scrollbar.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private Scrollbar _verticalScrollbar;

        public Scrollbar verticalScrollbar
        {
            get
            {
                if (_verticalScrollbar == null && gameObject.IsPlaceholder)
                {
                    var child = new GameObject("Scrollbar Vertical") { IsPlaceholder = true };
                    child.transform.SetParent(transform, false);
                    _verticalScrollbar = child.AddComponent<Scrollbar>();
                }

                return _verticalScrollbar;
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float _value;

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }
}
