using System.Collections.Generic;
using Bismuth.Framework.Physics;
using Microsoft.Xna.Framework;

namespace BarrelCombat.Scenes
{
    /// <summary>
    /// The bodies a ninja rope can hook onto.
    /// </summary>
    public class HookPointList : List<PhysicsObject>
    {
        /// <summary>
        /// The enabled point nearest to from, other than from itself, no farther than maxDistance
        /// and not behind direction (a zero direction has every point ahead); null when there is
        /// none.
        /// </summary>
        public PhysicsObject GetNearestPoint(PhysicsObject from, Vector2 direction, float maxDistance)
        {
            PhysicsObject nearest = null;
            float nearestDistance = maxDistance;
            foreach (PhysicsObject point in this)
            {
                Vector2 offset = point.Position - from.Position;
                float distance = offset.Length();
                if (point != from && point.IsEnabled && distance <= nearestDistance && Vector2.Dot(offset, direction) >= 0)
                {
                    nearest = point;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }
    }
}
