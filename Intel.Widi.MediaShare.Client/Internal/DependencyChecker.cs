/*
 * Reports whether the running Windows release is one the client accepts, by comparing the version
 * EnvironmentVars returns against three allowed values.
 */
using Intel.Widi.MediaShare.Client.Model;

namespace Intel.Widi.MediaShare.Client.Internal
{
    public static class DependencyChecker
    {
        /// <summary>
        /// The program runs on Windows 7, 8 and 8.1.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get
            {
                var version = EnvironmentVars.GetWindowsVersion();
                // Any other value, newer releases included, counts as unsupported.
                return version == WindowsVersion.Win7 || version == WindowsVersion.Win8 || version == WindowsVersion.Win81;
            }
        }
    }
}
