/*
 * Plays one video file in a Windows Media Player ActiveX control and reports progress as a
 * percentage on the MediaFile. A new or changed file first shows its thumbnail and waits out an
 * animation delay on a background task. Then, on the UI dispatcher, it sets the player URL and
 * plays; play requests made during the wait are ignored. While playing, a 50 ms dispatcher timer
 * writes the position percentage unless SliderNeedsUpdate is set, and UpdateSlider seeks the other
 * way. A player must be assigned through ActiveMediaPlayer before anything plays, and Cleanup
 * stops and disposes it.
 */
using GalaSoft.MvvmLight;
using Intel.Widi.MediaShare.Client.Model;
using Intel.Widi.MediaShare.Controls;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AxWMPLib;
using WMPLib;

using Image = System.Windows.Controls.Image;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    public class VideoViewModel : IntelViewModelBase
    {
        #region properties

        private bool _sliderNeedsUpdate;

        /// <summary>
        /// While true, each timer tick returns before writing the position, so seeks made through
        /// UpdateSlider are not pulled back.
        /// </summary>
        public bool SliderNeedsUpdate
        {
            get { return _sliderNeedsUpdate; }
            set { SetProperty(ref _sliderNeedsUpdate, value); }
        }

        /// <summary>
        /// Created lazily on the first play and reused afterwards; it ticks on the UI dispatcher.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _progressTimer;

        private MediaFile _selectedMediaFile;
        private AxWindowsMediaPlayer _activeMediaPlayer;
        /// <summary>
        /// Last duration read from the player, in seconds. The tick caches it, and UpdateSlider
        /// refreshes it while it is not yet positive.
        /// </summary>
        private double _duration;
        private bool _isMediaLoaded;
        private bool _isShowingThumbnail;
        /// <summary>
        /// Set while an animation wait is pending; PlayVideo refuses to play while it is true.
        /// </summary>
        private bool _isStillWatingForAnimation;
        /// <summary>
        /// Counts the waits started. Each wait compares its own number with this count to tell
        /// whether a newer wait has replaced it.
        /// </summary>
        private int _animationWaitCount;
        private ImageSource _currentThumbnail;



        #endregion properties

        public MediaFile SelectedMediaFile
        {
            get { return _selectedMediaFile; }
            set
            {
                // IsMediaLoaded is reset before the new file is stored, so the new file counts as
                // unloaded until UpdateUrlAndPlay runs for it. Assigning null keeps the previous
                // thumbnail.
                IsMediaLoaded = false;
                SetProperty(ref _selectedMediaFile, value);
                if (value == null)
                    return;
                CurrentThumbnail = SelectedMediaFile.Thumbnail;
            }
        }

        public AxWindowsMediaPlayer ActiveMediaPlayer
        {
            get { return _activeMediaPlayer; }
            set
            {
                SetProperty(ref _activeMediaPlayer, value);
                // A null player is accepted and left unconfigured. Any other player gets no
                // controls, looping, no context menu, stretch-to-fit and full volume.
                if (_activeMediaPlayer == null)
                    return;
                _activeMediaPlayer.uiMode = "none";
                _activeMediaPlayer.settings.setMode("loop", true);
                _activeMediaPlayer.enableContextMenu = false;
                _activeMediaPlayer.stretchToFit = true;
                //Volume level must be explicitelly set to maximum
                _activeMediaPlayer.settings.volume = 100;
            }
        }

        public bool IsMediaLoaded
        {
            get { return _isMediaLoaded; }
            set
            {
                if (_isMediaLoaded == value)
                    return;

                SetProperty(ref _isMediaLoaded, value);
            }
        }

        public bool IsShowingThumbnail
        {
            get { return _isShowingThumbnail; }
            set
            {
                if (_isShowingThumbnail == value)
                    return;

                SetProperty(ref _isShowingThumbnail, value);
            }
        }

        public ImageSource CurrentThumbnail
        {
            get { return _currentThumbnail; }
            set
            {
                // object.Equals handles null on either side, so clearing the thumbnail to null
                // twice raises the notification only once.
                if (Equals(_currentThumbnail, value))
                    return;

                SetProperty(ref _currentThumbnail, value);
            }
        }

        /// <summary>
        /// A null file leaves the view model with no selection and no wait, so nothing starts on
        /// its own. ChangeVideo uses SECONDARY_ANIMATION_DURATION instead of the total duration
        /// used here.
        /// </summary>
        public VideoViewModel(MediaFile file)
        {
            //get Media File 
            if (file == null)
                return;

            SelectedMediaFile = file;

            //Media File is not loaded yyet
            IsShowingThumbnail = true;

            //IsStillWatingForAnimations
            WaitForAnimation_ThenUpdateAndPlay(AnimationsDuration.TOTAL_ANIMATION_DURATION);
        }

        /// <summary>
        /// Waits on a thread-pool task, then loads on the UI thread, which owns the player. While
        /// the flag is set, PlayVideo returns early, so play requests during the wait are dropped
        /// and only the latest wait's UpdateUrlAndPlay starts playback afterwards.
        /// </summary>
        private void WaitForAnimation_ThenUpdateAndPlay(int animatiohnDuration = AnimationsDuration.SECONDARY_ANIMATION_DURATION)
        {
            _isStillWatingForAnimation = true;
            // Example: two ChangeVideo calls in quick succession start waits 1 and 2. When wait 1
            // ends, the counter is 2, so it returns and the flag stays set until wait 2 clears it
            // and plays the second file.
            var wait = ++_animationWaitCount;

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(animatiohnDuration);
                // BeginInvoke queues the load on the UI thread without blocking this task.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A later wait (a newer video) ends the flag itself.
                    if (wait != _animationWaitCount) return;
                    _isStillWatingForAnimation = false;

                    if (SelectedMediaFile != null)
                        UpdateUrlAndPlay();
                }));
            });
        }

        //Update the url in the video player after it was already started
        public void UpdateUrlAndPlay()
        {
            // Returns early when there is no file, no player, or a player that is being disposed
            // or not yet created.
            if (SelectedMediaFile == null || ActiveMediaPlayer == null || ActiveMediaPlayer.Disposing || !ActiveMediaPlayer.Created) return;

            // The URL is reassigned only when it differs, so a player that already holds this file
            // is not made to load it again.
            if (SelectedMediaFile.FileLocation != ActiveMediaPlayer.URL)
            {
                ActiveMediaPlayer.URL = SelectedMediaFile.FileLocation;
            }
            // The thumbnail state is dropped before playing. If a wait is still pending, PlayVideo
            // returns, and the video is loaded but not started.
            IsMediaLoaded = true;
            IsShowingThumbnail = false;
            CurrentThumbnail = null;
            PlayVideo();
        }

        /// <summary>
        /// Pauses the player first. Marking the file as not playing and stopping the progress timer
        /// happen only when a file is selected.
        /// </summary>
        internal void PauseVideo()
        {
            if (ActiveMediaPlayer == null) return;
            ActiveMediaPlayer.Ctlcontrols.pause();

            if (SelectedMediaFile == null) return;
            SelectedMediaFile.IsPlaying = false;

            //stop timer if playing
            if (_progressTimer != null && _progressTimer.IsEnabled)
                _progressTimer.Stop();
        }

        internal void PlayVideo()
        {
            // Play is refused while an animation wait is pending. Otherwise the file is flagged as
            // playing and the progress timer is started.
            if (ActiveMediaPlayer == null || SelectedMediaFile == null || _isStillWatingForAnimation) return;

            ActiveMediaPlayer.Ctlcontrols.play();
            SelectedMediaFile.IsPlaying = true;
            StartProgressTimer();
        }

        private void StartProgressTimer()
        {
            // DispatcherTimer must be created and started on the UI thread, so a background caller
            // hands the call over to it.
            if (Thread.CurrentThread.IsBackground)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(()=> StartProgressTimer());
                return;
            }

            //start timer if not started
            if (_progressTimer == null)
                InitializeProgressTimer();

            if (_progressTimer == null) return;

            _progressTimer.Start();
        }

        private void InitializeProgressTimer()
        {
            // A 50 ms interval gives about 20 position updates per second.
            _progressTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            _progressTimer.Tick += VideoProgressTimer_Tick;
        }

        private void VideoProgressTimer_Tick(object sender, EventArgs e)
        {
            //Timer can only be started if is playing mediaplayer
            if (ActiveMediaPlayer == null || ActiveMediaPlayer.Disposing || !ActiveMediaPlayer.Created || ActiveMediaPlayer.currentMedia == null)
            {
                // The timer stops itself once the player is gone, disposed or has no media, and
                // only a later PlayVideo starts it again.
                _progressTimer.Stop();
                return;
            }

            //Timer can only be started if is playing media file
            if (SelectedMediaFile == null) return;
            if (SliderNeedsUpdate) return;
            // The duration is cached for UpdateSlider.
            _duration = ActiveMediaPlayer.currentMedia.duration;
            var position = ActiveMediaPlayer.Ctlcontrols.currentPosition;

            // A zero or negative duration, or a NaN position, shows 0% instead of dividing by it.
            if (_duration <= 0 || double.IsNaN(position))
            {
                SelectedMediaFile.CurrentPositionPercentage = 0;
                return;
            }

            // Example: a position of 30 s in a 120 s video gives 30 * 100 / 120 = 25%.
            SelectedMediaFile.CurrentPositionPercentage = (position * 100) / _duration;
        }

        /// <summary>
        /// Stops the old video and rewinds its progress to 0% before taking the new file. It then
        /// shows the new thumbnail and starts a fresh wait, whose higher count supersedes any wait
        /// still pending.
        /// </summary>
        internal void ChangeVideo(MediaFile newFile)
        {
            StopVideo();
            if (SelectedMediaFile != null)
                SelectedMediaFile.CurrentPositionPercentage = 0;

            SelectedMediaFile = newFile;

            IsShowingThumbnail = true;

            WaitForAnimation_ThenUpdateAndPlay(AnimationsDuration.SECONDARY_ANIMATION_DURATION);
        }

        internal void UpdateSlider(double newPercentage)
        {
            //current position in seconds = percentage * total duration
            if (_duration <= 0 && ActiveMediaPlayer != null && ActiveMediaPlayer.currentMedia != null)
                _duration = ActiveMediaPlayer.currentMedia.duration;
            // The seek uses the media's own duration rather than _duration. For example, 40% of a
            // 200 s file seeks to 80 s.
            if (ActiveMediaPlayer == null || ActiveMediaPlayer.currentMedia == null) return;
            ActiveMediaPlayer.Ctlcontrols.currentPosition = (newPercentage * ActiveMediaPlayer.currentMedia.duration) / 100;
        }

        internal void StopVideo()
        {
            if (ActiveMediaPlayer != null) ActiveMediaPlayer.Ctlcontrols.stop();

            //stop timer if playing
            if (_progressTimer != null && _progressTimer.IsEnabled) _progressTimer.Stop();
        }

        /// <summary>
        /// Stops and disposes the player, then resets the file's selected, shown and progress
        /// state. A wait or tick that fires afterwards reaches UpdateUrlAndPlay or the tick
        /// handler, and both check Disposing and Created before touching the player.
        /// </summary>
        public override void Cleanup()
        {
            //Good practices point to Microsoft Component Model IDisposable interface.
            if (ActiveMediaPlayer != null)
            {
                ActiveMediaPlayer.Ctlcontrols.stop();
                ActiveMediaPlayer.Dispose();
            }

            if (SelectedMediaFile != null)
            {
                SelectedMediaFile.IsMediaSelected = false;
                SelectedMediaFile.IsMediaShown = false;
                SelectedMediaFile.CurrentPositionPercentage = 0;
            }

            // The base cleanup runs last, after the player and the file state have been released.
            base.Cleanup();
        }
    }
}
