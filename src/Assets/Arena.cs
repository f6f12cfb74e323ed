/*
 * Holds an arena's doodads, chained barrels and chandeliers, and passes the scene's setup,
 * per-frame update and drawing calls on to each of them. AddToScene adds only the doodads marked
 * as hook points to the scene's hook list, while barrels and chandeliers register themselves.
 * Barrels get no Update call here, because Barrel.AddToScene puts them in the scene's physics
 * simulator. All three lists must be set before any call, as ArenaAsset.Load does, since every
 * method loops over each one.
 */
using BarrelCombat.GameObjects;
using BarrelCombat.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace BarrelCombat.Assets
{
    public class Arena
    {
        public List<Doodad> Doodads { get; set; }
        public List<Barrel> Barrels { get; set; }
        public List<Chandelier> Chandeliers { get; set; }

        /// <summary>
        /// Doodads that are not hook points are not added to the scene at all; they live only
        /// through this arena's Update and Draw.
        /// </summary>
        public void AddToScene(BattleScene scene)
        {
            foreach (var doodad in Doodads)
            {
                if (doodad.IsHookPoint)
                {
                    scene.HookPoints.Add(doodad);
                }
            }

            foreach (var barrel in Barrels)
            {
                barrel.AddToScene(scene);
            }

            foreach (var chandelier in Chandeliers)
            {
                chandelier.AddToScene(scene);
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach (var doodad in Doodads)
            {
                doodad.Update(gameTime);
            }

            foreach (var chandelier in Chandeliers)
            {
                chandelier.Update(gameTime);
            }
        }

        /// <summary>
        /// Sprites are submitted in list order: doodads first, then barrels, then chandeliers.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (var doodad in Doodads)
            {
                doodad.Draw(gameTime, spriteBatch);
            }

            foreach (var barrel in Barrels)
            {
                barrel.Draw(spriteBatch);
            }

            foreach (var chandelier in Chandeliers)
            {
                chandelier.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// The primitive pass covers barrels and chandeliers only; doodads have no primitive
        /// drawing.
        /// </summary>
        public void Draw(Bismuth.Framework.PrimitiveBatch primitiveBatch)
        {
            foreach (var barrel in Barrels)
            {
                barrel.Draw(primitiveBatch);
            }

            foreach (var chandelier in Chandeliers)
            {
                chandelier.Draw(primitiveBatch);
            }
        }
    }
}
