using System;
using System.Runtime.InteropServices;

namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// The volume and mute state that audio and video files play with.
    /// </summary>
    public class AudioAction
    {
        public AudioAction(int volume, bool isMuted)
        {
            Volume = volume;
            IsMuted = isMuted;
        }

        /// <summary>
        /// 0..100.
        /// </summary>
        public int Volume { get; private set; }

        public bool IsMuted { get; private set; }

        /// <summary>
        /// The system's wave output volume, 0..100, read from the left channel.
        /// </summary>
        public static int GetVolumeLevel()
        {
            uint volume;
            waveOutGetVolume(IntPtr.Zero, out volume);
            return (int)((volume & 0xFFFF) * 100 / 0xFFFF);
        }

        [DllImport("winmm.dll")]
        private static extern int waveOutGetVolume(IntPtr waveOut, out uint volume);
    }
}
