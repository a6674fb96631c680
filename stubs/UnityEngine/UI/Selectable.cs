// Stand-in for UnityEngine.UI.Selectable (Unity UI): an element that takes pointer input while interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }

            for (var parent = transform; parent != null; parent = parent.parent)
            {
                var group = parent.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }

            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        protected virtual void OnDisable() { }
    }
}
