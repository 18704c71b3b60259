// Stand-in for UnityEngine: Screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;

        public static int height { get; } = 1080;
    }
}
