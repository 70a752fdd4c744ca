using AxWMPLib;

namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// Plays audio on the secondary window's player, which goes on while pictures are shown.
    /// </summary>
    public static class AudioController
    {
        public static AxWindowsMediaPlayer ActiveMediaPlayer { get; set; }

        public static bool IsPlayingAudio { get; set; }

        public static MediaFile SelectedAudioFile { get; set; }

        /// <summary>
        /// Plays the selected file, loading it first when the player holds another one.
        /// </summary>
        public static void AudioContol_Play()
        {
            if (ActiveMediaPlayer == null || SelectedAudioFile == null) return;

            if (ActiveMediaPlayer.URL != SelectedAudioFile.FileLocation)
            {
                ActiveMediaPlayer.URL = SelectedAudioFile.FileLocation;
            }

            ActiveMediaPlayer.Ctlcontrols.play();
            SetPlaying(true);
        }

        public static void AudioContol_Pause()
        {
            if (ActiveMediaPlayer == null) return;

            ActiveMediaPlayer.Ctlcontrols.pause();
            SetPlaying(false);
        }

        public static void AudioContol_Stop()
        {
            if (ActiveMediaPlayer == null) return;

            ActiveMediaPlayer.Ctlcontrols.stop();
            SetPlaying(false);
        }

        private static void SetPlaying(bool isPlaying)
        {
            IsPlayingAudio = isPlaying;
            if (SelectedAudioFile != null)
            {
                SelectedAudioFile.IsPlaying = isPlaying;
            }
        }
    }
}
