/*
 * Code-behind for the video view: once the player loads, it is switched to windowless video and
 * handed to the view model.
 */
using System.Windows;
using Intel.Widi.MediaShare.Client.ViewModel;

namespace Intel.Widi.MediaShare.Client.Views
{
    public partial class VideoView
    {
        public VideoView()
        {
            InitializeComponent();
        }

        private void MediaPlayer_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Setup is skipped before initialization and when the data context isn't a
            // VideoViewModel.
            if (!IsInitialized) return;

            var videoViewModel = DataContext as VideoViewModel;
            if (videoViewModel == null) return;

            ThePlayer.windowlessVideo = true;
            videoViewModel.ActiveMediaPlayer = ThePlayer;
        }
    }
}
