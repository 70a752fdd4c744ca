/*
 * Hides or shows every window of the secondary-screen taskbar class. It walks the top-level
 * windows with FindWindowEx and applies one ShowWindow command to each match; both public methods
 * share that loop and differ only in the command they pass.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.Widi.MediaShare.Client.Internal
{
    /// <summary>
    /// Hides and shows the taskbars of the secondary screens, so the secondary window covers the
    /// whole screen.
    /// </summary>
    public static class WinApiHelper
    {
        private const string SecondaryTaskBarClass = "Shell_SecondaryTrayWnd";
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        public static void HideSecondaryTaskBar()
        {
            ShowSecondaryTaskBars(SW_HIDE);
        }

        public static void ShowSecondaryTaskBar()
        {
            ShowSecondaryTaskBars(SW_SHOW);
        }

        private static void ShowSecondaryTaskBars(int command)
        {
            var taskBar = IntPtr.Zero;
            // Passing the previous match as childAfter resumes the search after it, so starting
            // and ending at zero visits each taskbar once, and none when there is none.
            while ((taskBar = FindWindowEx(IntPtr.Zero, taskBar, SecondaryTaskBarClass, null)) != IntPtr.Zero)
            {
                ShowWindow(taskBar, command);
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr window, int command);
    }
}
