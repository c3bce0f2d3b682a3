using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Model.ColorFilter
{
    /// <summary>
    /// The platform's native color blindness correction (CBC) library: feature status, filter type
    /// and strength. The DLL is resolved by file name from the process search path at first call.
    /// </summary>
    internal static class ColorFilterApi
    {
        private const string DllPath = "ColorFilterApi.dll";

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool GetCBCEnableStatus();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCBCEnableStatus([MarshalAs(UnmanagedType.I1)] bool enable);

        /// <summary>
        /// A ColorFilterPlatformStatus value.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern byte GetCBCPlatformStatus();

        /// <summary>
        /// Strength in percent, 0 to 100.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GetFilterStrength();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetFilterStrength(uint strength);

        /// <summary>
        /// A ColorFilterType value.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern byte GetCBType();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCBType(byte type);
    }
}
