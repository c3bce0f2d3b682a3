using IXVEVO.DesktopPartition.Interop.Structures;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Structures;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Helpers
{
    internal class DisplayUtil
    {
        /// <summary>
        /// Starts at 96, where scaling does nothing, until SetDPIofPrimaryMonitor reads the real
        /// value.
        /// </summary>
        public static int CurrentDPI { get; set; } = 96;

        internal static Structures.Rect GetUnScaledRect(Structures.Rect workArea)
        {
            // Multiplying before dividing keeps precision in integer maths; at 120 DPI a left of
            // 250 becomes 250*96/120 = 200. Results truncate toward zero, so a round trip can lose
            // a pixel.
            var left = workArea.left * (96) / CurrentDPI;
            var right = workArea.right * (96) / CurrentDPI;
            var top = workArea.top * (96) / CurrentDPI;
            var bottom = workArea.bottom * (96) / CurrentDPI;
            return new Structures.Rect(left, top, right, bottom);
        }
        internal static Point GetUnScaledPoint(Point pt)
        {
            var x = pt.x * (96) / CurrentDPI;
            var y = pt.y * (96) / CurrentDPI;
            return new Point(x, y);
        }
        internal static Structures.Rect GetScaledRect(Structures.Rect workArea)
        {
            // The reverse of the unscaled conversion; at 120 DPI a left of 200 becomes 200*120/96
            // = 250.
            var left = workArea.left * CurrentDPI / (96);
            var right = workArea.right * CurrentDPI / (96);
            var top = workArea.top * CurrentDPI / (96);
            var bottom = workArea.bottom * CurrentDPI / (96);
            return new Structures.Rect(left, top, right, bottom);
        }
        /// <summary>
        /// Note the argument order is left, right, top, bottom, while the Rect constructor takes
        /// left, top, right, bottom.
        /// </summary>
        internal static Structures.Rect GetScaledRect(int left, int right, int top, int bottom)
        {
            var l = left * CurrentDPI / (96);
            var r = right * CurrentDPI / (96);
            var t = top * CurrentDPI / (96);
            var b = bottom * CurrentDPI / (96);
            return new Structures.Rect(l, t, r, b);
        }

        internal static void SetDPIofPrimaryMonitor(IntPtr handleToPrimary)
        {
            try
            {
                uint x = 0;
                uint y = 0;

                // Only the horizontal DPI is kept; the vertical value is read but not used.
                WinApi.GetDpiForMonitor(handleToPrimary, MonitorDPIType.MdtEffectiveDpi, out x, out y);

                // If the call throws, CurrentDPI keeps its previous value.
                if (x != 0)
                    CurrentDPI = (Int32)x;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// This attribute lets the catch blocks of this method see corrupted state exceptions from
        /// native calls on .NET Framework.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public static DisplayConfigTopologyId GetDisplayMode()
        {
            // Returned unchanged when the buffer size query fails.
            DisplayConfigTopologyId topologyId = DisplayConfigTopologyId.Zero;

            // Get current display topology
            uint numberOfPaths, numberOfModes;
            if (WinApi.GetDisplayConfigBufferSizes(QueryDeviceConfigFlags.QdcDatabaseCurrent, out numberOfPaths, out numberOfModes) == 0)
            {
                DisplayConfigPathInfo[] pathInfoArray = new DisplayConfigPathInfo[numberOfPaths];
                DisplayConfigModeInfo[] modeInfoArray = new DisplayConfigModeInfo[numberOfModes];
                int pathSize = Marshal.SizeOf(new DisplayConfigPathInfo());
                int modeSize = Marshal.SizeOf(new DisplayConfigModeInfo());
                // The arrays are sized from the counts just returned; the topology comes back
                // through the out parameter.
                WinApi.QueryDisplayConfig(QueryDeviceConfigFlags.QdcDatabaseCurrent, ref numberOfPaths, pathInfoArray, ref numberOfModes, modeInfoArray, out topologyId);
            }

            return topologyId;
        }
    }
}
