/*
 * Holds one SoundPlayer over a WAV stream; Play starts playback without waiting for it to finish.
 */
using System.IO;
using System.Media;

namespace BackgammonMobile
{
    internal sealed class Sound
    {
        private SoundPlayer _player;

        public Sound(Stream wave)
        {
            _player = new SoundPlayer(wave);
        }

        public void Play()
        {
            _player.Play();
        }
    }
}
