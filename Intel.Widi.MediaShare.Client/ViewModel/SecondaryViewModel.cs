/*
 * Decides what the second screen shows: a shared instructions view, or an image, video or audio
 * view model for the chosen media file. Messenger handlers receive slider seeks, play/pause
 * commands and newly chosen files. A newly chosen file stops the shared player, resets the old
 * file's flags, starts the new file at once if it is audio, and is pushed onto a carousel of at
 * most eight entries. ShowMediaFile picks or reuses a view model by file type, and SwitchContent
 * cleans up the outgoing one first. Play, pause, seek and tick requests go to whichever view model
 * ShownContent holds when it matches SelectedMediaFile's type. For images, play and pause go to
 * AudioController instead.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using AxWMPLib;
using GalaSoft.MvvmLight;
using Intel.Widi.MediaShare.Client.Model;
using System;
using System.Linq;
using System.Windows;
using WMPLib;


namespace Intel.Widi.MediaShare.Client.ViewModel
{
    public partial class SecondaryViewModel : IntelViewModelBase
    {

        #region Properties

        private bool _isInDualScreenMode;
        private MediaFile _selectedMediaFile;
        private object _shownContent;
        private bool _selectedIsVideo;
        /// <summary>
        /// The single instructions instance shown whenever content is removed. SwitchContent finds
        /// it with Equals and never calls Cleanup on it, so the same object can be shown again and
        /// again.
        /// </summary>
        private readonly InstructionsViewModel _instructions = new InstructionsViewModel();
        /// <summary>
        /// Carousel of chosen files, newest at index 0. For example, with eight entries a ninth
        /// insert makes nine, and the last one is removed to get back to eight. A file chosen twice
        /// appears twice.
        /// </summary>
        private ObservableCollection<MediaFile> _mediaFiles = new ObservableCollection<MediaFile>();

        //FullScreen
        private bool _isFullScreen = true;
        private double _mediaPlayerHeight;
        private double _mediaPlayerWidth;
        private bool _isReversed;
        /// <summary>
        /// One player serves both audio and video, which is why choosing a new file stops it before
        /// anything else.
        /// </summary>
        private AxWindowsMediaPlayer _activeMediaPlayer;
        private bool _isAudioBarShown;
        private bool _isAudioFilePlaying;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Registers three messenger handlers on this instance. Each one acts on whatever file and
        /// content are current when its message arrives.
        /// </summary>
        public SecondaryViewModel()
        {
            // The percentage from the slider is passed on to the shown video or audio view model,
            // which turns it into a seek.
            MessengerInstance.Register<UpdateSliderMessage>(this, (message) =>
            {
                UpdateSlider(message.NewValue);
            });

            // Only Play and Pause do anything; Stop, Rotate and any other value just break.
            // Nothing happens while no file is selected, and PlayFile or PauseFile then pick the
            // target by the selected file's type.
            MessengerInstance.Register<MediaControlMessage>(this, (message) =>
            {
                if (SelectedMediaFile == null) return;

                switch (message)
                {
                    case MediaControlMessage.Play:
                        PlayFile();
                        break;

                    case MediaControlMessage.Pause:
                        PauseFile();
                        break;

                    case MediaControlMessage.Stop:
                    case MediaControlMessage.Rotate:
                    default:
                        break;
                }
            });

            // Handles a newly chosen file in order: tear down the current audio or video selection
            // on the shared player, adopt the new file, start it at once only if it is audio, then
            // record it in the carousel.
            MessengerInstance.Register<MediaFile>(this, (mediaFile) =>
            {

                //Audio and Video share the same player, so before setting other file, pause if needed
                //pause if playing
                if (SelectedMediaFile != null &&
                    ActiveMediaPlayer != null &&
                    (SelectedMediaFile.IsVideo || SelectedMediaFile.IsAudio))
                {
                    //Stop btn
                    ActiveMediaPlayer.Ctlcontrols.stop();

                    //internal
                    SelectedMediaFile.IsPlaying = false;
                    // The selected file and its Original carry separate flags, so both are
                    // cleared. The previous file is also re-flagged as an image rather than a
                    // video from here on.
                    SelectedMediaFile.IsMediaSelected = false;
                    SelectedMediaFile.IsVideo = false;
                    SelectedMediaFile.IsImage = true;

                    //main
                    SelectedMediaFile.Original.IsPlaying = false;
                    SelectedMediaFile.Original.IsMediaSelected = false;

                    SelectedIsVideo = false;
                }
                
                //If any new file will be a video, need to reset the thumbnail view
                if (mediaFile.IsVideo == true)
                    mediaFile.DisplayVideoThumbnail = true;

                // Assigned before the play step, which reads the new file back through
                // SelectedMediaFile.
                SelectedMediaFile = mediaFile;

                if (SelectedMediaFile != null &&
                    ActiveMediaPlayer != null &&
                    (SelectedMediaFile.IsVideo || SelectedMediaFile.IsAudio))
                {
                    //Audio, just need to play
                    if (SelectedMediaFile.IsAudio)
                    {
                        // Only audio is started in this handler. A video file is assigned here but
                        // not played.
                        ActiveMediaPlayer.URL = SelectedMediaFile.FileLocation;
                        ActiveMediaPlayer.Ctlcontrols.play();

                        //main
                        SelectedMediaFile.Original.IsPlaying = true;
                        SelectedMediaFile.Original.IsMediaSelected = true;
                    }
                }

                //Once a file is selected, add it at the beginning of the carousel
                MediaFiles.Insert(0, SelectedMediaFile);

                //Limit to 8 items
                if (MediaFiles.Count > 8)
                    MediaFiles.Remove(MediaFiles.Last());
                    
            });
        }

        #endregion Constructors

        #region IsInDualScreenMode
        public bool IsInDualScreenMode
        {
            get { return _isInDualScreenMode; }
            set { SetProperty(ref _isInDualScreenMode, value); }
        }
        #endregion IsInDualScreenMode

        #region SelectedMediaFile

        /// <summary>
        /// PlayFile and PauseFile choose a target view model by this file's type and then require
        /// ShownContent to be that type; otherwise they do nothing.
        /// </summary>
        public MediaFile SelectedMediaFile
        {
            get { return _selectedMediaFile; }
            set { SetProperty(ref _selectedMediaFile, value); }
        }

        #endregion SelectedMediaFile

        #region ShownContent
        public object ShownContent
        {
            get { return _shownContent; }
            // Both sides are object, so the check compares references: a different but equal
            // instance still replaces the content and raises the notification.
            set
            {
                //Skip if old== new
                if (_shownContent == value)
                    return;

                _shownContent = value;
                OnPropertyChanged("ShownContent");
            }
        }

        #endregion ShownContent

        #region SelectedIsVideo
        public bool SelectedIsVideo
        {
            get { return _selectedIsVideo; }
            set { SetProperty(ref _selectedIsVideo, value); }
        }

        #endregion SelectedIsVideo

        #region MediaFiles

        public ObservableCollection<MediaFile> MediaFiles
        {
            get { return _mediaFiles; }
            set { SetProperty(ref _mediaFiles, value); }
        }

        #endregion MediaFiles

        #region Fullscreen

        /// <summary>
        /// Read-only here; _isFullScreen starts as true and has no setter.
        /// </summary>
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
        }

        public double MediaPlayerHeight
        {
            get { return _mediaPlayerHeight; }
            set { SetProperty(ref _mediaPlayerHeight, value); }
        }

        public double MediaPlayerWidth
        {
            get { return _mediaPlayerWidth; }
            set { SetProperty(ref _mediaPlayerWidth, value); }
        }

        public bool IsReversed
        {
            get { return _isReversed; }
            set { SetProperty(ref _isReversed, value); }
        }

        #endregion Fullscreen

        #region ActiveMediaPlayer

        public AxWindowsMediaPlayer ActiveMediaPlayer
        {
            get { return _activeMediaPlayer; }
            set
            {
                SetProperty(ref _activeMediaPlayer, value);
                // The UI mode depends on the selection at the moment the player is assigned. No
                // file or a video gives "none", and any other file gives "invisible". For example,
                // an audio file selected before the player arrives yields "invisible".
                _activeMediaPlayer.uiMode = (SelectedMediaFile == null) ? 
                                            "none" : 
                                                (SelectedMediaFile.IsVideo) ? 
                                                     "none" :
                                                     "invisible";
                _activeMediaPlayer.settings.setMode("loop", true);
                _activeMediaPlayer.enableContextMenu = false;

                // The PlayStateChange handler is attached each time a player is assigned to this
                // property.
                _activeMediaPlayer.PlayStateChange += ActiveMediaPlayer_PlayStateChange;
            }
        }
        #endregion ActiveMediaPlayer

        #region Audio Stuffs

        /// <summary>
        /// Controls if the AudioBar is visible beneath the window 
        /// AudioView Property
        /// </summary>
        public bool IsAudioBarShown
        {
            get { return _isAudioBarShown; }
            set
            {
                SetProperty(ref _isAudioBarShown, value);
            }
        }

        /// <summary>
        /// Controls if the audio is playing
        /// AudioView Property
        /// </summary>
        public bool IsAudioFilePlaying
        {
            get { return _isAudioFilePlaying; }
            set
            {
                SetProperty(ref _isAudioFilePlaying, value);
            }
        }

        /// <summary>
        /// Copies AudioController state into the two audio-bar properties. The bar shows exactly
        /// when the controller has a selected audio file, and the playing flag mirrors
        /// IsPlayingAudio. It is called after each controller action so the bindings catch up.
        /// </summary>
        public void AudioControllerPropertySync()
        {
            IsAudioBarShown = AudioController.SelectedAudioFile != null;
            IsAudioFilePlaying = AudioController.IsPlayingAudio;
        }
        #endregion Audio Stuffs

        #region SetShownContent
        /// <summary>
        /// Non-null content replaces the view, and null falls back to the instructions. When the
        /// instructions end up shown, the selected file, if any, is marked as no longer shown.
        /// </summary>
        public void ShowContent(object content)
        {
            if (content != null)
            {
                ShownContent = content;
                if (ShownContent is InstructionsViewModel)
                {
                    if (SelectedMediaFile == null) return;
                    SelectedMediaFile.IsMediaShown = false;
                }

            }
            else
                RemoveContent();
        }
        #endregion SetShownContent

        #region RemoveContent

        public void RemoveContent()
        {
            // This is always the shared InstructionsViewModel, so the type test below always
            // holds; only a null selection skips the flag reset.
            ShownContent = _instructions;

            if (ShownContent is InstructionsViewModel)
            {
                if (SelectedMediaFile == null) return;
                SelectedMediaFile.IsMediaShown = false;
            }
        }
        #endregion RemoveContent

        #region ShowMediaFile
        /// <summary>
        /// Chooses a view model by the file's FileType and records the file as the selection last.
        /// Null tears down any shown video or audio and returns to the instructions without
        /// changing SelectedMediaFile.
        /// </summary>
        public void ShowMediaFile(MediaFile file)
        {
            // The audio-bar flags are refreshed from the controller first, before any content
            // switch.
            AudioControllerPropertySync();

            if (file == null)
            {
                // The video is paused and detached from its file before the switch. Because the
                // file is detached, the Cleanup that follows disposes the player but resets no
                // file flags.
                VideoViewModel viewModel = ShownContent as VideoViewModel;
                if (viewModel != null)
                {
                    viewModel.PauseVideo();
                    viewModel.SelectedMediaFile = null;
                }
                else
                {
                    AudioViewModel audioviewModel = ShownContent as AudioViewModel;
                    if (audioviewModel != null)
                        audioviewModel.StopAudio();
                }
                // The old view model is cleaned up, so a video's player is disposed.
                SwitchContent(_instructions);
                return;
            }
            // The three type checks are separate ifs. A file has one FileType, so at most one
            // branch runs, and any other type changes only the selection.
            if (file.FileType == FileTypes.Image)
            {
                SwitchContent(new ImageViewModel(file));
            }
            if (file.FileType == FileTypes.Video)
            {
                // A video view model that is already shown is reused through ChangeVideo, so the
                // same player is kept. A new one is built only when switching from another kind of
                // content.
                var viewModel = ShownContent as VideoViewModel;
                if (viewModel != null)
                    viewModel.ChangeVideo(file);
                else
                {
                    // Before a video takes over from other content, any controller audio is
                    // rewound to 0% and stopped.
                    if (AudioController.SelectedAudioFile != null)
                    {
                        AudioController.SelectedAudioFile.CurrentPositionPercentage = 0;
                        AudioController.AudioContol_Stop();
                    }
                    SwitchContent(new VideoViewModel(file));
                }
            }
            if (file.FileType == FileTypes.Audio)
            {
                // Audio follows the same pattern as video: an already shown audio view model gets
                // the new file, and otherwise a new one is switched in.
                AudioViewModel audioviewModel = ShownContent as AudioViewModel;
                if (audioviewModel != null)
                    audioviewModel.ChangeAudio(file);
                else
                    SwitchContent(new AudioViewModel(file));
            }

            // Set last, after the chosen view model already holds the file.
            SelectedMediaFile = file;
        }

        /// <summary>
        /// Cleans up the outgoing view model before showing the new one. Nothing is cleaned when
        /// there is no content, when it is the shared instructions, or when it is not an
        /// IntelViewModelBase. For a VideoViewModel, the cleanup stops and disposes its player.
        /// </summary>
        private void SwitchContent(object newContent)
        {
            if (ShownContent == null)
            {
                ShowContent(newContent);
                return;
            }

            if (ShownContent.Equals(_instructions))
            {
                ShowContent(newContent);
                return;
            }

            IntelViewModelBase viewModel = ShownContent as IntelViewModelBase;

            if (viewModel == null)
            {
                ShowContent(newContent);
                return;
            }
            
            //Let's do the garbage collection on the old View
            viewModel.Cleanup();
            
            //Let's change the new view
            ShowContent(newContent);
        }

        #endregion ShowMediaFile

        #region Pausefile

        /// <summary>
        /// Sends pause to the shown view model that matches the selected file's type. If the type
        /// and ShownContent do not match, nothing happens.
        /// </summary>
        internal void PauseFile()
        {

            //If no file selected - do nothing
            if (SelectedMediaFile == null)
                return;

            if (SelectedMediaFile.FileType == FileTypes.Video)
            {
                VideoViewModel viewModel = ShownContent as VideoViewModel;
                if (viewModel == null)
                    return;
                viewModel.PauseVideo();
            }
            if (SelectedMediaFile.FileType == FileTypes.Audio)
            {
                AudioViewModel viewModel = ShownContent as AudioViewModel;
                if (viewModel == null)
                    return;
                viewModel.PauseAudio();
            }

            // The image view model itself is not called; it only confirms that an image is on
            // screen. The pause goes to AudioController, and the bar flags are resynced
            // afterwards.
            if (SelectedMediaFile.FileType == FileTypes.Image)
            {
                ImageViewModel viewModel = ShownContent as ImageViewModel;
                if (viewModel == null)
                    return;

                //Audiocontroller pause
                AudioController.AudioContol_Pause();
                AudioControllerPropertySync();
            }
        }

        #endregion Pausefile

        #region Playfile

        /// <summary>
        /// Mirror of PauseFile. Video goes through UpdateUrlAndPlay rather than a bare play, audio
        /// through PlayAudio, and an image starts AudioController playback.
        /// </summary>
        internal void PlayFile()
        {

            //If no file selected - do nothing
            if (SelectedMediaFile == null)
                return;

            if (SelectedMediaFile.FileType == FileTypes.Video)
            {
                VideoViewModel viewModel = ShownContent as VideoViewModel;

                if (viewModel == null) return;

                // A player that does not hold the file yet (a new secondary window's) is given it first.
                viewModel.UpdateUrlAndPlay();
            }
            if (SelectedMediaFile.FileType == FileTypes.Audio)
            {
                AudioViewModel viewModel = ShownContent as AudioViewModel;

                if (viewModel == null) return;

                viewModel.PlayAudio();
            }

            if (SelectedMediaFile.FileType == FileTypes.Image)
            {
                ImageViewModel viewModel = ShownContent as ImageViewModel;

                if (viewModel == null) return;

                //Audiocontroller play
                AudioController.AudioContol_Play();
                // Resynced after the controller call so the audio bar reflects the new playing
                // state.
                AudioControllerPropertySync();

            }
        }

        #endregion Playfile

        #region StartStopTick

        /// <summary>
        /// Sets SliderNeedsUpdate on the shown video or audio view model; other content ignores the
        /// call. For video, true makes each progress tick skip its position write, so a seek in
        /// progress is not overwritten, and false lets updates resume.
        /// </summary>
        internal void StartStopTick(bool doSliderNeedsUpdate)
        {
            VideoViewModel viewModel = ShownContent as VideoViewModel;
            if (viewModel != null)
            {
                viewModel.SliderNeedsUpdate = doSliderNeedsUpdate;
            }
            else
            {
                AudioViewModel audioviewModel = ShownContent as AudioViewModel;
                if (audioviewModel != null)
                {
                    audioviewModel.SliderNeedsUpdate = doSliderNeedsUpdate;
                }
            }

        }

        #endregion StartStopTick

        #region UpdateSlider
        /// <summary>
        /// Forwards a 0–100 percentage to the shown video or audio view model. For video, 50 on a
        /// 120-second file seeks to 60 seconds. With other content shown, it does nothing.
        /// </summary>
        internal void UpdateSlider(double newValue)
        {
            VideoViewModel viewModel = ShownContent as VideoViewModel;
            if (viewModel != null)
            {
                viewModel.UpdateSlider(newValue);
            }
            else
            {
                AudioViewModel audioviewModel = ShownContent as AudioViewModel;
                if (audioviewModel != null)
                {
                    audioviewModel.UpdateSlider(newValue);
                }
            }
        } 
        #endregion UpdateSlider UpdateSlider
    }
}
