/*
 * Declares a COM camera-control interface, so a device object can be cast to it and its pan, tilt
 * and zoom ranges read, values set and values read back. Because of PreserveSig, each method
 * returns its raw HRESULT instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Interfaces
{
    [ComVisible(true), ComImport,
     Guid("C6E13370-30AC-11d0-A18C-00A0C9118956"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMCameraControl
    {
        /// <summary>
        /// COM calls these methods by vtable slot, so their declared order must not change.
        /// </summary>
        [PreserveSig]
        int GetRange([In] CameraControlProperty Property, [In, Out] ref int pMin, [In, Out] ref int pMax,
            [In, Out] ref int pSteppingDelta, [In, Out] ref int pDefault, [In, Out] ref CameraControlFlags pCapsFlag);

        [PreserveSig]
        int Set([In] CameraControlProperty Property, [In] int lValue, [In] CameraControlFlags Flags);

        [PreserveSig]
        int Get([In] CameraControlProperty Property, [In, Out] ref int lValue, [In, Out] ref CameraControlFlags Flags);

    }
}
