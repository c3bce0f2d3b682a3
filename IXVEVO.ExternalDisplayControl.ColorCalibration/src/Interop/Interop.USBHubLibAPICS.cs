/*
 * Binds native functions of RealtekCalib.dll through P/Invoke with the cdecl calling convention,
 * and adds no managed logic. Blittable arrays are pinned and passed as bare pointers, so the
 * native side gets no length and buffer sizes rest with the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    public static class RealtekCalibrationApi
    {
        /// <summary>
        /// Resolved through the normal DLL search on the first call. A missing file surfaces as a
        /// DllNotFoundException at that call.
        /// </summary>
        private const string DllPath = "RealtekCalib.dll";

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdGetAuthorizeKey(byte[] version, byte[] keyArray);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdSetAuthorizationPrivateKey(byte[] fwKey, byte[] userKey);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte rtdGetAuthorization();

        /// <summary>
        /// With default marshalling the bool return is read as a 4-byte Win32 BOOL, where any
        /// nonzero value means true.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool rtdCheckAuthorization(byte[] key, byte[] response);

	    [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdReset();

        /// <summary>
        /// The caller allocates the memory behind this pointer, keeps it valid during the call and
        /// frees it afterwards.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdSetStart(IntPtr Setting);

        /// <summary>
        /// A float[,] is passed as one contiguous row-major block, so element [i, j] sits at offset
        /// i * columns + j.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdSetBatchLvxy(float[,] measurements);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern float rtdGetAdjustLuminance(float targetLv, float[,] measurements);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdSaveMeasureData(Common.Lvxy Lvxy, int ucColorIndex);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rtdGetGammaTable(byte[] Command);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte rtdCalculateTotalCheckSum(byte ucType);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdGetColorMatrix(byte[] Command);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rtdGetEOTFTable(byte[] Command);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdVerifySetWhiteLv(float fLv);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdVerifySetMinLv(float fLv);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdSetMinMaxLv(float[] Batch);

        /// <summary>
        /// Both arguments are raw pointers whose unmanaged memory the caller allocates and frees.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rtdVerifyGetValues(IntPtr strInput, IntPtr strOutput);
    }
}
