/*
 * Wraps an XACT audio engine with one wave bank and one sound bank, each loaded from the given
 * files, and hands out cues by name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace BarrelCombat.Audio
{
    public class SoundManager
    {
        private readonly AudioEngine _audioEngine;
        private readonly SoundBank _soundBank;
        private WaveBank _waveBank;

        public SoundManager(string settingsFilename, string waveBankFilename, string soundBankFilename)
        {
            // The engine is created first because both banks are built on it.
            _audioEngine = new AudioEngine(settingsFilename);
            _waveBank = new WaveBank(_audioEngine, waveBankFilename);

            _soundBank = new SoundBank(_audioEngine, soundBankFilename);
        }

        public void Update(GameTime gameTime)
        {
            // Must be called every frame so the engine can process playing cues.
            _audioEngine.Update();
        }

        public Cue GetCue(string name)
        {
            return _soundBank.GetCue(name);
        }
    }
}
