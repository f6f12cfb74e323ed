/*
 * A player-driven character that swings on a ninja rope, dies when it falls below the arena and
 * respawns on a button press. Update has three modes. While spawning, it is launched upward,
 * spinning and emitting particles. In normal play, input applies forces and fires or releases the
 * rope. While disabled, it only waits for the rope button to respawn. AddToScene registers it with
 * both collision spaces and as a hook point, so other ropes can hook onto kids. Draw shows the kid
 * and rope while alive, and a help sprite at the screen's foot while dead.
 */
using BarrelCombat.Collision;
using BarrelCombat.Scenes;
using Bismuth.Framework;
using Bismuth.Framework.Particles;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace BarrelCombat.GameObjects
{
    public class Kid : PhysicsObject
    {
        public static Texture2D HelpTexture { get; set; }
        public PlayerInput Input { get; set; }
        public NinjaRope NinjaRope { get; private set; }
        public BattleScene Scene { get; private set; }
        public Texture2D HookedTexture { get; set; }
        public Texture2D FlyingTexture { get; set; }
        public Color Color { get; set; }
        public ParticleEmitter ParticleEmitter { get; set; }
        public float SpawnCounter { get; set; }
        public int Points { get; set; }
        public bool IsDead;
        public bool IsSpawning;

        /// <summary>
        /// Static, so all kids draw spawn sides from one generator.
        /// </summary>
        private static Random _random = new Random();

        /// <summary>
        /// Mass 10 and radius 20, compared with a barrel's 20 and 34.
        /// </summary>
        public Kid(BattleScene scene)
        {
            Scene = scene;

            Mass = 10.0f;
            Shape = new CircleShape(20.0f);
            ComputeMomentOfInertia();

            NinjaRope = new NinjaRope(this);

            ParticleEmitter = new ParticleEmitter();
            ParticleEmitter.SpawnRate = 20.0f;
        }

        public void AddToScene(BattleScene scene)
        {
            scene.PhysicsSimulator.Add(this);
            CollisionSpaces.Add(scene.BarrelCollisionSpace);
            CollisionSpaces.Add(scene.KidCollisionSpace);
            scene.KidCollisionSpace.Add(this);

            NinjaRope.AddToScene(scene);
            scene.HookPoints.Add(this);
        }

        public void Update(GameTime gameTime)
        {
            const float hForce = 8.0f;
            const float vForce = 2.0f;
            ParticleEmitter.Update(gameTime);
            ParticleEmitter.Position = Position;

            if (IsEnabled)
            {
                if (IsSpawning)
                {
                    ParticleEmitter.IsActive = true;
                    RotationVelocity = 20;
                    // Spawning ends once the upward speed falls below 300, starting from the -900
                    // launch.
                    if (Velocity.Y > -300)
                    {
                        IsSpawning = false;
                    }
                }
                else
                {
                    // The trail shows only above a speed of about 894 units per second, since
                    // sqrt(800000) ≈ 894.4.
                    ParticleEmitter.IsActive = Velocity.LengthSquared() > 800000;
                    if (NinjaRope.IsHooked)
                    {
                        var diff = Position - NinjaRope.Chain.Last.Position;
                        // Faces away from the rope's end, with a fixed offset of 0.5 radians.
                        Rotation = (float)Math.Atan2(diff.Y, diff.X) - 0.5f;
                    }
                    else
                    {
                        RotationVelocity = 20;
                    }
                }

                // Falling past Y 1000 kills the kid once, as IsDead guards this branch.
                if (Position.Y > 1000 && !IsDead)
                {
                    // The penalty is clamped at zero; e.g. 30 points becomes -20, then 0.
                    Points -= 50;
                    if (Points < 0)
                    {
                        Points = 0;
                    }
                    Scene.Game.SoundManager.GetCue("Figurfaldernedforneden").Play();
                    IsEnabled = false;
                    NinjaRope.Unhook();
                    SpawnCounter = 300.0f;
                    IsDead = true;
                    
                    // X is clamped so the help sprite, drawn centred on this X, stays inside the
                    // virtual viewport width.
                    var min = HelpTexture.Width * 0.5f;
                    if (Position.X < min)
                    {
                        Position.X = min;
                    }
                    var max = Scene.Game.ResolutionManager.GetVirtualViewport().Width - min;
                    if (Position.X > max)
                    {
                        Position.X = max;
                    }
                }
            }
            else
            {
                if (Input.ShootNinjaRope.IsPressedOnce)
                {
                    // Respawns at X 100 or 1180, chosen 50/50, at Y 900, launched upward.
                    var spawnPosition = new Vector2((_random.Next(2) == 0 ? 100 : 1180), 900);

                    Position = spawnPosition;
                    // Resetting PreviousPosition together with Position keeps any gap from the
                    // death spot from carrying over.
                    PreviousPosition = spawnPosition;
                    Velocity = new Vector2(0, -900.0f);
                    // The rope fell on while the kid was down; it comes back with the kid.
                    NinjaRope.Chain.MoveAllTo(spawnPosition);
                    NinjaRope.Chain.SetVelocity(Velocity);
                    NinjaRope.Hook.Position = spawnPosition;
                    NinjaRope.Hook.Velocity = Velocity;
                    
                    IsDead = false;
                    IsEnabled = true;
                    IsSpawning = true;
                    Scene.Game.SoundManager.GetCue("Spawn").Play();
                }

                // While disabled, movement input and the rope update are skipped.
                return;
            }

            // Horizontal force is four times the vertical force.
            if (Input.Left.IsPressed)
            {
                ApplyForce(new Vector2(-hForce, 0.0f));
            }
            if (Input.Right.IsPressed)
            {
                ApplyForce(new Vector2(hForce, 0.0f));
            }
            if (Input.Up.IsPressed)
            {
                ApplyForce(new Vector2(0.0f, -vForce));
            }
            if (Input.Down.IsPressed)
            {
                ApplyForce(new Vector2(0.0f, vForce));
            }

            // One button toggles the rope: it releases when hooked and fires otherwise.
            if (Input.ShootNinjaRope.IsPressedOnce)
            {
                if (NinjaRope.IsHooked)
                    NinjaRope.Unhook();
                else
                    NinjaRope.Shoot();
            }

            NinjaRope.Update(gameTime);
        }

        public void Draw(PrimitiveBatch primitiveBatch)
        {
            var circleShape = (CircleShape)Shape;

            primitiveBatch.DrawCircle(Position, circleShape.Radius, Color.Red, Color.Red * 0.5f);

            NinjaRope.Draw(primitiveBatch);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // A kid that is neither dead nor enabled draws nothing.
            if (!IsDead && IsEnabled)
            {
                NinjaRope.Draw(spriteBatch);

                if (NinjaRope.IsHooked)
                {
                    var origin = new Vector2(HookedTexture.Width, HookedTexture.Height) * 0.5f;
                    spriteBatch.Draw(HookedTexture, Position, null, Color.White, Rotation, origin, 1.0f,
                        SpriteEffects.None, 1.0f);
                }
                else
                {
                    var origin = new Vector2(FlyingTexture.Width, FlyingTexture.Height) * 0.5f;
                    spriteBatch.Draw(FlyingTexture, Position, null, Color.White, Rotation, origin, 1.0f,
                        SpriteEffects.None, 1.0f);
                }
            }
            else if (IsDead)
            {
                // While dead, the help sprite is drawn bottom-anchored at the screen's foot under the
                // last X.
                var origin = new Vector2(HelpTexture.Width * 0.5f, HelpTexture.Height);
                spriteBatch.Draw(HelpTexture, new Vector2(Position.X, Scene.Game.ResolutionManager.GetVirtualViewport().Height), null, Color.White, 0.0f, origin, 1.0f,
                        SpriteEffects.None, 1.0f);
            }
        }
    }
}
