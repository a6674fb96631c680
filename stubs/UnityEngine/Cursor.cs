// Stand-in for UnityEngine.Cursor (Unity engine): there is no mouse cursor; its lock state and visibility are kept.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }
}
