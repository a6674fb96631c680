// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI): where the pointer is and how far it moved.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}
