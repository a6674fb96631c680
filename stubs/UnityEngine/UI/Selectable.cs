// Stand-in for UnityEngine.UI.Selectable (Unity UI): takes pointer input while interactable; keeps its tints and its image (a placeholder gets a blank one).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; }

        public Image image => GetComponent<Image>() ?? (gameObject.IsPlaceholder ? gameObject.AddComponent<Image>() : null);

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
