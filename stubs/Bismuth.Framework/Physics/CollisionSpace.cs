// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using System.Collections.Generic;

namespace Bismuth.Framework.Physics.Collision
{
    /// <summary>
    /// The bodies that others collide against. Colliding may veto the response (true skips it);
    /// Collision tells of each response.
    /// </summary>
    public abstract class CollisionSpace
    {
        public List<PhysicsObject> PhysicsObjects { get; } = new List<PhysicsObject>();
        public bool HandleCollision { get; set; } = true;
        /// <summary>
        /// Extra gap left between two bodies after a collision.
        /// </summary>
        public float Tolerance { get; set; } = 0.5f;

        public event Func<PhysicsObject, PhysicsObject, bool> Colliding;
        public event Action<PhysicsObject, PhysicsObject> Collision;

        public void Add(PhysicsObject physicsObject)
        {
            PhysicsObjects.Add(physicsObject);
        }

        public abstract void DoCollisions(PhysicsObject target);

        public virtual bool OnColliding(PhysicsObject objectA, PhysicsObject objectB)
        {
            return Colliding != null && Colliding(objectA, objectB);
        }

        public virtual void OnCollision(PhysicsObject objectA, PhysicsObject objectB)
        {
            Collision?.Invoke(objectA, objectB);
        }
    }
}
