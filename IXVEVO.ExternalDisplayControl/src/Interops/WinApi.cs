/*
 * Gathers the Win32 signatures used to reach monitors: DDC/CI feature reads, writes and capability
 * queries through dxva2, and display enumeration, mode changes and path queries through user32.
 * DPI, device notifications, window messaging and Authenticode checks come from the other system
 * DLLs. A physical monitor handle is found by visiting HMONITORs with EnumDisplayMonitors,
 * counting them with GetNumberOfPhysicalMonitorsFromHMONITOR, then filling an array with
 * GetPhysicalMonitorsFromHMONITOR; the dxva2 feature calls take that physical handle. Two wrappers
 * turn native results into IntPtr values.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Structures;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IXVEVO.ExternalDisplayControl.Interops
{
    /// <summary>
    /// Callback of EnumDisplayMonitors; returning false stops the enumeration.
    /// </summary>
    internal delegate bool MonitorEnumDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref Rect lprcMonitor, IntPtr dwData);

    /// <summary>
    /// Win32 calls for monitor control: DDC/CI through dxva2, display enumeration and configuration
    /// through user32, DPI through shcore and signature checks through wintrust.
    /// </summary>
    internal static class WinApi
    {
        #region dxva2

        /// <summary>
        /// pvct receives the VCP code type (momentary or set parameter); pass the physical monitor
        /// handle here, not the HMONITOR from enumeration.
        /// </summary>
        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetVCPFeatureAndVCPFeatureReply(IntPtr hMonitor, byte bVCPCode, ref IntPtr pvct, out int pdwCurrentValue, out int pdwMaximumValue);

        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetVCPFeature(IntPtr hMonitor, byte bVCPCode, int dwNewValue);

        /// <summary>
        /// The length comes back through ref, counted in characters; it sizes both the
        /// StringBuilder and the last argument of the call below.
        /// </summary>
        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetCapabilitiesStringLength(IntPtr hMonitor, ref uint pdwCapabilitiesStringLengthInCharacters);

        /// <summary>
        /// The capability string is ASCII; the buffer must hold the length from GetCapabilitiesStringLength.
        /// </summary>
        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CapabilitiesRequestAndCapabilitiesReply(IntPtr hMonitor, [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pszASCIICapabilitiesString, uint dwCapabilitiesStringLengthInCharacters);

        /// <summary>
        /// First of two steps: the count returned here sizes the PhysicalMonitor array, and the
        /// same count goes to the call below.
        /// </summary>
        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetNumberOfPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, ref uint pdwNumberOfPhysicalMonitors);

        /// <summary>
        /// [Out] makes the marshaller copy the filled entries back into the caller's array after
        /// the call.
        /// </summary>
        [DllImport("dxva2.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, uint dwPhysicalMonitorArraySize, [Out] PhysicalMonitor[] pPhysicalMonitorArray);

        #endregion

        #region user32

        /// <summary>
        /// With hdc and lprcClip both IntPtr.Zero, every monitor on the virtual desktop is visited;
        /// dwData reaches the callback unchanged.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumDelegate lpfnEnum, IntPtr dwData);

        /// <summary>
        /// MonitorInfoEx's size field must be set to its marshalled size before the call, or it
        /// fails; CharSet.Unicode binds GetMonitorInfoW, so the device name is UTF-16.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, ref MonitorInfoEx lpmi);

        /// <summary>
        /// iDevNum counts up from 0 until the call returns false; a null lpDevice lists adapters,
        /// while an adapter name lists the monitors on it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DisplayDevice lpDisplayDevice, uint dwFlags);

        /// <summary>
        /// DevMode lays its strings out one byte per character, so the ANSI entry points are used.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DevMode lpDevMode);

        /// <summary>
        /// Returns a DISP_CHANGE code, 0 meaning success, not a bool; dwflags decides whether the
        /// mode is only tested, applied, or also stored.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        internal static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DevMode lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);

        /// <summary>
        /// Returns a Win32 error code, 0 on success; if the display setup changes before
        /// QueryDisplayConfig runs, that call reports an insufficient buffer and both calls have to
        /// be made again.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int GetDisplayConfigBufferSizes(QueryDeviceConfigFlags flags, out uint numPathArrayElements, out uint numModeInfoArrayElements);

        /// <summary>
        /// This overload with an out topology is for the current-database query; the counts are ref
        /// because the call lowers them to the number of entries filled.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int QueryDisplayConfig(QueryDeviceConfigFlags flags, ref uint numPathArrayElements, [Out] DisplayConfigPathInfo[] pathInfoArray,
            ref uint numModeInfoArrayElements, [Out] DisplayConfigModeInfo[] modeInfoArray, out DisplayConfigTopologyId currentTopologyId);

        /// <summary>
        /// For QdcOnlyActivePaths the topology pointer must be null.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int QueryDisplayConfig(QueryDeviceConfigFlags flags, ref uint numPathArrayElements, [Out] DisplayConfigPathInfo[] pathInfoArray,
            ref uint numModeInfoArrayElements, [Out] DisplayConfigModeInfo[] modeInfoArray, IntPtr currentTopologyId);

        /// <summary>
        /// The header's type and size must be set in the struct before the call, since they choose
        /// what is returned; 0 means success.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int DisplayConfigGetDeviceInfo(ref DisplayconfigSourceDeviceName deviceName);

        /// <summary>
        /// Same call for a target: fills the monitor's friendly name and device path for the
        /// adapter and target id given in the header.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int DisplayConfigGetDeviceInfo(ref DisplayconfigTargetDeviceName deviceName);

        /// <summary>
        /// Lets the chosen message reach hWnd from a lower-integrity process despite UIPI; action
        /// picks allow, disallow or reset.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint message, uint action, IntPtr pChangeFilterStruct);

        /// <summary>
        /// Lets the thread that sent the message with SendMessage continue before this handler has
        /// finished.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ReplyMessage(IntPtr lResult);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPosNative(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Returns 1 when the window was moved in the z-order, else 0.
        /// </summary>
        internal static IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
        {
            return SetWindowPosNative(hWnd, hWndInsertAfter, x, y, cx, cy, uFlags) ? new IntPtr(1) : IntPtr.Zero;
        }

        /// <summary>
        /// The filter points to a DEV_BROADCAST structure built by the caller; a zero handle means
        /// failure, and a valid one is later passed to UnregisterDeviceNotification.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, uint flags);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool UnregisterDeviceNotification(IntPtr handle);

        #endregion

        /// <summary>
        /// The runtime may call other Win32 functions between a P/Invoke and this one, so for
        /// imports marked SetLastError, Marshal.GetLastWin32Error gives the dependable code.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern uint GetLastError();

        /// <summary>
        /// Returns an HRESULT, 0 on success; the DPI values are per inch with 96 as 100%, so 144
        /// means 150% scaling.
        /// </summary>
        [DllImport("shcore.dll")]
        internal static extern int GetDpiForMonitor(IntPtr hmonitor, MonitorDPIType dpiType, out uint dpiX, out uint dpiY);

        /// <summary>
        /// Returns 0 when the file's signature is trusted.
        /// </summary>
        [DllImport("wintrust.dll", SetLastError = false)]
        internal static extern uint WinVerifyTrust(IntPtr hwnd, IntPtr pgActionID, IntPtr pWVTData);
    }

    /// <summary>
    /// Keeps the window-long reads apart from WinApi; only the pointer-size dispatcher is visible
    /// outside.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        /// <summary>
        /// GetWindowLongPtr only exists in 64-bit user32, so a 32-bit process uses GetWindowLong.
        /// </summary>
        internal static IntPtr GetWindowLong(IntPtr hWnd, int nIndex)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one; the 32-bit int is
            // widened into an IntPtr so both paths return the same type.
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : new IntPtr(GetWindowLong32(hWnd, nIndex));
        }
    }

    /// <summary>
    /// The data of a WM_COPYDATA message; lpData is read as an ANSI string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CopyDataStruct
    {
        /// <summary>
        /// A value chosen by the sender to tell kinds of data apart.
        /// </summary>
        public IntPtr dwData;
        /// <summary>
        /// Byte count of lpData as the sender gave it.
        /// </summary>
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
