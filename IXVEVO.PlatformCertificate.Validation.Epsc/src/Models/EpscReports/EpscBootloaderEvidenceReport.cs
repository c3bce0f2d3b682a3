using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.CertificateChainInfo;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.Digests;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports
{
    /// <summary>
    /// Top-level report model for Epsc Bootloader evidence validation.
    /// </summary>
    public class EpscBootloaderEvidenceReport
    {
        public string ReportType { get; set; } = "IXVEVO EpSC Bootloader Evidence Report";
        /// <summary>
        /// Starts false and starts with all tests passed; the report becomes meaningful only once
        /// the validator has set these flags.
        /// </summary>
        public bool AllTestsRun { get; set; } = false;
        public bool AllTestsPassed { get; set; } = true;
        
        /// <summary>
        /// Gets or sets the trust anchor thumbprint used for validation.
        /// </summary>
        public string TrustAnchor { get; set; } = string.Empty;
        
        /// <summary>
        /// Gets or sets the EpSC part revision information.
        /// </summary>
        public string EpscPartRevision { get; set; } = string.Empty;
        
        /// <summary>
        /// Reference Nonce - the expected nonce value for validation
        /// </summary>
        public string ReferenceNonce { get; set; } = string.Empty;
        
        /// <summary>
        /// Nonce value from the EpSC evidence
        /// </summary>
        public string EpscEvidenceNonce { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the result of comparing the reference nonce with the evidence.
        /// </summary>
        public object? ReferenceNonceInEvidence { get; set; }

        /// <summary>
        /// Reference UUID - the expected UUID value for validation
        /// </summary>
        public string ReferenceUuid { get; set; } = string.Empty;

        /// <summary>
        /// UUID value from the EpSC evidence
        /// </summary>
        public string EpscEvidenceUuid { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the result of comparing the reference UUID with the evidence.
        /// </summary>
        public object? ReferenceUuidInEvidence { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the evidence signature is valid.
        /// </summary>
        public object? EvidenceSignatureValid { get; set; }
        
        /// <summary>
        /// Gets or sets the attestation certificate digest present in the evidence.
        /// </summary>
        public string AttestationCertDigestInEvidence { get; set; } = string.Empty;
        
        /// <summary>
        /// Gets or sets a value indicating whether the attestation certificate digest matches.
        /// </summary>
        public object? AttestationCertDigestMatchesEvidence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device ID certificate digest matches.
        /// </summary>
        public object? DeviceIdCertDigestMatchesEvidence { get; set; }

        /// <summary>
        /// Gets or sets the firmware security posture.
        /// </summary>
        public EpscFirmwareSecurityPosture EpscFirmwareSecurityPosture { get; set; } = new();

        /// <summary>
        /// Gets or sets the digests in the evidence.
        /// </summary>
        public DigestsCollection DigestsInEvidence { get; set; } = new();

        /// <summary>
        /// Gets or sets the certificate chain evaluation.
        /// </summary>
        public CertificateChain CertificateChainEvaluated { get; set; } = new();

        /// <summary>
        /// Gets or sets a value indicating whether EPSC certificate chain evaluation tests are valid.
        /// </summary>
        public object? EpscCertChainTests { get; set; }

        /// <summary>
        /// Lists names of failed and skipped checks; both start empty.
        /// </summary>
        public List<string> FailedTests { get; set; } = [];

        public List<string> SkippedTests { get; set; } = [];
    }
}
