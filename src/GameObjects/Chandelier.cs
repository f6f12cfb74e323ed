/*
 * Models a hanging chandelier as a physics body tied by links to four satellite points and to the
 * bottom of a chain whose top point is fixed. ChandelierAsset builds it in a set order: it places
 * the chain at the asset position, creates the satellite points around the origin, moves the
 * chandelier 30 units below the chain's last point, and then creates the links. AddToScene hands
 * every body and link to the scene's simulator and offers the four points as hook points. The Draw
 * methods only read positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework;
using System.Xml.Serialization;
using Bismuth.Framework.Physics.Shapes;
using Bismuth.Framework.Physics;
using Microsoft.Xna.Framework;
using BarrelCombat.Scenes;

namespace BarrelCombat.GameObjects
{
    public class Chandelier : PhysicsObject
    {
        public List<PhysicsObject> Points = new List<PhysicsObject>();
        public List<Link> Links = new List<Link>();
        public Chain Chain { get; set; }
        public Texture2D Texture { get; set; }
        public Texture2D FlameTexture { get; set; }
        public Link ChandelierToChain { get; set; }

        public void CreatePoints()
        {
            // Offsets are relative to the chandelier's own position: the two outer points sit 70
            // to each side and 20 up, and the two inner points sit 30 to each side.
            Points.Add(CreatePoint(new Vector2(-70, -20)));
            Points.Add(CreatePoint(new Vector2(70, -20)));
            Points.Add(CreatePoint(new Vector2(-30, 0)));
            Points.Add(CreatePoint(new Vector2(30, 0)));
        }

        /// <summary>
        /// Requires Chain to be set and CreatePoints to have run, because it indexes Points[0] to
        /// Points[3] and the chain's last two points.
        /// </summary>
        public void CreateLinks()
        {
            // There are ten links in all: one from the body to each point, links from the chain's
            // last point and the one above it to the two outer points, and a link from each outer
            // point to the inner point on its side.
            Links.Add(CreateLink(this, Points[0]));
            Links.Add(CreateLink(this, Points[1]));
            Links.Add(CreateLink(this, Points[2]));
            Links.Add(CreateLink(this, Points[3]));
            
            Links.Add(CreateLink(this.Chain.Last, Points[0]));
            Links.Add(CreateLink(this.Chain.Last, Points[1]));

            Links.Add(CreateLink(Points[0], Points[2]));
            Links.Add(CreateLink(Points[1], Points[3]));

            Links.Add(CreateLink(this.Chain.Points[this.Chain.Points.Count - 2], Points[0]));
            Links.Add(CreateLink(this.Chain.Points[this.Chain.Points.Count - 2], Points[1]));
        }

        private PhysicsObject CreatePoint(Vector2 position)
        {
            PhysicsObject point = new PhysicsObject();
            point.Mass = 40.0f;
            point.Shape = new CircleShape(8.0f);
            point.ComputeMomentOfInertia();
            point.Position = position;
            return point;
        }

        private Link CreateLink(PhysicsObject pointA, PhysicsObject pointB)
        {
            return new Link(pointA, pointB);
        }

        public void MoveTo(Vector2 position)
        {
            // Points are shifted by the body's displacement so their offsets from the body carry
            // over, and their previous positions shift with them.
            Vector2 offset = position - Position;
            foreach (PhysicsObject point in Points)
            {
                point.Position += offset;
                point.PreviousPosition += offset;
            }
            Position = position;
            PreviousPosition = position;
        }

        public void AddToScene(BattleScene scene)
        {
            // ChandelierToChain must already exist; ChandelierAsset.Load creates it as its last
            // step.
            scene.PhysicsSimulator.Add(this);
            scene.PhysicsSimulator.Add(ChandelierToChain);
            scene.PhysicsSimulator.AddRange(Chain.Points);
            scene.PhysicsSimulator.AddRange(Chain.Links);
            scene.PhysicsSimulator.AddRange(Points);
            scene.PhysicsSimulator.AddRange(Links);

            // These four points become targets that NinjaRope.Shoot can pick through the scene's
            // hook points.
            scene.HookPoints.AddRange(Points);
        }

        public void Draw(PrimitiveBatch primitiveBatch)
        {
            Chain.Draw(primitiveBatch);

            // The cast requires Shape to be a CircleShape, which ChandelierAsset.Load sets with
            // radius 30.
            CircleShape circle = ((CircleShape)Shape);
            primitiveBatch.DrawCircle(Position, circle.Radius, Color.Red, Color.Red * 0.5f);
            primitiveBatch.DrawLine(ChandelierToChain.A.Position, ChandelierToChain.B.Position, Color.Green);

            foreach(PhysicsObject point in Points)
            {
                primitiveBatch.DrawCircle(point.Position, 10, Color.Green, Color.Green * 0.5f);
            }

            foreach(Link link in Links)
            {
                primitiveBatch.DrawLine(link.A.Position, link.B.Position, Color.Green);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Chain.Draw(spriteBatch);
            Vector2 diff = Chain.Last.Position - Position;
            // Aims the texture along the line from the body to the chain end. With the chain end
            // straight above, diff is (0, -30), atan2 gives -pi/2, and adding a quarter turn
            // leaves a rotation of 0.
            float rot = (float)Math.Atan2(diff.Y, diff.X) + (MathHelper.Pi / 2);
            // Row 150 at the horizontal centre is the texture point placed on the body's position.
            Vector2 origin = new Vector2(Texture.Width * 0.5f, 150);
            spriteBatch.Draw(Texture, Position, null, Color.White, rot, origin, 0.5f, SpriteEffects.None, 1.0f);
        }

        public void Update(GameTime gameTime)
        {
        }
    }


    [XmlType("Chandelier")]
    public class ChandelierAsset : XmlAsset
    {
        public Vector2 Position { get; set;}

        public override object Load(XmlContentManager content)
        {
            Chandelier chandelier = new Chandelier();
            // Mass and shape must be set before ComputeMomentOfInertia, which depends on them.
            chandelier.Mass = 40.0f;
            chandelier.Shape = new CircleShape(30.0f);
            chandelier.ComputeMomentOfInertia();
            chandelier.Texture = content.Load<Texture2D>("Textures/Chandelier");
            chandelier.FlameTexture = content.Load<Texture2D>("Textures/Flame");
            // 10 links of 20 units give a 200-unit chain of 11 points, each of mass 10.
            chandelier.Chain = new Chain(10, 20.0f, 10.0f);
            // Pinning the top point lets the chain hang from Position once it is moved there.
            chandelier.Chain.First.IsFixed = true;
            chandelier.Chain.Links[0].Influence = InfluenceMode.Both;
            chandelier.Chain.Texture = content.Load<Texture2D>("Textures/Chain1");
            chandelier.Chain.AlternatingTexture = content.Load<Texture2D>("Textures/Chain2");
            chandelier.Chain.MoveTo(Position);
            chandelier.CreatePoints();
            // Hangs the body 30 units below the chain's last point and carries the satellite
            // points along with it.
            chandelier.MoveTo(chandelier.Chain.Last.Position + new Vector2(0, 30));
            chandelier.CreateLinks();
            chandelier.ChandelierToChain = new Link(chandelier, chandelier.Chain.Last);
            return chandelier;
        }
    }
}
