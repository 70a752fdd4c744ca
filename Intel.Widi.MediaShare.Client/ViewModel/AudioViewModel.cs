/*
 * Plays one song at a time through the static AudioController and polls the player every 50 ms to
 * write progress onto the selected file. Because the player lives on AudioController, calls have
 * no effect until a player is set there. The constructor starts playback at once, ChangeAudio
 * swaps songs, and UpdateSlider seeks.
 */
using System;
using System.Windows.Threading;
using Intel.Widi.MediaShare.Client.Model;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    /// <summary>
    /// View model for one song on the secondary screen. It plays through AudioController and
    /// copies progress onto the selected MediaFile, as VideoViewModel does for videos.
    /// </summary>
    public class AudioViewModel : IntelViewModelBase
    {
        private bool _sliderNeedsUpdate;
        private MediaFile _selectedMediaFile;
        private DispatcherTimer _progressTimer;

        public AudioViewModel(MediaFile file)
        {
            // With a null file nothing plays and no file is selected.
            if (file == null)
                return;

            SelectedMediaFile = file;
            PlayAudio();
        }

        /// <summary>
        /// While set, the position is not written, so the slider value being edited is kept.
        /// </summary>
        public bool SliderNeedsUpdate
        {
            get { return _sliderNeedsUpdate; }
            set { SetProperty(ref _sliderNeedsUpdate, value); }
        }

        public MediaFile SelectedMediaFile
        {
            get { return _selectedMediaFile; }
            set { SetProperty(ref _selectedMediaFile, value); }
        }

        internal void ChangeAudio(MediaFile newFile)
        {
            // Stopping before the swap clears the playing flag on the old file, because
            // AudioController still holds the old file at this point.
            StopAudio();
            if (SelectedMediaFile != null)
                SelectedMediaFile.CurrentPositionPercentage = 0;

            SelectedMediaFile = newFile;
            PlayAudio();
        }

        internal void PlayAudio()
        {
            if (SelectedMediaFile == null) return;

            AudioController.SelectedAudioFile = SelectedMediaFile;
            AudioController.AudioContol_Play();

            // The timer is created once and only stopped on pause, so PlayAudio can restart it
            // without attaching a second Tick handler.
            if (_progressTimer == null)
            {
                _progressTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
                _progressTimer.Tick += AudioProgressTimer_Tick;
            }
            _progressTimer.Start();
        }

        internal void PauseAudio()
        {
            AudioController.AudioContol_Pause();
            StopProgressTimer();
        }

        internal void StopAudio()
        {
            AudioController.AudioContol_Stop();
            StopProgressTimer();
        }

        /// <summary>
        /// Seeks to a 0..100 percentage of the song.
        /// </summary>
        internal void UpdateSlider(double newPercentage)
        {
            var player = AudioController.ActiveMediaPlayer;
            if (player == null || player.currentMedia == null) return;

            // Example: 25 on a 240-second song seeks to 60 seconds.
            player.Ctlcontrols.currentPosition = (newPercentage * player.currentMedia.duration) / 100;
        }

        private void StopProgressTimer()
        {
            if (_progressTimer != null && _progressTimer.IsEnabled)
                _progressTimer.Stop();
        }

        private void AudioProgressTimer_Tick(object sender, EventArgs e)
        {
            var player = AudioController.ActiveMediaPlayer;
            // With no player or media, the timer stops itself, and only PlayAudio starts it again.
            if (player == null || player.currentMedia == null)
            {
                _progressTimer.Stop();
                return;
            }

            if (SelectedMediaFile == null || SliderNeedsUpdate) return;

            var duration = player.currentMedia.duration;
            var position = player.Ctlcontrols.currentPosition;
            // Example: 30 seconds into a 120-second song gives 25. A duration of zero or less, or
            // an unknown position, gives 0 rather than an infinite or NaN value.
            SelectedMediaFile.CurrentPositionPercentage = duration <= 0 || double.IsNaN(position) ? 0 : (position * 100) / duration;
        }
    }
}
