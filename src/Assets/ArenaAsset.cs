/*
 * Turns a deserialized Arena XML element into a runtime Arena. Load builds fresh lists and fills
 * them by calling each child asset's own Load, keeping the document order.
 */
using BarrelCombat.GameObjects;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BarrelCombat.Assets
{
    /// <summary>
    /// Read from an "Arena" XML element. A list element left out reads as an empty list.
    /// </summary>
    [XmlType("Arena")]
    public class ArenaAsset : Bismuth.Framework.XmlAsset
    {
        public List<DoodadAsset> Doodads { get; set; } = new List<DoodadAsset>();
        public List<BarrelAsset> Barrels { get; set; } = new List<BarrelAsset>();
        public List<ChandelierAsset> Chandeliers { get; set; } = new List<ChandelierAsset>();

        public override object Load(Bismuth.Framework.XmlContentManager content)
        {
            // New lists are made on every Load, so each call returns an independent Arena that
            // shares no lists with this asset.
            var arena = new Arena();
            arena.Doodads = new List<Doodad>();
            arena.Barrels = new List<Barrel>();
            arena.Chandeliers = new List<Chandelier>();

            foreach (var doodadAsset in Doodads)
            {
                // The cast throws if a child asset's Load returns something other than the
                // matching game-object type.
                arena.Doodads.Add((Doodad)doodadAsset.Load(content));
            }
            foreach (var barrelAsset in Barrels)
            {
                arena.Barrels.Add((Barrel)barrelAsset.Load(content));
            }
            foreach (var chandelierAsset in Chandeliers)
            {
                arena.Chandeliers.Add((Chandelier)chandelierAsset.Load(content));
            }

            return arena;
        }
    }
}
