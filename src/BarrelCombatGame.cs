/*
 * Sets the game up from Content/Settings.xml and runs four named scenes. The constructor reads the
 * video and audio settings and picks the window mode and back buffer size. LoadContent builds the
 * shared services, then registers each scene, loads its content and opens the title. Each frame,
 * Update hands the device states to ActionInput before the sounds and the active scene update, and
 * Draw leaves all drawing to the scene manager.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using BarrelCombat.Audio;
using BarrelCombat.Scenes;
using BarrelCombat.Settings;
using Bismuth.Framework;
using Bismuth.Framework.Input;
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BarrelCombat
{
    /// <summary>
    /// Reads the settings, sizes the window, and runs the scenes on a virtual 1280 by 720 screen.
    /// </summary>
    public class BarrelCombatGame : Game
    {
        /// <summary>
        /// Created in the constructor, so the full-screen flag and back buffer size set below apply
        /// when the graphics device is created.
        /// </summary>
        private readonly GraphicsDeviceManager _graphics;

        public VideoSettings VideoSettings { get; private set; }
        public AudioSettings AudioSettings { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public ResolutionManager ResolutionManager { get; private set; }
        public SoundManager SoundManager { get; private set; }
        public SceneManager SceneManager { get; private set; }
        public TitleScene TitleScene { get; private set; }
        public BattleScene BattleScene { get; private set; }
        public HelpScene HelpScene { get; private set; }
        public CreditsScene CreditsScene { get; private set; }

        public BarrelCombatGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            XDocument settings;
            // The stream is closed once the document is loaded; both settings objects are then
            // read from the in-memory copy.
            using (Stream stream = TitleContainer.OpenStream("Content/Settings.xml"))
            {
                settings = XDocument.Load(stream);
            }
            // Each settings type is read from the root's child element that has the type's own
            // name, e.g. VideoSettings from the VideoSettings element.
            VideoSettings = ReadSettings<VideoSettings>(settings);
            AudioSettings = ReadSettings<AudioSettings>(settings);

            _graphics.IsFullScreen = VideoSettings.IsFullScreen;
            // Auto-detect takes the desktop's current mode and ignores the configured Width and
            // Height.
            if (VideoSettings.AutoDetectResolution)
            {
                DisplayMode display = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
                _graphics.PreferredBackBufferWidth = display.Width;
                _graphics.PreferredBackBufferHeight = display.Height;
            }
            else
            {
                _graphics.PreferredBackBufferWidth = VideoSettings.Width;
                _graphics.PreferredBackBufferHeight = VideoSettings.Height;
            }
        }

        private static T ReadSettings<T>(XDocument settings)
        {
            // If the root has no child with the type's name, Element gives null and this call
            // throws.
            return (T)new XmlSerializer(typeof(T)).Deserialize(settings.Root.Element(typeof(T).Name).CreateReader());
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            // Scenes draw in 1280 by 720 coordinates and this manager scales them to the back
            // buffer. BattleScene places player two's score against x = 1260 on this virtual
            // screen.
            ResolutionManager = new ResolutionManager(GraphicsDevice, 1280, 720);
            SoundManager = new SoundManager("Content/Audio/BarrelCombat.xgs", "Content/Audio/BarrelCombat.xwb", "Content/Audio/BarrelCombat.xsb");
            SceneManager = new SceneManager();

            // Each scene's constructor reads game.SceneManager, so the scene manager has to exist
            // before the scenes are built.
            TitleScene = new TitleScene(this);
            BattleScene = new BattleScene(this);
            HelpScene = new HelpScene(this);
            CreditsScene = new CreditsScene(this);
            // These names are the keys that ChangeScene looks up; for example, quitting a battle
            // changes to "TitleScene".
            SceneManager.Add("TitleScene", TitleScene);
            SceneManager.Add("BattleScene", BattleScene);
            SceneManager.Add("HelpScene", HelpScene);
            SceneManager.Add("CreditsScene", CreditsScene);
            // All content is loaded up front. BattleScene.Initialize uses textures and inputs from
            // its LoadContent, so loading has to come before any Initialize.
            foreach (GameScene scene in new GameScene[] { TitleScene, BattleScene, HelpScene, CreditsScene })
            {
                scene.LoadContent();
            }

            // Only the title is initialized here. The battle is initialized each time a match
            // starts, and quitting a battle initializes the title again before switching back.
            TitleScene.Initialize();
            // A null transition switches to the title straight away.
            SceneManager.ChangeScene("TitleScene", null);
        }

        protected override void Update(GameTime gameTime)
        {
            // The gamepad states go in player order One to Four. This call comes once a frame,
            // before the scenes update, so their actions read this frame's states.
            ActionInput.Update(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.Two),
                GamePad.GetState(PlayerIndex.Three), GamePad.GetState(PlayerIndex.Four));
            SoundManager.Update(gameTime);
            SceneManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Nothing is cleared here; each scene clears the screen itself, as BattleScene does
            // with black.
            SceneManager.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
