using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// The Win32 MONITORINFOEX; Size must be set to the marshalled size before GetMonitorInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MonitorInfoEx
    {
        public int Size;
        public Rect Monitor;
        public Rect WorkArea;
        public uint Flags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
    }

    /// <summary>
    /// Bits of MonitorInfoEx.Flags.
    /// </summary>
    public enum MonitorFlag : uint
    {
        MONITORINFOF_PRIMARY = 1
    }
}
