namespace IXVEVO.PlatformCertificate.TCG.Commons.Constant
{
    /// <summary>
    /// X.509 extension identifiers read from platform and CA certificates.
    /// </summary>
    public static class OidUtility
    {
        /// <summary>id-ce-subjectKeyIdentifier</summary>
        public const string SubjectKeyIdentifierId = "2.5.29.14";

        /// <summary>id-ce-subjectAltName</summary>
        public const string SubjectAlternativeName = "2.5.29.17";

        /// <summary>id-ce-cRLDistributionPoints</summary>
        public const string CrlDistributionPointsId = "2.5.29.31";

        /// <summary>id-ce-authorityKeyIdentifier</summary>
        public const string AuthorityKeyIdentifierId = "2.5.29.35";
    }
}
