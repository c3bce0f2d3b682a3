namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.CertificateChainInfo
{
    /// <summary>
    /// Platform certificate information report model.
    /// </summary>
    public class PlatformCertificateInfo
    {
        public string Name { get; set; } = string.Empty;
        public List<string> Issuers { get; set; } = [];

        ///<summary>
        /// Prpperty from the platform cert that contains the Epsc device id cert digest i.e. SHA384 with cert.raw.data
        ///</summary>
        public string EpscDevIdCertSha384DigestProperty { get; set; } = string.Empty;
      
        /// <summary>
        /// Object-typed result so a skip marker or message can be stored as well as a boolean.
        /// </summary>
        public object? EpscDeviceIdCertDigestInPlatCert { get; set; }

        ///<summary>
        /// Prpperty from the platform cert that contains the UUID i.e. SHA256 of <EpscEvidencekUUID + InputUUID> from the SAN
        ///</summary>
        public string PlatCertUuidProperty { get; set; } = string.Empty;

        /// <summary>
        /// Kept apart from the input UUID check so each source of the UUID can pass or fail on its
        /// own.
        /// </summary>
        public object? EpscEvidenceUuidInPlatCert { get; set; }
        public object? InputUuidInPlatCert { get; set; }
        public object? CertificateValidity { get; set; }
    }
}
