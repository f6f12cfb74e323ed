// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Bismuth.Framework.Input
{
    /// <summary>
    /// One action bound to keys and to the buttons of one player's gamepad, read from XML as
    /// &lt;Quit Keys="Escape" Buttons="Back" Player="One" /&gt;. The game hands in the device states
    /// once a frame through Update.
    /// </summary>
    public class ActionInput
    {
        private static KeyboardState _keyboard, _previousKeyboard;
        private static GamePadState[] _gamePads = new GamePadState[4], _previousGamePads = new GamePadState[4];
        private static readonly Buttons[] AllButtons = Enum.GetValues<Buttons>();

        [XmlAttribute]
        public Keys[] Keys { get; set; } = new Keys[0];
        /// <summary>
        /// Any of these flags, e.g. Buttons="A Start".
        /// </summary>
        [XmlAttribute]
        public Buttons Buttons { get; set; }
        [XmlAttribute]
        public PlayerIndex Player { get; set; }

        public bool IsPressed
        {
            get { return IsDown(_keyboard, _gamePads[(int)Player]); }
        }

        /// <summary>
        /// True only in the frame in which a binding goes down.
        /// </summary>
        public bool IsPressedOnce
        {
            get { return IsPressed && !IsDown(_previousKeyboard, _previousGamePads[(int)Player]); }
        }

        /// <summary>
        /// Takes this frame's keyboard state and the gamepad states of players One to Four.
        /// </summary>
        public static void Update(KeyboardState keyboard, params GamePadState[] gamePads)
        {
            _previousKeyboard = _keyboard;
            _previousGamePads = _gamePads;
            _keyboard = keyboard;
            _gamePads = new GamePadState[4];
            gamePads.CopyTo(_gamePads, 0);
        }

        private bool IsDown(KeyboardState keyboard, GamePadState gamePad)
        {
            return Keys.Any(keyboard.IsKeyDown) || AllButtons.Any(b => b != 0 && Buttons.HasFlag(b) && gamePad.IsButtonDown(b));
        }
    }
}
