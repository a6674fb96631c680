// Stand-in for UnityEngine.Screen (Unity engine): the size of the player's screen in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
