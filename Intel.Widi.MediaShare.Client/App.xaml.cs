/*
 * Runs the WPF application's startup. It shows a splash screen, merges the shared skin resources,
 * allows only one running instance through a named mutex, checks that a helper library loaded, and
 * keeps unhandled UI-thread exceptions from ending the process. The mutex and the MvvmLight
 * dispatcher are set up in the static constructor, so both exist before OnStartup runs. The splash
 * stays open until CloseSplashScreen is called.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Threading;
using Intel.Widi.MediaShare.Client.Internal;
using Intel.Widi.MediaShare.Client.Lang;

namespace Intel.Widi.MediaShare.Client
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Name of the system-wide mutex; every process of this program opens the same one, which
        /// is how a second launch detects the first.
        /// </summary>
        private const string ApplicationIdenifier = "{25FEF632-5067-48E6-9B77-8E826B086F9E}";

        private static readonly Mutex SingleInstanceMutex;
        private static SplashScreen _splashScreen;

        static App()
        {
            // Asks for initial ownership; if another process already holds the mutex, the object
            // is still created but not owned, which MultipleInstanceCheck detects.
            SingleInstanceMutex = new Mutex(true, ApplicationIdenifier);

            // Captures the current thread's dispatcher so later code can marshal work onto the UI
            // thread.
            DispatcherHelper.Initialize();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            _splashScreen = new SplashScreen("Splash.png");
            // Passing false keeps the splash open after the main window appears; CloseSplashScreen
            // dismisses it.
            _splashScreen.Show(false);

            var dictionary = new ResourceDictionary
            {
                Source = new Uri("/JalleVio;component/Skins/Generic.xaml", UriKind.RelativeOrAbsolute)
            };
            Current.Resources.MergedDictionaries.Add(dictionary);
            base.OnStartup(e);

            MultipleInstanceCheck();

            LoadDisplayHelperLib();
        }

        private void LoadDisplayHelperLib()
        {
            string errorMsg;
            var isLoaded = DisplayHelper.IsLoaded(out errorMsg);

            if (!isLoaded)
            {
                // A failed load is only reported when a debugger is attached; otherwise startup
                // continues silently.
                if (Debugger.IsAttached)
                {
                    MessageBox.Show(errorMsg, @"App loading error");
                }
            }
        }

        internal static void CloseSplashScreen()
        {
            if (_splashScreen == null) return;
            // Fades the splash out over two seconds.
            _splashScreen.Close(TimeSpan.FromMilliseconds(2000));
        }

        private static void MultipleInstanceCheck()
        {
            try
            {
                // A zero timeout makes this a non-blocking test; it succeeds when this process
                // already owns the mutex from the static constructor.
                if (SingleInstanceMutex.WaitOne(TimeSpan.Zero, true)) return;

                var procs = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                // Only same-named processes with a main window count, so if none has one, this
                // instance keeps running.
                foreach (var p in procs.Where(p => p.MainWindowHandle != IntPtr.Zero))
                {
                    MessageBox.Show(MainResources.AppIsAlreadyRunning, MainResources.ApplicationTitleText);
                    Current.Shutdown(1);
                    return;
                }
            }
            catch (SecurityException)
            {
            }
        }

        private void Application_OnStartup(object sender, StartupEventArgs e)
        {
            PlatformCheck();
        }

        private static void PlatformCheck()
        {
            if (DependencyChecker.IsPlatformSupported) return;

            MessageBox.Show(MainResources.AppPlatformCheckIntelWiDiWidgetOnlySupports, MainResources.ApplicationTitleText);
            Current.Shutdown(1);
        }

        private void Application_OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running; the error only goes to
            // trace output.
            e.Handled = true;

            if (e.Exception == null) return;

            var errorLog = new StringBuilder();
            errorLog.AppendFormat("Message {0}\n", e.Exception.Message);
            errorLog.AppendFormat("Stack Trace {0}\n", e.Exception.StackTrace);

            Trace.WriteLine(errorLog.ToString());
        }
    }
}
