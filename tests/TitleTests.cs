/*
 * Checks the shared game's title scene: the falling chains, moving the hand over the menu, opening
 * help and credits and coming back, exiting, and music. The constructor makes the title current
 * with the first item selected and runs a keyless frame, so the next key counts as a new press.
 * Tests that change shared game state through reflection or settings put it back before returning.
 */
using System.Reflection;
using BarrelCombat.Scenes;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BarrelCombat.Tests
{
    [Collection("Game")]
    public class TitleTests
    {
        private readonly GameFixture _fixture;
        private readonly BarrelCombatGame _game;

        public TitleTests(GameFixture fixture)
        {
            _fixture = fixture;
            _game = fixture.Game;
            _game.SceneManager.ChangeScene("TitleScene", null);
            _game.TitleScene.SelectedMenuItem = 0;
            _fixture.Update();
        }

        [Fact]
        public void ChainsDropIntoViewWithTheBoardsLevelBetweenThem()
        {
            // A separate title scene starts its chains fresh from LoadContent, with the last point
            // above the screen.
            var title = new TitleScene(_game);
            title.LoadContent();
            Assert.True(title.chainA.Last.Position.Y < 0);

            // 300 frames, five seconds, let the chains fall and settle.
            for (int i = 0; i < 300; ++i)
            {
                title.Update(GameFixture.Frame);
            }

            float previousY = 0;
            // Every third point is checked. The two chains must be level within 20 px and 180 to
            // 220 px apart, and each checked point must be 60 to 100 px lower than the one before.
            foreach (int index in new[] { 11, 14, 17, 20 })
            {
                var left = title.chainA.Points[index].Position;
                var right = title.chainB.Points[index].Position;
                Assert.InRange(right.Y - left.Y, -20, 20);
                Assert.InRange(right.X - left.X, 180, 220);
                if (index > 11)
                {
                    Assert.InRange(left.Y - previousY, 60, 100);
                }
                previousY = left.Y;
            }
            Assert.InRange(title.chainA.Last.Position.Y, 300, 720);
        }

        [Fact]
        public void UpAndDownMoveTheHandAndWrap()
        {
            // Up from item 0 wraps to the last of the four items, 3.
            _fixture.Update(Keys.Up);
            Assert.Equal(3, _game.TitleScene.SelectedMenuItem);
            _fixture.Update();
            _fixture.Update(Keys.Down);
            Assert.Equal(0, _game.TitleScene.SelectedMenuItem);
            _fixture.Update();
            _fixture.Update(Keys.Down);
            Assert.Equal(1, _game.TitleScene.SelectedMenuItem);
        }

        [Theory]
        [InlineData(1, "HelpScene")]
        [InlineData(2, "CreditsScene")]
        public void BoardOpensItsSceneAndQuitReturns(int board, string sceneName)
        {
            _game.TitleScene.SelectedMenuItem = board;
            _fixture.Update(Keys.Enter);
            // Run waits out the fade so the opened scene is current, and later the title again.
            _fixture.Run();
            Assert.Equal(sceneName, _game.SceneManager.CurrentScene.GetType().Name);

            _fixture.Update(Keys.Escape);
            _fixture.Run();
            Assert.Same(_game.TitleScene, _game.SceneManager.CurrentScene);
        }

        [Fact]
        public void LastBoardExits()
        {
            // Game keeps its exit request in a private field, which is read through reflection.
            var shouldExit = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            _game.TitleScene.SelectedMenuItem = 3;
            _fixture.Update(Keys.Enter);
            Assert.True((bool)shouldExit.GetValue(_game));
            // The field is cleared so the shared game goes on running for the other tests.
            shouldExit.SetValue(_game, false);
        }

        [Fact]
        public void MusicPlaysOnlyWhenTheSettingsSaySo()
        {
            var cue = typeof(TitleScene).GetField("_cue", BindingFlags.NonPublic | BindingFlags.Instance);
            // The setting is saved here and restored at the end because the game is shared.
            bool wasEnabled = _game.AudioSettings.IsMusicEnabled;

            _game.AudioSettings.IsMusicEnabled = false;
            // The test expects Initialize to read the setting, playing the cue or leaving it
            // stopped.
            _game.TitleScene.Initialize();
            Assert.False(((Cue)cue.GetValue(_game.TitleScene)).IsPlaying);

            _game.AudioSettings.IsMusicEnabled = true;
            _game.TitleScene.Initialize();
            Assert.True(((Cue)cue.GetValue(_game.TitleScene)).IsPlaying);
            _game.AudioSettings.IsMusicEnabled = wasEnabled;
        }
    }
}
