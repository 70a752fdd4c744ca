using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Intel.Widi.MediaShare.Client.Internal
{
    /// <summary>
    /// Reads and sets the display topology (user32 QueryDisplayConfig / SetDisplayConfig) and
    /// converts screen pixels to WPF units.
    /// </summary>
    public static class DisplayHelper
    {
        /// <summary>
        /// The topology values of QueryDisplayConfig, which SetDisplayConfig takes as flags.
        /// </summary>
        public enum DisplayConfigTopology : uint
        {
            Internal = 1,
            Clone = 2,
            Extend = 4,
            External = 8,
        }

        private const uint QDC_DATABASE_CURRENT = 0x4;
        private const uint SDC_APPLY = 0x80;
        private const int PathInfoSize = 72;
        private const int ModeInfoSize = 64;

        public static readonly DPIConverter DpiConverter = new DPIConverter();

        public static bool IsLoaded()
        {
            string error;
            return IsLoaded(out error);
        }

        /// <summary>
        /// True when this system has the display configuration API; otherwise the error says why.
        /// </summary>
        public static bool IsLoaded(out string error)
        {
            try
            {
                uint paths, modes;
                var result = GetDisplayConfigBufferSizes(QDC_DATABASE_CURRENT, out paths, out modes);
                error = result == 0 ? null : string.Format("GetDisplayConfigBufferSizes returned {0}", result);
                return result == 0;
            }
            catch (Exception exception)
            {
                error = exception.Message;
                return false;
            }
        }

        /// <summary>
        /// Sets the topology to the current one; leaves it untouched when it cannot be read.
        /// </summary>
        public static void GetCurrentTopology(ref uint topology)
        {
            uint paths, modes;
            if (GetDisplayConfigBufferSizes(QDC_DATABASE_CURRENT, out paths, out modes) != 0) return;

            var pathArray = Marshal.AllocHGlobal((int)Math.Max(1, paths) * PathInfoSize);
            var modeArray = Marshal.AllocHGlobal((int)Math.Max(1, modes) * ModeInfoSize);
            try
            {
                uint current;
                if (QueryDisplayConfig(QDC_DATABASE_CURRENT, ref paths, pathArray, ref modes, modeArray, out current) == 0)
                {
                    topology = current;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pathArray);
                Marshal.FreeHGlobal(modeArray);
            }
        }

        public static DisplayConfigTopology GetCurrentTopology()
        {
            uint topology = 0;
            GetCurrentTopology(ref topology);
            return (DisplayConfigTopology)topology;
        }

        public static void SetCurrentTopology(ref uint topology)
        {
            SetDisplayConfig(0, IntPtr.Zero, 0, IntPtr.Zero, SDC_APPLY | topology);
        }

        /// <summary>
        /// Converts screen pixels to WPF's device-independent units (1/96 inch) at the system DPI.
        /// </summary>
        public class DPIConverter
        {
            private double _dpiX = 96;
            private double _dpiY = 96;

            public DPIConverter()
            {
                UpdateDPI();
            }

            public void UpdateDPI()
            {
                try
                {
                    using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        _dpiX = graphics.DpiX;
                        _dpiY = graphics.DpiY;
                    }
                }
                catch (Exception)
                {
                    // Without a screen to ask, pixels and units stay one to one.
                }
            }

            public double GetRealSizeX(double pixels)
            {
                return pixels * 96 / _dpiX;
            }

            public double GetRealSizeY(double pixels)
            {
                return pixels * 96 / _dpiY;
            }

            /// <summary>
            /// True when both round to the same whole number.
            /// </summary>
            public bool isEqualIntwise(double first, double second)
            {
                return (int)Math.Round(first) == (int)Math.Round(second);
            }
        }

        [DllImport("user32.dll")]
        private static extern int GetDisplayConfigBufferSizes(uint flags, out uint numPathArrayElements, out uint numModeInfoArrayElements);

        [DllImport("user32.dll")]
        private static extern int QueryDisplayConfig(uint flags, ref uint numPathArrayElements, IntPtr pathInfoArray,
            ref uint numModeInfoArrayElements, IntPtr modeInfoArray, out uint currentTopologyId);

        [DllImport("user32.dll")]
        private static extern int SetDisplayConfig(uint numPathArrayElements, IntPtr pathArray, uint numModeInfoArrayElements,
            IntPtr modeInfoArray, uint flags);
    }
}
