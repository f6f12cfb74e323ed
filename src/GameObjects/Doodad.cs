/*
 * A fixed scenery object that is drawn either from a single texture or from an animation, and is
 * built from XML by DoodadAsset. Load always pins the object and converts the XML rotation from
 * degrees to radians. It uses the texture whenever a texture name is given and otherwise falls
 * back to the animation reference.
 */
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework;
using System.Xml.Serialization;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Bismuth.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace BarrelCombat.GameObjects
{
    public class Doodad : PhysicsObject
    {
		public Texture2D Texture { get; set; }
        public Animation Animation { get; set; }
		public Vector2 Origin { get; set; }
		public SpriteEffects SpriteEffects { get; set; }
		public bool IsHookPoint { get; set; }

        public void Update(GameTime gameTime)
        {
            if (Animation != null)
            {
                Animation.Update(gameTime);
            }
        }

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
            // When an animation is set, Texture and Origin are not used.
            if (Animation != null)
            {
                Animation.Draw(gameTime, spriteBatch, Position, Rotation, 1.0f, SpriteEffects, 0.0f);    
            }
            else
            {
                spriteBatch.Draw(Texture, Position, null, Color.White, Rotation, Origin, 1.0f, SpriteEffects, 0.0f);
            }
		}
    }


	[XmlType("Doodad")]
    public class DoodadAsset : XmlAsset
    {
		/// <summary>
		/// Names both the file and the asset within it for an animation loaded through the XML
		/// content manager.
		/// </summary>
		public class AnimationRef
		{
            [XmlAttribute]
		    public string FileName { get; set; }
            [XmlAttribute]
		    public string AssetName { get; set; }
		}
		
		public AnimationRef Animation { get; set; }
		public string TextureAssetName { get; set; }
		public Vector2 Position { get; set; }
		public Vector2 Origin { get; set; }
        [XmlAttribute]
		public float Rotation { get; set; }
        [XmlAttribute]
		public SpriteEffects SpriteEffects { get; set; }
        [XmlAttribute]
		public bool IsHookPoint { get; set; }


        public override object Load(XmlContentManager content)
        {
            Doodad doodad = new Doodad();
            doodad.IsFixed = true;
            doodad.IsHookPoint = IsHookPoint;
            doodad.Position = Position;
            doodad.Origin = Origin;
            // XML stores degrees, so a value of 90 becomes pi/2 radians.
            doodad.Rotation = MathHelper.ToRadians(Rotation);
            doodad.SpriteEffects = SpriteEffects;
            
            // A texture name takes precedence. When it is absent, the Animation element must be
            // present, or reading its FileName throws a NullReferenceException.
            if (TextureAssetName != null)
            {
                doodad.Texture = content.Load<Texture2D>(TextureAssetName);
            }
            else
            {
                doodad.Animation = content.Load<Animation>(Animation.FileName, Animation.AssetName);
            }
            
            return doodad;
        }
    }
}
