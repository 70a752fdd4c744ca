using Intel.Widi.MediaShare.Client.Lang;
using Intel.Widi.MediaShare.Client.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using GalaSoft.MvvmLight.CommandWpf;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Samples.MediaCatalog;
using Intel.FlexServices.Components.Extensions;
using Id3;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    public class FolderViewModel : IntelViewModelBase
    {
        public event EventHandler MediaLoaded;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _SelectedFileChanged=false;
        private ObservableCollection<MediaFile> _mediaFiles = new ObservableCollection<MediaFile>();
        private ICollectionView _mediaView;
        private MediaFile _selectedMediaFile;
        private string _shortCurrentFolder;
        private int _currentSubFolders;
        private Visibility _showSubFoldersCount;
        private Visibility _noFilesInFolder;
        private int _currentMediaFileCount;
        private bool _sortAscending = true;
        private SortTypes _lastSortBy;
        private SortTypes _currentSortBy;
        private bool _isFolderDisplay = true;

        /// <summary>
        /// initialize the class
        /// </summary>
        /// <param name="folderPath">current folder path which needs to be opened</param>
        public FolderViewModel(string folderPath, MainViewModel parentViewModel, ref MediaFile selectedMediaFile, SortTypes sortType = SortTypes.ByDate, bool isFolderDisplay = true)
        {
            // Null is rejected. An empty string is accepted and means the drive list.
            if (folderPath == null)
            {
                throw new ApplicationException(MainResources.FolderPathEmpty);
            }
            ParentViewModel = parentViewModel;
            FolderPath = folderPath;
            CurrentSortBy = sortType;
            _cancellationTokenSource = new CancellationTokenSource();
            SetDefaultParameters();
            InitCommands();
            Initialize();
            // Hands the selection back to the caller only when SelectedFileChanged is true.
            if (SelectedFileChanged)
            {
                selectedMediaFile = SelectedMediaFile;
            }
            if (!isFolderDisplay)
            {
                // When isFolderDisplay is false, folders are filtered out from the start.
                IsFolderDisplay = false;
                _mediaView.Filter = new Predicate<object>(mediaFolderFilter);
            }
        }

        /// <summary>
        /// Cancel the loading
        /// </summary>
        public void CancelInitialization()
        {
            // Only stops the load if it has not started scanning yet.
            _cancellationTokenSource.Cancel();
        }

        public RelayCommand<bool> ShowFolderCommand { get; set; }
        public RelayCommand<SortTypes> SortByCommand { get; set; }

        public bool SelectedFileChanged
        {
            get { return _SelectedFileChanged; }
            set { _SelectedFileChanged = value; }
        }

        /// <summary>
        /// Get current viewmodel
        /// </summary>
        public MainViewModel ParentViewModel { get; private set; }

        /// <summary>
        /// Gets Current Folderpath
        /// </summary>
        public string FolderPath { get; private set; }
        /// <summary>
        /// Gets all files and folder
        /// This is backing collection for all media files (songs, videos and pics).
        /// </summary>
        public ObservableCollection<MediaFile> MediaFiles
        {
            get { return _mediaFiles; }
            set { SetProperty(ref _mediaFiles, value, "MediaFiles"); }
        }

        /// <summary>
        /// Gets all files and folder.
        /// This is a view collection for all media files (songs, videos and pics).
        /// </summary>
        public ICollectionView MediaView
        {
            get { return _mediaView; }
            set { SetProperty(ref _mediaView, value, "MediaView"); }
        }

        /// <summary>
        /// Currently selected MediaFile, which is file or folder
        /// </summary>

        public MediaFile SelectedMediaFile
        {
            get { return _selectedMediaFile; }
            set
            {
                SetProperty(ref _selectedMediaFile, value, "SelectedMediaFile");
            }
        }

        /// <summary>
        /// Gets current directory
        /// </summary>
        public string ShortCurrentFolder
        {
            get { return _shortCurrentFolder; }
            set { SetProperty(ref _shortCurrentFolder, value, "ShortCurrentFolder"); }
        }

        /// <summary>
        /// Gets current subfolder count
        /// </summary>
        public int CurrentSubFolders
        {
            get { return _currentSubFolders; }
            set { SetProperty(ref _currentSubFolders, value, "CurrentSubFolders"); }
        }

        public Visibility ShowSubFoldersCount
        {
            get { return _showSubFoldersCount; }
            set { SetProperty(ref _showSubFoldersCount, value, "ShowSubFoldersCount"); }
        }

        public Visibility NoFilesInFolder
        {
            get { return _noFilesInFolder; }
            set { SetProperty(ref _noFilesInFolder, value, "NoFilesInFolder"); }
        }

        /// <summary>
        /// Get current file count
        /// </summary>
        public int CurrentMediaFileCount
        {
            get { return _currentMediaFileCount; }
            set { SetProperty(ref _currentMediaFileCount, value, "CurrentMediaFileCount"); }
        }

        /// <summary>
        /// Gets or sets the direction of the sort (descending/ascending)
        /// </summary>
        public bool SortAscending
        {
            get { return _sortAscending; }
            set { SetProperty(ref _sortAscending, value, "SortAscending"); }
        }

        public SortTypes LastSortBy
        {
            get { return _lastSortBy; }
            set { SetProperty(ref _lastSortBy, value, "LastSortBy"); }
        }
        /// <summary>
        /// Gets or sets the current sort type
        /// </summary>
        public SortTypes CurrentSortBy
        {
            get { return _currentSortBy; }
            set
            {
                // The previous sort type is kept before the new one is stored, so DoSortMedia can
                // tell whether the sort changed.
                LastSortBy = _currentSortBy;
                SetProperty(ref _currentSortBy, value, "CurrentSortBy");
            }
        }

        public bool IsFolderDisplay
        {
            get { return _isFolderDisplay; }
            set { SetProperty(ref _isFolderDisplay, value, "IsFolderDisplay"); }
        }

        /// <summary>
        /// gets current subfolder and count of the files in the folder
        /// </summary>
        private void CalcSubFolderAndFilesCount()
        {
            CurrentSubFolders = MediaFiles.Where(x => x.IsFolder).Count();
            // Everything that is not a folder counts as a media file.
            CurrentMediaFileCount = MediaFiles.Count() - CurrentSubFolders;
        }

        /// <summary>
        /// sets the default initialization values
        /// </summary>
        private void SetDefaultParameters()
        {
            if (FolderPath != string.Empty)
            {
                // Takes the last non-empty segment, e.g. "D:\Media\Music\" gives "Music" and "C:\"
                // gives "C:". A path made only of separators leaves nothing, and Last throws.
                ShortCurrentFolder = FolderPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Last();
            }
            else
            {
                // Am dealing with my computer
                ShortCurrentFolder = Environment.SpecialFolder.MyComputer.GetStringValue();
            }
        }

        /// <summary>
        /// initialize the commands
        /// </summary>
        private void InitCommands()
        {
            ShowFolderCommand = new RelayCommand<bool>(DoShowFolders);
            SortByCommand = new RelayCommand<SortTypes>(DoSortMedia);
        }

        /// <summary>
        /// Get all the folders and files in the folder -> sort -> populate the collection
        /// </summary>
        private void Initialize()
        {
            // The view is created and sorted before loading finishes. Items added later by the
            // continuation are placed by the sort descriptions already set.
            MediaView = GetMediaCollection(MediaFiles);

            LoadMedia();
            SortData();

        }

        /// <summary>
        /// Load all the media files asynchronously
        /// </summary>
        private void LoadMedia()
        {
            // This is a static field, so every FolderViewModel shares it, and each load replaces
            // it.
            MediaFile.mediaAudio = new AudioAction(AudioAction.GetVolumeLevel(),false);
            Task<IEnumerable<MediaFile>>.Factory.StartNew(() =>
                 {
                     // Cancellation is checked only here, before scanning begins. Once the scan
                     // tasks start, cancelling does not stop them.
                     _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                     var mediaFilesUnsorted = new ConcurrentBag<MediaFile>();
                     if (FolderPath != string.Empty)
                     {
                          // The four scans run in parallel and all add to one ConcurrentBag, so
                          // adds are thread-safe but the bag has no order.
                          var getVideoMedia = Task.Factory.StartNew(() => { FindMediaFiles(FolderPath, MediaFilePathExtensions.VIDEO_EXTENSIONS).Apply(mf => { mediaFilesUnsorted.Add(CreateMediaFile(mf, false, true, false,false)); }); });
                          var getSongMedia = Task.Factory.StartNew(() => { FindMediaFiles(FolderPath, MediaFilePathExtensions.MUSIC_EXTENSIONS).Apply(mf => { mediaFilesUnsorted.Add(CreateMediaFile(mf, false, false, true,false)); }); });
                          var getImageMedia = Task.Factory.StartNew(() => { FindMediaFiles(FolderPath, MediaFilePathExtensions.PICTURE_EXTENSIONS).Apply(mf => { mediaFilesUnsorted.Add(CreateMediaFile(mf, true, false, false,false)); }); });
                          var getFolder = Task.Factory.StartNew(() => { FindDirectories(FolderPath).Apply(f => { mediaFilesUnsorted.Add(CreateMediaFile(f, false, false, false, true)); }); });
                          Task.WaitAll(getVideoMedia, getSongMedia, getImageMedia, getFolder);
                     }
                     else
                     {
                         var getFolder = Task.Factory.StartNew(() => { FindDirectories(FolderPath).Apply(f => { mediaFilesUnsorted.Add(CreateMediaFile(f, false, false, false, true)); }); });
                         Task.WaitAll(getFolder);
                     }

                     var mediaFileList = mediaFilesUnsorted.ToList();
                     // Folders come first, then files, each ordered by creation time ascending.
                     // What the user sees is still ordered by the sort descriptions on the view.
                     mediaFileList=(mediaFileList.Where(mf => mf.IsFolder).OrderBy(mf => mf.CreationTime)).Concat(mediaFileList.Where(mf=>mf.IsFolder==false).OrderBy(mf=>mf.CreationTime)).ToList();
                     // The counts are set here on the background thread, before the items reach
                     // MediaFiles.
                     CurrentMediaFileCount = mediaFileList.Where(mf => !mf.IsFolder).Count();
                     CurrentSubFolders = mediaFileList.Where(mf => mf.IsFolder).Count();
                     UpdateFilesFoldersCount();
                     return mediaFileList;
                     
                 }, _cancellationTokenSource.Token).ContinueWith(t =>
                 {
                     // A cancelled load adds nothing; a failed one shows its message instead.
                     if (t.IsFaulted)
                     {
                         MessengerInstance.Send(new UserMessage
                         {
                             Title = MainResources.ApplicationErrorText,
                             Message = t.Exception.GetBaseException().Message
                         });
                     }
                     if (t.Status != TaskStatus.RanToCompletion)
                     {
                         return;
                     }
                     MediaFiles.AddRange(t.Result);
                     // The event is skipped when there is no running Application.
                     if (MediaLoaded != null && Application.Current !=null)
                     {
                         MediaLoaded.Invoke(this, EventArgs.Empty);
                     }
                 }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdateFilesFoldersCount()
        {
            // An empty folder hides the counts and shows the "no files" message instead.
            if (CurrentMediaFileCount == 0 && CurrentSubFolders == 0)
            {
                ShowSubFoldersCount = Visibility.Collapsed;
                NoFilesInFolder = Visibility.Visible;
            }
            else
            {
                ShowSubFoldersCount = Visibility.Visible;
                NoFilesInFolder = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Intel.Widi.MediaShare.Client.Model.MediaFile" /> class with specified parameters.
        /// </summary>
        /// <param name="filepath">The filepath of the mediafile.</param>
        /// <param name="isImage">if set to <c>true</c> [is image].</param>
        /// <param name="isVideo">if set to <c>true</c> [is video].</param>
        /// <param name="isAudio">if set to <c>true</c> [is audio].</param>
        /// <param name="isFolder">if set to <c>true</c> [is folder].</param>
        /// <returns>A new instance of the <see cref="Intel.Widi.MediaShare.Client.Model.MediaFile" /> class.</returns>
        private MediaFile CreateMediaFile(string filepath, bool isImage, bool isVideo, bool isAudio, bool isFolder) 
        {
            string fileName = string.Empty;
            if (isFolder)
            {
                var dir = new DirectoryInfo(filepath);
                fileName = dir.Name;
            }
            else
            {
                // Files show their name without the extension. Folders keep their full name, and a
                // drive root keeps its name as returned by DirectoryInfo.
                fileName = Path.GetFileNameWithoutExtension(filepath);
            }

            // FileInfo is built for folders as well, only to read CreationTime.
            var fileInfo = new FileInfo(filepath);
            var mediaFile = new MediaFile
                        {
                            FileLocation = filepath,
                            FileName = fileName,
                            IsImage = isImage,
                            IsVideo = isVideo,
                            IsAudio = isAudio,
                            IsFolder = isFolder,
                            CreationTime=fileInfo.CreationTime,
                            ImageAngle = 0
                        };
            // Updating currently selected mediafile if its changed
            if (SelectedMediaFile != null && SelectedMediaFile.FileLocation == mediaFile.FileLocation)
            {
                mediaFile.IsMediaSelected = SelectedMediaFile.IsMediaSelected;
                mediaFile.IsMediaShown = SelectedMediaFile.IsMediaShown;
                SelectedMediaFile = mediaFile;
            }
            if (isAudio)
            {
                var extension = Path.GetExtension(filepath);
                try
                {
                    if (extension.Equals(".wma", StringComparison.OrdinalIgnoreCase))
                    {
                        // get the metadata
                        var metaEditor = new MetadataEditor(filepath);
                        var propValue = string.Empty;
                        foreach (var prop in metaEditor)
                        {
                            propValue = prop.Value.ToString();
                            if (prop.Name.Equals("Title"))
                            {
                                mediaFile.SongName = propValue.Trim();
                            }
                            if (prop.Name.Equals("WM/AlbumArtist"))
                            {
                                mediaFile.ArtistName = propValue.Trim();
                            }
                            if (prop.Name.Equals("WM/AlbumTitle"))
                            {
                                mediaFile.AlbumName = propValue.Trim();
                            }
                        }
                    }
                    else
                    {
                        #region ID3 - V2.x Extension for extracting MP3 MetaData

                        var mp3 = new Mp3File(filepath);
                        var id3Tag = mp3.GetTag(Id3TagFamily.Version2X);
                         if (id3Tag != null)
                        {
                            // Re-decodes the tag text: each character is turned back into its
                            // ISO-8859-1 byte and that byte is read in the system ANSI code page.
                            // For example, "é" (U+00E9) becomes byte 0xE9, which code page 1251
                            // reads as "й". Characters above U+00FF cannot be encoded and come out
                            // as "?".
                            id3Tag.Title.Value = Encoding.Default.GetString(Encoding.GetEncoding("iso-8859-1").GetBytes(id3Tag.Title.Value));
                            id3Tag.Album.Value = Encoding.Default.GetString(Encoding.GetEncoding("iso-8859-1").GetBytes(id3Tag.Album.Value));
                            // The artist list may be empty. Only the first artist is used.
                            if(id3Tag.Artists.Value.Count>0)
                            {
                            id3Tag.Artists.Value[0] = Encoding.Default.GetString(Encoding.GetEncoding("iso-8859-1").GetBytes(id3Tag.Artists.Value[0]));
                            }

                            mediaFile.SongName = !string.IsNullOrEmpty(id3Tag.Title.Value) ? id3Tag.Title.Value.Trim() : mediaFile.FileName;
                            mediaFile.ArtistName = id3Tag.Artists.Value != null && id3Tag.Artists.Value.Count>0 ? id3Tag.Artists.Value[0].Trim() : ViewResources.Mp3ArtistNameMissing;
                            mediaFile.AlbumName = !string.IsNullOrEmpty(id3Tag.Album.Value) ? id3Tag.Album.Value.Trim() : ViewResources.Mp3AlbumNameMissing;
                        }
                        #endregion

                    }
                    // Fills in whatever the tag branches left empty. The WMA branch sets a field
                    // only when its property is present, and ID3 sets nothing when there is no
                    // version 2 tag.
                    mediaFile.SongName = !string.IsNullOrEmpty(mediaFile.SongName) ? mediaFile.SongName : mediaFile.FileName;
                    mediaFile.ArtistName = !string.IsNullOrEmpty(mediaFile.ArtistName) ? mediaFile.ArtistName : ViewResources.Mp3ArtistNameMissing;
                    mediaFile.AlbumName = !string.IsNullOrEmpty(mediaFile.AlbumName) ? mediaFile.AlbumName : ViewResources.Mp3AlbumNameMissing;
                }
                catch (Exception)
                {
                    // Any failure while reading tags falls back to the file name and the "missing"
                    // texts, so an audio file is never dropped because of a bad tag.
                    mediaFile.SongName = mediaFile.FileName;
                    mediaFile.ArtistName = ViewResources.Mp3ArtistNameMissing;
                    mediaFile.AlbumName = ViewResources.Mp3AlbumNameMissing;
                }
            }

            return mediaFile;
        }

        /// <summary>
        /// get all the media files (songs/vides/pictures) in the folder
        /// </summary>
        /// <param name="filepath"> folder path</param>
        /// <param name="extensions">extensions of the files to be filter</param>
        /// <returns>list of the strings (filenames) filtered by the extensions</returns>
        private IEnumerable<string> FindMediaFiles(string filepath, IEnumerable<string> extensions)
        {
            try
            {
                // Each extension is matched in a separate directory query, and the results are
                // joined in extension order. The queries run here, inside the try.
                return extensions.SelectMany(extension => GetFiles(filepath, "*" + extension)).ToList();
            }
            catch (Exception ex)
            {
                // On failure the user is shown the message and the method returns an empty list.
                MessengerInstance.Send(new UserMessage
                {
                    Title = MainResources.ApplicationErrorText,
                    Message = ex.Message
                });
                return new List<string>();
            }
        }

        /// <summary>
        /// gets all the files (to filter further) in the folder
        /// </summary>
        /// <param name="path">folder path</param>
        /// <param name="extension">extension filter to be applied</param>
        /// <returns>lsit of filenames (string) filtered by the extensions</returns>
        private IEnumerable<string> GetFiles(string path, string extension)
        {
            if (!string.IsNullOrEmpty(path)) 
            {
                var dir = new DirectoryInfo(path);
                // Hidden files are left out. GetFiles reads the whole folder before returning.
                return dir.GetFiles(@"*" + extension)
                       .Where(x => !(x.Attributes.HasFlag(FileAttributes.Hidden)))
                       .Select(x => x.FullName);
            }   
            return new List<string>();
        }


        /// <summary>
        /// Gets all the folders/drives in the folder
        /// </summary>
        /// <param name="path">folder path</param>
        /// <returns>list of folder/drives</returns>
        private IEnumerable<string> FindDirectories(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    var dir = new DirectoryInfo(path);
                    // Hidden folders are left out.
                    return dir.GetDirectories()
                           .Where(x => !(x.Attributes.HasFlag(FileAttributes.Hidden)))
                           .Select(x => x.FullName);
                }
                else
                    return System.IO.Directory.GetLogicalDrives();
            }
            catch (Exception ex)
            {
                // On failure the user is shown the message and the method returns an empty list.
                MessengerInstance.Send(new UserMessage
                {
                    Title = MainResources.ApplicationErrorText,
                    Message = ex.Message
                });
                return new List<string>();
            }
        }
        /// <summary>
        /// Executes the SortMediaCommand command.
        /// </summary>
        private void DoSortMedia(SortTypes sortType)
        {
            try
            {
                // SortData sorts by CurrentSortBy, so the new sort is stored first; its setter keeps
                // the previous one in LastSortBy. The view is re-sorted only when the sort changed.
                CurrentSortBy = sortType;
                if (LastSortBy != sortType)
                {
                    SortData();
                }
            }
            catch (Exception ex)
            {
                MessengerInstance.Send(new UserMessage
                {
                    Title = MainResources.ApplicationErrorText,
                    Message = ex.Message + "\n" + ex.StackTrace
                });
            }

        }
        /// <summary>
        /// Executes the ShowFolder command.
        /// </summary>
        private void DoShowFolders(bool showFolders)
        {
            try
            {
                // A true value hides folders, and IsFolderDisplay becomes false to match.
                if (showFolders)
                {
                    IsFolderDisplay = false;
                    _mediaView.Filter = new Predicate<object>(mediaFolderFilter);
                }
                else
                {
                    IsFolderDisplay = true;
                    // Removing the filter shows folders and files again.
                    _mediaView.Filter = null;
                }
            }
            catch (Exception ex)
            {
                MessengerInstance.Send(new UserMessage
                {
                    Title = MainResources.ApplicationErrorText,
                    Message = ex.Message + "\n" + ex.StackTrace
                });
            }

        }
        /// <summary>
        /// Lets through every item that is not a folder
        /// </summary>
        private bool mediaFolderFilter(object item)
        {
            // Every item in the view is expected to be a MediaFile. Folders are recognised here by
            // FileType, not by IsFolder.
            var mediaFile = item as MediaFile;
            return (mediaFile.FileType != FileTypes.Folder);
        }

        /// <summary>
        /// Get mediafile collection
        /// </summary>
        /// <param name="mediaFiles">list of media files</param>
        /// <returns>media view collection</returns>
        private ICollectionView GetMediaCollection(ObservableCollection<MediaFile> mediaFiles)
        {
            // This is the default view shared by every binding to this collection, so its filter
            // and sort descriptions apply to all of them.
            return CollectionViewSource.GetDefaultView(mediaFiles);
        }

        /// <summary>
        /// Sort data.
        /// </summary>
        private void SortData()
        {
            // The ordering is rebuilt from scratch each time. The refresh is deferred so the view
            // re-sorts once, after all descriptions are added.
            ListSortDirection desiredDirection =  SortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            // Defer refreshing
            using (_mediaView.DeferRefresh())
            {
                //  Clear the existing sort order
                if (_mediaView.SortDescriptions.Count > 0)
                    _mediaView.SortDescriptions.Clear();
                switch (CurrentSortBy)
                {
                    case SortTypes.ByDate:
                        {
                            // Descending on IsFolder puts folders (true) before files (false)
                            // whatever direction the user picks.
                            var sortFolders = new SortDescription("IsFolder", ListSortDirection.Descending);
                            var sortDate = new SortDescription("CreationTime", desiredDirection);
                            _mediaView.SortDescriptions.Add(sortFolders);
                            _mediaView.SortDescriptions.Add(sortDate);

                        }
                        break;

                    case SortTypes.ByName:
                        {
                            var sortFolders = new SortDescription("IsFolder", ListSortDirection.Descending);
                            var sortName = new SortDescription("FileName", desiredDirection);
                            _mediaView.SortDescriptions.Add(sortFolders);
                            _mediaView.SortDescriptions.Add(sortName);
                        }
                        break;

                    case SortTypes.ByType:
                        {
                            var sortFolders = new SortDescription("IsFolder", ListSortDirection.Descending);
                            // Type order is always descending. Only the file name within each type
                            // follows SortAscending.
                            var sortType = new SortDescription("FileType", ListSortDirection.Descending);
                            var sortFileName = new SortDescription("FileName", desiredDirection);
                            _mediaView.SortDescriptions.Add(sortFolders);
                            _mediaView.SortDescriptions.Add(sortType);
                            _mediaView.SortDescriptions.Add(sortFileName);
                        }
                        break;
                }
            }
        }
    }
}
