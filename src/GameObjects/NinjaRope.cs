/*
 * Runs a grappling rope for a Kid: a 10-link chain of light points whose last point is tied to the
 * Kid and whose first point is tied to a separate Hook body. Shoot picks the nearest scene hook
 * point within rope length and bunches the chain near the Kid. Each Update then flies the Hook
 * toward that target until it arrives, at which point HookToChain is re-anchored to the target
 * itself. Update gives up once the Hook is farther from the Kid than the rope's length. Unhook
 * undoes the re-anchoring, and AddToScene lets the simulator move the Hook and chain.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework.Particles;
using Bismuth.Framework;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using BarrelCombat.Scenes;
using Bismuth.Framework.SceneFramework;

namespace BarrelCombat.GameObjects
{
    public class NinjaRope
    {
        /// <summary>
        /// These are shared by every rope and read by Draw, so they must be loaded before any rope
        /// is drawn.
        /// </summary>
        public static Texture2D RopeTexture1 { get; set; }
        public static Texture2D RopeTexture2 { get; set; }
        public static Texture2D RopeKnotTexture { get; set; }
        public static Texture2D HookTexture { get; set; }
		
        public Chain Chain { get; set; }
        public PhysicsObject TargetPoint { get; set; }
        public Link KidToChain { get; set; }
        public Link HookToChain { get; set; }
        public Kid Kid { get; set; }
        public Hook Hook { get; set; }
        public bool IsHooked { get; set; }
        public bool IsVisible { get; set; }

        public NinjaRope(Kid kid)
        {
            // 10 links of 20 give a TotalLength of 200, which bounds both the target search and
            // the flight range.
            Chain = new Chain(10, 20.0f, 1.0f);

            Kid = kid;
            Hook = new Hook();
            
            KidToChain = new Link();
            KidToChain.A = Kid;
            KidToChain.B = Chain.Last;
            KidToChain.MaxDistance = 20.0f;
            KidToChain.Influence = InfluenceMode.Both;

            HookToChain = new Link();
            HookToChain.A = Hook;
            HookToChain.B = Chain.First;
            HookToChain.Influence = InfluenceMode.Both;
            HookToChain.MaxDistance = 20.0f;

            IsHooked = false;
        }

        public void Unhook()
        {
            TargetPoint = null;
            IsHooked = false;
            IsVisible = false;
            KidToChain.Influence = InfluenceMode.Both;
            // Hooking replaces HookToChain.A with the target point; this line puts the Hook back
            // at the front of the chain.
            HookToChain.A = Hook;
        }

        public void Shoot()
        {
            // With no hook point in reach the shot does nothing.
            TargetPoint =  Kid.Scene.HookPoints.GetNearestPoint(Kid, Kid.Velocity, Chain.TotalLength);
            if (TargetPoint == null) return;
            // Starts the rope 20 units from the Kid toward the target: a Kid at (0, 0) and a
            // target at (100, 0) give (20, 0).
            Vector2 ropeStart = Kid.Position + Vector2.Normalize(TargetPoint.Position - Kid.Position) * 20;
            Chain.MoveAllTo(ropeStart);
            // Every point starts with the Kid's velocity, so the bunched rope moves with the Kid
            // at launch.
            Chain.SetVelocity(Kid.Velocity);
            Hook.Position = ropeStart;
            Hook.PreviousPosition = ropeStart;

            Kid.Scene.Game.SoundManager.GetCue("Rebskydesafsted").Play();
        }

        public void AddToScene(BattleScene scene)
        {
            scene.PhysicsSimulator.Add(Hook);
            scene.PhysicsSimulator.Add(HookToChain);
            scene.PhysicsSimulator.Add(KidToChain);
            scene.PhysicsSimulator.AddRange(Chain.Links);
            scene.PhysicsSimulator.AddRange(Chain.Points);
        }

        public void Update(GameTime gameTime)
        {
            // Once hooked, the rope is left to the simulator until Unhook is called.
            if (IsHooked) return;
            
            if(TargetPoint != null)
            {
                IsVisible = true;
                Vector2 hookToKid = Kid.Position - Hook.Position;
                float distanceToKidSquare = hookToKid.LengthSquared();
                float chainLength = Chain.TotalLength;

                // Comparing squared distances avoids a square root: a rope of length 200 gives a
                // threshold of 40000.
                if (distanceToKidSquare > chainLength * chainLength)
                {
                    HookToChain.Influence = InfluenceMode.From;
                    Hook.IgnoreGravity = false;
                    TargetPoint = null;
                    IsVisible = false;
                    return;
                }
                
                Vector2 targetVec = TargetPoint.Position - Hook.Position;


                // The hook is re-aimed every frame at a speed of 500 toward the target, so a
                // moving target is followed.
                Hook.Velocity = Vector2.Normalize(targetVec) * 500;
                HookToChain.Influence = InfluenceMode.Both;
                Hook.IgnoreGravity = true;

                Vector2 kidToTargetPoint = TargetPoint.Position - Kid.Position;
                Vector2 kidToHook = Hook.Position - Kid.Position;

                // This compares distances from the Kid, not from the hook to the target: hooking
                // happens once the Hook is at least as far from the Kid as the target is. With the
                // Kid at (0, 0), the target at (100, 0) and the hook at (105, 10), 10000 <= 11125,
                // so it hooks.
                if( kidToTargetPoint.LengthSquared() <= kidToHook.LengthSquared())
                {
                    IsHooked = true;
                    Hook.Position = TargetPoint.Position;
                    Hook.Velocity = Vector2.Zero;
                    KidToChain.Influence = InfluenceMode.From;
                    HookToChain.A = TargetPoint;
                    // A fixed target gets Both, and any other target gets From.
                    HookToChain.Influence = TargetPoint.IsFixed ? InfluenceMode.Both : InfluenceMode.From;

                    Kid.Scene.Game.SoundManager.GetCue("Rebrammerlysekrone").Play();
                }
            }
            else
            {
                // With no target, the Hook falls under gravity again.
                HookToChain.Influence = InfluenceMode.From;
                Hook.IgnoreGravity = false;
            }
        }

        public void Draw(PrimitiveBatch primitiveBatch)
        {
            Chain.Draw(primitiveBatch);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                for (int i = 0; i < Chain.Links.Count; i+=2)
                {
                    DrawLink(spriteBatch, Chain.Links[i], RopeTexture1);
                }
                for (int i = 1; i < Chain.Links.Count; i += 2)
                {
                    DrawLink(spriteBatch, Chain.Links[i], RopeTexture2);
                }
                // Knots go on interior points only, because DrawPoint reads the neighbours on both
                // sides.
                for (int i = 1; i < Chain.Points.Count - 1; ++i)
                {
                    DrawPoint(spriteBatch, Chain.Points[i], i);
                }
                DrawHook(spriteBatch);
            }
        }

        private void DrawHook(SpriteBatch spriteBatch)
        {
            float radius = HookTexture.Width * 0.5f;
            Vector2 origin = new Vector2(radius, 0.0f);
            // Once hooked, the hook is drawn on the target, because HookToChain no longer holds
            // the Hook body.
            Vector2 hook = IsHooked ? TargetPoint.Position : Hook.Position;
            Vector2 diff = hook - Chain.First.Position;
            // Points the hook away from the first chain point; the origin at the top centre of the
            // texture sits on the hook position.
            float rot = (float)Math.Atan2(diff.Y, diff.X) + (MathHelper.Pi / 2);
            spriteBatch.Draw(HookTexture, hook, null, Color.White, rot, origin, 0.5f, SpriteEffects.None, 0.0f);
        }

        private void DrawPoint(SpriteBatch spriteBatch, PhysicsObject point, int index)
        {
            Vector2 pointPosition = point.Position;
            Vector2 left = Chain.Points[index -1].Position - pointPosition;
            Vector2 right = Chain.Points[index + 1].Position - pointPosition;

            // This is the direction from the next point to the previous one. Adding or removing a
            // quarter turn by index parity flips alternate knots.
            Vector2 leftToRight = left - right;
            float rot = (float)Math.Atan2(leftToRight.Y, leftToRight.X);
            rot += (index % 2 == 0) ? MathHelper.Pi / 2 : -MathHelper.Pi / 2;

            Vector2 origin = new Vector2(RopeKnotTexture.Width, RopeKnotTexture.Height) * 0.5f;
            spriteBatch.Draw(RopeKnotTexture, pointPosition, null, Kid.Color, rot, origin, 0.5f, SpriteEffects.None, 1.0f);
        }

        private void DrawLink(SpriteBatch spriteBatch, Link link, Texture2D texture)
        {
            Vector2 origin = new Vector2(texture.Width, texture.Height) * 0.5f;
            Vector2 pos = (link.A.Position + link.B.Position) * 0.5f;
            Vector2 diff = link.B.Position - link.A.Position;
            float rot = (float)Math.Atan2(diff.Y, diff.X) - (MathHelper.Pi / 2);

            // The width stays at half scale while the height stretches to the link's current
            // length: a texture height of 40 and a length of 20 give 0.5.
            Vector2 scale = new Vector2(0.5f, diff.Length() / texture.Height);

            spriteBatch.Draw(texture, pos, null, Kid.Color, rot, origin, scale, SpriteEffects.None, 0.0f);
        }
    }
}
