/*
 * Binds native exports whose names start with sp_get_osr, sp_set_osr, sp_set_failover and sp_osr.
 * Each is declared once for dfmbios32.dll and once for dfmbios64.dll, and a process can load only
 * the DLL matching its bitness, so callers must pick the 32 or 64 variant. Getters fill a struct
 * or an opaque buffer passed by ref; setters take a byte array plus an explicit size. Every call
 * returns the native int status unchanged and reports a secondary code through extended_result.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    public static class DfmNativeSureRecover
    {
        /// <summary>
        /// surerecover_state_t is marshalled in and back out through [In, Out] ref, so the caller
        /// sees whatever the native call writes into it.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_osr_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_state32([In, Out] ref surerecover_state_t data, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_osr_state", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_state64([In, Out] ref surerecover_state_t data, [In, Out] ref int extended_result);        

        /// <summary>
        /// agent is a C# bool, which P/Invoke passes by default as a four-byte Win32 BOOL (0 or 1),
        /// not as a single byte. index is one byte, so it ranges from 0 through 255.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_osr_failover", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_failover_configuration32([In] bool agent, [In] byte index, [In, Out] ref surerecover_failover_configuration_t data, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_osr_failover", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_failover_configuration64([In] bool agent, [In] byte index, [In, Out] ref surerecover_failover_configuration_t data, [In, Out] ref int extended_result);

        /// <summary>
        /// The byte array is pinned for the duration of the call and only its address crosses over,
        /// so data_size carries the length and must not exceed data.Length. Every setter from here
        /// down to the trigger and service-event bindings has this same data, data_size,
        /// extended_result shape.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_deprovision_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_deprovision_opaque32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_deprovision_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_deprovision_opaque64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_os_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_osr_provisioning32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_os_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_osr_provisioning64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_re_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_re_provisioning32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_re_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_re_provisioning64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        /// <summary>
        /// The export here is named sp_set_failover_os_opaque rather than following the sp_set_osr_
        /// pattern. The EntryPoint string must match the DLL export exactly, so the C# method name
        /// can change but this string cannot.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_failover_os_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_osr_failover32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_failover_os_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_osr_failover64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_schedule_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_schedule32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_schedule_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_schedule64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        /// <summary>
        /// Unlike the setters, this binding uses CharSet.Ansi, so username, password and url are
        /// converted to narrow strings in the system ANSI code page. Because ThrowOnUnmappableChar
        /// = false, characters with no mapping are replaced silently instead of raising an
        /// exception. A null string reaches native code as a null pointer. ok is pinned and read
        /// using ok_size, which must not exceed ok.Length.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_osr_provisioning_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_provisioning_opaque32([In] UInt32 nonce, [In] UInt16 version, [In] byte[] ok, [In] uint ok_size,
                                                                       [In] string username, [In] string password, [In] string url, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);

        /// <summary>
        /// This must keep the same parameter list as the 32-bit binding above, since both resolve
        /// the same export name in their respective DLLs.
        /// </summary>
        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_osr_provisioning_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_provisioning_opaque64([In] UInt32 nonce, [In] UInt16 version, [In] byte[] ok, [In] uint ok_size, 
                                                                       [In] string username, [In] string password, [In] string url, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);

        /// <summary>
        /// The three strings again use CharSet.Ansi. index is passed as one byte, as in
        /// get_surerecover_failover_configuration, and data_len travels both ways by ref alongside
        /// the data buffer.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_get_osr_failover_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_failover_opaque32([In] UInt32 nonce, [In] UInt16 version, [In] byte index, [In] string username, [In] string password, [In] string url, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);
        
        [DllImport("dfmbios64.dll", EntryPoint = "sp_get_osr_failover_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int get_surerecover_failover_opaque64([In] UInt32 nonce, [In] UInt16 version, [In] byte index, [In] string username, [In] string password, [In] string url, [In, Out] ref opaque4096_t data, [In, Out] ref int data_len, [In, Out] ref int extended_result);
        
        /// <summary>
        /// CharSet.Unicode has no effect on these setters, because they take no string parameters
        /// and CharSet does not change how byte arrays or ints are marshalled.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_configuration_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_configuration32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_configuration_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_configuration64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        /// <summary>
        /// The trigger setter follows the same byte-array contract as the deprovision setter.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_set_osr_trigger_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_trigger32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_set_osr_trigger_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int set_surerecover_trigger64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        /// <summary>
        /// This binds the only export in this class that starts with sp_osr instead of sp_get or
        /// sp_set.
        /// </summary>
        [DllImport("dfmbios32.dll", EntryPoint = "sp_osr_raise_service_event_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int raise_surerecover_service_event_opaque32([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);

        [DllImport("dfmbios64.dll", EntryPoint = "sp_osr_raise_service_event_opaque", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true, ThrowOnUnmappableChar = false)]
        public static extern int raise_surerecover_service_event_opaque64([In] byte[] data, [In] int data_size, [In, Out] ref int extended_result);
    }
}
