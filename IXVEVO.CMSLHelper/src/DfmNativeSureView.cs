/*
 * Binds exports that read state into a ref struct and set it from a desired-state value plus a
 * one-byte visibility, each from both bitness-specific DLLs. Unlike the sp_-prefixed exports,
 * these entry names carry no prefix.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    public static class DfmNativeSureView
    {
        /// <summary>
        /// sureview_state_t travels both ways through [In, Out] ref, and the native return value
        /// comes back unchanged because PreserveSig is true.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "get_sureview_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_sureview_state32([In, Out] ref sureview_state_t data, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "get_sureview_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_sureview_state64([In, Out] ref sureview_state_t data, [In, Out] ref int extended_result);        

        /// <summary>
        /// The desired-state enum is passed by value, not by ref. visibility is a single byte, so
        /// its values are limited to 0 through 255.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "set_sureview_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_sureview_state32([In] sureview_desired_state_t on, [In] byte visibility, [In, Out] ref int extended_result);

        /// <summary>
        /// This must keep the same parameter order and types as the 32-bit binding, because both
        /// resolve the same export name in their own DLLs.
        /// </summary>
        [DllImport("dfmbios64.dll", EntryPoint = "set_sureview_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_sureview_state64([In] sureview_desired_state_t on, [In] byte visibility, [In, Out] ref int extended_result);
    }
}
