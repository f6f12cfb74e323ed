/*
 * Builds a barrel from a Barrel XML element whose only data is Position, where the chain's top is
 * placed. Mass, radius, health, textures and chain setup are fixed here, and the barrel hangs 40
 * units below the chain's last point.
 */
using BarrelCombat.Scenes;
using Bismuth.Framework;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace BarrelCombat.GameObjects
{
    [XmlType("Barrel")]
    public class BarrelAsset : XmlAsset
    {
        public Vector2 Position { get; set; }

        public override object Load(XmlContentManager content)
        {
            var barrel = new Barrel();
            barrel.Mass = 20.0f;
            barrel.Shape = new CircleShape(34.0f);
            // Runs once Mass and Shape are set.
            barrel.ComputeMomentOfInertia();
            barrel.HealthPoints = 5000;

            barrel.Texture = content.Load<Texture2D>("Textures/Barrel");
            barrel.SmashedTexture = content.Load<Texture2D>("Textures/BarrelSmashed");
            barrel.BarrelBandTexture = content.Load<Texture2D>("Textures/BarrelBand");
            barrel.BoardTexture = content.Load<Texture2D>("Textures/Board");

            barrel.Chain = new Chain(24, 12.0f, 1.0f);
            // Fixing the first point anchors the chain, so the barrel hangs from Position.
            barrel.Chain.First.IsFixed = true;
            barrel.Chain.Links[0].Influence = InfluenceMode.Knot;
            barrel.Chain.Texture = content.Load<Texture2D>("Textures/Chain1");
            barrel.Chain.AlternatingTexture = content.Load<Texture2D>("Textures/Chain2");
            barrel.Chain.MoveTo(Position);

            // The barrel is placed after MoveTo, because it is positioned relative to the moved
            // chain end.
            barrel.Position = barrel.Chain.Last.Position + new Vector2(0.0f, 40.0f);

            barrel.BarrelToChain = new Link(barrel, barrel.Chain.Last);

            // Parts are created here so the later AddToScene registers them with the physics
            // simulator.
            barrel.CreateParts();

            return barrel;
        }
    }
}
