// Stand-in for UnityEngine.Canvas (Unity UI module): the root that UI graphics are drawn under.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
