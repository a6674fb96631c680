// Stand-in for the UnityEngine.Rendering namespace (Unity engine), imported by a first-commit file: the camera's perspective projection (internal).
namespace UnityEngine.Rendering
{
    internal static class Perspective
    {
        internal static Vector2 HalfSize(float fieldOfView, float depth)
        {
            var halfHeight = depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight);
        }
    }
}
