// Stand-in for the Unity engine (UnityEngine.Screen): the size of a portrait phone screen in pixels.
namespace UnityEngine
{
    public sealed class Screen
    {
        internal const int DefaultWidth = 1080;
        internal const int DefaultHeight = 1920;

        public static int width { get; private set; } = DefaultWidth;
        public static int height { get; private set; } = DefaultHeight;

        /// <summary>Also the host's way to change the screen size.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
