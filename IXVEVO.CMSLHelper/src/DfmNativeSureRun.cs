/*
 * Binds the native state query and manifest setter exports, each in a 32-bit and a 64-bit DLL
 * variant that callers choose by their process bitness.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    public static class DfmNativeSureRun
    {
        /// <summary>
        /// include_manifest comes after the ref parameters and is passed as a four-byte Win32 BOOL.
        /// Its position must match the native parameter order, since arguments are matched purely
        /// by position.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_sr_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerun_state32([In, Out] ref surerun_state_t data, [In, Out] ref int extended_result, bool include_manifest);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_sr_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerun_state64([In, Out] ref surerun_state_t data, [In, Out] ref int extended_result, bool include_manifest);                

        /// <summary>
        /// Only the pinned array's address reaches native code, so data_size must stay within
        /// data.Length.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_sr_manifest_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surererun_manifest32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_sr_manifest_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surererun_manifest64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);
    }
}
