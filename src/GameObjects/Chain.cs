/*
 * Builds a rope of point masses joined by links that hangs straight down from the origin, and
 * offers ways to reposition it and draw it. The constructor creates all points first and then one
 * link for each neighbouring pair, so Points[j] and Points[j + 1] are the ends of Links[j].
 * Callers register Points and Links with a physics simulator themselves. This class moves points
 * directly and reads their positions when drawing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Bismuth.Framework;

namespace BarrelCombat.GameObjects
{
    public class Chain
    {
        public List<PhysicsObject> Points { get { return _points; } }
        public List<Link> Links { get { return _links; } }
        public Texture2D Texture { get; set; }
        public Texture2D AlternatingTexture { get; set; }
        public PhysicsObject First { get; private set; }
        public PhysicsObject Last { get; private set; }
        /// <summary>
        /// This is the rest length from the constructor arguments, not the current span: 10 links
        /// of 20 give 200.
        /// </summary>
        public float TotalLength { get { return _linkCount * _linkDistance; } }

        List<PhysicsObject> _points = new List<PhysicsObject>();
        List<Link> _links = new List<Link>();

        int _linkCount;
        float _linkDistance;
        float _pointMass;


        public Chain(int linkCount, float linkDistance, float pointMass)
        {
            _linkCount = linkCount;
            _linkDistance = linkDistance;
            _pointMass = pointMass;

            // A chain of n links has n + 1 points, laid out straight downward from the origin
            // linkDistance apart.
            for (int i = 0; i < linkCount + 1; ++i)
            {
                Points.Add(CreatePoint(i, linkDistance, pointMass));
            }

            // With linkCount 0 there is one point and no link, so First and Last are the same
            // object.
            for (int j = 0; j < linkCount; ++j)
            {
                Links.Add(CreateLink(Points[j], Points[j + 1]));
            }

            First = Points[0];
            Last = Points[Points.Count - 1];
        }

        private PhysicsObject CreatePoint(int index, float linkDistance, float pointMass)
        {
            PhysicsObject point = new PhysicsObject();
            point.Mass = pointMass;
            point.Shape = new CircleShape(8.0f);
            point.ComputeMomentOfInertia();
            point.Position = new Vector2(0, index * linkDistance); 
            return point;
        }

        private Link CreateLink(PhysicsObject pointA, PhysicsObject pointB)
        {
            Link link = new Link(pointA, pointB);
            // Only the lower limit is set here; DrawLink reads MaxDistance as the link already
            // holds it.
            link.MinDistance = 0.0f;
            return link;
        }

        public void MoveTo(Vector2 position)
        {
            // Translates the whole chain so that First lands on position while the shape stays
            // intact.
            Vector2 offset = position - First.Position;
            foreach (PhysicsObject point in Points)
            {
                point.Position += offset;
                // Shifting PreviousPosition by the same offset keeps each point's change since its
                // previous position the same.
                point.PreviousPosition += offset;
            }
        }

        public void MoveAllTo(Vector2 position)
        {
            // Collapses every point onto one spot, which leaves every link at zero length.
            foreach (PhysicsObject point in Points)
            {
                point.Position = position;
                point.PreviousPosition = position;
            }
        }

        public void SetVelocity(Vector2 velocity)
        {
            foreach(PhysicsObject point in Points)
            {
                point.Velocity = velocity;
            }
        }

        public void Draw(PrimitiveBatch primitiveBatch)
        {
            foreach (Link link in Links)
            {
                if(link.IsEnabled)
                {
                    primitiveBatch.DrawLine(link.A.Position, link.B.Position, Color.Cyan);
                }
                else
                {
                    primitiveBatch.DrawLine(link.A.Position, link.B.Position, Color.Red);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Even-indexed links get Texture and odd-indexed ones get AlternatingTexture, so links
            // 0, 2 and 4 share one look and links 1, 3 and 5 the other.
            for (int i = 0; i < _links.Count; i+=2 )
            {
                DrawLink(spriteBatch, _links[i], Texture);
            }
            for (int i = 1; i < _links.Count; i+=2)
            {
                DrawLink(spriteBatch, _links[i], AlternatingTexture);
            }
        }

        private void DrawLink(SpriteBatch spriteBatch, Link link, Texture2D texture)
        {
            // The top and bottom 40 texels of the texture are left out of the length a link
            // covers.
            int offset = 40;
            Vector2 origin = new Vector2(texture.Width, texture.Height) * 0.5f;
            Vector2 pos = (link.A.Position + link.B.Position) * 0.5f;
            Vector2 diff = link.B.Position - link.A.Position;
            // Subtracting a quarter turn lines the texture's vertical axis up with the link
            // direction.
            float rot = (float)Math.Atan2(diff.Y, diff.X) - (MathHelper.Pi / 2);

            // The uniform scale maps the trimmed texture height onto MaxDistance: a height of 120
            // leaves 40, so a MaxDistance of 20 gives 0.5. When the link is stretched past
            // MaxDistance, only the vertical scale grows; for example, a length of 30 gives 0.75.
            Vector2 scale = new Vector2(link.MaxDistance / (texture.Height - (2 * offset))); 
            if(diff.Length() > link.MaxDistance)
            {
                scale.Y = diff.Length() / (texture.Height - (2 * offset));
            }
            spriteBatch.Draw(texture, pos, null, Color.White, rot, origin, scale, SpriteEffects.None, 0.0f);
        }
    }
}
