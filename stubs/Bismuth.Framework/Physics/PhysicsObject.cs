// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System.Collections.Generic;
using Bismuth.Framework.Physics.Collision;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Physics
{
    /// <summary>
    /// A body moved by position-based steps: each step keeps the old position in PreviousPosition,
    /// moves the body, lets the links correct it, and takes the velocity from the displacement.
    /// </summary>
    public class PhysicsObject
    {
        public Vector2 Position;
        public Vector2 PreviousPosition;
        /// <summary>
        /// Units per second.
        /// </summary>
        public Vector2 Velocity { get; set; }
        public float Rotation { get; set; }
        public float RotationVelocity { get; set; }
        public float Mass { get; set; } = 1.0f;
        public float MomentOfInertia { get; private set; }
        public Shape Shape { get; set; }
        public bool IsFixed { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IgnoreGravity { get; set; }
        public float Elasticity { get; set; } = 0.5f;
        public List<CollisionSpace> CollisionSpaces { get; } = new List<CollisionSpace>();

        internal Vector2 Force;

        public void ComputeMomentOfInertia()
        {
            MomentOfInertia = Shape.GetMomentOfInertia(Mass);
        }

        /// <summary>
        /// Adds a velocity change, in units per second, that the next step applies.
        /// </summary>
        public void ApplyForce(Vector2 force)
        {
            Force += force;
        }
    }
}
