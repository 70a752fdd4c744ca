using System.Windows.Forms.Integration;
using AxWMPLib;
using Intel.Widi.MediaShare.Client.Model;
using Intel.Widi.MediaShare.Client.ViewModel;

namespace Intel.Widi.MediaShare.Client
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SecondaryWindow.xaml
    /// </summary>
    public partial class SecondaryWindow : Window
    {
        public const int MAX_REPOSITION_RETRIES = 2;

        /// <summary>
        /// Screen Mode
        /// </summary>
        public enum ScreenMode
        {
            /// <summary>
            /// FullScreen = 0.
            /// </summary>
            FullScreen,

            /// <summary>
            /// Casacade = 1.
            /// </summary>
            Casacade,
        }

        private ScreenMode _mode;
        private static SecondaryWindow _singeltonInstance;

        public static int RepositionRetriesCount;

        /// <summary>
        /// .ctor.
        /// </summary>
        public SecondaryWindow()
        {
            // The most recently constructed window becomes the static instance. It is cleared when
            // closing starts, so IsSecondaryScreenExist is true from construction until OnClosing
            // runs.
            _singeltonInstance = this;
            // DataContext is the window itself until MainViewModel.CreateSecondaryWindow replaces
            // it with the SecondaryViewModel that MediaPlayer_OnLoaded reads.
            DataContext = this;
            InitializeComponent();

            Loaded += OnLoaded;
            Closing += OnClosing;
            // The window is borderless, manually placed and not resizable. OnLoaded then maximizes
            // it, so it fills whichever screen it was positioned on.
            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.Manual;
            ResizeMode = ResizeMode.NoResize;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            _singeltonInstance = null;
            // Disposes this window's own player, which MediaPlayer_OnLoaded handed to AudioController.
            ThePlayer.Dispose();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            WindowState = WindowState.Maximized;
        }

        private void MediaPlayer_OnLoaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("SecondaryWindows.xaml.cs:: MediaPlayer_OnLoaded()");
            // Hands this window's player to AudioController. Audio still flagged as playing with a
            // selected file is reset to stopped with no file, and the view model, if present, is
            // asked to resync.
            AudioController.ActiveMediaPlayer = ThePlayer;
            
            if (AudioController.IsPlayingAudio && AudioController.SelectedAudioFile != null)
            {
                AudioController.IsPlayingAudio = false;
                AudioController.SelectedAudioFile = null;
                if (DataContext != null)
                {
                    SecondaryViewModel viewModel = DataContext as SecondaryViewModel;
                    if (viewModel != null)
                    {
                        viewModel.AudioControllerPropertySync();
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyDown" /> attached event reaches an element in 
        /// its route that is derived from this class. Implement this method to add class handling for this event. 
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with SystemKey F4 and is marked handled, so the
            // keyboard cannot close this window. base.OnKeyDown is never called for any key.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }

        /// <summary>
        /// Raises the Activated event.
        /// </summary>
        /// <param name="e">The EventArgs that contains the event data.</param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (Owner != null)
            {
                // Activating this window immediately activates its owner, so the owner stays the
                // active window.
                Owner.Activate();
            }
        }

        /// <summary>
        /// Gets value indicating whether the one and only secondary window is exist or not.
        /// </summary>
        public static bool IsSecondaryScreenExist { get { return _singeltonInstance != null; } }

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static SecondaryWindow GetSecondaryScreenInstance { get { return _singeltonInstance; } }

        /// <summary>
        /// Gets or sets visibility of the media elements.
        /// </summary>
        public Visibility FullScreenVisibility
        {
            get { return AnimatedContentControl.Visibility; }
            set { AnimatedContentControl.Visibility = value; }
        }

        /// <summary>
        /// Gets or sets secondary screen mode.
        /// </summary>
        public ScreenMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                // Only FullScreen shows the player area; Casacade collapses it.
                FullScreenVisibility = value == ScreenMode.FullScreen ? Visibility.Visible : Visibility.Collapsed;
            }
        }

    }
}
