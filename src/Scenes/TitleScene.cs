/*
 * Runs the title menu. Two chains hang from pinned top points under downward gravity, four menu
 * boards are linked between matching chain points, and a hand marker shows the chosen entry.
 * LoadContent must run before Update or Draw, because it creates the simulator, input bindings,
 * chains and boards that both use. Update steps the physics and then handles select, up and down
 * on SelectedMenuItem, which Draw reads to place the hand. Selecting an entry moves to another
 * scene or exits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework.SceneFramework;
using Bismuth.Framework.Physics;
using BarrelCombat.GameObjects;
using Microsoft.Xna.Framework.Input;
using BarrelCombat.SceneTransitions;
using Bismuth.Framework;
using Microsoft.Xna.Framework.Audio;

namespace BarrelCombat.Scenes
{
    public class TitleScene : GameScene
    {
        public BarrelCombatGame Game { get; private set; }
        public Texture2D Background { get; set; }
        public Texture2D Title { get; set; }
        public PhysicsSimulator PhysicsSimulator { get; private set; }
        public MenuInput Input { get; set; }  
        public Chain chainA { get; set; }
        public Chain chainB { get; set; }
        /// <summary>
        /// One hand position per entry, in the order start, introduction, credits, exit, with Y
        /// growing down the list; SelectedMenuItem indexes it directly.
        /// </summary>
        public Vector2[] HandPositions = new[] { new Vector2(350, 200), new Vector2(350, 290), new Vector2(350, 380), new Vector2(350, 470) };
        public MenuItem StartMenuItem;
        public MenuItem HelpMenuItem;
        public MenuItem CreditsMenuItem;
        public MenuItem ExitMenuItem;
        /// <summary>
        /// Kept in 0..3 by the wrap at the end of Update; Draw uses it to index HandPositions, so it
        /// must never leave that range.
        /// </summary>
        public int SelectedMenuItem;
        private Cue _cue;
        public Texture2D Hand;
       
        public TitleScene(BarrelCombatGame game)
            : base(game.SceneManager)
        {
            Game = game;
           
        }

        public override void LoadContent()
        {
            Background = Game.Content.Load<Texture2D>("Textures/MenuBackground");
            Title = Game.Content.Load<Texture2D>("Textures/MenuTitle");
            Hand = Game.Content.Load<Texture2D>("Textures/Hand");
            
            // Reads the menu bindings from the Input/Input XML asset under the MenuInput key; the
            // manager is given both MenuInput and SceneInput as types.
            var contentManager = new XmlContentManager(Game.Content, typeof(MenuInput), typeof(SceneInput));
            Input = contentManager.Load<MenuInput>("Input/Input", "MenuInput");
            // Gravity points down the screen (positive Y), and LinkIterations is set before any
            // link is added.
            PhysicsSimulator = new PhysicsSimulator(new Vector2(0, 0.7f));
            PhysicsSimulator.LinkIterations = 20;

            // Each chain needs at least 21 points, because the boards attach at indices 11, 14, 17
            // and 20.
            chainA = new Chain(25, 30, 1);
            chainA.Texture = Game.Content.Load<Texture2D>("Textures/Chain1");
            chainA.AlternatingTexture = Game.Content.Load<Texture2D>("Textures/Chain2");
            // The top point is pinned so the chain hangs from it, and the first link's Influence
            // is set to Position for that pinned end.
            chainA.First.IsFixed = true;
            chainA.Links[0].Influence = InfluenceMode.Position;
            
            chainB = new Chain(25,30,1);
            chainB.Texture = Game.Content.Load<Texture2D>("Textures/Chain1");
            chainB.AlternatingTexture = Game.Content.Load<Texture2D>("Textures/Chain2");
            chainB.First.IsFixed = true;
            chainB.Links[0].Influence = InfluenceMode.Position;

            // Both the links and the points of each chain go into the simulator; the links between
            // the chains are added later, one by each MenuItem constructor.
            PhysicsSimulator.AddRange(chainA.Links);
            PhysicsSimulator.AddRange(chainA.Points);

            PhysicsSimulator.AddRange(chainB.Links);
            PhysicsSimulator.AddRange(chainB.Points);

            // The chains start 200 pixels apart around the virtual viewport's horizontal center,
            // 100 pixels above its top, so they fall into view; a 1280-wide viewport puts them at
            // x 540 and 740. Only chainB gets a starting velocity.
            chainA.MoveAllTo(new Vector2(Game.ResolutionManager.GetVirtualViewport().Width / 2.0f - 100, -100));
            chainB.MoveAllTo(new Vector2(Game.ResolutionManager.GetVirtualViewport().Width / 2.0f + 100, -100));
            chainB.SetVelocity(new Vector2(100, -200));

            // Boards sit three points apart, from the top in the same order as HandPositions and
            // the select branches.
            StartMenuItem = new MenuItem(chainA, chainB, 11, PhysicsSimulator);
            StartMenuItem.Texture = Game.Content.Load<Texture2D>("Textures/Start");

            HelpMenuItem = new MenuItem(chainA, chainB, 14, PhysicsSimulator);
            HelpMenuItem.Texture = Game.Content.Load<Texture2D>("Textures/Introduktion");

            CreditsMenuItem = new MenuItem(chainA, chainB, 17, PhysicsSimulator);
            CreditsMenuItem.Texture = Game.Content.Load<Texture2D>("Textures/Credits1");

            ExitMenuItem = new MenuItem(chainA, chainB, 20, PhysicsSimulator);
            ExitMenuItem.Texture = Game.Content.Load<Texture2D>("Textures/Exit");

        }

        public override void Initialize()
        {
            // The cue is kept so it can be stopped when the battle starts; the other scenes leave
            // it playing. It plays only when the settings have music on.
            _cue = Game.SoundManager.GetCue("BollerOp");
            if (Game.AudioSettings.IsMusicEnabled)
            {
                _cue.Play();
            }
        }

        public override void Update(GameTime gameTime)
        {

            PhysicsSimulator.Update(gameTime);

            // Select is checked before Up and Down, so a select in the same frame as a move acts
            // on the entry chosen before the move. Every branch except exit initializes its target
            // scene before fading to it.
            if (Input.Select.IsPressedOnce)
            {
                Game.SoundManager.GetCue("Spawn").Play();

                // These values must match the order of the boards and of HandPositions: 0 start,
                // 1 introduction, 2 credits, 3 exit.
                if (SelectedMenuItem == 0)
                {

                    // Only the battle choice stops the menu music, and it stops at once, before
                    // the battle scene is set up.
                    _cue.Stop(AudioStopOptions.Immediate);
                    Game.BattleScene.Initialize();
                    SceneManager.ChangeScene("BattleScene", new FadeSceneTransition(Game));
                    
                }

                if (SelectedMenuItem == 1)
                {
                    Game.HelpScene.Initialize();
                    SceneManager.ChangeScene("HelpScene", new FadeSceneTransition(Game));
                    
                }

                if (SelectedMenuItem == 2)
                {
                    Game.CreditsScene.Initialize();
                    SceneManager.ChangeScene("CreditsScene", new FadeSceneTransition(Game));
                }

                if (SelectedMenuItem == 3)
                {
                    Game.Exit();
                }
            }

            // Up lowers the index, which moves the hand up the screen; the move sound plays even
            // when the index then wraps.
            if (Input.Up.IsPressedOnce)
            {
                SelectedMenuItem--;
                Game.SoundManager.GetCue("Toendederrammes").Play();
            }

            if (Input.Down.IsPressedOnce)
            {
                SelectedMenuItem++;
                Game.SoundManager.GetCue("Toendederrammes").Play();
            }

            // The wrap runs after both moves: from 0, Up gives -1 and becomes 3; from 3, Down
            // gives 4 and becomes 0.
            if (SelectedMenuItem < 0)
            {
                SelectedMenuItem = 3;
            }

            if (SelectedMenuItem > 3)
            {
                SelectedMenuItem = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);
            // Immediate mode draws in call order, so each draw covers earlier ones: background,
            // chains, boards, hand, then the title on top. All positions are in virtual
            // coordinates, passed through the ResolutionManager's TransformMatrix.
            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformMatrix);

            // The LightGray tint multiplies the texture's colors, so the background is drawn
            // slightly darker.
            Game.SpriteBatch.Draw(Background, Vector2.Zero, Color.LightGray);

            chainA.Draw(Game.SpriteBatch);
            chainB.Draw(Game.SpriteBatch);

            StartMenuItem.Draw(Game.SpriteBatch);
            HelpMenuItem.Draw(Game.SpriteBatch);
            CreditsMenuItem.Draw(Game.SpriteBatch);
            ExitMenuItem.Draw(Game.SpriteBatch);

            Game.SpriteBatch.Draw(Hand, HandPositions[SelectedMenuItem], Color.White);
            // The title is centered by taking half its width from the viewport's midpoint, 4
            // pixels below the top; a 1280-wide viewport and a 600-wide title put its left edge at
            // 340.
            Game.SpriteBatch.Draw(Title, new Vector2(Game.ResolutionManager.GetVirtualViewport().Width * 0.5f, 4) - new Vector2(Title.Width * 0.5f, 0), Color.White);

            Game.SpriteBatch.End();
        }
    }
}
