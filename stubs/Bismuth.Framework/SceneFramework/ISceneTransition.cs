// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.SceneFramework
{
    /// <summary>
    /// Runs between two scenes in place of either; the new scene becomes current once it is
    /// finished.
    /// </summary>
    public interface ISceneTransition
    {
        bool IsFinished { get; }
        void Begin(GameScene currentScene, GameScene nextScene);
        void Update(GameTime gameTime);
        void Draw(GameTime gameTime);
    }
}
