namespace IXVEVO.CMSLHelper
{
    using System;
    using System.Runtime.InteropServices;

    [Flags]
    public enum sr_capabilities_t : uint
   {
        None = 0x00000000,
        ManifestEncryptionSupported = 0x00000001,
   };


    [Flags]
    public enum sr_config_t : uint
   {
        None = 0x00000000,
        HibernateOnHeartbearTimeout = 0x00000001
   };


    /// <summary>
    /// Values are explicit because they are compared against states reported by firmware.
    /// </summary>
    public enum sr_activation_state_t : uint
   {
        Deactivated                 = 0x00000000,
        Activated                   = 0x00000001,
        PermanentlyDisabled         = 0x00000002,
        Suspended                   = 0x00000003,
        ActivatedNoManifest         = 0x00000004,
        SecurePlatformNotProvisioned= 0x00000005,
        ActivationInProgress        = 0x00000006,
        RecoveryMode                = 0x00000007
    }

    /// <summary>
    /// The fixed part of the packed layout runs through config_flags. The manifest field is
    /// marshalled as a BSTR pointer, so the native struct holds a pointer rather than the manifest
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct surerun_state_t
    {   
        /// <summary>
        /// Two bytes, major then minor.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] subsystem_version;               // the protocol version (AB.CD format (major.minor) )
        [MarshalAs(UnmanagedType.U4)]
        public sr_activation_state_t activation_state; // SureRun activation state
        [MarshalAs(UnmanagedType.U4)]
        public uint flags;                              // Flags
        [MarshalAs(UnmanagedType.U4)]
        public sr_capabilities_t capabilities;          // Current SureRun capabilities

        // if manifest is present, the following fields will behave as such
        [MarshalAs(UnmanagedType.U4)]
        public uint max_manifest_size;                  // maximum size of the manifest that is currently supported
                                                        // (depends on available storage, size of the encryption package etc.
        [MarshalAs(UnmanagedType.U4)]
        public uint command_counter;                    // SureRun internal counter used by the agent service
        [MarshalAs(UnmanagedType.U4)]
        public sr_config_t config_flags;                // Configuration Flags
        /// <summary>
        /// manifest_size carries the length separately from the string.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string manifest;
        [MarshalAs(UnmanagedType.U4)]
        public uint manifest_size;
        [MarshalAs(UnmanagedType.U4)]
        public uint manifest_was_retrieved;
    }

    // Defined in Techspec
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct surerun_manifestinfo_payload_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint counter;
        /// <summary>
        /// total_size is 16 bits, so it cannot describe more than 65535 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public ushort total_size;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.I1)]

        public byte[] hash;
    }
}
