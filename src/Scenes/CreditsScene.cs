/*
 * Shows the credits image until the scene's Quit input is pressed once, then changes to TitleScene
 * through a new fade transition. LoadContent must run before Update, because Input is only loaded
 * there.
 */
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Bismuth.Framework;
using Microsoft.Xna.Framework.Graphics;
using BarrelCombat.SceneTransitions;

namespace BarrelCombat.Scenes
{
    public class CreditsScene : GameScene
    {
        public BarrelCombatGame Game { get; private set; }
        public Texture2D Background { get; set; }
        public SceneInput Input { get; set; }

        public CreditsScene(BarrelCombatGame game)
            : base(game.SceneManager)
        {
            Game = game;
        }

        public override void LoadContent()
        {
            Background = Game.Content.Load<Texture2D>("Textures/CreditScreen");
            // The XML loader is given both MenuInput and SceneInput, the input file's menu and
            // scene entries; only SceneInput is read here.
            XmlContentManager xmlContent = new XmlContentManager(Game.Content, typeof(MenuInput), typeof(SceneInput));
            Input = xmlContent.Load<SceneInput>("Input/Input", "SceneInput");
        }

        public override void Update(GameTime gameTime)
        {
            if (Input.Quit.IsPressedOnce)
            {
                // A new transition is created each time, because a finished one has already
                // disposed its pixel texture.
                Game.SceneManager.ChangeScene("TitleScene", new FadeSceneTransition(Game));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);
            // The resolution transform maps the background, drawn at the origin, onto the virtual
            // screen.
            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformMatrix);
            Game.SpriteBatch.Draw(Background, Vector2.Zero, Color.White);
            Game.SpriteBatch.End();
        }
    }
}
