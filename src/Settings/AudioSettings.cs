/*
 * Holds a single audio preference: whether music is enabled.
 */
namespace BarrelCombat.Settings
{
    public class AudioSettings
    {
        public bool IsMusicEnabled { get; set; }
    }
}
