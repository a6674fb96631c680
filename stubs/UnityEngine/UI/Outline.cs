// Stand-in for UnityEngine.UI.Outline (Unity UI): an outline effect on a graphic, switched on and off.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
    }
}
