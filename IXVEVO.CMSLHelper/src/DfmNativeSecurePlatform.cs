/*
 * Binds native provisioning exports, declaring each one twice under the same EntryPoint: once
 * against dfmbios32.dll with a 32 suffix and once against dfmbios64.dll with a 64 suffix. A
 * process can load only the DLL that matches its own bitness, so callers must pick the matching
 * variant. Calling the wrong one throws BadImageFormatException on first use, while the unused DLL
 * is never loaded because DllImport resolves on the first call. Each call returns the native int
 * status unchanged (PreserveSig = true) and writes a second status into extended_result.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    public static class DfmNativeSecurePlatform
    {
        /// <summary>
        /// Because of [In, Out] ref, provisioning_data_t is copied to native memory before the call
        /// and copied back afterwards, so fields set beforehand reach the native side and the
        /// caller sees what it writes.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_provisioning", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_secureplatform_provisioning32([In, Out] ref provisioning_data_t data, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_provisioning", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_secureplatform_provisioning64([In, Out] ref provisioning_data_t data, [In, Out] ref int extended_result);        

        /// <summary>
        /// key is pinned and passed as a bare pointer with no length of its own, so key_length must
        /// not exceed key.Length. password goes across as a UTF-16 string under CharSet.Unicode,
        /// with its length passed separately in password_length.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_ek_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_ek_provisioning_data32([In] byte[] key, [In] int key_length, [In] string password, [In] int password_length, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_ek_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_ek_provisioning_data64([In] byte[] key, [In] int key_length, [In] string password, [In] int password_length, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);        

        /// <summary>
        /// Only the address of data crosses over, so data_size is all the native side has to go on
        /// and must stay within data.Length. set_sk_provisioning below follows the same shape.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_ek_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_ek_provisioning32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_ek_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_ek_provisioning64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);        

        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_sk_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_sk_provisioning32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_sk_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_sk_provisioning64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);
    }
}
