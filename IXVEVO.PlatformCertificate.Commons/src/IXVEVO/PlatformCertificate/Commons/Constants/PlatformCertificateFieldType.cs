namespace IXVEVO.PlatformCertificate.Commons.Constants
{
    /// <summary>
    /// PlatformCertificateFieldType values
    /// </summary>
    public static class PlatformCertificateFieldType
    {
        /// <summary>
        /// The Platform Certificate Field Authority Issuer value
        /// </summary>
        public const string AuthorityIssuer = "Authority Issuer";

        /// <summary>
        /// The Platform Certificate Field Authority Key Identifier value
        /// </summary>
        public const string AuthorityKeyIdentifier = "Authority Key Identifier";

        /// <summary>
        /// The Platform Certificate Field Feature Byte value
        /// </summary>
        public const string FeatureByte = "Feature Byte";

        /// <summary>
        /// The Platform Certificate Field Manufacturer value
        /// </summary>
        public const string Manufacturer = "Manufacturer";

        /// <summary>
        /// The Platform Certificate Field Model value
        /// </summary>
        public const string Model = "Model";

        /// <summary>
        /// The Platform Certificate Field Revision value
        /// </summary>
        public const string Revision = "Revision";

        /// <summary>
        /// The Platform Certificate Field Serial value
        /// </summary>
        public const string Serial = "Serial";

        /// <summary>
        /// The Platform Certificate Field Subject Key Identifier value
        /// </summary>
        public const string SubjectKeyIdentifier = "Subject Key Identifier";

        /// <summary>
        /// The Platform Certificate Field UUID value
        /// </summary>
        public const string Uuid = "UUID";
    }
}
