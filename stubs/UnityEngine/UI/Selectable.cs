// Stand-in for UnityEngine.UI.Selectable (Unity UI): takes pointer input while interactable; keeps its tints and its image (a placeholder gets a blank one).
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; }

        public Image image => GetComponent<Image>() ?? (gameObject.IsPlaceholder ? gameObject.AddComponent<Image>() : null);

        public bool IsInteractable() => interactable && UnityHost.CanvasGroups(transform).All(g => g.interactable);

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        protected virtual void OnDisable() { }
    }
}
