/*
 * Declares enums and fixed-layout structs for exchanging data with native code. Every struct here
 * uses Pack = 1, so fields sit back to back with no padding, and the marshalled size is just the
 * sum of the field sizes. The native side must read exactly the same byte layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
  //
  // necessary DFM enums
  //
    public enum eventlog_severity_t
  {
    /// <summary>
    /// Each value is a separate bit (1, 2, 4, 8, 16), so values can be OR-ed together; for example
    /// error | warning gives 3.
    /// </summary>
    error = 0x01,
    warning = 0x02,
    informational = 0x04,
    success_audit = 0x08,
    failure_audit = 0x10
  };

    /// <summary>
    /// The uint base keeps each value four bytes wide, which matches the U4 marshalling of the
    /// severity field in bios_log_entry_t.
    /// </summary>
    public enum audit_log_severity_t : uint
  {
    logged_severity_reserved = 0,
    logged_severity_unknown = 1,
    logged_severity_normal = 2,
    logged_severity_low = 3,
    logged_severity_medium = 4,
    logged_severity_high = 5,
    logged_severity_critical = 6,
  }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct authentication_data_t
  {
      [MarshalAs(UnmanagedType.U2)]
    public ushort     password_size;
      /// <summary>
      /// Under the struct's Unicode CharSet this is an inline buffer of 32 UTF-16 characters (64
      /// bytes), making the struct 2 + 64 = 66 bytes. The marshaller null-terminates it, so at most
      /// 31 characters get through. password_size is not filled in from the string.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string password;
    }

    public enum authentication_t : uint
  {
        auth_t_anonymous,
        auth_t_password,
        auth_t_beam,
  }

  /// <summary>
  /// No CharSet is set here; the nested authentication_data_t keeps its own Unicode layout, so the
  /// total is 4 + 66 = 70 bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct bios_credential_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public authentication_t       authentication;
        [MarshalAs(UnmanagedType.Struct)]
        public authentication_data_t data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct bios_log_entry_t
    {
        /// <summary>
        /// With Pack = 1, message_number starts at offset 1, directly after this byte, with no
        /// padding between them.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte status;
        [MarshalAs(UnmanagedType.U4)]
        public uint message_number;
        [MarshalAs(UnmanagedType.Struct)]
        public timestamp_t timestamp;
        [MarshalAs(UnmanagedType.U4)]
        public uint timestamp_is_exact;
        [MarshalAs(UnmanagedType.U4)]
        public powerstate_t system_state_at_event;
        [MarshalAs(UnmanagedType.U4)]
        public uint source_id;
        [MarshalAs(UnmanagedType.U4)]
        public uint event_id;
        [MarshalAs(UnmanagedType.U4)]
        public audit_log_severity_t severity;
        [MarshalAs(UnmanagedType.U1)]
        public byte data_0;
        [MarshalAs(UnmanagedType.U1)]
        public byte data_1;
        [MarshalAs(UnmanagedType.U1)]
        public byte data_2;
        [MarshalAs(UnmanagedType.U1)]
        public byte data_3;
        [MarshalAs(UnmanagedType.U1)]
        public byte data_4;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SureAdminSignatureBlockHeader
    {
        /// <summary>
        /// Offsets under Pack = 1: Version 0, NameLength 1, ValueLength 3, OneTimeUse 5, Nonce 6,
        /// Reserved 10, Target 11, for 27 bytes in all.
        /// </summary>
        public byte Version;
        public UInt16 NameLength;
        public UInt16 ValueLength;
        public byte OneTimeUse;
        public UInt32 Nonce;
        public byte Reserved;
        /// <summary>
        /// Target must be a 16-byte array when the struct is marshalled; a shorter array makes
        /// marshalling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I1)]
        public byte[] Target;
    }
}
