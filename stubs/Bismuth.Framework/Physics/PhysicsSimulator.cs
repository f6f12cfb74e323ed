// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Physics
{
    /// <summary>
    /// One step per Update at the game's fixed 60 Hz. Gravity is the displacement added each step.
    /// </summary>
    public class PhysicsSimulator
    {
        public const float StepTime = 1.0f / 60.0f;

        public Vector2 Gravity { get; set; }
        public int LinkIterations { get; set; } = 1;

        private readonly List<PhysicsObject> _objects = new List<PhysicsObject>();
        private readonly List<Link> _links = new List<Link>();

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public void Add(PhysicsObject physicsObject)
        {
            _objects.Add(physicsObject);
        }

        public void Add(Link link)
        {
            _links.Add(link);
        }

        public void AddRange(IEnumerable<PhysicsObject> physicsObjects)
        {
            _objects.AddRange(physicsObjects);
        }

        public void AddRange(IEnumerable<Link> links)
        {
            _links.AddRange(links);
        }

        public void Update(GameTime gameTime)
        {
            foreach (PhysicsObject body in _objects)
            {
                if (body.IsEnabled && !body.IsFixed)
                {
                    body.Velocity += body.Force;
                    body.Force = Vector2.Zero;
                    body.PreviousPosition = body.Position;
                    body.Position += body.Velocity * StepTime + (body.IgnoreGravity ? Vector2.Zero : Gravity);
                    body.Rotation += body.RotationVelocity * StepTime;
                }
            }

            for (int i = 0; i < LinkIterations; ++i)
            {
                foreach (Link link in _links)
                {
                    link.Solve();
                }
            }

            foreach (PhysicsObject body in _objects)
            {
                if (body.IsEnabled && !body.IsFixed)
                {
                    body.Velocity = (body.Position - body.PreviousPosition) / StepTime;
                }
            }

            foreach (PhysicsObject body in _objects)
            {
                if (body.IsEnabled)
                {
                    foreach (Collision.CollisionSpace space in body.CollisionSpaces)
                    {
                        space.DoCollisions(body);
                    }
                }
            }
        }
    }
}
