// Stand-in for UnityEngine.AnimationCurve (Unity engine): a curve handed around as a value.
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
