/*
 * Drives the shared game's battle scene frame by frame with faked keys. It checks spawning,
 * pushing the kid, the rope, barrel scoring, falling off, the debug view and quitting, and
 * separately checks the hook point search. The constructor re-initializes the scene and makes it
 * current, so each test sees the scene as Initialize leaves it. Keys go through
 * GameFixture.Update, and a key counts as pressed once only after a frame with it up. That is why
 * a keyless frame follows each press that a later press must repeat.
 */
using System;
using BarrelCombat.GameObjects;
using BarrelCombat.Scenes;
using Bismuth.Framework.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BarrelCombat.Tests
{
    [Collection("Game")]
    public class BattleTests
    {
        private readonly GameFixture _fixture;
        private readonly BattleScene _battle;
        private readonly Kid _kid;

        public BattleTests(GameFixture fixture)
        {
            _fixture = fixture;
            _battle = fixture.Game.BattleScene;
            _battle.Initialize();
            fixture.Game.SceneManager.ChangeScene("BattleScene", null);
            // One keyless frame lets the first Space of a test count as a fresh press.
            fixture.Update();
            _kid = _battle.Kids[0];
        }

        private void Place(Vector2 position, Vector2 velocity)
        {
            _kid.Position = position;
            _kid.Velocity = velocity;
            // The rope's chain is moved and given the same speed as the kid, so the rope starts at
            // the kid instead of trailing from its old place.
            _kid.NinjaRope.Chain.MoveAllTo(position);
            _kid.NinjaRope.Chain.SetVelocity(velocity);
        }

        private void Spawn()
        {
            // Space spawns the kid; the keyless frame after it lets a later Space count as a new
            // press.
            _fixture.Update(Keys.Space);
            _fixture.Update();
        }

        [Fact]
        public void BothKidsWaitUntilTheirPlayerShoots()
        {
            Assert.All(_battle.Kids, kid => Assert.True(kid.IsDead && !kid.IsEnabled));
            _battle.Draw(GameFixture.Frame);

            Spawn();
            _fixture.Run(40);

            Assert.True(_kid.IsEnabled && !_kid.IsDead);
            Assert.True(_battle.Kids[1].IsDead);
            Assert.InRange(_kid.Position.Y, 300, 600);
        }

        [Fact]
        public void MoveKeysPushTheKid()
        {
            Spawn();
            float x = _kid.Position.X;
            for (int i = 0; i < 30; ++i)
            {
                _fixture.Update(Keys.D);
            }
            Assert.True(_kid.Position.X > x + 20);
        }

        [Fact]
        public void RopeHooksNearAPointAndLetsGo()
        {
            Spawn();
            _fixture.Update(Keys.Space);
            Assert.Null(_kid.NinjaRope.TargetPoint);
            Assert.False(_kid.NinjaRope.IsVisible);

            // Run ends on a keyless frame, so the Space after it counts as a new press.
            _fixture.Run(55);
            _fixture.Update(Keys.Space);
            _fixture.Run(30);
            Assert.True(_kid.NinjaRope.IsHooked);
            Assert.True(_kid.NinjaRope.TargetPoint.IsFixed);
            _fixture.Run(120);
            Assert.InRange(Vector2.Distance(_kid.Position, _kid.NinjaRope.TargetPoint.Position), 100, 240);

            _fixture.Update(Keys.Space);
            Assert.False(_kid.NinjaRope.IsHooked);
        }

        [Fact]
        public void HittingABarrelScoresUntilItBursts()
        {
            Spawn();
            var barrel = (Barrel)_battle.Arena.Barrels[0];
            int hits = 0;
            // Each pass puts the kid 60 px left of the barrel, moving 900 px/s right, which is 15
            // px per 1/60 s frame, so it strikes the barrel anew. The cap of 20 passes ends the
            // loop if the barrel never bursts.
            while (barrel.IsEnabled && hits < 20)
            {
                Place(barrel.Position - new Vector2(60, 0), new Vector2(900, 0));
                _fixture.Update();
                hits++;
                if (hits == 1)
                {
                    Assert.InRange(barrel.HealthPoints, 2000, 4999);
                    // The expected score is one point per ten health lost from 5000: health of
                    // 3000 after the first hit gives 200 points.
                    Assert.Equal((5000 - barrel.HealthPoints) / 10, _kid.Points);
                }
            }

            Assert.InRange(hits, 2, 10);
            Assert.True(barrel.HealthPoints <= 0);
            Assert.False(barrel.BarrelToChain.IsEnabled);
            _battle.Draw(GameFixture.Frame);
        }

        [Fact]
        public void FallingOffTheBottomCostsFifty()
        {
            Spawn();
            _kid.Points = 70;
            // At y 1001 the kid counts as fallen off, and its 70 points drop by 50 to 20.
            Place(new Vector2(640, 1001), Vector2.Zero);
            _fixture.Update();

            Assert.Equal(20, _kid.Points);
            Assert.True(_kid.IsDead);
            _kid.IsDead = false;
            _kid.IsEnabled = true;
            // Revived at the same spot, it falls again. The expected 0 rather than -30 shows the
            // penalty stops at zero.
            _fixture.Update();
            Assert.Equal(0, _kid.Points);
        }

        [Fact]
        public void DebugKeyTogglesThePhysicsView()
        {
            Spawn();
            _fixture.Update(Keys.F1);
            Assert.True(_battle.IsDebugViewVisible);
            _battle.Draw(GameFixture.Frame);
            // This keyless frame lets the second F1 count as a new press.
            _fixture.Update();
            _fixture.Update(Keys.F1);
            Assert.False(_battle.IsDebugViewVisible);
        }

        [Fact]
        public void QuitFadesBackToTheTitle()
        {
            _fixture.Update(Keys.Escape);
            // Run's default 102 frames outlast the fade, which FrameworkTests shows finishing
            // within 101 updates.
            _fixture.Run();
            Assert.Same(_fixture.Game.TitleScene, _fixture.Game.SceneManager.CurrentScene);
        }

        [Fact]
        public void NearestHookPointIsEnabledAheadAndInReach()
        {
            var from = new PhysicsObject { Position = Vector2.Zero };
            var behind = new PhysicsObject { Position = new Vector2(0, 10) };
            var disabled = new PhysicsObject { Position = new Vector2(0, -20), IsEnabled = false };
            var far = new PhysicsObject { Position = new Vector2(0, -300) };
            var ahead = new PhysicsObject { Position = new Vector2(50, -50) };
            var points = new HookPointList { from, behind, disabled, far, ahead };

            // From the origin looking up (negative y), ahead, about 70.7 px away, is the nearest
            // enabled point in front within 200. Behind lies below, disabled is off, far is 300
            // away and from itself is skipped.
            Assert.Same(ahead, points.GetNearestPoint(from, new Vector2(0, -1), 200));
            // With a zero direction nothing counts as behind, so the enabled point 10 px below
            // wins.
            Assert.Same(behind, points.GetNearestPoint(from, Vector2.Zero, 200));
            // A reach of 50 excludes ahead at 70.7 px, leaving no point.
            Assert.Null(points.GetNearestPoint(from, new Vector2(0, -1), 50));
        }
    }
}
