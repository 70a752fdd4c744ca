/*
 * Drives the main window's media browser and a wireless display link that supplies a second
 * screen. Opening a folder builds a FolderViewModel. Showing a file flicks it to a borderless
 * SecondaryWindow bound to the shared SecondaryViewModel; if that window does not exist yet, the
 * file is parked in PendingMediaFile until InitSecondaryWindow runs, for example after a WiDi
 * connection. WiDi set-up runs InitializeWiDi and then WiDiInitialized, scans end when a
 * one-second timer's countdown runs out, and public callbacks such as WiDiConnected update the
 * shared state. Most errors become UserMessage broadcasts, which the constructor's handler shows
 * as a modal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Intel.FlexServices.Components.Extensions;
using Intel.FlexServices.Components.Utilities;
using Intel.Widi.MediaShare.Client.Internal;
using Intel.Widi.MediaShare.Client.Model;
using CommonServiceLocator;
using NorvaZa;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    #region .. MainViewModel ..

    /// <summary>
    /// Main Application View Model.
    /// </summary>
    public class MainViewModel : IntelViewModelBase
    {
        #region .. Consts ..

        /// <summary>
        /// The scan-complete timer ticks once per second and counts this value down. A scan is
        /// therefore treated as finished 8 seconds after it starts, or 8 seconds after the latest
        /// adapter discovery if one came later.
        /// </summary>
        private const int SCAN_COMPLETE_MAX_DELAY_SEC = 8;

        #endregion

        #region .. Imports ..

        /// <summary>
        /// Created in InitializeWiDi, and every WiDi call in this class goes through it. Most of
        /// those paths check WiDiIsInitialized first, so they do nothing before WiDiInitialized has
        /// run.
        /// </summary>
        private WiDi _wiDi;
        /// <summary>
        /// Window handle passed on to Initialize, as received by InitializeWiDi.
        /// </summary>
        private uint _mainWindowHandle;
        /// <summary>
        /// Created once by InitSecondaryWindow and set back to null by
        /// VerifyPositionOfSecondaryScreen when the window is off its screen. FlickFileUp treats
        /// null as having no second screen yet.
        /// </summary>
        internal SecondaryWindow SecondaryWindowInstance;
        private CancellationTokenSource wtoken;

        #endregion

        #region .. Fields ..

        /// <summary>
        /// Playback state recorded when leaving dual screen mode and replayed on return. It starts
        /// true, so media plays on the first return unless a leave has recorded it as not playing.
        /// </summary>
        private bool _wasPlaying = true;
        /// <summary>
        /// Seconds left before a running scan counts as complete. It is guarded by
        /// _syncScanComplete because discovery callbacks and timer ticks both change it. It is set
        /// to -1 once completion has fired, so completion fires only once per countdown.
        /// </summary>
        private int _scanCompleteCountdwon;
        /// <summary>
        /// Captured at construction, so the object has to be created on the UI thread. Posts
        /// through it move adapter-list and status updates onto that thread, including from the
        /// background connectivity check.
        /// </summary>
        private SynchronizationContext _uiCtx = SynchronizationContext.Current;

        private DisplayHelper.DisplayConfigTopology _currentDisplayTopology;
        private FolderViewModel _currentFolderViewModel;

        private bool _isDualScreenCapable;
        private bool _isDualScreenMode;
        private bool _mainScreenMaximized;
        /// <summary>
        /// The file currently on the second screen as seen from the main window; FlickFileUp sets
        /// it and FlickFileDown clears it.
        /// </summary>
        private MediaFile _selectedMediaFile;

        /// <summary>
        /// Stays false until WiDiInitialized sets it. Scanning, adapter refresh, connectivity
        /// checks and shutdown all do nothing while it is false.
        /// </summary>
        private bool _wiDiIsInitialized;
        private string _wiDiNotAvailableMessage;
        private bool _isWiDiSelectMode;
        /// <summary>
        /// True when a connection was found already made rather than started here, either at
        /// WiDiInitialized or during a connectivity check. It disables the adapter popup and keeps
        /// WiDiConnectCommand disabled.
        /// </summary>
        private bool _widiConnectedExternally;
        private bool _wiDiIsConnected;
        /// <summary>
        /// The field default is Visible; InitMembers collapses it when the platform lacks the WiDi
        /// extension. That choice also decides which status text CurrentWidiAdapter and
        /// InitializeWiDi show.
        /// </summary>
        private Visibility _WiDiAllowScan;
        /// <summary>
        /// Starts collapsed and is made visible by InitMembers in the same case that collapses
        /// WiDiAllowScan. As far as this class sets them, only one of the two controls is shown.
        /// </summary>
        private Visibility _AllowProject = Visibility.Collapsed;
        private bool _wiDiPopupEnabled;
        private bool _isWiDiScanning;
        private bool _isRefreshButtonEnabled;
        /// <summary>
        /// True when a connection may be started. It is set from the WiDi object's state in
        /// WiDiInitialized and after a disconnect, and cleared on connect. FlickFileUp uses it to
        /// connect automatically, and UpdateAdapterList skips work when it and WiDiIsConnected are
        /// both false.
        /// </summary>
        private bool _wiDiCanConnect;
        /// <summary>
        /// Starts true and is cleared by InitMembers on platforms without the WiDi extension.
        /// FlickFileUp returns quietly when it is true and no secondary window exists.
        /// </summary>
        private bool _wiDiCanRefresh = true;
        /// <summary>
        /// Holds localized status text that also serves as connection state. The Connecting and
        /// Disconnect texts are compared against it to refuse a second connect, disconnect or scan
        /// while one is underway.
        /// </summary>
        private string _widiStatus;

        /// <summary>
        /// Refilled by UpdateAdapterList through a post to _uiCtx so the bound list changes on the
        /// UI thread; UpdateWidiAdapters also clears it directly.
        /// </summary>
        private ObservableCollection<WiDiAdapter> _widiAdapters = new ObservableCollection<WiDiAdapter>();
        private WiDiAdapter _selectedWidiAdapter;
        /// <summary>
        /// The connected adapter, or null; its property setter also picks the status text shown for
        /// the connection.
        /// </summary>
        private WiDiAdapter _currentWidiAdapter;
        /// <summary>
        /// Backing field for CurrentWidiStatusDislpayed, which holds either the connected adapter's
        /// name or a status message.
        /// </summary>
        private string _currentWidiAdapterName = Lang.MainResources.WidiInitializingText;
        private object _modalMessageContent;
        private bool _isModalMessageShown;

        /// <summary>
        /// Given a one-second interval in the constructor, started by StartScanCompleteCountdown
        /// and stopped by StopWiDiScanning or WiDiScanComplete.
        /// </summary>
        private readonly DispatcherTimer _scanCompleteTimer = new DispatcherTimer();
        private readonly object _syncScanComplete = new object();
        /// <summary>
        /// The view model taken from the secondary window's DataContext by GetSecondaryViewModel
        /// and refreshed before each flick or double click. The public SecondaryViewModel property
        /// holds the instance resolved from the service locator instead.
        /// </summary>
        private SecondaryViewModel _secondaryViewModel;

        #endregion


        #region .. Constructors ..

        /// <summary>
        /// Commands are built first. InitMembers then resolves SecondaryViewModel, which
        /// NavigateToFolderViewModel reads when LoadDefaultMediaFolder opens the first folder, so
        /// that order is needed. Any failure during set-up becomes an error UserMessage instead of
        /// a thrown exception.
        /// </summary>
        public MainViewModel()
        {
            try
            {
                InitCommands();
                InitMembers();
                LoadDefaultMediaFolder();

                // Each UserMessage on the default messenger replaces the modal content and opens
                // the modal, so a newer message overwrites one still showing. That includes the
                // errors this class sends through MessengerInstance whenever that is the default
                // messenger.
                Messenger.Default.Register<UserMessage>(this, message =>
                {
                    ModalMessageContent = message;
                    IsModalMessageShown = true;
                    Trace.WriteLine(message);
                });

                // Each tick lowers the countdown under the lock and then checks it outside the
                // lock. Example: StartScanCompleteCountdown sets 8, the eighth tick brings it to
                // 0, and CheckIfScanCompleted reports completion.
                this._scanCompleteTimer.Tick += (s, e) =>
                    {
                        lock (this._syncScanComplete)
                        {
                            this._scanCompleteCountdwon -= 1;
                        }
                        this.CheckIfScanCompleted();
                    };
                this._scanCompleteTimer.Interval = TimeSpan.FromSeconds(1);
            }
            catch (Exception ex)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = ex.Message + "\n" + ex.StackTrace
                                           });
            }
        }

        #endregion


        #region .. SecondaryViewModel ..

        /// <summary>
        /// Secondary Window View Model
        /// </summary>
        public SecondaryViewModel SecondaryViewModel { get; set; }

        #endregion

        #region .. Commmands ..

        /// <summary>
        /// Show next folder command
        /// </summary>
        public RelayCommand FolderUpCommand { get; set; }

        /// <summary>
        /// Comman to show application information.
        /// </summary>
        public RelayCommand InformationCommand { get; set; }

        /// <summary>
        /// Maximize/Restore command
        /// </summary>
        public RelayCommand<Window> MaximizeRestoreWiCommand { get; set; }

        /// <summary>
        /// Exit applciation command
        /// </summary>
        public RelayCommand ExitCommand { get; set; }

        /// <summary>
        /// Media file selected command
        /// </summary>
        public RelayCommand<ImageSource> MediaFileSelectedCommand { get; set; }

        /// <summary>
        /// Show file on the second monitor
        /// </summary>
        public RelayCommand<MediaFile> ShowFilecommand { get; set; }

        /// <summary>
        /// Drildown folder
        /// </summary>
        public RelayCommand<MediaFile> FolderDrilDownCommand { get; set; }

        /// <summary>
        /// Show or hide file on the second monitor
        /// </summary>
        public RelayCommand<MediaFile> ShowHideCommand { get; set; }

        /// <summary>
        /// Double click on file command
        /// </summary>
        public RelayCommand<MediaFile> DoubleClickFileCommand { get; set; }

        /// <summary>
        /// Flick file to second screen.
        /// </summary>
        public RelayCommand<MediaFile> FlickUpCommand { get; set; }

        /// <summary>
        /// Flick file down.
        /// </summary>
        public RelayCommand<MediaFile> FlickDownCommand { get; set; }

        /// <summary>
        /// Connect the WiDI command
        /// </summary>
        public RelayCommand WiDiConnectCommand { get; set; }

        /// <summary>
        /// Disconnect the WiDI command
        /// </summary>
        public RelayCommand WiDiDisconnectCommand { get; set; }

        /// <summary>
        /// Connect the dialog WiDI command
        /// </summary>
        public RelayCommand WiDiDialogConnectCommand { get; set; }

        /// <summary>
        /// Cancel the dialog WiDI command
        /// </summary>
        public RelayCommand WiDiDialogCancelCommand { get; set; }

        /// <summary>
        /// Play command
        /// </summary>
        public RelayCommand PlayCommand { get; set; }

        /// <summary>
        /// Pause command
        /// </summary>
        public RelayCommand PauseCommand { get; set; }

        /// <summary>
        /// Play / Pause command.
        /// </summary>
        public RelayCommand<MediaFile> PlayPauseCommand { get; set; }

        /// <summary>
        /// Rotate image command
        /// </summary>
        public RelayCommand<MediaFile> RotateCommand { get; set; }

        /// <summary>
        /// User is sliding.
        /// </summary>
        public RelayCommand<double> UserUpdateSliderCommand { get; set; }

        /// <summary>
        /// User is sliding.
        /// </summary>
        public RelayCommand<bool> UserStopTickCommand { get; set; }

        /// <summary>
        /// Maikdal exit command
        /// </summary>
        public RelayCommand ModalExitCommand { get; set; }

        /// <summary>
        /// Maikdal close message command
        /// </summary>
        public RelayCommand ModalCloseMessageCommand { get; set; }

        /// <summary>
        /// Maikdal apply message command
        /// </summary>
        public RelayCommand ModalApplyMessageCommand { get; set; }

        /// <summary>
        /// Start to scan for WiDi command
        /// </summary>
        public RelayCommand StartScanningForWiDiCommand { get; set; }

        /// <summary>
        /// Update WiDi adapter list
        /// </summary>
        public RelayCommand<string> UpdateWiDiAdaptersCommand { get; set; }

        /// <summary>
        /// Call Project Charm Command
        /// </summary>
        public RelayCommand OpenProjectCharmCommand { get; set; }

        #endregion

        #region .. Properties ..

        /// <summary>
        /// Gets or sets the Current Display Topology
        /// </summary>
        public DisplayHelper.DisplayConfigTopology CurrentDisplayTopology
        {
            get { return this._currentDisplayTopology; }
            set { this.SetProperty(ref this._currentDisplayTopology, value); }
        }

        /// <summary>
        /// Gets or sets the CurrentFolder
        /// </summary>
        public FolderViewModel CurrentFolderViewModel
        {
            get { return this._currentFolderViewModel; }
            set
            {
                SetProperty(ref this._currentFolderViewModel, value);
            }
        }

        /// <summary>
        /// Gets or sets the IsDualScreenCapable
        /// </summary>
        public bool IsDualScreenCapable
        {
            get { return this._isDualScreenCapable; }
            // Nothing below runs unless the value really changed. WiDiConnected sets this true
            // before calling InitSecondaryWindow, which returns at once while it is false.
            set
            {
                // set and return
                if (!this.SetProperty(ref this._isDualScreenCapable, value)) return;

                // refresh command can execute state
                this.WiDiConnectCommand.CanExecute(null);
                this.WiDiDisconnectCommand.CanExecute(null);

                Application.Current.MainWindow.Activate();
            }
        }

        /// <summary>
        /// Gets or sets the IsDualScreen
        /// </summary>
        public bool IsDualScreenMode
        {
            get { return this._isDualScreenMode; }
            set
            {
                // When SetProperty reports no change, neither the secondary view model nor
                // DualScreenModeChanged is touched.
                if (!this.SetProperty(ref this._isDualScreenMode, value)) return;

                // update the secondary screen
                this.SecondaryViewModel.IsInDualScreenMode = value;

                // On return the players change hands only when the new secondary window has
                // loaded, so the playback state follows after that. Leaving is immediate.
                if (value)
                    Application.Current.Dispatcher.BeginInvoke(new Action(this.DualScreenModeChanged), DispatcherPriority.ContextIdle);
                else
                    this.DualScreenModeChanged();
            }
        }

        /// <summary>
        /// Gets or sets the MainScreenMaximized
        /// </summary>
        public bool MainScreenMaximized
        {
            get { return this._mainScreenMaximized; }
            set { this.SetProperty(ref this._mainScreenMaximized, value); }
        }

        /// <summary>
        /// Gets or sets the SelectedMedifFile
        /// </summary>
        public MediaFile SelectedMediaFile
        {
            get { return this._selectedMediaFile; }
            set { this.SetProperty(ref this._selectedMediaFile, value); }
        }

        /// <summary>
        /// Gets or sets the PendingMediaFile
        /// </summary>
        public MediaFile PendingMediaFile { get; set; }

        /// <summary>
        /// Gets or sets the WiDiIsInitialized
        /// </summary>
        public bool WiDiIsInitialized
        {
            get { return this._wiDiIsInitialized; }
            set { this.SetProperty(ref this._wiDiIsInitialized, value); }
        }

        /// <summary>
        /// Gets or sets the WiDiNotAvailableMessage
        /// </summary>
        public string WiDiNotAvailableMessage
        {
            get { return this._wiDiNotAvailableMessage; }
            set { this.SetProperty(ref this._wiDiNotAvailableMessage, value); }
        }

        /// <summary>
        /// Gets or sets the IsWiDiSelectMode
        /// </summary>
        public bool IsWiDiSelectMode
        {
            get { return this._isWiDiSelectMode; }
            set { this.SetProperty(ref this._isWiDiSelectMode, value); }
        }

        /// <summary>
        /// Gets or sets the WidiConnectedExternally
        /// </summary>
        public bool WidiConnectedExternally
        {
            get { return this._widiConnectedExternally; }
            set { this.SetProperty(ref this._widiConnectedExternally, value); }
        }

        /// <summary>
        /// Gets or sets the WiDiIsConnected
        /// </summary>
        public bool WiDiIsConnected
        {
            get { return this._wiDiIsConnected; }
            // The refresh button is enabled only when no scan runs and nothing is connected; this
            // setter and the IsWiDiScanning setter both recompute it. Example: scanning true and
            // connected false gives false, and once the scan ends it becomes true.
            set
            {
                this.SetProperty(ref this._wiDiIsConnected, value);
                this.IsRefreshButtonEnabled = !this.IsWiDiScanning && !this.WiDiIsConnected;
            }
        }

        /// <summary>
        /// Gets or sets the WiDiAllowScan
        /// </summary>
        public Visibility WiDiAllowScan
        {
            get { return this._WiDiAllowScan; }
            set { this.SetProperty(ref this._WiDiAllowScan, value); }
        }

        /// <summary>
        /// Gets or sets the AllowProject
        /// </summary>
        public Visibility AllowProject
        {
            get { return this._AllowProject; }
            set { this.SetProperty(ref this._AllowProject, value); }
        }

        /// <summary>
        /// Gets or sets the WiDiPopupEnabled
        /// </summary>
        public bool WiDiPopupEnabled
        {
            get { return this._wiDiPopupEnabled; }
            set { this.SetProperty(ref this._wiDiPopupEnabled, value); }
        }

        /// <summary>
        /// Gets or sets the WiDiCanRefresh
        /// </summary>
        public bool WiDiCanRefresh
        {
            get { return this._wiDiCanRefresh; }
            set { this.SetProperty(ref this._wiDiCanRefresh, value); }
        }

        /// <summary>
        /// Gets or sets the IsWiDiScanning
        /// </summary>
        public bool IsWiDiScanning
        {
            get { return this._isWiDiScanning; }
            set
            {
                this.SetProperty(ref this._isWiDiScanning, value);
                this.IsRefreshButtonEnabled = !this.IsWiDiScanning && !this.WiDiIsConnected;
            }
        }

        /// <summary>
        /// Gets or sets the IsRefreshButtonEnabled
        /// </summary>
        public bool IsRefreshButtonEnabled
        {
            get { return this._isRefreshButtonEnabled; }
            set { this.SetProperty(ref this._isRefreshButtonEnabled, value); }
        }

        /// <summary>
        /// Gets or sets the WiDiCanConnect
        /// </summary>
        public bool WiDiCanConnect
        {
            get { return this._wiDiCanConnect; }
            set { this.SetProperty(ref this._wiDiCanConnect, value); }
        }

        /// <summary>
        /// Gets or sets the WidiStatus
        /// </summary>
        public string WidiStatus
        {
            get { return this._widiStatus; }
            set { this.SetProperty(ref this._widiStatus, value); }
        }

        /// <summary>
        /// Gets or sets the WidiAdapters
        /// </summary>
        public ObservableCollection<WiDiAdapter> WidiAdapters
        {
            get { return this._widiAdapters; }
            set { this.SetProperty(ref this._widiAdapters, value); }
        }

        /// <summary>
        /// Gets or sets the SelectedWidiAdapter
        /// </summary>
        public WiDiAdapter SelectedWidiAdapter
        {
            get { return this._selectedWidiAdapter; }
            set { this.SetProperty(ref this._selectedWidiAdapter, value); }
        }

        /// <summary>
        /// Gets or sets the CurrentWidiAdapter
        /// </summary>
        public WiDiAdapter CurrentWidiAdapter
        {
            get { return this._currentWidiAdapter; }
            // A non-null adapter just shows its name. Null also clears the external flag,
            // refreshes the popup, and shows either adapter availability or the project-charm
            // text, depending on whether scanning is offered. Availability reads
            // WidiAdapters.Count at that moment, so an empty list gives the not-available text.
            set
            {
                this.SetProperty(ref this._currentWidiAdapter, value);
                if (value != null)
                {
                    this.CurrentWidiStatusDislpayed = value.Name;
                }
                else
                {
                    this.WidiConnectedExternally = false;
                    this.UpdateWidiPopupWindowEnabled();
                    if (this.WiDiAllowScan == Visibility.Visible)
                    {
                        this.CurrentWidiStatusDislpayed = this.WidiAdapters.Count > 0 ? Lang.MainResources.WiDiConnectionsAvailableText
                                                                               : Lang.MainResources.WiDiConnectionsNotAvailableText;
                    }
                    else
                    {
                        this.CurrentWidiStatusDislpayed = Lang.MainResources.WiDiProjectCharm;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentWidiStatusDislpayed
        /// </summary>
        public string CurrentWidiStatusDislpayed
        {
            get { return this._currentWidiAdapterName; }
            set { this.SetProperty(ref this._currentWidiAdapterName, value); }
        }

        /// <summary>
        /// Gets or sets the ModalMessageContent
        /// </summary>
        public object ModalMessageContent
        {
            get { return this._modalMessageContent; }
            set { this.SetProperty(ref this._modalMessageContent, value); }
        }

        /// <summary>
        /// Gets or sets the IsModalMessageShown
        /// </summary>
        public bool IsModalMessageShown
        {
            get { return this._isModalMessageShown; }
            set { this.SetProperty(ref this._isModalMessageShown, value); }
        }

        #endregion


        #region .. Command Actions ..

        /// <summary>
        /// Sets no state itself; it only sends ViewModelMessage.ShowSecondaryWindow or
        /// CloseSecondaryWindow and reports a failure as an error message.
        /// </summary>
        private void DoChangeDualScreenMode(bool dualScreen)
        {
            try
            {
                MessengerInstance.Send<ViewModelMessage>(dualScreen ? ViewModelMessage.ShowSecondaryWindow : ViewModelMessage.CloseSecondaryWindow);
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = exception.Message + "\n" + exception.StackTrace
                                           });
            }
        }

        private void DoRotateImage(MediaFile file)
        {
            try
            {
                // && binds tighter than ||, so this returns in three cases: nothing is selected,
                // the selection is neither flagged IsImage nor typed Image, or the given file is
                // not the selected one.
                if (this.SelectedMediaFile == null || !this.SelectedMediaFile.IsImage && this.SelectedMediaFile.FileType != FileTypes.Image ||
                    this.SelectedMediaFile != file) return;
                // The angle steps in quarter turns and wraps: 0, 90, 180, 270, then back to 0.
                if (this.SelectedMediaFile.ImageAngle == 270) this.SelectedMediaFile.ImageAngle = 0;
                else this.SelectedMediaFile.ImageAngle += 90;
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = exception.Message + "\n" + exception.StackTrace
                                           });
            }
        }

        /// <summary>
        /// Shuts WiDi down and shows again the secondary taskbar that InitSecondaryWindow hid
        /// before ending the application.
        /// </summary>
        private void DoExit()
        {
            this.WiDiShutDown();
            WinApiHelper.ShowSecondaryTaskBar();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Reached through ModalApplyMessageCommand. It does nothing unless DisplayHelper is
        /// loaded, then switches the topology to Extend. Only when a secondary window already
        /// exists is it moved back through InitSecondaryWindow, which also flicks up any
        /// PendingMediaFile, and the taskbar is hidden again.
        /// </summary>
        private void DoApplyFix()
        {
            if (DisplayHelper.IsLoaded())
            {
                uint windowsFlags = (uint)DisplayHelper.DisplayConfigTopology.Extend;
                DisplayHelper.SetCurrentTopology(ref windowsFlags);

                if (this.SecondaryWindowInstance != null)
                {
                    this.InitSecondaryWindow();
                    WinApiHelper.HideSecondaryTaskBar();
                }
            }
        }

        /// <summary>
        /// Formats the about text with the application version and shows it through the same
        /// UserMessage modal used for errors.
        /// </summary>
        public void DoShowApplicationInformation()
        {
            try
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.AboutTitle,
                                               Message = string.Format(Lang.MainResources.AboutText, FileUtilities.GetApplicationVersion())
                                           });
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = exception.Message + "\n" + exception.StackTrace
                                           });
            }
        }

        private void DoNavigateFolderUp()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.CurrentFolderViewModel.FolderPath))
                {
                    // Example: "C:\Pictures\Trips" moves to "C:\Pictures". At a drive root such as
                    // "C:\" GetDirectoryName returns null; null, or a parent that no longer
                    // exists, becomes the empty path, which NavigateToFolderViewModel opens
                    // without checks.
                    var parent = Path.GetDirectoryName(this.CurrentFolderViewModel.FolderPath);
                    if (parent == null || !Directory.Exists(parent))
                    {
                        parent = string.Empty;
                    }

                    // The current sort order carries over to the parent folder.
                    this.NavigateToFolderViewModel(parent, this.CurrentFolderViewModel.CurrentSortBy);
                }
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = exception.Message + "\n" + exception.StackTrace
                                           });
            }
        }

        /// <summary>
        /// Ask if really want to exit.
        /// </summary>
        public void AskToExit()
        {
            // ExitCommand does not exit directly; it shows this yes/no view model in the modal,
            // and ModalExitCommand is the command here that goes on to DoExit.
            YesNoMessageViewModel viewModel = new YesNoMessageViewModel(Lang.ViewResources.ExitMessageTitleText, null);
            this.ModalMessageContent = viewModel;
            this.IsModalMessageShown = true;
        }

        /// <summary>
        /// Ask if want fix the display issue.
        /// </summary>
        public void AskToFixDisplay()
        {
            // FlickFileUp shows this when the topology is Clone or External and no secondary
            // window exists; ModalApplyMessageCommand then runs DoApplyFix.
            YesNoFixMessageViewModel viewModel =
                new YesNoFixMessageViewModel(Lang.ViewResources.FixMessageTitleText, Lang.ViewResources.FixMessageMsgText);
            this.ModalMessageContent = viewModel;
            this.IsModalMessageShown = true;
        }

        /// <summary>
        /// Check if position of secondary screen is valid;
        /// </summary>
        public void VerifyPositionOfSecondaryScreen()
        {
            // Compares the window's left, top, width and height with the last non-primary screen's
            // bounds after DPI conversion. Any mismatch closes the window and clears
            // SecondaryWindowInstance, but only until the shared static retry count reaches
            // SecondaryWindow.MAX_REPOSITION_RETRIES; after that, mismatches are left alone. A
            // full match resets the count to 0, and with no window or no non-primary screen
            // nothing changes.
            if (null == SecondaryWindowInstance) return;

            var secondaryScreen = System.Windows.Forms.Screen.AllScreens.LastOrDefault(item => !item.Primary);
            DisplayHelper.DPIConverter conv = DisplayHelper.DpiConverter;

            if (secondaryScreen != null)
            {
                bool problem = !(conv.isEqualIntwise(this.SecondaryWindowInstance.Left, conv.GetRealSizeX(secondaryScreen.Bounds.Left))) ||
                                !(conv.isEqualIntwise(this.SecondaryWindowInstance.Top, conv.GetRealSizeY(secondaryScreen.Bounds.Top))) ||
                                !(conv.isEqualIntwise(this.SecondaryWindowInstance.Width, conv.GetRealSizeX(secondaryScreen.Bounds.Width)))||
                                !(conv.isEqualIntwise(this.SecondaryWindowInstance.Height, conv.GetRealSizeY(secondaryScreen.Bounds.Height)));

                if (problem)
                {
                    if (SecondaryWindow.RepositionRetriesCount >= SecondaryWindow.MAX_REPOSITION_RETRIES)  // Repeat the routine only X times
                    {
                        return;
                    }
                    this.SecondaryWindowInstance.Close();
                    this.SecondaryWindowInstance = null;
                    SecondaryWindow.RepositionRetriesCount++; 

                }
                else
                {
                    SecondaryWindow.RepositionRetriesCount = 0;
                }
            }
        }
        #endregion

        #region .. Public methods ..


        /// <summary>
        /// Navigate to folder view model
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="sortType"></param>
        public void NavigateToFolderViewModel(string folderPath, SortTypes sortType)
        {
            // A null path is ignored. The empty path skips every existence and access check below
            // and goes straight to building the view model.
            if (folderPath == null)
            {
                return;
            }
        
            // For a missing folder the message depends on whether its drive root exists. Example:
            // "D:\Photos" on an existing D: drive gives the folder-not-found text, while
            // "Z:\Photos" with no Z: drive gives the drive-not-found text.
            if (folderPath != string.Empty)
                if (!Directory.Exists(folderPath))
                {
                    var isFolder = new DirectoryInfo(folderPath).Root.Exists;
                    MessengerInstance.Send(new UserMessage
                    {
                        Title = Lang.MainResources.ApplicationTitleText,
                        Message =
                            string.Format(
                            isFolder
                                ? Lang.MainResources.FolderDoesNotExistText
                                : Lang.MainResources.DriveDoesNotExistText,
                                folderPath)
                    });
                    return;
                }
                else
                {
                    try
                    {
                        // Listing subfolders serves only as an access probe.
                        // UnauthorizedAccessException stops navigation with an access-denied
                        // message, and any other exception propagates to the caller.
                        new DirectoryInfo(folderPath).GetDirectories();
                    }
                    catch(UnauthorizedAccessException)
                    {
                        MessengerInstance.Send(new UserMessage
                        {
                            Title = Lang.MainResources.ApplicationTitleText,
                            Message = string.Format(Lang.MainResources.FolderAccessDeniedText, folderPath)
                        });
                        return;
                    }
                }


            if (CurrentFolderViewModel != null)
            {
                // The old folder's initialization is cancelled before it is replaced. Its
                // folder-display mode carries over to the new one, which defaults to true when
                // there was no previous folder.
                CurrentFolderViewModel.CancelInitialization();
            }

            var isFolderDisplay = true;
            if (CurrentFolderViewModel != null)
            {
                isFolderDisplay = CurrentFolderViewModel.IsFolderDisplay;
            }

            MediaFile selectedmedia = null;

            if (this.SecondaryViewModel != null)
                selectedmedia = this.SecondaryViewModel.SelectedMediaFile;

            // The secondary screen's current file, or null when SecondaryViewModel is missing,
            // goes into the new folder view model by reference. After that, the previous folder's
            // SelectedMediaFile, when set, overrides the new one's, so selection survives moving
            // between folders.
            FolderViewModel foldervm = new FolderViewModel(folderPath, this, ref selectedmedia, sortType, isFolderDisplay);

            if (CurrentFolderViewModel != null && CurrentFolderViewModel.SelectedMediaFile != null)
            {
                foldervm.SelectedMediaFile = CurrentFolderViewModel.SelectedMediaFile;
            }

            // Assigned last, so the property change is raised only after the new folder has its
            // selection.
            CurrentFolderViewModel = foldervm;
        }

        /// <summary>
        /// Dual screen mode changed
        /// </summary>
        public void DualScreenModeChanged()
        {
            // Acts only when both selections exist and the secondary file's Original is audio or
            // video. Leaving dual screen mode records whether it was playing and clears its
            // selected and shown flags, then sends Pause. Entering marks it selected again and
            // sends Play if it was playing when last left, otherwise Pause. Example: a video
            // playing when the mode drops gets Pause, then Play on return.
            try
            {
                if (this.SelectedMediaFile != null && this.SecondaryViewModel.SelectedMediaFile != null &&
                    (this.SecondaryViewModel.SelectedMediaFile.Original.IsAudio || this.SecondaryViewModel.SelectedMediaFile.Original.IsVideo))
                {
                    // pause or play state
                    if (!this.IsDualScreenMode)
                    {
                        this._wasPlaying = this.SecondaryViewModel.SelectedMediaFile.Original.IsPlaying;

                        // signal the controls to clean up declare the file as not playing.
                        this.SecondaryViewModel.SelectedMediaFile.Original.IsMediaSelected = false;
                        this.SecondaryViewModel.SelectedMediaFile.Original.IsMediaShown = false;
                    }
                    else
                    {
                        this.SecondaryViewModel.SelectedMediaFile.Original.IsMediaSelected = true;
                    }

                    // send message to the user control  either to try to play or pause
                    this.MessengerInstance.Send(this.IsDualScreenMode ? this._wasPlaying ? MediaControlMessage.Play : MediaControlMessage.Pause : MediaControlMessage.Pause);
                }
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.ApplicationErrorText,
                                               Message = exception.Message + "\n" + exception.StackTrace
                                           });
            }
        }

        #endregion

        #region .. Secondary Window ..

        /// <summary>
        /// Does nothing until IsDualScreenCapable is true. A window is created, shown and given a
        /// hidden secondary taskbar only when none exists; an existing one is just moved back onto
        /// the screen. Setting IsDualScreenMode then schedules the playback hand-over, and a parked
        /// PendingMediaFile is flicked up and cleared. Failures go only to debug output.
        /// </summary>
        internal void InitSecondaryWindow()
        {
            try
            {
                if (!this.IsDualScreenCapable) return;

                // create secondary window for first time only
                if (this.SecondaryWindowInstance == null)
                {
                    this.SecondaryWindowInstance = this.CreateSecondaryWindow();

                    // If no window could be created, the method returns with PendingMediaFile
                    // still parked and dual screen mode unchanged.
                    if (this.SecondaryWindowInstance == null)
                    {
                        return;
                    }

                    this.SecondaryWindowInstance.Show();
                    WinApiHelper.HideSecondaryTaskBar();
                }

                // set position of the window
                this.ForcePositionToSecondaryScreen();

                // set the flag that we are working on the secondary screen
                this.IsDualScreenMode = true;

                if (this.PendingMediaFile != null)
                    this.FlickFileUp(this.PendingMediaFile);

                this.PendingMediaFile = null;
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Targets the last non-primary screen, the same choice CreateSecondaryWindow and
        /// VerifyPositionOfSecondaryScreen make. The window is put in the normal state before its
        /// bounds are set and maximized only after a 100 ms pause on the calling thread. Without a
        /// non-primary screen it only writes to the console and breaks into an attached debugger.
        /// </summary>
        private void ForcePositionToSecondaryScreen()
        {
            if (null == SecondaryWindowInstance) return;

            var secondaryScreen = System.Windows.Forms.Screen.AllScreens.LastOrDefault(item => !item.Primary);
            DisplayHelper.DPIConverter conv = DisplayHelper.DpiConverter;

            if (secondaryScreen != null)
            {
                this.SecondaryWindowInstance.WindowState = WindowState.Normal;
                this.SecondaryWindowInstance.Left = conv.GetRealSizeX(secondaryScreen.Bounds.Left);
                this.SecondaryWindowInstance.Top = conv.GetRealSizeY(secondaryScreen.Bounds.Top);
                this.SecondaryWindowInstance.Width = conv.GetRealSizeX(secondaryScreen.Bounds.Width);
                this.SecondaryWindowInstance.Height = conv.GetRealSizeY(secondaryScreen.Bounds.Height);
                Thread.Sleep(100);
                this.SecondaryWindowInstance.WindowState = WindowState.Maximized;
            }
            else
            {
                string errorMessage = "Error! try to creat and move secondary windows WITHOUT second screen !";
                System.Console.WriteLine(errorMessage);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

            }
        }


        /// <summary>
        /// Returns null without side effects when SecondaryWindow reports that one already exists
        /// or no non-primary screen is present, and callers treat null as no window. The window is
        /// borderless, fixed-size and kept off the taskbar, and only its top-left corner is set;
        /// ForcePositionToSecondaryScreen adds size and maximizing. Its DataContext is
        /// SecondaryViewModel, which GetSecondaryViewModel later reads back.
        /// </summary>
        private SecondaryWindow CreateSecondaryWindow()
        {
            // check if secondary window exist
            if (SecondaryWindow.IsSecondaryScreenExist)
            {
                // If assertion, prevent the cration of 2 identic Secondary Screens. 
                // This fixes the extended positioning bug 

                System.Console.WriteLine("UnauthorizedAccessException: Trying to created more than 1 SecondaryScreen");
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return null;
            }

            var secondaryScreen = System.Windows.Forms.Screen.AllScreens.LastOrDefault(item => !item.Primary);
            if (secondaryScreen == null)
            {
                return null;
            }

            DisplayHelper.DPIConverter conv = DisplayHelper.DpiConverter;
            var secondaryWindow = new SecondaryWindow
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                DataContext = this.SecondaryViewModel,
                Top = conv.GetRealSizeY(secondaryScreen.Bounds.Top),
                Left = conv.GetRealSizeX(secondaryScreen.Bounds.Left)
            };

            return secondaryWindow;
        }

        #endregion

        #region .. Protected methods ..

        private void LoadDefaultMediaFolder()
        {
            // Both the "MyPicture" setting and any other value resolve to the My Pictures folder.
            // The first folder opens sorted by date, and an empty path from GetFolderPath leaves
            // CurrentFolderViewModel unset.
            Environment.SpecialFolder specialFolder = Environment.SpecialFolder.MyPictures;
            switch (Properties.Settings.Default.DefaultMediaFolder)
            {
                case "MyPicture":
                    specialFolder = Environment.SpecialFolder.MyPictures;
                    break;

                default:
                    break;
            }

            var path = Environment.GetFolderPath(specialFolder);

            if (!string.IsNullOrEmpty(path))
            {
                this.NavigateToFolderViewModel(path, SortTypes.ByDate);
            }
        }


        /// <summary>
        /// Initalize the members
        /// </summary>
        private void InitMembers()
        {
            // SecondaryViewModel comes from the service locator, and CreateSecondaryWindow later
            // uses this same object as the window's DataContext. Without the WiDi extension,
            // scanning is hidden, the project option shown, refresh disabled, and the status set
            // to the project-charm text. MediaFile.AudioHelper is static, so it applies to every
            // MediaFile.
            this.SecondaryViewModel = ServiceLocator.Current.GetInstance<SecondaryViewModel>();

            //if WiDi And Primo audio are not supported - make allow Scan invisible
            if (!WiDi.IsPlatformHasWiDiExtensionEnabled())
            {
                this.WiDiAllowScan = Visibility.Collapsed;
                this.AllowProject = Visibility.Visible;
                this.WiDiCanRefresh = false;
                this.CurrentWidiStatusDislpayed = Lang.MainResources.WiDiProjectCharm;
            }

            MediaFile.AudioHelper = MediaFileAudioHelper.TryFactorHelper();
        }

        //if we change account in widi from remote:
        //possible options is client was connected to widi and now disconnected
        //changed to another adapter, 
        //when each of them called - state should be updated 
        //PopUp Window should be disabled
        private void CheckWiDiConnectivity()
        {
            // Runs on the background task that UpdateWidiAdapters starts. Before initialization it
            // does nothing, and while idle and disconnected it starts a scan instead.
            if (!this.WiDiIsInitialized) return;

            if (!this.IsWiDiScanning && !this.WiDiIsConnected)
            {
                this.DoScanForWidiAdapters();
                return;
            }

            // try to update connection with the WiDi
            try
            {
                // The three branches below compare the WiDi object's IsConnected with
                // WiDiIsConnected. When they agree, the list is refreshed and the selection
                // restored. When only the WiDi object is connected, that connection is adopted as
                // external; when only the view model thinks it is connected, the state is cleared.
                // Any exception still re-enables refresh.
                if ((this._wiDi.IsConnected && this.WiDiIsConnected) || (!this._wiDi.IsConnected && !this.WiDiIsConnected))
                {
                    // we got a sign to update connections list
                    
                    var selectedAdapter = this.SelectedWidiAdapter;
                    this.UpdateAdapterList();
                    if (selectedAdapter != null)
                    {
                        // The list refresh was posted to the UI thread, so the selection is restored
                        // there after it; with no adapter of that name left, none is selected.
                        this._uiCtx.Post(o => this.SelectedWidiAdapter = this.WidiAdapters.FirstOrDefault(item => item.Name == selectedAdapter.Name), null);
                    }

                    this.UpdateWidiPopupWindowEnabled();
                    this.WiDiCanRefresh = true;
                    
                    return;
                }

                if (this._wiDi.IsConnected && !this.WiDiIsConnected)
                {
                    this.WiDiIsConnected = true;
                    var adapterId = this._wiDi.ConnectedAdapterID;
                    // The adapter is looked up by the connected id, and assigning it shows its
                    // name in the status.
                    this.CurrentWidiAdapter = this._wiDi.GetAdapterInformation(adapterId);
                    this.WidiConnectedExternally = true;
                    this.UpdateWidiPopupWindowEnabled();
                    this.WiDiCanRefresh = true;

                    return;
                }

                if (!this._wiDi.IsConnected && this.WiDiIsConnected)
                {
                    this.WiDiIsConnected = false;
                    this.WidiConnectedExternally = false;
                    this.UpdateAdapterList();
                    this.UpdateWidiPopupWindowEnabled();
                    this.WiDiCanRefresh = true;

                    return;
                }

                this.UpdateAdapterList();
                MessengerInstance.Send(ViewModelMessage.CloseSecondaryWindow);
                this.WidiConnectedExternally = false;
                this.WiDiIsConnected = false;
                this.WiDiCanConnect = true;
                this.CurrentWidiAdapter = null;
                this.UpdateWidiPopupWindowEnabled();
                this.WiDiCanRefresh = true;
            }
            catch (Exception)
            {
                this.WiDiCanRefresh = true;
            }
        }

        private void UpdateWidiPopupWindowEnabled()
        {
            // The popup is enabled exactly when the connection was not made externally. The
            // property setter does not do this, so every place in this class that changes
            // WidiConnectedExternally calls this afterwards.
            this.WiDiPopupEnabled = !this.WidiConnectedExternally;
        }
        #endregion

        #region .. Commands ..

        private void InitCommands()
        {
            // ShowFilecommand and DoubleClickFileCommand share DoDoubleClickFile, so both toggle a
            // file on and off the second screen. FolderDrilDownCommand opens the entry's
            // FileLocation with the current sort order.
            this.FolderUpCommand = new RelayCommand(this.DoNavigateFolderUp);
            this.InformationCommand = new RelayCommand(this.DoShowApplicationInformation);
            this.MaximizeRestoreWiCommand = new RelayCommand<Window>(this.DoMaximizeRestore);
            this.ExitCommand = new RelayCommand(this.AskToExit);
            this.ShowFilecommand = new RelayCommand<MediaFile>(this.DoDoubleClickFile);
            this.FolderDrilDownCommand = new RelayCommand<MediaFile>(file => this.NavigateToFolderViewModel(file.FileLocation, this.CurrentFolderViewModel.CurrentSortBy));
            this.ShowHideCommand = new RelayCommand<MediaFile>(this.DoShowHide);
            this.DoubleClickFileCommand = new RelayCommand<MediaFile>(this.DoDoubleClickFile);
            this.FlickUpCommand = new RelayCommand<MediaFile>(this.FlickFileUp);
            this.FlickDownCommand = new RelayCommand<MediaFile>(this.FlickFileDown);
            this.PlayCommand = new RelayCommand(() => this.MessengerInstance.Send(MediaControlMessage.Play));
            this.PauseCommand = new RelayCommand(() => this.MessengerInstance.Send(MediaControlMessage.Pause));
            this.PlayPauseCommand = new RelayCommand<MediaFile>(this.DoPlayPause);
            this.RotateCommand = new RelayCommand<MediaFile>(this.DoRotateImage);
            this.UserUpdateSliderCommand = new RelayCommand<double>(this.DoUserUpdateSlider);
            this.UserStopTickCommand = new RelayCommand<bool>(this.DoUserStopTick);

            // The same DoWiDiConnection handler serves connect and disconnect. With an adapter
            // selected, this is enabled when ready to connect and neither connected nor externally
            // connected, or when connected, not externally, with the selected adapter in the
            // Connected state. An external connection therefore always disables it.
            this.WiDiConnectCommand = new RelayCommand(this.DoWiDiConnection, () => this.SelectedWidiAdapter != null && (
                (this.WiDiCanConnect &&
                 this.SelectedWidiAdapter != null &&
                 !this.WidiConnectedExternally &&
                 !this.WiDiIsConnected)
                || (this.WiDiIsConnected &&
                    !this.WidiConnectedExternally &&
                    this.SelectedWidiAdapter.State == WiDiAdapter.WiDiAdapterstate.Connected)
                ));
            // Enabled whenever connected, external connections included. DoWiDiConnection decides
            // the direction from the WiDi object's IsConnected, not from which command ran.
            this.WiDiDisconnectCommand = new RelayCommand(this.DoWiDiConnection, () => this.WiDiIsConnected);
            this.WiDiDialogConnectCommand = new RelayCommand(this.DoConnectToSelectedWidiAdapter, () => this.SelectedWidiAdapter != null);
            this.WiDiDialogCancelCommand = new RelayCommand(() => this.IsWiDiSelectMode = false);

            // Each modal command first hides the modal and clears its content; exit and apply then
            // go on to DoExit or DoApplyFix.
            this.ModalExitCommand = new RelayCommand(() =>
                                                          {
                                                              this.IsModalMessageShown = false;
                                                              this.ModalMessageContent = null;
                                                              this.DoExit();
                                                          });
            this.ModalCloseMessageCommand = new RelayCommand(() =>
                                                          {
                                                              this.IsModalMessageShown = false;
                                                              this.ModalMessageContent = null;
                                                          });
            this.ModalApplyMessageCommand = new RelayCommand(() =>
            {
                this.IsModalMessageShown = false;
                this.ModalMessageContent = null;
                this.DoApplyFix();
            });

            this.StartScanningForWiDiCommand = new RelayCommand(this.DoScanForWidiAdapters);
            this.UpdateWiDiAdaptersCommand = new RelayCommand<string>(this.UpdateWidiAdapters);
            this.OpenProjectCharmCommand = new RelayCommand(this.ProjectCharmSimulator);
        }

        #region .. ProjectCharm ..

        /// <summary>
        /// The three modifier keys are held down, F21 is pressed and released while they are held,
        /// and only then are the modifiers released, so the keys arrive together as one
        /// combination.
        /// </summary>
        private void ProjectCharmSimulator()
        {
            // win key
            WindowsInput.InputSimulator.SimulateKeyDown(WindowsInput.VirtualKeyCode.LWIN);

            // shift 16
            WindowsInput.InputSimulator.SimulateKeyDown(WindowsInput.VirtualKeyCode.SHIFT);

            // ctrl 17
            WindowsInput.InputSimulator.SimulateKeyDown(WindowsInput.VirtualKeyCode.CONTROL);

            // key 132 - project key.
            WindowsInput.InputSimulator.SimulateKeyPress(WindowsInput.VirtualKeyCode.F21);

            WindowsInput.InputSimulator.SimulateKeyUp(WindowsInput.VirtualKeyCode.LWIN);
            WindowsInput.InputSimulator.SimulateKeyUp(WindowsInput.VirtualKeyCode.SHIFT);
            WindowsInput.InputSimulator.SimulateKeyUp(WindowsInput.VirtualKeyCode.CONTROL);
        }
        #endregion
        /// <summary>
        /// User changed slider.
        /// </summary>
        /// <param name="value"></param>
        private void DoUserUpdateSlider(double value)
        {
            // Sends the slider value as an UpdateSliderMessage and changes no state here.
            var message = new UpdateSliderMessage(value);
            MessengerInstance.Send(message);
        }

        /// <summary>
        /// user stoped or started timer
        /// </summary>
        /// <param name="value"></param>
        private void DoUserStopTick(bool value)
        {
            // Passes the flag straight to the resolved SecondaryViewModel's StartStopTick.
            this.SecondaryViewModel.StartStopTick(value);
        }

        /// <summary>
        /// Without a secondary window, the first matching case wins. A Clone or External topology
        /// parks the file and asks to fix the display. A possible WiDi connection parks it and
        /// connects to the default adapter. A possible refresh returns silently. Otherwise a
        /// message, worded by Windows version, explains the missing second screen.
        /// </summary>
        private void FlickFileUp(MediaFile file)
        {
            // check if we have changed the mode
            if (this.SecondaryWindowInstance == null && this.CurrentDisplayTopology == DisplayHelper.DisplayConfigTopology.Clone ||
                this.SecondaryWindowInstance == null && this.CurrentDisplayTopology == DisplayHelper.DisplayConfigTopology.External)
            {
                this.PendingMediaFile = file;
                this.AskToFixDisplay();
                return;
            }

            if (this.SecondaryWindowInstance == null && this.WiDiCanConnect)
            {
                this.PendingMediaFile = file;
                this.DoConnectToDefaultWidiAdapter();
                return;
            }

            if (this.SecondaryWindowInstance == null && this.WiDiCanRefresh)
            {
                return;
            }

            // secondary screen is not loaded
            if (this.SecondaryWindowInstance == null)
            {
                var content = EnvironmentVars.GetWindowsVersion() == WindowsVersion.Win81
                                  ? Lang.ViewResources.NoSecondScreenWin81MessageText
                                  : Lang.ViewResources.NoSecondScreenWin7and8MessageText;
                MessengerInstance.Send(new UserMessage
                {
                    Title = Lang.ViewResources.NoSecondScreenMessageTitle,
                    Message = content ?? Lang.ViewResources.NoSecondScreenMessageTitle
                });
                return;
            }

            // Once the window exists, the file goes to its view model unreversed. The folder's old
            // file and the main old selection lose their shown and selected flags before the new
            // file takes both, so only the new file is marked as on screen.
            this._secondaryViewModel = this.GetSecondaryViewModel();

            // let secondary know that we want to display file
            this._secondaryViewModel.IsReversed = false;
            this._secondaryViewModel.ShowMediaFile(file);
                        
            // make sure the currently displayed file state is changed to viewed 
            if (this.CurrentFolderViewModel.SelectedMediaFile != null)
            {
                this.CurrentFolderViewModel.SelectedMediaFile.IsMediaSelected = false;
                this.CurrentFolderViewModel.SelectedMediaFile.IsMediaShown = false;
            }
            this.CurrentFolderViewModel.SelectedMediaFile = file;

            // we are playing new file make sure the previous file state is set to not viewed
            if (this.SelectedMediaFile != null)
            {
                this.SelectedMediaFile.IsMediaShown = false;
                this.SelectedMediaFile.IsMediaSelected = false;
                this.SelectedMediaFile = null;
            }

            // show new file
            this.SelectedMediaFile = file;
            FileUtiles.SelectedItem = file;
            this.SelectedMediaFile.IsMediaShown = true;
            this.SelectedMediaFile.IsMediaSelected = true;

            // For non-image files a new AudioAction is built from the current volume level,
            // keeping the previous AudioAction's mute state when there was one. Example: a muted
            // previous file gives a muted new one.
            if (!SelectedMediaFile.IsImage) //only if not a image
            {
                if (MediaFile.mediaAudio != null)
                {
                    //set volume level and muted state as in the previous file 
                    MediaFile.mediaAudio = new AudioAction(AudioAction.GetVolumeLevel(), MediaFile.mediaAudio.IsMuted);
                }
                else //create new AudioAction
                {
                    MediaFile.mediaAudio = new AudioAction(AudioAction.GetVolumeLevel(), false);
                }
            }
        }

        private void FlickFileDown(MediaFile file)
        {
            // Acts only on the file that is on screen, matched by FileLocation and its
            // IsMediaShown flag; other calls do nothing. Main state is cleared first, so the file
            // is marked hidden even without a secondary window. With one, its file is reset and
            // ShowMediaFile(null) runs with IsReversed true.
            if (file != null && this.SelectedMediaFile != null &&
                file.FileLocation == this.SelectedMediaFile.FileLocation && file.IsMediaShown)
            {
                file.IsMediaSelected = false;
                file.IsMediaShown = false;
                this.SelectedMediaFile.IsMediaShown = false;
                this.SelectedMediaFile.IsMediaSelected = false;
                this.SelectedMediaFile = null;

                // null is also consider a valid value
                FileUtiles.SelectedItem = null;

                this._secondaryViewModel = this.GetSecondaryViewModel();
                if (this._secondaryViewModel == null)
                    return;

                // reset the secondary
                this._secondaryViewModel.SelectedMediaFile.IsMediaShown = false;
                this._secondaryViewModel.SelectedMediaFile.IsMediaSelected = false;
                this._secondaryViewModel.IsReversed = true;
                this._secondaryViewModel.ShowMediaFile(null);
            }
        }

        private SecondaryViewModel GetSecondaryViewModel()
        {
            // Returns null when there is no window or its DataContext is not a SecondaryViewModel.
            if (this.SecondaryWindowInstance != null)
                return this.SecondaryWindowInstance.DataContext as SecondaryViewModel;

            return null;
        }

        private void DoDoubleClickFile(MediaFile file)
        {
            // A file that is not the shown one, by location or by its IsMediaShown flag, goes up
            // to the second screen, and the shown file comes back down, so repeated double clicks
            // toggle it.
            if (file == null) return;

            this._secondaryViewModel = this.GetSecondaryViewModel();

            // make sure that we are not playing current file
            if (this.SelectedMediaFile == null || file.FileLocation != this.SelectedMediaFile.FileLocation || !file.IsMediaShown)
            {
                this.FlickFileUp(file);
                return;
            }

            this.FlickFileDown(file);
        }

        private void DoShowHide(MediaFile file)
        {
            // Needs a file and a secondary window whose DataContext is a SecondaryViewModel. While
            // the secondary file is shown, only that same file can hide it; when nothing is shown,
            // the given file is shown. Unlike FlickFileUp, the main selection is not changed.
            SecondaryViewModel viewModel = null;
            if (this.SecondaryWindowInstance != null)
            {
                viewModel = this.SecondaryWindowInstance.DataContext as SecondaryViewModel;
            }

            if (viewModel == null || file == null) return;

            // if file is what we display 
            if (this.SecondaryViewModel.SelectedMediaFile.IsMediaShown)
            {
                // if we are tring to hide wrong file - skip the action
                if (file != this.SecondaryViewModel.SelectedMediaFile) return;

                // hide the file
                file.IsMediaShown = false;
                file.IsMediaSelected = false;
                viewModel.ShowMediaFile(null);
            }
            else
            {
                file.IsMediaShown = true;
                file.IsMediaSelected = true;
                viewModel.ShowMediaFile(file);
            }
        }
        private void DoPlayPause(MediaFile file)
        {
            // Needs a main selection and a file flagged as selected. For images the choice follows
            // AudioController.IsPlayingAudio rather than the file's own IsPlaying. Example: an
            // image with audio playing sends Pause; a paused video sends Play.
            if (this.SelectedMediaFile == null || file == null || !file.IsMediaSelected) return;

            var message = file.FileType == FileTypes.Image
                              ? AudioController.IsPlayingAudio
                                    ? MediaControlMessage.Pause
                                    : MediaControlMessage.Play
                              : file.IsPlaying ? MediaControlMessage.Pause : MediaControlMessage.Play;
            MessengerInstance.Send(message);
        }

        /// <summary>
        /// Maximize or restore window
        /// </summary>
        /// <param name="win"></param>
        private void DoMaximizeRestore(Window win)
        {
            // Only a maximized window is restored; a normal or minimized window is maximized.
            if (win == null) return;

            win.WindowState = win.WindowState == WindowState.Maximized
                                  ? WindowState.Normal
                                  : WindowState.Maximized;
        }

        #region .. WiDi methods ..

        /// <summary>
        /// Stores the handle, then creates, validates and initializes the WiDi object;
        /// WiDiIsInitialized is left for WiDiInitialized to set. A WiDiFatalException shows its
        /// message and disables the popup only when scanning is offered. Only when its type is
        /// exactly WiDiFatalException, not a derived type, does a modal message appear. Any other
        /// exception breaks into an attached debugger and shows a generic failure status.
        /// </summary>
        public void InitializeWiDi(uint messageHandle)
        {
            // set the report message handle
            this._mainWindowHandle = messageHandle;

            try
            {
                // first of all, create the WiDi object
                this._wiDi = new WiDi();
                this._wiDi.ValidateWiDi();
                this._wiDi.Initialize(this._mainWindowHandle);
            }
            catch (WiDiFatalException ex)
            {
                if (this.WiDiAllowScan == Visibility.Visible)
                {
                    this.CurrentWidiStatusDislpayed = ex.Message;
                    this.WiDiPopupEnabled = false;
                }

                //Don't crash on ex.msg = WiDi adapter not found 
                if (typeof(WiDiFatalException).Equals(ex.GetType()))
                {
                    this.MessengerInstance.Send(new UserMessage
                                                    {
                                                        Title = Lang.MainResources.WiDiErrorText,
                                                        Message = ex.userMessage
                                                    });
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                System.Console.WriteLine(Lang.MainResources.WiDiInitializationFailure);
                if (this.WiDiAllowScan == Visibility.Visible)
                {
                    this.CurrentWidiStatusDislpayed = Lang.MainResources.WiDiInitializationFailure;
                }
            }
        }

        public void WiDiInitialionFailed()
        {
            // Clearing CurrentWidiAdapter also refreshes the status text and popup through that
            // property's setter.
            this.WiDiNotAvailableMessage = Lang.MainResources.WiDiInitializationFailedNotAvailableMessage;
            this.CurrentWidiAdapter = null;
        }

        public void WiDiInitialized()
        {
            try
            {
                // If the WiDi object already reports a connection, it is adopted as external and
                // WiDiCanConnect stays false. Otherwise the view model becomes ready to connect
                // and starts a scan; WiDiIsInitialized is set before DoScanForWidiAdapters because
                // that method returns at once while the flag is false. Exceptions are shown as
                // WiDi errors.
                this.WiDiCanConnect = !this._wiDi.IsConnected;
                if (!this.WiDiCanConnect)
                {
                    this.WidiConnectedExternally = true;
                    this.WiDiIsConnected = true;

                    var adapter = this._wiDi.GetAdapterInformation(this._wiDi.ConnectedAdapterID);
                    this.CurrentWidiAdapter = adapter;
                    this.WiDiIsInitialized = true;
                    this.UpdateWidiPopupWindowEnabled();
                }
                else
                {

                    Thread.Sleep(100);
                    this.WidiConnectedExternally = false;
                    this.UpdateWidiPopupWindowEnabled();
                    this.UpdateAdapterList();

                    // finally set the flag that WiDi has been initalized.
                    // we do this here only to prevent update actions during initalization
                    this.WiDiIsInitialized = true;

                    this.CurrentWidiStatusDislpayed = Lang.MainResources.ScanningForAdaptersText;
                    this.DoScanForWidiAdapters();
                }
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.WiDiErrorText,
                                               Message = exception.Message
                                           });
            }
        }

        /// <summary>
        /// Shutdown WiDi object
        /// </summary>
        public void WiDiShutDown()
        {
            try
            {
                // Shutdown is skipped when initialization never completed.
                if (this.WiDiIsInitialized) this._wiDi.ShutDown();
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(new UserMessage { Title = Lang.MainResources.WiDiErrorText, Message = exception.Message });
            }
        }

        /// <summary>
        /// An readapter has been discovered.
        /// </summary>
        /// <param name="adapter"></param>
        public void WiDiAdapterDiscovered(string adapter)
        {
            // Each discovery restarts the countdown at 8 seconds, so a scan keeps running while
            // adapters keep appearing and ends 8 seconds after the last one. The list refresh runs
            // inside the same lock.
            lock (this._syncScanComplete)
            {
                this._scanCompleteCountdwon = SCAN_COMPLETE_MAX_DELAY_SEC;
                this.UpdateAdapterList();
            }
        }

        public void StopWiDiScanning()
        {
            // Stops the timer without resetting the countdown; the next StartScanCompleteCountdown
            // sets it again.
            this.IsWiDiScanning = false;
            this._scanCompleteTimer.Stop();
        }

        /// <summary>
        /// WiDi scan process has ended
        /// </summary>
        public void WiDiScanComplete()
        {
            // Guarded by IsWiDiScanning, so a completion after StopWiDiScanning, or a second
            // completion, does nothing.
            if (this.IsWiDiScanning)
            {
                this._scanCompleteTimer.Stop();
                this.IsWiDiScanning = false;
                this.WidiStatus = Lang.MainResources.ScanCompleteText;
                this.UpdateAdapterList();
            }
        }

        /// <summary>
        /// WiDi has been connected.
        /// </summary>
        public void WiDiConnected()
        {
            // IsDualScreenCapable is set true before InitSecondaryWindow, which returns at once
            // without it. The connection counts as made here, so the popup stays enabled.
            this.IsWiDiSelectMode = false;
            this.IsDualScreenCapable = true;
            this.WiDiIsConnected = true;
            this.WiDiCanConnect = false;
            this.WidiConnectedExternally = false;
            this.UpdateWidiPopupWindowEnabled();
            this.UpdateAdapterList();
            this.WidiStatus = Lang.MainResources.ConnectedText;

            if (this.IsDualScreenCapable)
            {
                this.InitSecondaryWindow();
            }
        }

        /// <summary>
        /// Connection to the adapter has failed
        /// </summary>
        /// <param name="wParam"></param>
        public void WiDiConnectionFailed(IntPtr wParam)
        {
            // wParam carries the reason code, which is converted to an int, cast to ReasonCode and
            // turned into text by WiDi.GetWiDiReasonCodeMessage.
            this.WidiStatus = Lang.MainResources.WiDiConnectionFailedText;
            MessengerInstance.Send(new UserMessage
                                       {
                                           Title = Lang.MainResources.WiDiConnectionFailedText,
                                           Message =
                                               string.Format(Lang.MainResources.WiDiConnectionFailedMessage,
                                                             WiDi.GetWiDiReasonCodeMessage((ReasonCode)wParam.ToInt32()))
                                       });
        }

        /// <summary>
        /// WiDi has been disconnected
        /// </summary>
        public void WiDiDisconnected()
        {
            try
            {
                // The status falls back to the scan-complete text, which replaces Connecting or
                // Disconnect so new connects and scans are allowed again. IsDualScreenCapable
                // false keeps InitSecondaryWindow from running, and an open dual screen mode asks
                // for the window to close.
                this.WiDiIsConnected = false;
                this.WiDiCanConnect = true;
                this.IsDualScreenCapable = false;
                this.WidiConnectedExternally = false;
                this.CurrentWidiAdapter = null;
                this.UpdateWidiPopupWindowEnabled();
                this.UpdateAdapterList();
                this.WidiStatus = Lang.MainResources.ScanCompleteText;

                if (this.IsDualScreenMode)
                    this.DoChangeDualScreenMode(false);
            }
            catch (Exception exception)
            {
                this.MessengerInstance.Send(new UserMessage { Title = Lang.MainResources.WiDiErrorText, Message = exception.Message });
            }
        }

        /// <summary>
        /// WiDi connection has failed
        /// </summary>
        /// <param name="wParam"></param>
        public void WiDiDisconnectFailed(IntPtr wParam)
        {
            // Same reason-code handling as WiDiConnectionFailed, with the disconnect texts.
            MessengerInstance.Send(new UserMessage
                                       {
                                           Title = Lang.MainResources.WiDiDisconnectFailedText,
                                           Message =
                                               string.Format(Lang.MainResources.WiDiDisconnectFailedMessage,
                                                             WiDi.GetWiDiReasonCodeMessage((ReasonCode)wParam.ToInt32()))
                                       });
        }

        public void UpdateAdapterList()
        {
            try
            {
                // make sure widi is initalized
                if (!this.WiDiIsInitialized) return;

                // if platform doesn't support widi we leave
                if (!this._wiDi.IsWidiSupported) return;

                // if sdk was not suitable we leave
                if (!this.WiDiCanConnect && !this.WiDiIsConnected) return;

                var adapters = this._wiDi.GetAdapterList();
                if (adapters != null)
                {
                    // get latest update
                    this._uiCtx.Post(o =>
                                         {
                                             this.WidiAdapters.Clear();
                                             // The second ordering is a full re-sort, so the list
                                             // ends up strongest signal first. LINQ sorts are
                                             // stable, so among equal strengths the first sort's
                                             // order, not-connected before connected, remains.
                                             // Example: strengths 3, 5 and 5 with the last one
                                             // connected come out as the unconnected 5, the
                                             // connected 5, then 3.
                                             this.WidiAdapters.AddRange(
                                                 adapters.OrderBy(x => x.State == WiDiAdapter.WiDiAdapterstate.Connected)
                                                         .OrderByDescending(x => x.SignalStrength)
                                                         .ToObservableCollection());

                                         }, null);

                    // update the current connected adapter
                    foreach (var wiDiAdapter in adapters.Where(wiDiAdapter => wiDiAdapter.State == WiDiAdapter.WiDiAdapterstate.Connected))
                    {
                        // The first adapter in the WiDi object's order whose state is Connected
                        // becomes current and the method returns. With none, or with a null list,
                        // the lines below clear the connection and CurrentWidiAdapter.
                        this.WiDiIsConnected = true;
                        this.CurrentWidiAdapter = wiDiAdapter;
                        return;
                    }
                }

                // we got lost, set the correct state
                this.WiDiIsConnected = false;
                this.CurrentWidiAdapter = null;
            }
            catch (Exception exception)
            {
                // Errors here only go to the console.
                Console.WriteLine(exception.Message);
            }
        }
        #endregion

        void UpdateWidiAdapters(string isOpenClick)
        {
            // The command parameter is parsed with bool.Parse, so it must read "True" or "False"
            // in any letter case, and other text throws FormatException. The list is cleared at
            // once and, on an open click, refilled by CheckWiDiConnectivity on a background task.
            this.WidiAdapters.Clear();
            if (bool.Parse(isOpenClick))
            {
                Task.Factory.StartNew(() => { this.CheckWiDiConnectivity(); });
            }
        }

        private void DoScanForWidiAdapters()
        {
            // error
            if (!this.WiDiIsInitialized) return;

            // A scan starts only when none is running, nothing is connected and no connect or
            // disconnect is in progress, judged by the WidiStatus text. It then sets the flag,
            // asks the WiDi object to scan, and starts the countdown that ends the scan.
            if (!this.IsWiDiScanning && !this.WiDiIsConnected &&
                this.WidiStatus != Lang.MainResources.DisconnectText &&
                this.WidiStatus != Lang.MainResources.ConnectingText)
            {
                this.IsWiDiScanning = true;
                this.WidiStatus = Lang.MainResources.ScanningForAdaptersText;

                // tell WiDi to start scanning
                this._wiDi.StartScanForAdapters();

                // start an timer
                this.StartScanCompleteCountdown();
            }
        }

        private void StartScanCompleteCountdown()
        {
            // Resets the countdown to SCAN_COMPLETE_MAX_DELAY_SEC under the lock before the
            // one-second timer starts.
            lock (this._syncScanComplete)
            {
                this._scanCompleteCountdwon = SCAN_COMPLETE_MAX_DELAY_SEC;
            }

            this._scanCompleteTimer.Start();
        }

        /// <summary>
        /// Checks if scan process has ended - sends scan complete message
        /// </summary>
        private void CheckIfScanCompleted()
        {
            // Only the exact value 0 completes a scan. It is moved to -1 inside the lock, and
            // later ticks keep lowering it below zero, so it never matches again. WiDiScanComplete
            // is called outside the lock.
            bool scanCompleted = false;
            lock (this._syncScanComplete)
            {
                if (this._scanCompleteCountdwon == 0)
                {
                    this._scanCompleteCountdwon -= 1;
                    scanCompleted = true;
                }
            }
            if (scanCompleted)
            {
                this.WiDiScanComplete();
            }

        }

        private void DoWiDiConnection()
        {
            // stop scanning
            this.StopWiDiScanning();

            try
            {
                // Scanning has been stopped first. With the WiDi object connected, this
                // disconnects the connected adapter unless a connect or disconnect is already in
                // progress; otherwise it connects to the selected adapter. A failure asks for the
                // secondary window to close and shows the error.
                if (this._wiDi.IsConnected)
                {
                    if (this.WidiStatus == Lang.MainResources.DisconnectText ||
                        this.WidiStatus == Lang.MainResources.ConnectingText)
                        return;

                    this.WidiStatus = Lang.MainResources.DisconnectText;
                    this._wiDi.DisconnectAdapter(this._wiDi.ConnectedAdapterID);
                }
                else
                {
                    this.DoConnectToSelectedWidiAdapter();
                }
            }
            catch (Exception exception)
            {
                MessengerInstance.Send(ViewModelMessage.CloseSecondaryWindow);
                MessengerInstance.Send(new UserMessage { Title = Lang.MainResources.WiDiErrorText, Message = exception.Message });
            }
        }
        
        private void DoConnectToDefaultWidiAdapter()
        {
            // stop scanning
            this.StopWiDiScanning();

            try
            {
                // Called from FlickFileUp with the file already in PendingMediaFile. The status
                // texts are posted to the UI thread, and the connection request follows a 100 ms
                // pause on this thread. On failure, the failure texts are posted, WidiStatus is
                // also set directly, and a message says no default adapter could be used.
                this._uiCtx.Post(o =>
                {
                    this.CurrentWidiStatusDislpayed = Lang.MainResources.ConnectingDefaultText;
                    this.WidiStatus = Lang.MainResources.ConnectingText;
                }, null);
                Thread.Sleep(100);
                this._wiDi.StartConnectionToAdapter("", NorvaZa.SM.Extended);
            }
            catch (Exception)
            {
                this._uiCtx.Post(o =>
                {
                    this.CurrentWidiStatusDislpayed = Lang.MainResources.WiDiNoDefaultAdapterText;
                    this.WidiStatus = Lang.MainResources.WiDiConnectionFailedText;
                }, null);
                this.WidiStatus = Lang.MainResources.WiDiConnectionFailedText;
                MessengerInstance.Send(new UserMessage
                                           {
                                               Title = Lang.MainResources.WiDiNoDefaultAdapterText,
                                               Message = Lang.MainResources.WiDiNoAutoConnectAdapterText
                                           });
            }
        }

        private void DoConnectToSelectedWidiAdapter()
        {
            try
            {
                // Refuses to start while a connect or disconnect is in progress, then marks the
                // status as connecting and requests a connection to the selected adapter's Id with
                // SM.Extended. A null SelectedWidiAdapter throws inside the try and ends in the
                // failure status and message. Only the request is made here; WiDiConnected handles
                // the success state.
                if (this.WidiStatus == Lang.MainResources.DisconnectText ||
                    this.WidiStatus == Lang.MainResources.ConnectingText)
                    return;

                this.WidiStatus = Lang.MainResources.ConnectingText;
                this._wiDi.StartConnectionToAdapter(this.SelectedWidiAdapter.Id, NorvaZa.SM.Extended);
            }
            catch (Exception)
            {
                this.WidiStatus = Lang.MainResources.WiDiConnectionFailedText;
                MessengerInstance.Send(new UserMessage
                {
                    Title = Lang.MainResources.WiDiConnectionError,
                    Message = Lang.MainResources.WiDiConnectToAdapterFailedMessage
                });
            }
        }

        #endregion
    }

    #endregion
}
