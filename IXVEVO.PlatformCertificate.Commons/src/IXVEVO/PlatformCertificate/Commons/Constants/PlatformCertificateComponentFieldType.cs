namespace IXVEVO.PlatformCertificate.Commons.Constants
{
    /// <summary>
    /// PlatformCertificateComponentFieldType values
    /// </summary>
    public static class PlatformCertificateComponentFieldType
    {
        /// <summary>
        /// The Component Field Address value
        /// </summary>
        public const string Address = "Address";

        /// <summary>
        /// The Component Field Manufacturer value
        /// </summary>
        public const string Manufacturer = "Manufacturer";

        /// <summary>
        /// The Component Field Model value
        /// </summary>
        public const string Model = "Model";

        /// <summary>
        /// The Component Field Revision value
        /// </summary>
        public const string Revision = "Revision";

        /// <summary>
        /// The Component Field Serial value
        /// </summary>
        public const string Serial = "Serial";
    }
}
