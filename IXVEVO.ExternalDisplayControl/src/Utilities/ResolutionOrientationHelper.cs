using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    /// <summary>
    /// Reads and changes a display's mode (resolution, refresh rate, orientation) through the
    /// Windows display settings of its GDI device name (\\.\DISPLAYn); a monitor's device name
    /// (\\.\DISPLAYn\Monitor0) is cut to that. Resolutions are written "WIDTHxHEIGHT", as
    /// SetResolutionAndFrequency parses them.
    /// </summary>
    internal class ResolutionOrientationHelper
    {
        private const int EnumCurrentSettings = -1;
        private const uint CdsUpdateRegistry = 0x01;
        private const int DispChangeSuccessful = 0;

        /// <summary>
        /// Fills each monitor's current resolution, frequency and orientation, and its supported
        /// resolutions keyed by refresh rate.
        /// </summary>
        public void FillResolutionOrientationData(ref List<MonitorInfo> monitorInfoSet)
        {
            foreach (var monitor in monitorInfoSet)
            {
                if (string.IsNullOrEmpty(monitor.DeviceName) || !TryGetMode(monitor.DeviceName, EnumCurrentSettings, out DevMode current))
                {
                    continue;
                }
                monitor.CurrentResolution = $"{current.dmPelsWidth}x{current.dmPelsHeight}";
                monitor.CurrentFrequency = current.dmDisplayFrequency;
                monitor.DisplayOrientation = (DisplayOrientation)current.dmDisplayOrientation;

                var supported = new Dictionary<int, List<string>>();
                for (int modeNumber = 0; TryGetMode(monitor.DeviceName, modeNumber, out DevMode mode); modeNumber++)
                {
                    if (!supported.TryGetValue(mode.dmDisplayFrequency, out List<string> resolutions))
                    {
                        resolutions = new List<string>();
                        supported.Add(mode.dmDisplayFrequency, resolutions);
                    }
                    string resolution = $"{mode.dmPelsWidth}x{mode.dmPelsHeight}";
                    if (!resolutions.Contains(resolution))
                    {
                        resolutions.Add(resolution);
                    }
                }
                monitor.SupportedResolutions = supported;
            }
        }

        /// <summary>
        /// The current value of one property: "WIDTHxHEIGHT", the refresh rate in Hz, or the
        /// DisplayOrientation name; null when the display's settings can't be read.
        /// </summary>
        public string GetDisplayPropertyValue(string deviceName, DisplayProperties property)
        {
            if (string.IsNullOrEmpty(deviceName) || !TryGetMode(deviceName, EnumCurrentSettings, out DevMode mode))
            {
                return null;
            }
            switch (property)
            {
                case DisplayProperties.Resolution:
                    return $"{mode.dmPelsWidth}x{mode.dmPelsHeight}";
                case DisplayProperties.Frequency:
                    return mode.dmDisplayFrequency.ToString();
                case DisplayProperties.Orientation:
                    return ((DisplayOrientation)mode.dmDisplayOrientation).ToString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Applies and stores a new mode. Resolution takes width, height and frequency; Frequency
        /// takes the refresh rate; Orientation takes a DisplayOrientation value, and swaps width
        /// and height when turning between landscape and portrait.
        /// </summary>
        public bool SetDisplayPropertyValue(string deviceName, DisplayProperties property, int[] values)
        {
            if (string.IsNullOrEmpty(deviceName) || values == null || values.Length == 0 || !TryGetMode(deviceName, EnumCurrentSettings, out DevMode mode))
            {
                return false;
            }
            switch (property)
            {
                case DisplayProperties.Resolution:
                    if (values.Length < 3)
                    {
                        return false;
                    }
                    mode.dmPelsWidth = values[0];
                    mode.dmPelsHeight = values[1];
                    mode.dmDisplayFrequency = values[2];
                    mode.dmFields = DM.PelsWidth | DM.PelsHeight | DM.DisplayFrequency;
                    break;
                case DisplayProperties.Frequency:
                    mode.dmDisplayFrequency = values[0];
                    mode.dmFields = DM.DisplayFrequency;
                    break;
                case DisplayProperties.Orientation:
                    // Landscape and LandscapeFlipped are even, the portrait ones odd.
                    if ((mode.dmDisplayOrientation % 2) != (values[0] % 2))
                    {
                        int width = mode.dmPelsWidth;
                        mode.dmPelsWidth = mode.dmPelsHeight;
                        mode.dmPelsHeight = width;
                    }
                    mode.dmDisplayOrientation = values[0];
                    mode.dmFields = DM.DisplayOrientation | DM.PelsWidth | DM.PelsHeight;
                    break;
                default:
                    return false;
            }
            return WinApi.ChangeDisplaySettingsEx(GetGdiDeviceName(deviceName), ref mode, IntPtr.Zero, CdsUpdateRegistry, IntPtr.Zero) == DispChangeSuccessful;
        }

        /// <summary>
        /// The monitor's preferred resolution "WIDTH X HEIGHT": the preferred timing of the EDID
        /// extension block (4K monitors), else the first detailed timing of the base block; empty
        /// when neither is known.
        /// </summary>
        public string GetPreferredResolution(string serialNumber)
        {
            if (!MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo) || monitorInfo == null)
            {
                return string.Empty;
            }
            string preferred = CreatorFactory.EdidReaderInstance.ReadPrefResolution4kMnitors(monitorInfo.UID);
            if (string.IsNullOrEmpty(preferred))
            {
                DetailedTiming timing = monitorInfo.DetailedTimeList?.FirstOrDefault();
                if (timing != null)
                {
                    preferred = $"{timing.Haddr} X {timing.Vaddr}";
                }
            }
            return preferred ?? string.Empty;
        }

        private static bool TryGetMode(string deviceName, int modeNumber, out DevMode mode)
        {
            mode = new DevMode();
            mode.dmSize = (short)Marshal.SizeOf(typeof(DevMode));
            return WinApi.EnumDisplaySettings(GetGdiDeviceName(deviceName), modeNumber, ref mode);
        }

        internal static string GetGdiDeviceName(string deviceName)
        {
            int monitorPart = deviceName.IndexOf('\\', 4);
            return monitorPart > 0 ? deviceName.Substring(0, monitorPart) : deviceName;
        }
    }
}
