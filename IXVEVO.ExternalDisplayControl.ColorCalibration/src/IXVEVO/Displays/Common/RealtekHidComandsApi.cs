/*
 * Uses P/Invoke with the Cdecl convention to bind native HID functions for listing devices,
 * opening and closing one, setting an I2C slave address, and reading or writing I2C data.
 * RH_OpenHid returns an IntPtr of the same kind that the other calls take as pDev.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Displays.Common
{
    public class RealtekHidComandsApi
    {
       private const string DllPath = @"RhHidAPI.dll";


        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint RH_HidI2CConfig(IntPtr pDev, Byte bySlaveAddr, Byte byMemLen = 1, Byte bySpeed = 1);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RH_ListAllHidDev([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ref Device_Info[] devicePtr, ref int dwCount);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RH_OpenHid(uint dwDevInst);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RH_CloseDev(IntPtr pDev);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint RH_HidI2CWrite(IntPtr pDev, uint dwAddr, IntPtr pBuf, uint wlen);

        [DllImport(DllPath, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint RH_HidI2CRead(IntPtr pDev, uint dwAddr, IntPtr pBuf, uint wlen);
    }
}
