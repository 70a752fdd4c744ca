/*
 * Reads the Windows version from the registry and the processor model number from the
 * PROCESSOR_IDENTIFIER environment variable, and maps each to an enum value. Any value not matched
 * by a case maps to Other.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    using Microsoft.Win32;
    using System;

    /// <summary>
    /// Windows and architecture environment variables.
    /// </summary>
    internal static class EnvironmentVars
    {
        private const string RegPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string VersionKey = "CurrentVersion";

        /// <summary>
        /// Get Windows version.
        /// </summary>
        /// <returns>Windows version.</returns>
        public static WindowsVersion GetWindowsVersion()
        {
            var osVersion = (string)Registry.GetValue(RegPath, VersionKey, null);

            // Only the version string is compared, so "6.3" gives Win81 and any later or earlier
            // version gives Other.
            switch (osVersion.Trim())
            {
                case "6.1":
                    return WindowsVersion.Win7;
                case "6.2":
                    return WindowsVersion.Win8;
                case "6.3":
                    return WindowsVersion.Win81;
                default:
                    return WindowsVersion.Other;
            }
        }

        /// <summary>
        /// Get architecture version.
        /// </summary>
        /// <returns>Architecture name.</returns>
        public static ArchitectureName GetArchitectureName()
        {
            var procType = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");

            // Skips "Model " (six characters) and takes the next three, e.g. "Intel64 Family 6
            // Model 58 Stepping 9" yields "58 ".
            procType = procType.Substring(procType.IndexOf("Model") + 6, 3);
            // Trim drops the trailing space that a two-digit model leaves, so "58 " matches the
            // "58" case.
            switch (procType.Trim())
            {
                case "37":
                    return ArchitectureName.FirstGen;
                case "42":
                    return ArchitectureName.SandyBridge;
                case "45":
                    return ArchitectureName.SandyBridge;
                case "58":
                    return ArchitectureName.IvyBridge;
                case "60":
                    return ArchitectureName.Haswell;
                case "69":
                    return ArchitectureName.Haswell;
                default:
                    return ArchitectureName.Other;
            }
        }
    }
}
