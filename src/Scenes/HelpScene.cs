/*
 * Shows a static help image and returns to the title scene with a fade when Quit is pressed.
 * LoadContent must run before Update or Draw, because it sets Background and Input.
 */
using Bismuth.Framework;
using Bismuth.Framework.SceneFramework;
using BarrelCombat.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Bismuth.Framework.Physics;

namespace BarrelCombat.Scenes
{
    public class HelpScene : GameScene
    {
        public BarrelCombatGame Game { get; private set; }
        public Texture2D Background { get; set; }
        public SceneInput Input { get; set; }

        public HelpScene(BarrelCombatGame game)
            : base(game.SceneManager)
        {
            Game = game;
        }
        
        public override void LoadContent()
        {
            Background = Game.Content.Load<Texture2D>("Textures/HelpMenu");

            // MenuInput and SceneInput are passed so the input XML can be read into those types.
            var contentManager = new XmlContentManager(Game.Content, typeof(MenuInput), typeof(SceneInput));
            // Reads the SceneInput element from the Input/Input asset.
            Input = contentManager.Load<SceneInput>("Input/Input", "SceneInput");
        }

        public override void Update(GameTime gameTime)
        {
            if (Input.Quit.IsPressedOnce)
            {
                Game.SceneManager.ChangeScene("TitleScene", new SceneTransitions.FadeSceneTransition(Game));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);
            // The resolution manager's matrix scales virtual coordinates to the screen, so the
            // background drawn at the origin fills the virtual viewport.
            Game.SpriteBatch.Begin(SpriteSortMode.BackToFront, null, null, null, null, null, Game.ResolutionManager.TransformMatrix);

            Game.SpriteBatch.Draw(Background, Vector2.Zero, Color.White);

            Game.SpriteBatch.End();
        }
    }
}
