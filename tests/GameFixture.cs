using System;
using BarrelCombat;
using Bismuth.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The input state and the one game are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BarrelCombat.Tests
{
    /// <summary>
    /// One real game, started for one frame under Xvfb, shared by the tests that need a
    /// GraphicsDevice.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60));

        public BarrelCombatGame Game { get; } = new BarrelCombatGame();

        public GameFixture()
        {
            Game.RunOneFrame();
        }

        /// <summary>
        /// Runs one frame of the scenes with these keys down.
        /// </summary>
        public void Update(params Keys[] keys)
        {
            ActionInput.Update(new KeyboardState(keys));
            Game.SceneManager.Update(Frame);
        }

        /// <summary>
        /// Runs frames with no key down, long enough for a fade to finish.
        /// </summary>
        public void Run(int frames = 102)
        {
            for (int i = 0; i < frames; ++i)
            {
                Update();
            }
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
