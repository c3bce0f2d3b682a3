namespace IXVEVO.CMSLHelper
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The marshalled size is exactly 4096 bytes. The array must hold 4096 elements when marshalled
    /// to native code, or marshalling throws.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct opaque4096_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096, ArraySubType = UnmanagedType.I1)]
        public byte[] raw; // [CONCEAL_4096] opaque 4096 byte type used for opaque encryption blob
    }

    /// <summary>
    /// Stored as one byte so it fits the single-byte state field of provisioning_data_t.
    /// </summary>
    public enum provisioning_state_t : byte
    {
        NotConfigured = 0,
        Provisioned = 1,
        ProvisioningInProgress = 2,
    };

    /// <summary>
    /// Packed layout is 1 + 2 + 2 + 4 + 4 + 256 + 256 = 525 bytes. Reordering fields or changing a
    /// MarshalAs type breaks the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct provisioning_data_t
    {
        [MarshalAs(UnmanagedType.U1)]
        public provisioning_state_t state;                              // provisioning state
        /// <summary>
        /// Two bytes: the first is the major version and the second is the minor.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] subsystem_version;                       // [CONCEAL_2] the protocol version (AB.CD format (major.minor) )
        [MarshalAs(UnmanagedType.U2)]
        public ushort reserved;                                     // [CONCEAL_2] reserved

        /// <summary>
        /// Marshalled as four bytes to match the uint feature enum.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public secureplatform_features_t features_in_use;          // [CONCEAL_4] list of responsive features that are in use (based on provided private keys)

        [MarshalAs(UnmanagedType.U4)]
        public uint arp_counter;    // the current SPM ARP/Module counter
        /// <summary>
        /// 256 bytes matches a 2048-bit RSA modulus.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.I1)]
        public byte[] kek_mod;                                    // KEK public key modulus bytes, will match the KEK or will be 0
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.I1)]
        public byte[] sk_mod;                                     // SK public key modulus bytes, should always match the SK
    }

    /// <summary>
    /// Packed size is 4 + 256 = 260 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sk_provisioning_payload_t
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint counter;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.I1)]
        public byte[] mod;     /// RSA modulus.
    }
}
