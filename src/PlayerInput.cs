/*
 * Groups the player's five bindable actions as an XML asset: four directions and ShootNinjaRope,
 * each one ActionInput binding.
 */
using Microsoft.Xna.Framework.Input;
using Bismuth.Framework;
using Bismuth.Framework.Input;

namespace BarrelCombat
{
    public class PlayerInput : XmlAsset
    {
        public ActionInput Up { get; set; }
        public ActionInput Down { get; set; }
        public ActionInput Left { get; set; }
        public ActionInput Right { get; set; }
        public ActionInput ShootNinjaRope { get; set; }
    }
}
