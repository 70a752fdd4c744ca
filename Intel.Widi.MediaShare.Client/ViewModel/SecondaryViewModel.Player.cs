using AxWMPLib;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    public partial class SecondaryViewModel
    {
        private const int PlayStatePlaying = 3;

        /// <summary>
        /// Keeps the selected file's playing flag in step with the player, which reports 1 when
        /// stopped, 2 when paused and 3 when playing.
        /// </summary>
        private void ActiveMediaPlayer_PlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (SelectedMediaFile != null)
            {
                SelectedMediaFile.IsPlaying = e.newState == PlayStatePlaying;
            }

            AudioControllerPropertySync();
        }
    }
}
