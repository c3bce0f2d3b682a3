/*
 * Holds the certificate-chain part of the evidence report: up to three certificate entries, each
 * left null until filled. The attestation and device ID entries share one shape, while the
 * platform entry uses its own.
 */
namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.CertificateChainInfo
{
    /// <summary>
    /// Report models for certificate chain evaluation.
    /// </summary>
    public class CertificateChain
    {
        /// <summary>
        /// Null entries are dropped from the JSON output rather than written as null, so a report
        /// lists only the certificates that were set.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public CertificateInfo? AttestationCert { get; set; }

        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public CertificateInfo? DeviceIdCert { get; set; }

        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public PlatformCertificateInfo? PlatformCert { get; set; }
    }

    /// <summary>
    /// Certificate information report model.
    /// </summary>
    public class CertificateInfo
    {
        public string Name { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
        public string Issuer { get; set; } = string.Empty;
        public string ThumbPrint { get; set; } = string.Empty;
        public string Sha384Digest { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to false, so a certificate entry that is never checked reads as invalid.
        /// </summary>
        public bool CertificateValid { get; set; } = false;
    }
}
