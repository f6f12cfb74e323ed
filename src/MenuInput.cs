/*
 * Holds the title menu's select, up and down bindings, read from XML as an asset.
 */
using Microsoft.Xna.Framework.Input;
using Bismuth.Framework;
using Bismuth.Framework.Input;

namespace BarrelCombat
{
    public class MenuInput : XmlAsset
    {
        public ActionInput Select { get; set; }
        public ActionInput Up { get; set; }
        public ActionInput Down { get; set; }
    }
}
