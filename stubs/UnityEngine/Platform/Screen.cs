// Stand-in for the Unity engine: the screen's size and density, set by the host (Host.SetScreen).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;

        public static int height { get; internal set; } = 1920;

        public static float dpi { get; internal set; } = 440f;
    }
}
