using System;
using System.Runtime.InteropServices;

namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// Stands for the system's audio output that media files play on.
    /// </summary>
    public class MediaFileAudioHelper
    {
        private MediaFileAudioHelper()
        {
        }

        /// <summary>
        /// A helper when the system has an audio output device, else null.
        /// </summary>
        public static MediaFileAudioHelper TryFactorHelper()
        {
            try
            {
                return waveOutGetNumDevs() > 0 ? new MediaFileAudioHelper() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [DllImport("winmm.dll")]
        private static extern uint waveOutGetNumDevs();
    }
}
