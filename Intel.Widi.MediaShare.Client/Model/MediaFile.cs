using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// A picture, video, song or folder of the folder view, and its state on the second screen.
    /// </summary>
    public class MediaFile : IntelObservableObject
    {
        /// <summary>
        /// The volume and mute state the next audio or video file plays with.
        /// </summary>
        public static AudioAction mediaAudio;

        public static MediaFileAudioHelper AudioHelper;

        private bool _isImage;
        private bool _isVideo;
        private bool _isMediaSelected;
        private bool _isMediaShown;
        private bool _isPlaying;
        private int _imageAngle;
        private double _currentPositionPercentage;
        private bool _displayVideoThumbnail;
        private ImageSource _thumbnail;
        private string _songName;
        private string _artistName;
        private string _albumName;

        public string FileLocation { get; set; }

        public string FileName { get; set; }

        public DateTime CreationTime { get; set; }

        public bool IsFolder { get; set; }

        public bool IsAudio { get; set; }

        public bool IsImage
        {
            get { return _isImage; }
            set
            {
                SetProperty(ref _isImage, value);
                RaisePropertyChanged("FileType");
            }
        }

        public bool IsVideo
        {
            get { return _isVideo; }
            set
            {
                SetProperty(ref _isVideo, value);
                RaisePropertyChanged("FileType");
            }
        }

        /// <summary>
        /// Taken from the flags: a folder first, then a video, a song, else a picture.
        /// </summary>
        public FileTypes FileType
        {
            get
            {
                if (IsFolder) return FileTypes.Folder;
                if (IsVideo) return FileTypes.Video;
                if (IsAudio) return FileTypes.Audio;
                return FileTypes.Image;
            }
        }

        /// <summary>
        /// The file this one stands for; files are not copied, so it is the file itself.
        /// </summary>
        public MediaFile Original
        {
            get { return this; }
        }

        public bool IsMediaSelected
        {
            get { return _isMediaSelected; }
            set { SetProperty(ref _isMediaSelected, value); }
        }

        public bool IsMediaShown
        {
            get { return _isMediaShown; }
            set { SetProperty(ref _isMediaShown, value); }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set { SetProperty(ref _isPlaying, value); }
        }

        /// <summary>
        /// The picture's rotation in degrees: 0, 90, 180 or 270.
        /// </summary>
        public int ImageAngle
        {
            get { return _imageAngle; }
            set { SetProperty(ref _imageAngle, value); }
        }

        /// <summary>
        /// The play position, 0..100.
        /// </summary>
        public double CurrentPositionPercentage
        {
            get { return _currentPositionPercentage; }
            set { SetProperty(ref _currentPositionPercentage, value); }
        }

        public bool DisplayVideoThumbnail
        {
            get { return _displayVideoThumbnail; }
            set { SetProperty(ref _displayVideoThumbnail, value); }
        }

        public string SongName
        {
            get { return _songName; }
            set { SetProperty(ref _songName, value); }
        }

        public string ArtistName
        {
            get { return _artistName; }
            set { SetProperty(ref _artistName, value); }
        }

        public string AlbumName
        {
            get { return _albumName; }
            set { SetProperty(ref _albumName, value); }
        }

        /// <summary>
        /// A small copy of a picture while its item is realized in the list; null otherwise.
        /// </summary>
        public ImageSource Thumbnail
        {
            get { return _thumbnail; }
            private set { SetProperty(ref _thumbnail, value); }
        }

        public void RealizeThumbnail()
        {
            if (FileType != FileTypes.Image || Thumbnail != null) return;

            try
            {
                var thumbnail = new BitmapImage();
                thumbnail.BeginInit();
                thumbnail.CacheOption = BitmapCacheOption.OnLoad;
                thumbnail.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                thumbnail.DecodePixelWidth = 200;
                thumbnail.UriSource = new Uri(FileLocation);
                thumbnail.EndInit();
                thumbnail.Freeze();
                Thumbnail = thumbnail;
            }
            catch (Exception)
            {
                // A picture that does not decode shows without a thumbnail.
                Thumbnail = null;
            }
        }

        public void DisposeThumbnail()
        {
            Thumbnail = null;
        }
    }
}
