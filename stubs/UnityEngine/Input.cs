// Stand-in for UnityEngine.Input touches (Unity input): the touches of this frame, none unless the host sets them.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Settable here, unlike Unity's read-only touches.
        /// </summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
