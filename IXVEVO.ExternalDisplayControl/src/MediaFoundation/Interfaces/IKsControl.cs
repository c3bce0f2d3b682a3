/*
 * Declares a kernel-streaming control interface. Property, method and event requests go to a
 * driver as a request structure and its byte length, plus a caller-owned raw buffer and its
 * length. BytesReturned reports how much was used, and the HRESULT comes back instead of an
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using IXVEVO.ExternalDisplayControl.Structures;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Interfaces
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)] 
    [Guid("28F54685-06FD-11D2-B27A-00A0C9223196")] 
    [SuppressUnmanagedCodeSecurity]
    public interface IKsControl
    {
        /// <summary>
        /// PropertyData must point to at least DataLength bytes that stay valid during the call.
        /// PropertyLength gives the size of the request structure passed by ref.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int KsProperty(
            [In] ref KSPROPERTY Property, 
            [In] int PropertyLength, 
            [Out] [In] IntPtr PropertyData, 
            [In] int DataLength,
            [In, Out] ref int BytesReturned);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int KsMethod(
            [In] ref KSMETHOD Method, 
            [In] int MethodLength,
            [Out] [In] IntPtr MethodData, 
            [In]int DataLength,
            [In, Out] ref int BytesReturned);

        /// <summary>
        /// COM binds these methods by vtable position, so KsProperty, KsMethod and KsEvent must
        /// stay in this order.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int KsEvent(
            [In] [Optional] ref KSMETHOD Event,
            [In] int EventLength,
            [Out] [In] IntPtr EventData,
            [In] int DataLength,
            [In, Out] ref int BytesReturned );
    };
}
