// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Graphics
{
    /// <summary>
    /// Frames laid side by side on one texture, each shown for FrameTime seconds, in a loop.
    /// </summary>
    public class Animation
    {
        public Texture2D Texture { get; set; }
        public int FrameWidth { get; set; }
        public int FrameHeight { get; set; }
        public int FrameCount { get; set; }
        public float FrameTime { get; set; }
        public int CurrentFrame { get; private set; }

        private float _frameCounter;

        public void Update(GameTime gameTime)
        {
            _frameCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (_frameCounter >= FrameTime)
            {
                _frameCounter -= FrameTime;
                CurrentFrame = (CurrentFrame + 1) % FrameCount;
            }
        }

        /// <summary>
        /// Draws the current frame about its centre.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, float rotation, float scale, SpriteEffects effects, float depth)
        {
            var source = new Rectangle(CurrentFrame * FrameWidth, 0, FrameWidth, FrameHeight);
            var origin = new Vector2(FrameWidth, FrameHeight) * 0.5f;
            spriteBatch.Draw(Texture, position, source, Color.White, rotation, origin, scale, effects, depth);
        }
    }

    /// <summary>
    /// &lt;Animation Name="..." TextureAssetName="..." FrameWidth="32" FrameHeight="48" FrameCount="4" FrameTime="0.15" /&gt;
    /// </summary>
    [XmlType("Animation")]
    public class AnimationAsset : XmlAsset
    {
        [XmlAttribute]
        public string TextureAssetName { get; set; }
        [XmlAttribute]
        public int FrameWidth { get; set; }
        [XmlAttribute]
        public int FrameHeight { get; set; }
        [XmlAttribute]
        public int FrameCount { get; set; }
        [XmlAttribute]
        public float FrameTime { get; set; }

        public override object Load(XmlContentManager content)
        {
            return new Animation
            {
                Texture = content.Load<Texture2D>(TextureAssetName),
                FrameWidth = FrameWidth,
                FrameHeight = FrameHeight,
                FrameCount = Math.Max(FrameCount, 1),
                FrameTime = FrameTime
            };
        }
    }
}
