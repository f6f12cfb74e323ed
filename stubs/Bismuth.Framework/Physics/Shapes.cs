// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
namespace Bismuth.Framework.Physics.Shapes
{
    public abstract class Shape
    {
        public abstract float GetMomentOfInertia(float mass);
    }

    public class CircleShape : Shape
    {
        public float Radius { get; set; }

        public CircleShape(float radius)
        {
            Radius = radius;
        }

        /// <summary>
        /// A solid disc: half the mass times the radius squared.
        /// </summary>
        public override float GetMomentOfInertia(float mass)
        {
            return 0.5f * mass * Radius * Radius;
        }
    }
}
