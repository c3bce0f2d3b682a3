namespace IXVEVO.CMSLHelper
{
    using System;
    using System.Runtime.InteropServices;

    [Flags]
    public enum surerecover_prompt_policy : uint
    {
        None                             = 0x00,
        PromptBeforeRecovery             = 0x01,
        PromptOnError                    = 0x02,
        PromptAfterRecover               = 0x04
    };

    // This Techspec, SPM and AD are aligned on the bits definition
    [Flags]
    public enum surerecover_os_flags : uint
    {
        None                              = 0x00,
        NetworkBasedRecovery              = 0x01,
        WiFi                              = 0x02,
        PartitionRecovery                 = 0x04,
        SecureStorage                     = 0x08,
        SecureEraseUnit                   = 0x10,
        Reserved5                         = 0x20,
        RollbackPrevention                = 0x40
    };

    // This Techspec, SPM and AD are aligned on the bits definition
    [Flags]
    public enum surerecover_os_flags_no_reserved : uint
    {
        None                              = 0x00,
        NetworkBasedRecovery              = 0x01,
        WiFi                              = 0x02,
        PartitionRecovery                 = 0x04,
        SecureStorage                     = 0x08,
        SecureEraseUnit                   = 0x10,
        RollbackPrevention                = 0x40
    };

    // This Techspec, SPM and AD are aligned on the bits definition
    [Flags]
    public enum surerecover_re_flags : uint
    {
        None                              = 0x00,
        DRDVD                             = 0x01,
        CorporateReadyWithoutOffice       = 0x02,
        CorporateReadyWithOffice          = 0x04,
        Reserved3                         = 0x08,
        InstallManageabilitySuite         = 0x10,
        InstallSecuritySuite              = 0x20,
        RollbackPrevention                = 0x40,
        Reserved7                         = 0x80,
        EnableOSUpgrade                   = 0x100
    };

    /// <summary>
    /// Same bit values as surerecover_re_flags without the reserved bits 0x08 and 0x80.
    /// </summary>
    [Flags]
    public enum surerecover_re_flags_no_reserved : uint
    {
        None                              = 0x00,
        DRDVD                             = 0x01,
        CorporateReadyWithoutOffice       = 0x02,
        CorporateReadyWithOffice          = 0x04,
        InstallManageabilitySuite         = 0x10,
        InstallSecuritySuite              = 0x20,
        RollbackPrevention                = 0x40,
        EnableOSUpgrade                   = 0x100
    };
    

    /// <summary>
    /// Erase bits start at 0x10. The lower four bits are not defined here.
    /// </summary>
    [Flags]
    public enum surerecover_erase_policy : uint
    {
        None                              = 0x00,
        EraseSecureStorage                = 0x10,
        EraseSystemDrives                 = 0x20,
    };


    /// <summary>
    /// Day of a sure-recover schedule, one byte: 0 = not scheduled, 1 = Sunday ... 7 = Saturday.
    /// </summary>
    public enum surerecover_day_of_week : byte
    {
        None      = 0,
        Sunday    = 1,
        Monday    = 2,
        Tuesday   = 3,
        Wednesday = 4,
        Thursday  = 5,
        Friday    = 6,
        Saturday  = 7,
    };

    /// <summary>
    /// Four single-byte fields give a packed size of 4 bytes. A window_size of 0 means no schedule,
    /// and the other fields are then ignored.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_schedule_data_t
    {
        /// <summary>
        /// day_of_week must be a byte-sized value to fit the U1 marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public surerecover_day_of_week day_of_week;            // 0 = not scheduled, 1 = Sunday... etc. only valid if window_size > 0
        [MarshalAs(UnmanagedType.U1)]
        public byte hour;                   // 0-23 expected  only valid if window_size > 0
        [MarshalAs(UnmanagedType.U1)]
        public byte minute;                 // 0-59 expected  only valid if window_size > 0
        [MarshalAs(UnmanagedType.U1)]
        public byte window_size;            // number of minutes that comprise the window. only valid if >0
    }


    // Beginning with API version 4.0, image_failover was increased to uint16.  For all previous versions there will be no effect as the values

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_state_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] subsystem_version;          // the protocol version (AB.CD format (major.minor) )
        [MarshalAs(UnmanagedType.U4)]
        public uint nonce;
        [MarshalAs(UnmanagedType.U4)]
        public surerecover_os_flags os_flags;
        [MarshalAs(UnmanagedType.U4)]
        public surerecover_re_flags re_flags;
        /// <summary>
        /// The schedule is embedded inline as 4 bytes, not as a pointer.
        /// </summary>
        public surerecover_schedule_data_t schedule;
        [MarshalAs(UnmanagedType.U4)]
        public uint flags;                         // Bitfield depicting different flags

        /// <summary>
        /// The failover counts are 16 bits each.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public ushort image_failover;               // number of failover locations handled by the IXVEVO SureRecover image (might be more than agent). this value can also represent MAX_IMAGE_FAILOVER_LOCATIONS
        [MarshalAs(UnmanagedType.U2)]
        public ushort agent_failover;               // number of failover locations handled by the IXVEVO SureRecover agent. this value can be up to MAX_AGENT_FAILOVER_LOCATIONS
    }

    /// <summary>
    /// Packed size is 4 + 4 + 4 + 256 = 268 bytes. The reserved array must hold 256 elements when
    /// marshalled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_trigger_payload_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint arp_counter;
        [MarshalAs(UnmanagedType.U4)]
        public uint bios_trigger_flags;
        [MarshalAs(UnmanagedType.U4)]
        public uint re_trigger_flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.I1)]
        public byte[] reserved;   /// UINT8 [256] 
    }

    /// <summary>
    /// Packed size is 4 + 4 = 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_schedule_data_payload_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint nonce;
        public surerecover_schedule_data_t schedule;
    }

    /// <summary>
    /// Packed size is 4 + 4 + 4 = 12 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_configuration_payload_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint arp_counter;
        [MarshalAs(UnmanagedType.U4)]
        public surerecover_os_flags os_flags;
        [MarshalAs(UnmanagedType.U4)]
        public surerecover_re_flags re_flags;
    }

    /// <summary>
    /// The two strings are marshalled as BSTR pointers, so the native struct holds a ushort
    /// followed by two pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerecover_failover_configuration_t
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort version;                     // @link version @endlink

        [MarshalAs(UnmanagedType.BStr)]
        public string username;

        [MarshalAs(UnmanagedType.BStr)]
        public string url;
    }
}
