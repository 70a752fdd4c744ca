/*
 * Hosts the main browsing window and ties it to the view model, the WiDi library and the screen
 * layout. The window opens transparent at opacity 0 over the primary screen, and it becomes
 * visible and maximized after its first render. On load it switches the display topology to Extend
 * when needed, hooks the window procedure so WiDi notifications sent to its handle reach
 * MainViewModel, and sets up the secondary window. On close it may put the topology back. A
 * one-second timer, Messenger messages and WM_DISPLAYCHANGE all keep the secondary window in step
 * with how many screens are attached.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using Intel.Widi.MediaShare.Client.Internal;
using Intel.Widi.MediaShare.Client.Model;
using Intel.Widi.MediaShare.Client.ViewModel;
using Intel.Widi.MediaShare.Controls;
using NorvaZa;
using Keyboard = System.Windows.Input.Keyboard;
using MessageBox = System.Windows.MessageBox;


namespace Intel.Widi.MediaShare.Client
{
    public partial class MainWindow
    {
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so its handler can touch the window and the
        /// view model directly; OnDisplayChanged stops it while it runs its own screen check.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _secondScreenCheckTimer = new System.Windows.Threading.DispatcherTimer();
        public MainViewModel MainViewModel { get { return ViewModelLocator.GetMain(); } }

        public MainWindow()
        {
            // AllowsTransparency can only be changed before the window is shown, so it is set
            // here. With Opacity 0 the window stays invisible until ContentRendered sets it to 1.
            AllowsTransparency = true;
            Opacity = 0;

            InitializeComponent();

            // Closing fires before Closed, so the view models are cleaned up before the display
            // topology is restored.
            Closing += (s, e) => ViewModelLocator.Cleanup();
            ContentRendered += MainWindow_ContentRendered;
            Loaded += MainWindow_OnLoaded;
            Closed += MainWindow_Closed;

            // Usecase : Add secondary window if dual screen available
            // Applies to Apps from the shell and from explorerprocess

            ForceWindowToLaunchOnMainScreen();
            // Only the two secondary-window messages are acted on; any other ViewModelMessage
            // value is ignored.
            Messenger.Default.Register<ViewModelMessage>(this,
                                                         (message) =>
                                                             {
                                                                 switch (message)
                                                                 {
                                                                     case ViewModelMessage.ShowSecondaryWindow:
                                                                         MainViewModel.InitSecondaryWindow();
                                                                         break;
                                                                     case ViewModelMessage.CloseSecondaryWindow:
                                                                         CloseSecondaryWindow();
                                                                         break;
                                                                 }
                                                             });

            // Polls the screen count every second, so attaching or removing a screen opens or
            // closes the secondary window even without a display-change message.
            _secondScreenCheckTimer.Interval = new TimeSpan(0, 0, 1);
            _secondScreenCheckTimer.IsEnabled = true;
            _secondScreenCheckTimer.Tick += SecondScreenCheckTimer_OnTick;
            _secondScreenCheckTimer.Start();
        }

        void IntelLogo_TouchUp(object sender, TouchEventArgs e)
        {
            MainViewModel.DoShowApplicationInformation();
        }

        private void IntelLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click opens the information; the touch handler above opens it on a
            // single touch.
            if (e.ClickCount == 2)
                MainViewModel.DoShowApplicationInformation();
        }

        /// <summary>
        /// Before the first render the window covers the primary screen from its top-left corner,
        /// so it appears on the main screen even when a second screen is attached; ContentRendered
        /// then sets the working size.
        /// </summary>
        private void ForceWindowToLaunchOnMainScreen()
        {
            // Force size prior to setting the location
            // Pass through if you run the app on a dualscreen environment at launch
            WindowState = WindowState.Normal;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Top = 0;
            Left = 0;
            Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            DisplayConfigRestore();
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            // NOTE : This will close the splash screen consistently
            // => As soon as the contentrendered gets called
            App.CloseSplashScreen();

            // Ensure good size again...
            WindowState = WindowState.Maximized;
            // Because these are set while the window is maximized, they take effect when the user
            // restores it to Normal.
            Width = 760;
            Height = 550;

            // No kindergarden fading...
            // => Issue : The video plugin needs a unique handle on startup
            //            When fading, this is not the case!
            Opacity = 1;
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any exception silently skips the remaining steps, so a failure in DisplayConfigCheck
            // also leaves out the WiDi hook and the secondary-window setup; the early return
            // without an HwndSource skips the same steps.
            try
            {
                DisplayConfigCheck();

                var hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                if (hwndSource == null)
                    return;

                // Added before InitializeWiDi so that the notifications sent to this handle are
                // seen by OnWindowMessage.
                hwndSource.AddHook(OnWindowMessage);

                // The unchecked cast keeps only the low 32 bits of the handle value.
                InitializeWiDi((uint)hwndSource.Handle.ToInt64());
                Keyboard.Focus(PageTopBar);

                // More than one attached screen marks the view model as dual-screen capable; after
                // this the timer keeps the flag current.
                MainViewModel.IsDualScreenCapable = System.Windows.Forms.Screen.AllScreens.Length > 1;
                MainViewModel.InitSecondaryWindow();
                ListBoxMainWindow.Focus();
            }
            catch (Exception)
            { }
        }

        public void CloseSecondaryWindow()
        {
            // The mode flag is cleared even when no secondary window exists.
            MainViewModel.IsDualScreenMode = false;
            if (MainViewModel.SecondaryWindowInstance == null)
                return;

            // The selected file goes through FlickDownCommand before the window closes. The
            // instance is then cleared, so a later timer tick with two screens creates a new one.
            MainViewModel.FlickDownCommand.Execute(MainViewModel.SelectedMediaFile);
            MainViewModel.SecondaryWindowInstance.Close();
            MainViewModel.SecondaryWindowInstance = null;
        }

        /// <summary>
        /// Also called directly from OnDisplayChanged with null arguments, which it never reads.
        /// With one screen it closes any secondary window; with two or more it creates one if none
        /// exists, or else checks its position. Exceptions are swallowed, so a failed tick is
        /// skipped and the next tick runs as usual.
        /// </summary>
        private void SecondScreenCheckTimer_OnTick(object sender, EventArgs eventArgs)
        {
            try
            {
                if (System.Windows.Forms.Screen.AllScreens.Count() == 1)
                {
                    if (MainViewModel.SecondaryWindowInstance != null)
                    {
                        CloseSecondaryWindow();
                    }
                    MainViewModel.IsDualScreenCapable = false;
                }
                else
                {
                    if (MainViewModel.SecondaryWindowInstance == null)
                    {
                        MainViewModel.InitSecondaryWindow();
                    }
                    else
                    {
                        MainViewModel.VerifyPositionOfSecondaryScreen();
                    }
                    MainViewModel.IsDualScreenCapable = true;
                }
            }
            catch (Exception)
            { }
        }

        private void LayoutRoot_OnManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF's default boundary feedback, which moves the
            // window when a touch manipulation passes its limits.
            e.Handled = true;
        }

        private void VirtualizingWrapPanel_OnCleanUpVirtualizedItem(object item)
        {
            // Works with OnItemRealized: a thumbnail is dropped when the panel cleans up an item
            // and rebuilt when the item is realized again. Items that are not a MediaFile are
            // ignored.
            var mediaFile = item as MediaFile;
            if (mediaFile != null)
                mediaFile.DisposeThumbnail();
        }

        private void VirtualizingWrapPanel_OnItemRealized(object item)
        {
            var mediaFile = item as MediaFile;
            if (mediaFile != null)
                mediaFile.RealizeThumbnail();
        }

        /// <summary>
        /// A double click on a folder opens it; on a file it shows or hides the file on the
        /// second screen.
        /// </summary>
        private void ListBoxMainWindow_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The clicked element usually sits inside an item template whose DataContext is the
            // MediaFile. Clicks on empty list space carry no MediaFile and are ignored.
            var mediaFile = (e.OriginalSource as FrameworkElement)?.DataContext as MediaFile;
            if (mediaFile == null)
                return;

            var command = mediaFile.IsFolder ? MainViewModel.FolderDrilDownCommand : MainViewModel.DoubleClickFileCommand;
            command.Execute(mediaFile);
        }

        /// <summary>
        /// While the user drags the position slider, the shown media stops moving it; the drop
        /// seeks to the new position.
        /// </summary>
        private void PositionSlider_OnDragStarted(object sender, DragStartedEventArgs e)
        {
            MainViewModel.UserStopTickCommand.Execute(true);
        }

        private void PositionSlider_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            MainViewModel.UserUpdateSliderCommand.Execute(PositionSlider.Value);
            MainViewModel.UserStopTickCommand.Execute(false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Alt+F4 reaches WPF as Key.System, with the real key in SystemKey. Marking it handled
            // keeps the window from closing on its own, so AskToExit decides.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                MainViewModel.AskToExit();
                e.Handled = true;
                return;
            }
        }

        #region "dealing wiht WiDi 3.5 handles messages"

        private void InitializeWiDi(uint messageHandle)
        {
            MainViewModel.InitializeWiDi(messageHandle);
        }

        /// <summary>
        /// Maps the WiDi library's private message numbers to view model calls and also catches
        /// WM_DISPLAYCHANGE. handled is never set, so each message still goes on to the default
        /// window procedure, and the result is always zero.
        /// </summary>
        public IntPtr OnWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 0x9000: // init complete
                    MainViewModel.WiDiInitialized();
                    break;

                case 0x9003: // scan complete
                    MainViewModel.WiDiScanComplete();
                    break;

                case 0x9001: // init failed
                    MainViewModel.WiDiInitialionFailed();
                    break;

                case 0x9006: // connection started
                    MainViewModel.WiDiConnected();
                    break;

                case 0x9005: // connection failed
                    MainViewModel.WiDiConnectionFailed(wParam);
                    break;

                case 0x9007: // disconnected
                    MainViewModel.WiDiDisconnected();
                    break;

                case 0x9008: // disconnect failed
                    MainViewModel.WiDiDisconnectFailed(wParam);
                    break;

                case 0x9002: // adapter discovered
                    // lParam carries the adapter name as a BSTR.
                    MainViewModel.WiDiAdapterDiscovered(Marshal.PtrToStringBSTR(lParam));
                    break;

                case 0x007E: // WM_DISPLAYCHANGE
                    OnDisplayChanged();
                    break;
                
                // Frame notifications are received but need no action.
                case 0x9004: // frame available
                    break;
              }

            return IntPtr.Zero;
        }

        #endregion

        #region "Windows Display Handling"

        /// <summary>
        /// Holds the topology read at load so it can be written back on close; 0 is treated as no
        /// valid reading.
        /// </summary>
        uint InitialDisplayState = 0;

        /// <summary>
        /// Switches to the Extend topology unless the reading is 0 or already Extend.
        /// </summary>
        void DisplayConfigCheck()
        {
            if (DisplayHelper.IsLoaded())
            {
                // Example: a system that starts in Clone is switched to Extend here. On close,
                // DisplayConfigRestore reads Extend, which differs from the stored Clone, and sets
                // Clone again.
                DisplayHelper.GetCurrentTopology(ref InitialDisplayState);

                if ((InitialDisplayState != 0) &&
                    (InitialDisplayState != (uint)DisplayHelper.DisplayConfigTopology.Extend))
                {
                    uint newState = (uint)DisplayHelper.DisplayConfigTopology.Extend;
                    DisplayHelper.SetCurrentTopology(ref newState);
                }
            }
        }

        void DisplayConfigRestore()
        {
            if (DisplayHelper.IsLoaded())
            {
                uint currentState = 0;
                DisplayHelper.GetCurrentTopology(ref currentState);

                if (currentState != 0 && currentState != InitialDisplayState)
                {
                    DisplayHelper.SetCurrentTopology(ref InitialDisplayState);
                }
            }
        }

        /// <summary>
        /// This is async void so it does not block the window procedure. The 500 ms sleep runs on a
        /// pool thread, and after the await the code resumes on the UI thread, where the screen
        /// check and the timer restart are allowed. The timer stays stopped during the wait, so the
        /// only check in that time is the direct call after it.
        /// </summary>
        async private void OnDisplayChanged()
        {
            DisplayHelper.DpiConverter.UpdateDPI();

            _secondScreenCheckTimer.Stop();
           
            await Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(500)); 
                });
            
            SecondScreenCheckTimer_OnTick(null, null);

            _secondScreenCheckTimer.Start();

            // true.ToString() passes the string "True" as the command parameter.
            MainViewModel.UpdateWiDiAdaptersCommand.Execute(true.ToString());

            if (DisplayHelper.IsLoaded())
            {
                MainViewModel.CurrentDisplayTopology = DisplayHelper.GetCurrentTopology();
                // A Right arrow key press is simulated only when the new topology is Clone.
                if (MainViewModel.CurrentDisplayTopology == DisplayHelper.DisplayConfigTopology.Clone)
                {
                    WindowsInput.InputSimulator.SimulateKeyPress(WindowsInput.VirtualKeyCode.RIGHT);
                }
            }
        }

        #endregion
    }
}
