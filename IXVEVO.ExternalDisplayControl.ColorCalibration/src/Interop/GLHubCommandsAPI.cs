using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    /// <summary>
    /// GL IO Hub Commands API
    /// </summary>
    public class GLHubCommandsAPI
    {
        /// <summary>
        /// The native library is resolved by file name at the first call, so it must be in the
        /// process search path; a missing file surfaces as DllNotFoundException, not as a result
        /// code.
        /// </summary>
        const string DllPath = "GL_SDK.dll";
        /// <summary>
        /// The managed names InitialzeSDK and UninitialzeSDK differ from the exported names, so the
        /// entry point is given explicitly; renaming these constants breaks the binding.
        /// </summary>
        const string InitializeSDKEntryPoint = "InitializeSDK";
        /// <summary>
        /// Pair every successful initialization with this uninitialize call before the process
        /// releases the library.
        /// </summary>
        const string UninitializeSDKEntryPoint = "UninitializeSDK";

        /// <summary>
        /// Get this API's SDK version
        /// </summary>
        /// <returns>API's SDK version</returns>
        [DllImport(DllPath, EntryPoint = "SDKVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDKVersion();

        /// <summary>
        /// Initialize SDK
        /// </summary>
        /// <returns>GLHubAPICommandResult.Succeeded</returns>
        [DllImport(DllPath, EntryPoint = InitializeSDKEntryPoint, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult InitialzeSDK();

        /// <summary>
        /// Uninitialize SDK
        /// </summary>
        /// <returns>GLHubAPICommandResult.Succeeded</returns>
        [DllImport(DllPath, EntryPoint = UninitializeSDKEntryPoint, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult UninitialzeSDK();

        /// <summary>
        /// Hub USB Selective Suspend
        /// </summary>
        /// <param name="enable">Enable/Disable</param>
        /// <returns></returns>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult UsbSelectiveSuspend(bool enable);

        /// <summary>
        /// Search for the number of Hubs in the environment.
        /// </summary>
        /// <param name="nDetectedCount">Output: Number of detected Hubs</param>
        /// <returns>Successful or failure</returns>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult DetectUsbHub(out int nDetectedCount);

        /// <summary>
        /// Obtain the Discovered Hub List
        /// </summary>
        /// <param name="pDevList">
        /// Output: Hub List, 
        /// The user configures the array pointer first, 
        /// and the configured array size must be greater than or equal to the number of detected Hubs. 
        /// </param>
        /// <param name="nDetectedCount">Input: Number of detected Hubs</param>
        /// <returns>Successful or failure</returns>
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult GetUsbHubList(IntPtr pDevList, int nDetectedCount);

        /// <summary>
        /// Hub gets the number of firmware
        /// </summary>
        /// <param name="dev">Input: Hub object</param>
        /// <param name="nFwCount">Output: The number of firmware retrieved from the Hub</param>
        /// <returns>Successful or failure</returns>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult QueryUsbHubFwCount(ref UsbDeviceInfo dev, out uint nFwCount);

        /// <summary>
        /// Allow CR to communicate with monitor
        /// </summary>
        /// <param name="deviceInfo">USB Devide Info</param>
        /// <param name="setupPacket">USB Control Transfer Setup Packet Data Structure</param>
        /// <param name="pData">Structure of control transport data buffer</param>
        /// <returns>Successful or failure</returns>
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult SendControlPipe(ref UsbDeviceInfo deviceInfo, UsbSetupPacket setupPacket, byte[] pData);

        /// <summary>
        /// Close Control Pipe
        /// </summary>
        /// <param name="deviceInfo">USB Devide Info</param>
        /// <returns>Successful or failure</returns>
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern GLHubAPICommandResult CloseControlPipe(UsbDeviceInfo deviceInfo);
    }
}
