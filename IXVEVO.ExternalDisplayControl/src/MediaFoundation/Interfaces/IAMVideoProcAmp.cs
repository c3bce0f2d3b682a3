/*
 * Declares the COM video-processing-amplifier interface, so a device object can be cast to it to
 * read ranges, set values and get values. PreserveSig makes each call return its HRESULT, so
 * callers must test the result before trusting the ref outputs.
 */
using System;
using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Interfaces
{
    /// <summary>
    /// Represents the COM interface IAMVideoProcAmp
    /// </summary>
    [ComVisible(true), ComImport,
     Guid("C6E13360-30AC-11d0-A18C-00A0C9118956"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMVideoProcAmp
    {
#pragma warning disable 1591
        /// <summary>
        /// GetRange writes min, max, step, default and capability flags through its ref arguments.
        /// Methods are bound by vtable position, so their order must stay.
        /// </summary>
        [PreserveSig]
        int GetRange([In] VideoProcAmpProperty Property, [In, Out] ref int pMin, [In, Out] ref int pMax,
            [In, Out] ref int pSteppingDelta, [In, Out] ref int pDefault, [In, Out] ref VideoProcAmpFlags pCapsFlag);

        [PreserveSig]
        int Set([In] VideoProcAmpProperty Property, [In] int lValue, [In] VideoProcAmpFlags Flags);

        [PreserveSig]
        int Get([In] VideoProcAmpProperty Property, [In, Out] ref int lValue, [In, Out] ref VideoProcAmpFlags Flags);
#pragma warning restore 1591
    }
}
