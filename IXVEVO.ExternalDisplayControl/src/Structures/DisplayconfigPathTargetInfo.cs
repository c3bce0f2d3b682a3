using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// DISPLAYCONFIG_PATH_TARGET_INFO; field order follows the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayconfigPathTargetInfo
    {
        public Luid adapterId;
        public uint id;
        public uint modeInfoIdx;
        public DisplayconfigVideoOutputTechnology outputTechnology;
        public DisplayconfigRotation rotation;
        public DisplayconfigScaling scaling;
        public DisplayconfigRational refreshRate;
        public DisplayconfigScanlineOrdering scanLineOrdering;
        [MarshalAs(UnmanagedType.Bool)]
        public bool targetAvailable;
        public uint statusFlags;
    }
}
