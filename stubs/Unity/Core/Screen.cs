// Stand-in for UnityEngine.Screen: a screen size the host sets.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }
}
