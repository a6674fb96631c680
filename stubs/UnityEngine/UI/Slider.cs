// Stand-in for UnityEngine.UI.Slider (Unity UI): a value kept between its bounds; a change fires onValueChanged;
// a horizontal drag across its rect's width moves the value over its whole range.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public float value
        {
            get { return _value; }
            set
            {
                var clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped != _value)
                {
                    _value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                value += eventData.delta.x / ((RectTransform)transform).rect.width * (maxValue - minValue);
            }
        }
    }
}
