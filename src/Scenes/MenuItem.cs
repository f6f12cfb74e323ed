/*
 * Draws one menu board as a texture spread between the same-index points of two chains, which a
 * physics link holds together. The constructor adds that link to the simulator. Draw then places,
 * rotates and scales the texture from where the link's two ends are at that moment.
 */
using System;
using Bismuth.Framework.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BarrelCombat.GameObjects;

namespace BarrelCombat.Scenes
{
    public class MenuItem
    {
        private Link _link;
        private PhysicsObject _p1;
        private PhysicsObject _p2;

        public Texture2D Texture { get; set; }
       
        public MenuItem(Chain chainA, Chain chainB, int chainIndex, PhysicsSimulator physicsSimulator)
        {
            _p1 = chainA.Points[chainIndex];
            _p2 = chainB.Points[chainIndex];
            _link = new Link(_p1, _p2);

            physicsSimulator.Add(_link);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Pixels left out of each horizontal end of the texture when scaling, so only
            // Texture.Width - 60 pixels are matched to the link's span.
            int textureOffset = 30;

            Vector2 origin = new Vector2(Texture.Width, Texture.Height) * .5f;
            Vector2 center = (_link.A.Position + _link.B.Position) * .5f;

            Vector2 direction = _link.B.Position - _link.A.Position;
            float offsetAngle = (float)Math.Atan2(direction.Y, direction.X);

            // Uniform scale from the link's rest span; for example a 260-pixel-wide texture and
            // MaxDistance 100 give 100 / 200 = 0.5 on both axes.
            Vector2 scale = new Vector2(_link.MaxDistance / (Texture.Width - 2 * textureOffset));

            // When the points are farther apart than MaxDistance, Y takes the scale of the actual
            // distance while X keeps the MaxDistance-based value.
            if (direction.Length() > _link.MaxDistance)
            {
                scale.Y = direction.Length() / (Texture.Width - 2 * textureOffset);
            }

            spriteBatch.Draw(Texture, center, null, Color.White, offsetAngle, origin, scale, SpriteEffects.None, layerDepth: 0);
        }
    }
}
