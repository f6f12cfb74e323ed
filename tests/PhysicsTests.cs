/*
 * Unit tests of the physics simulator that need no game: stepping by velocity, gravity and forces,
 * chain moves, link limits and circle collisions. Each test builds bodies with Body, a radius-20
 * circle of a chosen mass, adds them to a fresh simulator and runs 1/60 s frames. It then checks
 * positions that can be worked out by hand.
 */
using System;
using BarrelCombat.Collision;
using BarrelCombat.GameObjects;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;
using Xunit;

namespace BarrelCombat.Tests
{
    public class PhysicsTests
    {
        private static readonly GameTime Frame = GameFixture.Frame;

        private static PhysicsObject Body(float x, float y, float mass = 1.0f)
        {
            return new PhysicsObject { Position = new Vector2(x, y), Mass = mass, Shape = new CircleShape(20) };
        }

        [Fact]
        public void StepMovesByVelocityAndGravityAndForces()
        {
            var simulator = new PhysicsSimulator(new Vector2(0, 0.5f));
            var falling = Body(0, 0);
            var floating = Body(100, 0);
            floating.IgnoreGravity = true;
            simulator.Add(falling);
            simulator.Add(floating);

            // 60 px/s at 1/60 s moves 1 px per step. Gravity of 0.5 is expected to add half a
            // pixel of fall on the first step and a full pixel more on the second, giving 0.5 then
            // 1.5.
            falling.Velocity = new Vector2(60, 0);
            // A force of 120 on mass 1 is expected to give 2 px per frame. That speed is kept on
            // the second step without the force being applied again, giving 102 then 104.
            floating.ApplyForce(new Vector2(120, 0));
            simulator.Update(Frame);

            Assert.Equal(1.0f, falling.Position.X, 3);
            Assert.Equal(0.5f, falling.Position.Y, 3);
            Assert.Equal(new Vector2(102, 0), floating.Position);
            simulator.Update(Frame);
            Assert.Equal(new Vector2(104, 0), floating.Position);
            Assert.Equal(1.5f, falling.Position.Y, 3);
        }

        [Fact]
        public void ChainMovesAddNoVelocity()
        {
            var simulator = new PhysicsSimulator(Vector2.Zero);
            var chain = new Chain(3, 10, 1);
            simulator.AddRange(chain.Points);
            simulator.AddRange(chain.Links);
            chain.SetVelocity(new Vector2(60, 0));
            // MoveTo is expected to lay the three points 10 px apart downward from (50, 50)
            // without changing velocity. After a 1 px step the last point lands at (51, 70).
            chain.MoveTo(new Vector2(50, 50));
            simulator.Update(Frame);
            Assert.Equal(new Vector2(51, 70), chain.Points[2].Position);

            // After MoveAllTo all points share one spot and still move 1 px per frame.
            chain.MoveAllTo(new Vector2(5, 5));
            simulator.Update(Frame);
            Assert.All(chain.Points, p => Assert.Equal(new Vector2(6, 5), p.Position));
        }

        [Fact]
        public void LinksKeepTheirLimitsByInfluence()
        {
            var simulator = new PhysicsSimulator(Vector2.Zero);
            var light = Body(0, 0, 1);
            var heavy = Body(30, 0, 3);
            var both = new Link(light, heavy) { MinDistance = 10, MaxDistance = 20 };
            var a = Body(0, 100);
            var b = Body(30, 100);
            var from = new Link { A = a, B = b, MaxDistance = 20, Influence = InfluenceMode.From };
            var anchor = Body(0, 200);
            anchor.IsFixed = true;
            var hanging = Body(0, 230);
            var fixedLink = new Link { A = anchor, B = hanging, MaxDistance = 20 };
            var off = Body(0, 300);
            var offLink = new Link { A = off, B = Body(50, 300), MaxDistance = 20, IsEnabled = false };
            var near = Body(0, 500);
            var pushed = Body(4, 500);
            var apart = new Link { A = near, B = pushed, MinDistance = 10, MaxDistance = 20 };
            var disabled = Body(0, 400);
            disabled.IsEnabled = false;
            var toDisabled = Body(50, 400);
            simulator.AddRange(new[] { light, heavy, a, b, anchor, hanging, off, disabled, toDisabled, near, pushed });
            simulator.AddRange(new[] { both, from, fixedLink, offLink, apart, new Link { A = disabled, B = toDisabled, MaxDistance = 20 } });

            // The light (mass 1) and heavy (mass 3) bodies are 30 apart against a maximum of 20.
            // The 10 px excess splits by inverse mass: 7.5 to light and 2.5 to heavy.
            simulator.Update(Frame);

            Assert.Equal(7.5f, light.Position.X, 3);
            Assert.Equal(27.5f, heavy.Position.X, 3);
            // With Influence From only A moves, taking the full 10 px.
            Assert.Equal(new Vector2(10, 100), a.Position);
            Assert.Equal(new Vector2(30, 100), b.Position);
            Assert.Equal(new Vector2(0, 200), anchor.Position);
            // The fixed anchor stays, so hanging alone closes the gap from 30 to 20.
            Assert.Equal(new Vector2(0, 220), hanging.Position);
            // A disabled link leaves its bodies where they were.
            Assert.Equal(new Vector2(0, 300), off.Position);
            // A link to a disabled body moves neither end.
            Assert.Equal(new Vector2(50, 400), toDisabled.Position);
            // Near and pushed are 4 apart under a minimum of 10; the 6 px shortfall pushes each
            // equal mass 3 px outward.
            Assert.Equal(new Vector2(-3, 500), near.Position);
            Assert.Equal(new Vector2(7, 500), pushed.Position);
        }

        [Fact]
        public void PinnedChainHangsUnderGravity()
        {
            var simulator = new PhysicsSimulator(new Vector2(0, 0.7f)) { LinkIterations = 20 };
            var chain = new Chain(25, 30, 1);
            chain.First.IsFixed = true;
            chain.Links[0].Influence = InfluenceMode.Position;
            simulator.AddRange(chain.Links);
            simulator.AddRange(chain.Points);
            chain.MoveAllTo(new Vector2(100, -100));

            // 600 frames, ten seconds, let the chain settle. Its last point is expected 600 to 800
            // px under the pin at y -100.
            for (int i = 0; i < 600; ++i)
            {
                simulator.Update(Frame);
            }

            Assert.Equal(new Vector2(100, -100), chain.First.Position);
            Assert.InRange(chain.Last.Position.Y, 500, 700);
        }

        [Fact]
        public void OverlappingCirclesEndApartAlongTheirCentres()
        {
            var simulator = new PhysicsSimulator(Vector2.Zero);
            var space = new CircleCollisionSpace();
            // Radius-20 circles 30 apart overlap by 10 and close at 1 px per frame. After two
            // steps they are expected at least 40 apart, slowed, and still at y 0.
            var left = Body(0, 0, 10);
            var right = Body(30, 0, 10);
            left.Velocity = new Vector2(60, 0);
            right.Velocity = new Vector2(-60, 0);
            foreach (var body in new[] { left, right })
            {
                simulator.Add(body);
                body.CollisionSpaces.Add(space);
                space.Add(body);
            }
            int collisions = 0;
            space.Collision += (a, b) => collisions++;

            simulator.Update(Frame);
            simulator.Update(Frame);

            Assert.True(collisions > 0);
            Assert.True(right.Position.X - left.Position.X >= 40);
            Assert.True(left.Velocity.X < 60 && right.Velocity.X > -60);
            Assert.Equal(0, left.Position.Y, 3);

            var wall = Body(100, 0);
            wall.IsFixed = true;
            // This Colliding handler answers true when the second body is the wall, and the test
            // expects that pair to be left alone: right, only 10 px from the wall's centre, keeps
            // its place.
            space.Colliding += (a, b) => b == wall;
            space.Add(wall);
            right.Position = new Vector2(90, 0);
            right.Velocity = Vector2.Zero;
            simulator.Update(Frame);
            Assert.Equal(new Vector2(90, 0), right.Position);
        }
    }
}
