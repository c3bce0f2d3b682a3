/*
 * Describes one physical monitor for native interop: its handle and a description marshalled
 * inline as a fixed 128-character string.
 */
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PhysicalMonitor
    {
        /// HANDLE->HPHYSICALMONITOR
        public System.IntPtr hPhysicalMonitor;

        /// WCHAR[128]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szPhysicalMonitorDescription;
    }
}
