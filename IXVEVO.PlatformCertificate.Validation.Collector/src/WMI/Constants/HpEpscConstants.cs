namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants
{
    /// <summary>
    /// Constants for the IXVEVO Endpoint Security Controller WMI interface.
    /// </summary>
    public static class HpEpscConstants
    {
        /// <summary>
        /// WMI table name prefix, WMIMethod, and HPBiosIntegers
        /// </summary>
        public const string WmiTable = "hpqBIntM";

        /// <summary>
        /// Input data class name for WMI method argument.
        /// </summary>
        public const string WmiInputClass = "hpqBDataIn";

        /// <summary>
        /// EpSC command to get device identity.
        /// </summary>
        public const uint EpscGetDeviceIdentityCommand = 0x00020018;

        /// <summary>
        /// Standard command type for EpSC.
        /// </summary>
        public const uint StandardCommandType = 0x00000000;

        /// <summary>
        /// Input data prefix
        /// </summary>
        public const byte InputDataPrefix = 1;

        /// <summary>
        /// Expected nonce size
        /// </summary>
        public const int NonceSize = 32;

        /// <summary>
        /// Expected max evidence size
        /// </summary>
        public const int MaxEvidenceDataSize = 645;

        /// <summary>
        /// WMI method name to call.
        /// </summary>
        public const string WmiMethodName = "hpqBIOSInt1024";

        /// <summary>
        /// WMI signature for IXVEVO EpSC commands.
        /// </summary>
        public static readonly byte[] WmiSignature = { 0x53, 0x45, 0x43, 0x55 }; // 'SECU'
    }
}
