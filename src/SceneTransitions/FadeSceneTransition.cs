/*
 * Switches scenes behind a black overlay. The counter runs down one step per Update from
 * SceneChangeTime; the outgoing scene is drawn while the counter is above half, the incoming scene
 * while it is below half, and a plain black clear exactly at half. Begin must be called before
 * Update and Draw, and only the current scene may be null. The white pixel is created in the
 * constructor and disposed when the transition finishes, so each instance serves one transition.
 */
using System;
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BarrelCombat.SceneTransitions
{
    public class FadeSceneTransition : ISceneTransition
    {
        public Texture2D PixelTexture;
        public float SceneChangeCounter;
        public float SceneChangeTime = 100;
        public bool IsFinished { get; private set; }
        public BarrelCombatGame Game { get; private set; }

        private GameScene _currentScene;
        private GameScene _nextScene;

        public FadeSceneTransition(BarrelCombatGame game)
        {
            Game = game;
            PixelTexture = new Texture2D(Game.GraphicsDevice, 1, 1);
            PixelTexture.SetData(new Color[] { Color.White });
        }

        public void Begin(GameScene currentScene, GameScene nextScene)
        {
            SceneChangeCounter = SceneChangeTime;
            IsFinished = false;
            _currentScene = currentScene;
            _nextScene = nextScene;
        }

        public void Update(GameTime gameTime)
        {
            // This counts update calls, not elapsed time: starting from 100, the counter reaches
            // -1, and the transition finishes, on the 101st Update.
            SceneChangeCounter -= 1;

            if (SceneChangeCounter < 0)
            {
                IsFinished = true;
                PixelTexture.Dispose();
            }
        }

        public void Draw(GameTime gameTime)
        {
            // Because the counter moves in whole steps from 100, it equals 50 exactly for one
            // step, and the final else branch is taken during that step.
            float halfTime = SceneChangeTime / 2;

            if (SceneChangeCounter > halfTime)
            {
                if (_currentScene != null)
                {
                    _currentScene.Draw(gameTime);
                }
                else
                {
                    Game.GraphicsDevice.Clear(Color.Black);
                }
            }
            else if (SceneChangeCounter < halfTime)
            {
                _nextScene.Draw(gameTime);
            }
            else
            {
                Game.GraphicsDevice.Clear(Color.Black);
            }

            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformMatrix);
            // Alpha follows sin(pi * counter / time): 0 at both ends and 1 at the midpoint, giving
            // fade out then fade in over the whole virtual screen.
            Game.SpriteBatch.Draw(PixelTexture, Game.ResolutionManager.GetVirtualViewport().Bounds, null, new Color(0, 0, 0, (float)Math.Sin(MathHelper.Pi * SceneChangeCounter / SceneChangeTime)), 0.0f, Vector2.Zero, SpriteEffects.None, 1.0f);
            Game.SpriteBatch.End();
        }
    }
}
