/*
 * Holds display preferences: full-screen mode, resolution auto-detection, and width and height.
 */
namespace BarrelCombat.Settings
{
    public class VideoSettings
    {
        public bool IsFullScreen { get; set; }
        public bool AutoDetectResolution { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
