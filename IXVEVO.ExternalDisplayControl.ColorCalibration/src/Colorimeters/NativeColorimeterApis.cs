/*
 * Declares native entry points for five measuring-device libraries, one static class per DLL, each
 * bound with the cdecl convention and loaded by file name. The wrappers add no logic: devices come
 * back as IntPtr handles or int ids that later calls take and that are released with the matching
 * close or delete function. Some calls report status as int or uint codes, others as bool, which
 * by default marshals from a 4-byte Win32 BOOL. Output values are written through ref or out
 * parameters supplied by the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters
{
    /// <summary>
    /// P/Invoke bindings to the Klein K-10 colorimeter library (KClmtr), as KleinColorimeter calls it.
    /// </summary>
    internal static class NativeKleinApi
    {
        /// <summary>
        /// Loaded on the first call into this class; a missing DLL surfaces as DllNotFoundException
        /// at that call.
        /// </summary>
        private const string DllPath = "KClmtrWrapper.dll";

        /// <summary>
        /// The handle is passed to every other call here and released with DeleteDevice.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CreateDevice();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteDevice(IntPtr device);

        /// <summary>
        /// Takes the port as a plain int.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Connect(IntPtr device, int port);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsPortOpen(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ClosePort(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCalFileId(IntPtr device, int calFileId);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCalFileId(IntPtr device);

        /// <summary>
        /// Fills list with an array of count pointers to "id: name" ANSI strings; 0 on success.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCalFileList(IntPtr device, out IntPtr list, out int count);

        /// <summary>
        /// Receives the pointer and count that GetCalFileList returned, so the strings are released
        /// by the library that produced them.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FreeCalFileList(IntPtr list, int count);

        /// <summary>
        /// The reading is written into x, y and z, which the caller must pass by reference.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Measure(IntPtr device, int average, ref double x, ref double y, ref double z);
    }

    /// <summary>
    /// P/Invoke bindings to the UPRtek spectrometer library, as UprTekColorimeter calls it.
    /// </summary>
    internal static class NativeUprTekApi
    {
        private const string DllPath = "UPRtekAPI.dll";

        /// <summary>
        /// EntryPoint maps this name to the mk_ export; the mk_ declarations further down use their
        /// export names directly.
        /// </summary>
        [DllImport(DllPath, EntryPoint = "mk_Init", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkInit(int createMonitorTask, int monitorTaskPeriodMs);

        [DllImport(DllPath, EntryPoint = "mk_GetDeviceCnt", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MkGetDeviceCnt();

        /// <summary>
        /// With CharSet.Ansi the native side writes into the StringBuilder's buffer, so the caller
        /// must size its capacity for the serial before calling.
        /// </summary>
        [DllImport(DllPath, EntryPoint = "mk_FindFirst", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkFindFirst(StringBuilder serialNumber);

        [DllImport(DllPath, EntryPoint = "mk_FindClose", CallingConvention = CallingConvention.Cdecl)]
        public static extern void MkFindClose();

        /// <summary>
        /// The int returned is the id that the measurement calls and MkCloseSpDev take.
        /// </summary>
        [DllImport(DllPath, EntryPoint = "mk_OpenSpDev", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int MkOpenSpDev(StringBuilder serialNumber);

        [DllImport(DllPath, EntryPoint = "mk_CloseSpDev", CallingConvention = CallingConvention.Cdecl)]
        public static extern void MkCloseSpDev(int id);

        /// <summary>
        /// The exposure limit is in microseconds as an unsigned value.
        /// </summary>
        [DllImport(DllPath, EntryPoint = "mk_Msr_SetMaxExpTime", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkMsrSetMaxExpTime(int id, uint exposureTimeMicrosec);

        [DllImport(DllPath, EntryPoint = "mk_Msr_SetExpMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkMsrSetExpMode(int id, int mode);

        [DllImport(DllPath, EntryPoint = "mk_Msr_AutoDarkCtrl", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkMsrAutoDarkCtrl(int id, int enable);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool mk_senr_Msr_Dark(int id);

        /// <summary>
        /// The frequency is a 16-bit unsigned value.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool mk_Msr_SetLightMode(int id, int mode, ushort frequency);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool mk_Msr_SetLightMode_PreScanPara(int id, int mode, float level);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool mk_Msr_SetAutoExpLevel(int id, ushort autoExposure, int level);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool mk_senr_Msr_Capture(int id, ushort triggerMode, uint exposureTime);

        /// <summary>
        /// dataType selects which single float value is written into data.
        /// </summary>
        [DllImport(DllPath, EntryPoint = "mk_GetData", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool MkGetData(int id, int dataType, ref float data);
    }

    /// <summary>
    /// P/Invoke bindings to the X-Rite i1Display3 SDK, as Xritei1DisplayColorimeter calls it.
    /// Every call returns 0 on success.
    /// </summary>
    internal static class NativeXritei1DisplayApi
    {
        private const string DllPath = "i1d3SDK64.dll";

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3Initialize();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3Destroy();

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint I1d3GetNumberOfDevices();

        /// <summary>
        /// The handle is written through the ref parameter; the int return is the status.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3GetDeviceHandle(uint index, ref IntPtr device);

        /// <summary>
        /// The byte array is marshalled as a pointer to its first element.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3OverrideDeviceDefaults(uint productId, uint value, byte[] key);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3DeviceOpen(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3DeviceClose(IntPtr device);

        /// <summary>
        /// The path is converted to ANSI, so characters outside the system code page do not pass
        /// through unchanged.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3SetCalibrationFromFile(IntPtr device, string path);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3SetMeasurementMode(IntPtr device, int mode);

        /// <summary>
        /// The integration time is given in seconds as a double.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3SetIntegrationTime(IntPtr device, double seconds);

        /// <summary>
        /// XriteXYZ is passed by reference, so its layout must match the native structure.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3MeasureXYZ(IntPtr device, ref XriteXYZ xyz);

        /// <summary>
        /// The position is written into a single byte.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int I1d3ReadDiffuserPosition(IntPtr device, ref byte position);
    }

    /// <summary>
    /// P/Invoke bindings to the X-Rite i1Pro2 library, as Xritei1ProColorimeter calls it. Every
    /// uint result is 0 on success.
    /// </summary>
    internal static class NativeXritei1Pro2Api
    {
        private const string DllPath = "i1Pro64.dll";

        /// <summary>
        /// The handle is returned and the status is written to result, so both must be checked.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFirstDevice(ref uint result);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceOpen(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceClose(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceCalibrate(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Measure(IntPtr device, ref double x, ref double y, ref double z);

        /// <summary>
        /// Unlike the other calls in this class, this returns bool rather than a status code.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckButtonStatus(IntPtr device);
    }

    /// <summary>
    /// P/Invoke bindings to the X-Rite i1Pro3 library, as Xritei1ProColorimeter calls it. Every
    /// uint result is 0 on success.
    /// </summary>
    internal static class NativeXritei1Pro3Api
    {
        private const string DllPath = "i1Pro3.dll";

        /// <summary>
        /// Both the return value and result are uint, matching GetFirstDevice's use of a ref
        /// status.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDeviceCount(ref uint result);

        /// <summary>
        /// Same shape as the Pro2 binding but resolved from a different DLL, so callers pick the
        /// class per device model.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFirstDevice(ref uint result);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceOpen(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceClose(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DeviceCalibrate(IntPtr device);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Measure(IntPtr device, ref double x, ref double y, ref double z);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckButtonStatus(IntPtr device);
    }
}
