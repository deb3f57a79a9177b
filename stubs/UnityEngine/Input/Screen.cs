// Engine stand-in: the screen size; the host's feed is SetResolution (default 1920x1080).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
        }
    }
}
