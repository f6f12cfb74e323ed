/*
 * An empty PhysicsObject subtype that adds nothing to its base class.
 */
using Bismuth.Framework.Physics;

namespace BarrelCombat.GameObjects
{
    public class Hook : PhysicsObject
    {
    }
}
