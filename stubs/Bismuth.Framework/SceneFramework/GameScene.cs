// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.SceneFramework
{
    public abstract class GameScene
    {
        public SceneManager SceneManager { get; private set; }

        protected GameScene(SceneManager sceneManager)
        {
            SceneManager = sceneManager;
        }

        public virtual void LoadContent()
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
