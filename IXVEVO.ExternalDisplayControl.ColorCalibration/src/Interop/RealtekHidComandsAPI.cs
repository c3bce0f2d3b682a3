/*
 * Declares C-calling-convention bindings to a native HID library for listing HID devices, opening
 * one, and writing or reading I2C data through it. RH_OpenHid returns the IntPtr handle that the
 * config, write, read and close calls take as pDev.
 */
using System;
using System.Runtime.InteropServices;
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    /// <summary>
    /// Realtek HID Commands API
    /// </summary>
    public class RealtekHidComandsAPI
    {
        const string DllPath = "RhHidAPI.dll";
        /// <summary>
        /// Omitted trailing arguments each pass 0x01.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 RH_HidI2CConfig(IntPtr pDev, Byte bySlaveAddr, byte byMemLen = 0x01, byte bySpeed = 0x01);

        /// <summary>
        /// The array is marshaled with its length taken from dwCount.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RH_ListAllHidDev([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ref Device_Info[] devicePtr, ref int dwCount);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RH_OpenHid(UInt32 dwDevInst);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RH_CloseDev(IntPtr pDev);

        /// <summary>
        /// pBuf must point to unmanaged memory of at least wlen bytes.
        /// </summary>
        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 RH_HidI2CWrite(IntPtr pDev, UInt32 dwAddr, IntPtr pBuf, UInt32 wlen);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 RH_HidI2CRead(IntPtr pDev, UInt32 dwAddr, IntPtr pBuf, UInt32 wlen);
    }
}
