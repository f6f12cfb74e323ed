using Bismuth.Framework;
using Bismuth.Framework.Input;

namespace BarrelCombat
{
    /// <summary>
    /// Scene actions read by Help, Credits and the battle, loaded from the "SceneInput" entry of
    /// Input/Input.
    /// </summary>
    public class SceneInput : XmlAsset
    {
        public ActionInput Quit { get; set; }
        public ActionInput ToggleDebugView { get; set; }
    }
}
