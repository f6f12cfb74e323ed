// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.SceneFramework
{
    /// <summary>
    /// Scenes registered by name; runs the current one, or the transition to the next while one
    /// runs. Changing scene calls no Initialize.
    /// </summary>
    public class SceneManager
    {
        private readonly Dictionary<string, GameScene> _scenes = new Dictionary<string, GameScene>();
        private ISceneTransition _transition;
        private GameScene _nextScene;

        public GameScene CurrentScene { get; private set; }

        public void Add(string name, GameScene scene)
        {
            _scenes.Add(name, scene);
        }

        /// <summary>
        /// With no transition the named scene becomes current at once.
        /// </summary>
        public void ChangeScene(string name, ISceneTransition transition)
        {
            _nextScene = _scenes[name];
            _transition = transition;
            if (transition == null)
            {
                CurrentScene = _nextScene;
            }
            else
            {
                transition.Begin(CurrentScene, _nextScene);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (_transition == null)
            {
                CurrentScene?.Update(gameTime);
                return;
            }

            _transition.Update(gameTime);
            if (_transition.IsFinished)
            {
                _transition = null;
                CurrentScene = _nextScene;
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (_transition != null)
            {
                _transition.Draw(gameTime);
            }
            else
            {
                CurrentScene?.Draw(gameTime);
            }
        }
    }
}
