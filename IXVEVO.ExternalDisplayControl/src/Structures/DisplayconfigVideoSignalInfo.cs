using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// DISPLAYCONFIG_VIDEO_SIGNAL_INFO; field order follows the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayconfigVideoSignalInfo
    {
        public ulong pixelRate;
        public DisplayconfigRational hSyncFreq;
        public DisplayconfigRational vSyncFreq;
        public Displayconfig2Dregion activeSize;
        public Displayconfig2Dregion totalSize;
        public uint videoStandard;
        public DisplayconfigScanlineOrdering scanLineOrdering;
    }
}
