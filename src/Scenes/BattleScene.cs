using System.Collections.Generic;
using BarrelCombat.Assets;
using BarrelCombat.Collision;
using BarrelCombat.GameObjects;
using BarrelCombat.SceneTransitions;
using Bismuth.Framework;
using Bismuth.Framework.Physics;
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BarrelCombat.Scenes
{
    /// <summary>
    /// Two kids swing on ninja ropes through the arena and score by smashing its barrels.
    /// </summary>
    public class BattleScene : GameScene
    {
        public BarrelCombatGame Game { get; private set; }
        public PhysicsSimulator PhysicsSimulator { get; private set; }
        public CircleCollisionSpace KidCollisionSpace { get; private set; }
        public CircleCollisionSpace BarrelCollisionSpace { get; private set; }
        public HookPointList HookPoints { get; private set; }
        public Arena Arena { get; private set; }
        public List<Kid> Kids { get; private set; }
        public SceneInput Input { get; set; }
        public bool IsDebugViewVisible { get; set; }

        private PlayerInput[] _playerInputs;
        private Texture2D _kidHookedTexture;
        private Texture2D _kidFlyingTexture;
        private Texture2D _particleTexture;
        private SpriteFont _scoreFont;
        private PrimitiveBatch _primitiveBatch;

        public BattleScene(BarrelCombatGame game)
            : base(game.SceneManager)
        {
            Game = game;
        }

        public override void LoadContent()
        {
            var contentManager = new XmlContentManager(Game.Content, typeof(SceneInput), typeof(PlayerInput));
            Input = contentManager.Load<SceneInput>("Input/Input", "SceneInput");
            _playerInputs = new[]
            {
                contentManager.Load<PlayerInput>("Input/Input", "Player1"),
                contentManager.Load<PlayerInput>("Input/Input", "Player2")
            };

            _kidHookedTexture = Game.Content.Load<Texture2D>("Textures/KidHooked");
            _kidFlyingTexture = Game.Content.Load<Texture2D>("Textures/KidFlying");
            _particleTexture = Game.Content.Load<Texture2D>("Textures/Particle");
            Kid.HelpTexture = Game.Content.Load<Texture2D>("Textures/PressShoot");
            NinjaRope.RopeTexture1 = Game.Content.Load<Texture2D>("Textures/Rope1");
            NinjaRope.RopeTexture2 = Game.Content.Load<Texture2D>("Textures/Rope2");
            NinjaRope.RopeKnotTexture = Game.Content.Load<Texture2D>("Textures/RopeKnot");
            NinjaRope.HookTexture = Game.Content.Load<Texture2D>("Textures/Hook");
            _scoreFont = Game.Content.Load<SpriteFont>("Fonts/Score");
            _primitiveBatch = new PrimitiveBatch(Game.GraphicsDevice, Game.ResolutionManager.GetVirtualViewport());
        }

        /// <summary>
        /// Sets up a fresh battle; the title calls it on every start.
        /// </summary>
        public override void Initialize()
        {
            // Gravity is the displacement added each step: a kid launched upward at 900 units a
            // second rises about 560 units.
            PhysicsSimulator = new PhysicsSimulator(new Vector2(0, 0.2f));
            PhysicsSimulator.LinkIterations = 10;
            KidCollisionSpace = new CircleCollisionSpace();
            BarrelCollisionSpace = new CircleCollisionSpace();
            BarrelCollisionSpace.Collision += OnKidHitBarrel;
            HookPoints = new HookPointList();

            // The kids are added first, so a kid meets a barrel before the barrel meets the kid
            // and the hit is scored.
            Kids = new List<Kid> { CreateKid(_playerInputs[0], Color.OrangeRed, 100), CreateKid(_playerInputs[1], Color.DeepSkyBlue, 1180) };

            var contentManager = new XmlContentManager(Game.Content, typeof(ArenaAsset));
            Arena = contentManager.Load<Arena>(FileHelper.CleanPath("Arenas/Arena"), "Arena");
            Arena.AddToScene(this);
        }

        private Kid CreateKid(PlayerInput input, Color color, float x)
        {
            var kid = new Kid(this) { Input = input, Color = color, HookedTexture = _kidHookedTexture, FlyingTexture = _kidFlyingTexture };
            // Starts as if fallen, so the help sprite shows until the player presses shoot.
            kid.Position = new Vector2(x, 1100);
            kid.IsDead = true;
            kid.IsEnabled = false;
            kid.AddToScene(this);
            return kid;
        }

        /// <summary>
        /// The barrel takes twice the impact speed as damage, and the kid a tenth of that as points.
        /// </summary>
        private void OnKidHitBarrel(PhysicsObject kidObject, PhysicsObject barrelObject)
        {
            var kid = (Kid)kidObject;
            var damage = (int)((kid.Velocity - barrelObject.Velocity).Length() * 2);
            ((Barrel)barrelObject).TakeDamage(damage);
            kid.Points += damage / 10;
        }

        public override void Update(GameTime gameTime)
        {
            PhysicsSimulator.Update(gameTime);
            Arena.Update(gameTime);
            foreach (Kid kid in Kids)
            {
                kid.Update(gameTime);
            }

            if (Input.ToggleDebugView.IsPressedOnce)
            {
                IsDebugViewVisible = !IsDebugViewVisible;
            }

            if (Input.Quit.IsPressedOnce)
            {
                // The title music starts again, as it does when the game starts.
                Game.TitleScene.Initialize();
                SceneManager.ChangeScene("TitleScene", new FadeSceneTransition(Game));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);
            Game.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Game.ResolutionManager.TransformMatrix);

            Arena.Draw(gameTime, Game.SpriteBatch);
            foreach (Kid kid in Kids)
            {
                kid.Draw(Game.SpriteBatch);
                kid.ParticleEmitter.Draw(Game.SpriteBatch, _particleTexture, kid.Color);
            }

            // Player one's score at the top left, player two's at the top right.
            Game.SpriteBatch.DrawString(_scoreFont, Kids[0].Points.ToString(), new Vector2(20, 10), Kids[0].Color);
            string points = Kids[1].Points.ToString();
            Game.SpriteBatch.DrawString(_scoreFont, points, new Vector2(1260 - _scoreFont.MeasureString(points).X, 10), Kids[1].Color);
            Game.SpriteBatch.End();

            if (IsDebugViewVisible)
            {
                Arena.Draw(_primitiveBatch);
                foreach (Kid kid in Kids)
                {
                    kid.Draw(_primitiveBatch);
                }
            }
        }
    }
}
