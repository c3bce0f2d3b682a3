namespace IXVEVO.PlatformCertificate.Commons.Constants
{
    /// <summary>
    /// PlatformCertificateComponentType values
    /// </summary>
    public static class PlatformCertificateComponentType
    {
        /// <summary>
        /// The Component Type Baseboard value
        /// </summary>
        public const string Baseboard = "Baseboard";

        /// <summary>
        /// The Component Type Bios value
        /// </summary>
        public const string Bios = "BIOS";

        /// <summary>
        /// The Component Type Chassis value
        /// </summary>
        public const string Chassis = "Chassis";

        /// <summary>
        /// The Component Type Cpu value
        /// </summary>
        public const string Cpu = "CPU";

        /// <summary>
        /// The Component Type Gfx value
        /// </summary>
        public const string Gfx = "GFX";

        /// <summary>
        /// The Component Type Ram value
        /// </summary>
        public const string Ram = "RAM";

        /// <summary>
        /// The Component Type Nic value
        /// </summary>
        public const string Nic = "NIC";

        /// <summary>
        /// The Component Type Storage value
        /// </summary>
        public const string Storage = "Storage";
    }
}
