/*
 * Checks the framework pieces the game builds on: named assets of different types in one XML file,
 * edge detection on action input, the fade between scenes, and animation timing. The fade test
 * drives its own SceneManager with scenes that count their calls, and takes only the transition's
 * game from the shared fixture.
 */
using BarrelCombat.SceneTransitions;
using Bismuth.Framework;
using Bismuth.Framework.Graphics;
using Bismuth.Framework.Input;
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BarrelCombat.Tests
{
    [Collection("Game")]
    public class FrameworkTests
    {
        private readonly GameFixture _fixture;

        public FrameworkTests(GameFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Counts Update and Draw calls, so the test can see which scene the manager runs during
        /// and after a transition.
        /// </summary>
        private class RecordingScene : GameScene
        {
            public int Updates, Draws;

            public RecordingScene(SceneManager sceneManager) : base(sceneManager)
            {
            }

            public override void Update(GameTime gameTime) => Updates++;
            public override void Draw(GameTime gameTime) => Draws++;
        }

        [Fact]
        public void XmlFileHoldsAssetsOfSeveralTypesByName()
        {
            // Both input types are passed as extra types so the loader can match their element
            // names; the file is read from under the Content root.
            var content = new XmlContentManager(new ContentManager(new GameServiceContainer(), "Content"), typeof(MenuInput), typeof(SceneInput));

            var menu = content.Load<MenuInput>("Input/Input", "MenuInput");
            var scene = content.Load<SceneInput>("Input/Input", "SceneInput");

            Assert.Contains(Keys.Enter, menu.Select.Keys);
            Assert.Contains(Keys.Escape, scene.Quit.Keys);
            var missing = Assert.Throws<ContentLoadException>(() => content.Load<SceneInput>("Input/Input", "NoSuchInput"));
            Assert.Contains("NoSuchInput", missing.Message);
        }

        [Fact]
        public void ActionIsPressedOnceInTheFrameItGoesDown()
        {
            var action = new ActionInput { Keys = new[] { Keys.Enter }, Buttons = Buttons.A | Buttons.Start, Player = PlayerIndex.Two };
            var start = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(Buttons.Start), new GamePadDPad());

            ActionInput.Update(new KeyboardState(Keys.Enter));
            // Reading IsPressedOnce twice gives true both times, so reading does not consume the
            // press.
            Assert.True(action.IsPressedOnce);
            Assert.True(action.IsPressedOnce);
            ActionInput.Update(new KeyboardState(Keys.Enter));
            Assert.False(action.IsPressedOnce);
            Assert.True(action.IsPressed);
            // The first pad state is expected to belong to player one, so Start there leaves this
            // player-two action unpressed.
            ActionInput.Update(new KeyboardState(), start);
            Assert.False(action.IsPressed);
            // Start on the second pad is a new press for player two, since the previous update had
            // it up.
            ActionInput.Update(new KeyboardState(), new GamePadState(), start);
            Assert.True(action.IsPressedOnce);
        }

        [Fact]
        public void FadeShowsTheOldSceneThenTheNewThenMakesItCurrent()
        {
            var manager = new SceneManager();
            var oldScene = new RecordingScene(manager);
            var newScene = new RecordingScene(manager);
            manager.Add("Old", oldScene);
            manager.Add("New", newScene);
            manager.ChangeScene("Old", null);

            manager.ChangeScene("New", new FadeSceneTransition(_fixture.Game));
            // The fade's first draw shows the old scene, giving it one draw.
            manager.Draw(GameFixture.Frame);
            for (int i = 0; i < 60; ++i)
            {
                manager.Update(GameFixture.Frame);
            }
            // After 60 updates the fade shows the new scene, yet the old one stays current until
            // the transition finishes.
            manager.Draw(GameFixture.Frame);

            Assert.Equal(1, oldScene.Draws);
            Assert.Equal(1, newScene.Draws);
            Assert.Same(oldScene, manager.CurrentScene);
            for (int i = 0; i < 41; ++i)
            {
                manager.Update(GameFixture.Frame);
            }
            Assert.Same(newScene, manager.CurrentScene);
            manager.Update(GameFixture.Frame);
            // The manager updated neither scene during the 101 transition frames, so only the
            // frame after them reaches the new one.
            Assert.Equal(0, oldScene.Updates);
            Assert.Equal(1, newScene.Updates);
        }

        [Fact]
        public void AnimationReachesItsNextFrameAfterItsFrameTime()
        {
            var animation = new Animation { FrameCount = 2, FrameTime = 0.1f };
            var step = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(0.06));

            // With 0.06 s steps, two steps reach 0.12 s, past the 0.1 s frame time, so frame 1
            // shows. At 0.24 s the time has passed 0.2 s and wrapped back to frame 0 of 2.
            animation.Update(step);
            Assert.Equal(0, animation.CurrentFrame);
            animation.Update(step);
            Assert.Equal(1, animation.CurrentFrame);
            animation.Update(step);
            animation.Update(step);
            Assert.Equal(0, animation.CurrentFrame);
        }
    }
}
