/*
 * Declares a fixed 4096-byte inline buffer struct and binds a native export, in 32-bit and 64-bit
 * DLL variants, that takes a file path string and fills a modulus buffer, its size and an
 * exponent.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct arr4k_t
    {
        /// <summary>
        /// ByValArray with SizeConst 4096 embeds exactly 4096 bytes inline. raw must hold 4096
        /// bytes when marshalled in, since a shorter array makes marshalling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096, ArraySubType = UnmanagedType.I1)]
        public byte[] raw;
    }

    public static class X509Utilities
    {
        /// <summary>
        /// file is passed as a UTF-16 string under CharSet.Unicode, and the three ref parameters
        /// are copied back after the call.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "get_public_key_from_pem", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_public_key_from_pem32([In] string file, [In, Out] ref arr4k_t modulus, [In, Out] ref uint modulus_size, [In, Out] ref uint exponent);

        [DllImport("dfmbios64.dll", EntryPoint = "get_public_key_from_pem", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_public_key_from_pem64([In] string file, [In, Out] ref arr4k_t modulus, [In, Out] ref uint modulus_size, [In, Out] ref uint exponent);
    }
}
