/*
 * A barrel hangs from a chain and takes damage until it bursts into debris. BarrelAsset sets it up
 * and calls CreateParts before AddToScene, so the hidden bands and boards get registered with the
 * physics simulator. AddToScene must run before Explode, which plays its sound through the stored
 * scene. HealthPoints chooses the look: intact above 1000, smashed from 1 to 1000, and the
 * scattered parts at 0 or below.
 */
using BarrelCombat.Scenes;
using Bismuth.Framework;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace BarrelCombat.GameObjects
{
    public class Barrel : PhysicsObject
    {
        public Chain Chain { get; set; }
        public Texture2D Texture { get; set; }
        public Texture2D SmashedTexture { get; set; }
        public Texture2D BarrelBandTexture { get; set; }
        public Texture2D BoardTexture { get; set; }
        public Link BarrelToChain { get; set; }

        public int HealthPoints { get; set; }

        /// <summary>
        /// Debris bodies: two bands and five boards, created disabled and switched on only by
        /// Explode.
        /// </summary>
        private List<PhysicsObject> _bands = new List<PhysicsObject>();
        private List<PhysicsObject> _boards = new List<PhysicsObject>();

        private Random _randomizer = new Random();

        private BattleScene _scene;

        /// <summary>
        /// Each hit that leaves health at or below zero calls Explode, so a later hit scatters the
        /// parts again and replays the sound.
        /// </summary>
        public void TakeDamage(int healthPoints)
        {
            HealthPoints -= healthPoints;
            if (HealthPoints <= 0)
            {
                Explode();
            }
        }

        /// <summary>
        /// Appends to the lists, so each call adds another set of seven parts.
        /// </summary>
        public void CreateParts()
        {
            _bands.Add(new PhysicsObject { IsEnabled = false });
            _bands.Add(new PhysicsObject { IsEnabled = false });

            _boards.Add(new PhysicsObject { IsEnabled = false });
            _boards.Add(new PhysicsObject { IsEnabled = false });
            _boards.Add(new PhysicsObject { IsEnabled = false });
            _boards.Add(new PhysicsObject { IsEnabled = false });
            _boards.Add(new PhysicsObject { IsEnabled = false });
        }

        /// <summary>
        /// Uniform in [min, max) because NextDouble is in [0, 1); e.g. min -10, max 10, NextDouble
        /// 0.25 gives -5.
        /// </summary>
        private float Random(float min, float max)
        {
            return min + (float)_randomizer.NextDouble() * (max - min);
        }
        private Vector2 Random(Vector2 min, Vector2 max)
        {
            return new Vector2(Random(min.X, max.X), Random(min.Y, max.Y));
        }

        public void Explode()
        {
            // Disabling the barrel removes it from collision tests, and disabling the link frees
            // it from the chain.
            IsEnabled = false;
            BarrelToChain.IsEnabled = false;
            foreach (var band in _bands)
            {
                RandomizePart(band);
            }
            foreach (var board in _boards)
            {
                RandomizePart(board);
            }

            _scene.Game.SoundManager.GetCue("Toendedergaaristykker").Play();
        }

        private void RandomizePart(PhysicsObject part)
        {
            // Parts start within 100 units of the barrel's centre on each axis. Vertical speed is
            // in [-800, 0), so they fly upward, with a horizontal speed of -400 to 500 added to
            // the barrel's own velocity.
            part.Position = Random(new Vector2(-100), new Vector2(100)) + Position;
            part.Velocity = Random(new Vector2(-400, -800), new Vector2(500, 0)) + Velocity;
            part.Rotation = Random(0, (float)(Math.PI * 2));
            part.RotationVelocity = Random(-10, 10);
            part.IsEnabled = true;
        }

        public void AddToScene(BattleScene scene)
        {
            _scene = scene;
            scene.PhysicsSimulator.Add(this);
            scene.PhysicsSimulator.Add(BarrelToChain);
            scene.PhysicsSimulator.AddRange(Chain.Points);
            scene.PhysicsSimulator.AddRange(Chain.Links);

            // The barrel tests itself against kids, and joins the barrel space that kids test
            // against.
            CollisionSpaces.Add(scene.KidCollisionSpace);
            scene.BarrelCollisionSpace.Add(this);

            scene.PhysicsSimulator.AddRange(_bands);
            scene.PhysicsSimulator.AddRange(_boards);
        }

        public void Draw(PrimitiveBatch primitiveBatch)
        {
            Chain.Draw(primitiveBatch);

            var circleShape = (CircleShape)Shape;
            primitiveBatch.DrawCircle(Position, circleShape.Radius, Color.Red, Color.Red * 0.5f);

            primitiveBatch.DrawLine(BarrelToChain.A.Position, BarrelToChain.B.Position, Color.Green);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Chain.Draw(spriteBatch);

            var direction = (Chain.Last.Position - Position);
            // Adding π/2 turns the sprite's top toward the chain; e.g. with the chain straight
            // above, the direction (0,-1) gives -π/2 + π/2 = 0, so the sprite is drawn unrotated.
            var angle = (float)Math.Atan2(direction.Y, direction.X) + (float)Math.PI * 0.5f;

            // Starting from BarrelAsset's 5000, the barrel looks intact until it has taken 4000
            // damage.
            if (HealthPoints > 1000)
            {
                var origin = new Vector2(Texture.Width, Texture.Height) * 0.5f;
                spriteBatch.Draw(Texture, Position, null, Color.White, angle, origin, 1.0f, SpriteEffects.None, 1.0f);
            }
            else if (HealthPoints > 0)
            {
                var origin = new Vector2(Texture.Width, Texture.Height) * 0.5f;
                spriteBatch.Draw(SmashedTexture, Position, null, Color.White, angle, origin, 1.0f, SpriteEffects.None, 1.0f);
            }
            else
            {
                foreach (var band in _bands)
                {
                    // Debris sprites are drawn at 0.3 scale, centred on each part and rotated with
                    // it.
                    var origin = new Vector2(BarrelBandTexture.Width, BarrelBandTexture.Height) * 0.5f;
                    spriteBatch.Draw(BarrelBandTexture, band.Position, null, Color.White, band.Rotation, origin, 0.3f, SpriteEffects.None, 1.0f);
                }

                foreach (var board in _boards)
                {
                    var origin = new Vector2(BoardTexture.Width, BoardTexture.Height) * 0.5f;
                    spriteBatch.Draw(BoardTexture, board.Position, null, Color.White, board.Rotation,
                        origin, 0.3f, SpriteEffects.None, 1.0f);
                }
            }
        }
    }
}
