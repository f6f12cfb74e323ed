/*
 * Tests an object against every other enabled object in the space as two circles. On overlap it
 * first asks OnColliding, which can cancel the contact. If HandleCollision is set, it pushes the
 * target out and changes velocities along the line between the centres, then reports the contact
 * through OnCollision. Every object involved must carry a CircleShape, because the as-casts yield
 * null for any other shape.
 */
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Collision;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;

namespace BarrelCombat.Collision
{
    public class CircleCollisionSpace : CollisionSpace
    {
        public override void DoCollisions(PhysicsObject target)
        {
            foreach (PhysicsObject other in PhysicsObjects)
            {
                if (target != other && other.IsEnabled)
                {
                    DoCollision(target, target.Shape as CircleShape, other, other.Shape as CircleShape);
                }
            }
        }

        public void DoCollision(PhysicsObject objectA, CircleShape circleA, PhysicsObject objectB, CircleShape circleB)
        {
            var r = circleA.Radius + circleB.Radius;

            var delta = objectB.Position - objectA.Position;
            var distanceSquared = delta.LengthSquared();

            if (distanceSquared < r * r)
            {
                if (OnColliding(objectA, objectB))
                {
                    return;
                }

                if (HandleCollision)
                {
                    // The target is placed along the centre line at distance r + Tolerance from B;
                    // e.g. radii 20 and 34 give r = 54; with centres 50 apart and Tolerance 1,
                    // clipping is 55/50 = 1.1.
                    var clipping = (r + Tolerance) / delta.Length();

                    objectA.Position = objectB.Position - clipping * delta;

                    delta = objectB.Position - objectA.Position;

                    // Against a fixed object, only A's velocity along the normal changes, scaled
                    // by (mA - mB·eB)/(mA+mB); e.g. mA=10, mB=20, eB=0.5 gives (10-10)/30 = 0, so
                    // A's normal speed is cancelled.
                    if (objectB.IsFixed)
                    {
                        var P1 = (Vector2.Dot(objectA.Velocity, delta) / delta.LengthSquared()) * delta;
                        var m = objectA.Mass + objectB.Mass;
                        var P1final = P1 * ((objectA.Mass - (objectB.Mass * objectB.Elasticity)) / m);
                        objectA.Velocity = objectA.Velocity + (P1final - P1);
                    }
                    else
                    {
                        // P1 and P2 are each body's velocity projected onto the centre line, and
                        // the final values mix both bodies by mass and elasticity. The change for
                        // each body is halved and passed to ApplyForce instead of being set
                        // directly.
                        var P1 = (Vector2.Dot(objectA.Velocity, delta) / delta.LengthSquared()) * delta;
                        var P2 = (Vector2.Dot(objectB.Velocity, delta) / delta.LengthSquared()) * delta;
                        var m = objectA.Mass + objectB.Mass;
                        var P1final = P1 * ((objectA.Mass - (objectB.Mass * objectB.Elasticity)) / m) +
                                     P2 * ((objectB.Mass + (objectB.Mass * objectB.Elasticity)) / m);
                        var P2final = P2 * ((objectB.Mass - (objectA.Mass * objectA.Elasticity)) / m) +
                                     P1 * ((objectA.Mass + (objectA.Mass * objectA.Elasticity)) / m);
                        objectA.ApplyForce((P1final - P1) * 0.5f);
                        objectB.ApplyForce((P2final - P2) * 0.5f);
                    }
                }

                OnCollision(objectA, objectB);
            }
        }
    }
}
