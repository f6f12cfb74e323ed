// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Physics
{
    /// <summary>
    /// Which end a link's correction moves: Both (by mass), From (A only), Position and Knot
    /// (B only: the first link of a chain whose A is fixed).
    /// </summary>
    public enum InfluenceMode
    {
        Both,
        From,
        Position,
        Knot
    }

    /// <summary>
    /// Keeps A and B between MinDistance and MaxDistance.
    /// </summary>
    public class Link
    {
        public PhysicsObject A { get; set; }
        public PhysicsObject B { get; set; }
        public float MinDistance { get; set; }
        public float MaxDistance { get; set; }
        public InfluenceMode Influence { get; set; }
        public bool IsEnabled { get; set; } = true;

        public Link()
        {
        }

        /// <summary>
        /// Both limits are the distance between the two at creation.
        /// </summary>
        public Link(PhysicsObject a, PhysicsObject b)
        {
            A = a;
            B = b;
            MinDistance = MaxDistance = Vector2.Distance(a.Position, b.Position);
        }

        internal void Solve()
        {
            if (!IsEnabled || !A.IsEnabled || !B.IsEnabled)
            {
                return;
            }

            Vector2 delta = B.Position - A.Position;
            float length = delta.Length();
            float target = length > MaxDistance ? MaxDistance : length < MinDistance ? MinDistance : length;
            if (target == length || length == 0)
            {
                return;
            }

            // How far A must move toward B (B moves the other way) to close the whole error.
            Vector2 correction = delta * ((length - target) / length);
            bool moveA = !A.IsFixed && Influence != InfluenceMode.Position && Influence != InfluenceMode.Knot;
            bool moveB = !B.IsFixed && Influence != InfluenceMode.From;
            float shareA = moveA && moveB ? B.Mass / (A.Mass + B.Mass) : 1.0f;

            if (moveA)
            {
                A.Position += correction * shareA;
            }
            if (moveB)
            {
                B.Position -= correction * (moveA ? 1.0f - shareA : 1.0f);
            }
        }
    }
}
