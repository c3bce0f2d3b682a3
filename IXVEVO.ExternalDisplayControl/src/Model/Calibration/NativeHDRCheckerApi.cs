using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Structures;
using IXVEVO.ExternalDisplayControl.Utilities;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// Reads whether Windows runs a monitor in HDR (advanced colour) mode, from the active display
    /// path whose source is the monitor's GDI device.
    /// </summary>
    internal static class NativeHDRCheckerApi
    {
        private const uint AdvancedColorEnabled = 0x2;

        /// <param name="monitorHandle">The physical-monitor handle that the enumerator keeps on the monitor's <see cref="MonitorInfo"/>.</param>
        internal static bool IsHDRModeEnabled(IntPtr monitorHandle)
        {
            string deviceName = MonitorHelper.Instance.MonitorListDetails?.FirstOrDefault(x => x.MonitorHandle == monitorHandle)?.DeviceName;
            if (deviceName == null ||
                WinApi.GetDisplayConfigBufferSizes(QueryDeviceConfigFlags.QdcOnlyActivePaths, out uint pathCount, out uint modeCount) != 0)
            {
                return false;
            }
            DisplayConfigPathInfo[] paths = new DisplayConfigPathInfo[pathCount];
            DisplayConfigModeInfo[] modes = new DisplayConfigModeInfo[modeCount];
            if (WinApi.QueryDisplayConfig(QueryDeviceConfigFlags.QdcOnlyActivePaths, ref pathCount, paths, ref modeCount, modes, IntPtr.Zero) != 0)
            {
                return false;
            }
            foreach (DisplayConfigPathInfo path in paths.Take((int)pathCount))
            {
                DisplayconfigSourceDeviceName source = new DisplayconfigSourceDeviceName();
                source.header.type = DisplayconfigDeviceInfoType.DisplayconfigDeviceInfoGetSourceName;
                source.header.size = (uint)Marshal.SizeOf<DisplayconfigSourceDeviceName>();
                source.header.adapterId = path.sourceInfo.adapterId;
                source.header.id = path.sourceInfo.id;
                if (WinApi.DisplayConfigGetDeviceInfo(ref source) != 0 || source.viewGdiDeviceName != ResolutionOrientationHelper.GetGdiDeviceName(deviceName))
                {
                    continue;
                }
                AdvancedColorInfo color = new AdvancedColorInfo();
                color.header.type = DisplayconfigDeviceInfoType.DisplayconfigDeviceInfoGetAdvancedColorInfo;
                color.header.size = (uint)Marshal.SizeOf<AdvancedColorInfo>();
                color.header.adapterId = path.targetInfo.adapterId;
                color.header.id = path.targetInfo.id;
                return DisplayConfigGetDeviceInfo(ref color) == 0 && (color.value & AdvancedColorEnabled) != 0;
            }
            return false;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct AdvancedColorInfo
        {
            public DisplayconfigDeviceInfoHeader header;
            public uint value;
            public uint colorEncoding;
            public uint bitsPerColorChannel;
        }

        [DllImport("user32.dll")]
        private static extern int DisplayConfigGetDeviceInfo(ref AdvancedColorInfo advancedColorInfo);
    }
}
