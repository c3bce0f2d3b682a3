/*
 * Converts points and rectangles between coordinates scaled to the monitor's DPI and coordinates
 * at Constants.DefaultDpi, using the static CurrentDPI, and reads the active display topology from
 * Windows. SetDPIofPrimaryMonitor sets CurrentDPI from the primary monitor's effective DPI. Until
 * it runs, CurrentDPI equals DefaultDpi and the conversions return their input.
 */
using IXVEVO.DesktopPartition.Interop.Structures;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Structures;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Helpers
{
    internal class DisplayUtil
    {
        public static int CurrentDPI { get; set; } = Constants.DefaultDpi;

        internal static Structures.Rect GetUnScaledRect(Structures.Rect workArea)
        {
            // Multiplies before dividing so integer truncation happens once. With CurrentDPI at
            // 1.5 times DefaultDpi, 301 unscales to 200 (200.67 truncated), and GetScaledRect
            // turns 200 back into 300, so a round trip can lose a pixel.
            var left = workArea.left * Constants.DefaultDpi / CurrentDPI;
            var right = workArea.right * Constants.DefaultDpi / CurrentDPI;
            var top = workArea.top * Constants.DefaultDpi / CurrentDPI;
            var bottom = workArea.bottom * Constants.DefaultDpi / CurrentDPI;
            return new Structures.Rect(left, top, right, bottom);
        }
        internal static Point GetUnScaledPoint(Point pt)
        {
            var x = pt.x * Constants.DefaultDpi / CurrentDPI;
            var y = pt.y * Constants.DefaultDpi / CurrentDPI;
            return new Point(x, y);
        }
        internal static Structures.Rect GetScaledRect(Structures.Rect workArea)
        {
            var left = workArea.left * CurrentDPI / Constants.DefaultDpi;
            var right = workArea.right * CurrentDPI / Constants.DefaultDpi;
            var top = workArea.top * CurrentDPI / Constants.DefaultDpi;
            var bottom = workArea.bottom * CurrentDPI / Constants.DefaultDpi;
            return new Structures.Rect(left, top, right, bottom);
        }
        /// <summary>
        /// Takes left, right, top, bottom in that order, while the Rect constructor it calls takes
        /// left, top, right, bottom.
        /// </summary>
        internal static Structures.Rect GetScaledRect(int left, int right, int top, int bottom)
        {
            var l = left * CurrentDPI / Constants.DefaultDpi;
            var r = right * CurrentDPI / Constants.DefaultDpi;
            var t = top * CurrentDPI / Constants.DefaultDpi;
            var b = bottom * CurrentDPI / Constants.DefaultDpi;
            return new Structures.Rect(l, t, r, b);
        }

        internal static void SetDPIofPrimaryMonitor(IntPtr handleToPrimary)
        {
            // Exceptions from the native call are swallowed, leaving CurrentDPI as it was.
            try
            {
                uint x = 0;
                uint y = 0;

                // Only the horizontal DPI is used, and the call's return status is not checked.
                WinApi.GetDpiForMonitor(handleToPrimary, MonitorDPIType.MdtEffectiveDpi, out x, out y);

                // Skipping a 0 result keeps CurrentDPI at its old value, so the unscale divisions
                // never get a zero divisor from here.
                if (x != 0)
                    CurrentDPI = (Int32)x;
            }
            catch (Exception)
            {

            }
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public static DisplayConfigTopologyId GetDisplayMode()
        {
            DisplayConfigTopologyId topologyId = DisplayConfigTopologyId.Zero;

            // Get current display topology
            uint numberOfPaths, numberOfModes;
            // A nonzero status means failure; then no query runs and DisplayConfigTopologyId.Zero
            // is returned.
            if (WinApi.GetDisplayConfigBufferSizes(QueryDeviceConfigFlags.QdcDatabaseCurrent, out numberOfPaths, out numberOfModes) == 0)
            {
                DisplayConfigPathInfo[] pathInfoArray = new DisplayConfigPathInfo[numberOfPaths];
                DisplayConfigModeInfo[] modeInfoArray = new DisplayConfigModeInfo[numberOfModes];
                int pathSize = Marshal.SizeOf(new DisplayConfigPathInfo());
                int modeSize = Marshal.SizeOf(new DisplayConfigModeInfo());
                // The arrays are sized from the counts just read. The query's own status is not
                // checked, so the result is whatever topology value the call writes.
                WinApi.QueryDisplayConfig(QueryDeviceConfigFlags.QdcDatabaseCurrent, ref numberOfPaths, pathInfoArray, ref numberOfModes, modeInfoArray, out topologyId);
            }

            return topologyId;
        }
    }
}
