using System.Text.RegularExpressions;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Constants
{
    /// <summary>
    /// Constants for EPSC certificate processing
    /// </summary>
    public static class EpscCertificateConstants
    {
        /// <summary>
        /// EPSC Device ID Certificate common name
        /// </summary>
        public const string DeviceIdCertificateName = "IXVEVO EpSC Device ID Certificate";

        /// <summary>
        /// EPSC Attestation Certificate common name
        /// </summary>
        public const string AttestationCertificateName = "IXVEVO EpSC Attestation Certificate";

        /// <summary>
        /// EPSC Device Authentication Certificate common name
        /// </summary>
        public const string DeviceAuthenticationCertificateName = "IXVEVO EpSC Device Authentication Certificate";

        /// <summary>
        /// Standard certificate names that should be found in an EPSC certificate file.
        /// Order reflects the typical construction order of the certificate chain.
        /// </summary>
        public static readonly string[] CertificateNames = {
            DeviceIdCertificateName,
            AttestationCertificateName,
            DeviceAuthenticationCertificateName
        };

        /// <summary>
        /// Expected number of EPSC certificates
        /// </summary>
        public const int ExpectedCertificateCount = 3;

        /// <summary>
        /// Regular expression pattern to extract certificate entries from the unified EPSC certificate file
        /// Matches PEM-encoded certificates
        /// </summary>
        public static readonly Regex CertificatePattern = new Regex(
            @"-+BEGIN CERTIFICATE-+\s*(.*?)\s*-+END CERTIFICATE-+",
            RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Maximum expected size for EPSC certificate file (1MB)
        /// </summary>
        public const long MaxFileSize = 1 * 1024 * 1024;

        /// <summary>
        /// Required nonce size in bytes (256-bit nonce embedded as 32-byte field)
        /// </summary>
        public const int RequiredNonceSize = 32;

        /// <summary>
        /// Expected version for EPSC evidence format
        /// </summary>
        public const byte ExpectedEvidenceVersion = 0x01;

        /// <summary>
        /// Expected Tag value for ECR0 from layout documentation
        /// </summary>
        public const string ExpectedEcr0Tag = "4BA5F0E9";

        /// <summary>
        /// Expected Tag value for ECR1 from layout documentation
        /// </summary>
        public const string ExpectedEcr1Tag = "5C363539";

        /// <summary>
        /// Standard expected evidence total size from layout documentation
        /// </summary>
        public const int StandardEvidenceSize = 645;

        /// <summary>
        /// Gets the certificate name for a given index
        /// </summary>
        public static string GetCertificateName(int index)
        {
            // CertificateNames has three entries, matching ExpectedCertificateCount, but the two
            // are set independently, so adding a name means raising the count as well. The index
            // order is 0 Device ID, 1 Attestation, 2 Device Authentication, the same as
            // BiosCertificateFieldNames.
            if (index >= 0 && index < CertificateNames.Length)
                return CertificateNames[index];
            // Out-of-range indexes get a placeholder instead of an exception, numbered from 1:
            // index 3 gives "Unknown EpSC Certificate #4", and index -1 gives "#0".
            return $"Unknown EpSC Certificate #{index + 1}";
        }

        /// <summary>
        /// Certificate field names in the order they appear in the EPSC BIOS evidence
        /// BIOS returns: [0]=DevID Cert, [1]=Attestation Cert, [2]=Auth Cert
        /// </summary>
        public static readonly string[] BiosCertificateFieldNames = {
            "IXVEVO EpSC Device ID Certificate",      // Array index 0 from BIOS
            "IXVEVO EpSC Attestation Certificate",    // Array index 1 from BIOS
            "IXVEVO EpSC Device Authentication Certificate" // Array index 2 from BIOS
        };
    }

    /// <summary>
    /// Specified values and defaults used in the EpSC Validation process.
    /// </summary>
    public static class EpscValidationConstants
    {
        /// <summary>
        /// Default values for EPSC tests when data is not available
        /// </summary>
        public static class ReportDefaults
        {
            /// <summary>
            /// Default "None" Trust Anchor issuer name when there is no certificate chain to validate.
            /// </summary>
            public const string TrustAnchorNone = "None";
            
            /// <summary>
            /// Platform Certificate Subject Display Name - used in output for display purposes only.
            /// </summary>
            public const string HPPlatformCertificate = "IXVEVO Platform Certificate";

            /// <summary>
            /// Subject Display Name for the EpSC Device ID Certificate.
            /// </summary>
            public const string HPEpscDeviceIdCertificate = "IXVEVO EpSC Device ID Certificate";

            /// <summary>
            /// Subject Display Name for the EpSC Attestation Certificate.
            /// </summary>
            public const string HPEpscAttestationCertificate = "IXVEVO EpSC Attestation Certificate";
        }

        /// <summary>
        /// Fixed text placed in reports where a result is not computed by these checks.
        /// </summary>
        public static class ReportMessages
        {
            /// <summary>
            /// Stands in for a Platform Certificate validity result. The text names a separate
            /// PowerShell command, so renaming that command means updating this string.
            /// </summary>
            public const string PlatformCertificateValidityPending = "Use Invoke-HPCertificateChainValidation to check certificate validity";
        }

        /// <summary>
        /// Constants for test names used in EPSC bootlogevidence validation
        /// </summary>
        public static class TestNames
        {
            /// <summary>
            /// Constants for ECR0-specific test names
            /// </summary>
            public static class Ecr0
            {
                /// <summary>ECR0.Tag test name</summary>
                public const string Tag = "Ecr0.tag";
                
                /// <summary>ECR0.Size test name</summary>
                public const string Size = "Ecr0.size";
                
                /// <summary>ECR0.Version test name</summary>
                public const string Version = "Ecr0.version";
                
                /// <summary>ECR0.Lifecycle test name</summary>
                public const string Lifecycle = "Ecr0.lifecycle";
                
                /// <summary>ECR0.RomHash test name</summary>
                public const string RomHash = "Ecr0.romHash";
                
                /// <summary>ECR0.L0Hash test name</summary>
                public const string L0Hash = "Ecr0.L0Hash";
            }
            
            /// <summary>
            /// Constants for ECR1-specific test names
            /// </summary>
            public static class Ecr1
            {
                /// <summary>ECR1.Tag test name</summary>
                public const string Tag = "Ecr1.tag";
                
                /// <summary>ECR1.Size test name</summary>
                public const string Size = "Ecr1.size";
                
                /// <summary>ECR1.Version test name</summary>
                public const string Version = "Ecr1.version";
                
                /// <summary>ECR1.HeaderVersion test name</summary>
                public const string HeaderVersion = "Ecr1.headerVersion";
                
                /// <summary>ECR1.Reserved test name</summary>
                public const string Reserved = "Ecr1.Reserved";
                
                /// <summary>ECR1.AuthConfig test name</summary>
                public const string AuthConfig = "Ecr1.authConfig";
                
                /// <summary>ECR1.RsaPubKey1Hash test name</summary>
                public const string RsaPubKey1Hash = "Ecr1.rsaPubKey1Hash";
                
                /// <summary>ECR1.RsaPubKey2Hash test name</summary>
                public const string RsaPubKey2Hash = "Ecr1.rsaPubKey2Hash";
                
                /// <summary>ECR1.HssPubKey1Hash test name</summary>
                public const string HssPubKey1Hash = "Ecr1.hssPubKey1Hash";
                
                /// <summary>ECR1.HssPubKey2Hash test name</summary>
                public const string HssPubKey2Hash = "Ecr1.hssPubKey2Hash";
            }
            
            /// <summary>
            /// Constants for ACR0-specific test names
            /// </summary>
            public static class Acr0
            {
                /// <summary>ACR0.Tag test name</summary>
                public const string Tag = "Ecr0.Acr0_tag";
                
                /// <summary>ACR0.Size test name</summary>
                public const string Size = "Ecr0.Acr0_size";
                
                /// <summary>ACR0.Version test name</summary>
                public const string Version = "Ecr0.Acr0_version";
                
                /// <summary>ACR0.JtagEnable1 test name</summary>
                public const string JtagEnable1 = "Ecr0.Acr0_jtagEnable1";
                
                /// <summary>ACR0.JtagEnable2 test name</summary>
                public const string JtagEnable2 = "Ecr0.Acr0_jtagEnable2";
                
                /// <summary>ACR0.UdsWrProtect test name</summary>
                public const string UdsWrProtect = "Ecr0.Acr0_udsWrProtect";
                
                /// <summary>ACR0.UdvWrProtect test name</summary>
                public const string UdvWrProtect = "Ecr0.Acr0_udvWrProtect";
                
                /// <summary>ACR0.UdsValid test name</summary>
                public const string UdsValid = "Ecr0.Acr0_udsValid";
                
                /// <summary>ACR0.UdvValid test name</summary>
                public const string UdvValid = "Ecr0.Acr0_udvValid";

                /// <summary>ACR0.L0Bypass test name</summary>
                public const string L0Bypass = "Ecr0.Acr0_L0bypass";

                /// <summary>ACR0.L0HmacValid test name</summary>
                public const string L0HmacValid = "Ecr0.Acr0_L0hmacValid";

                /// <summary>ACR0.TestInterface test name</summary>
                public const string TestInterface = "Ecr0.Acr0_testInterface";
            }
            
            /// <summary>
            /// These strings are written into reports as test names, so changing a value changes
            /// report output that readers may match on. Only the Device ID and Attestation
            /// certificates have chain tests here. The Device ID certificate is checked as its own
            /// issuer, and the Attestation certificate as issued and signed by it.
            /// </summary>
            public static class CertificateChainTest
            {
                /// <summary>EpscAttestationCert Issued By EpscDeviceIdCert- matching parent DN and child AKId to parentSKId</summary>
                public const string EpscAttestationCertIssuedByDeviceIdCert = "EpscAttestationCertIssuedByDeviceIdCert";

                /// <summary>EpSC Device ID Cert DN values must also match (self-signed CA)</summary>
                public const string EpSCDeviceIdCertIssuerSameAsSubject = "EpSCDeviceIdCertIssuerSameAsSubject";

                /// <summary>Validate EpSC Attestation signed by EpSC Device ID Cert SignatureValue</summary>
                public const string EpscAttestationCertSignatureValid = "EpscAttestationCertSignatureValid";

                /// <summary>Validates the EpSC Device ID Cert signature</summary>
                public const string EpscDeviceIdCertSignatureValid = "EpscDeviceIdCertSignatureValid";
            }

            /// <summary>
            /// Constants for ValidationTests - specific method executions performed during the validation process
            /// Validation tests are methods that validate certificates and evidence.
            /// </summary>
            public static class ValidationTests
            {
                /// <summary>Validates that the provided reference nonce appears in the evidence</summary>
                public const string ReferenceNonceInEvidence = "ReferenceNonceInEvidence";

                /// <summary>Validates that the provided reference UUID appears in the evidence</summary>
                public const string ReferenceUuidInEvidence = "ReferenceUuidInEvidence";
                
                /// <summary>Validates that the provided reference UUID appears in the Platform Certificate</summary>
                public const string ReferenceUuidInPlatCert = "ReferenceUuidInPlatCert";

                /// <summary>Validates the EPSC Device ID Cert digest matches the evidence</summary>
                public const string DeviceIdCertDigestMatchesEvidence = "DeviceIdCertDigestMatchesEvidence";

                /// <summary>Validates the EPSC Attestation Cert digest matches the evidence</summary>
                public const string AttestationCertDigestMatchesEvidence = "AttestationCertDigestMatchesEvidence";

                /// <summary>Validates the platform evidence signature has a valid value for the specified certificate</summary>
                public const string EvidenceSignatureValid = "EvidenceSignatureValid";

                /// <summary>Validates the EPSC certificate chain trust root for a passed-in certificate file</summary>
                public const string EpscCertChainTests = "EpscCertChainTests";

                /// <summary>Validates the Device ID Cert digest appears in the Platform Certificate.</summary>
                public const string EpscDeviceIdCertDigestInPlatCert = "EpscDeviceIdCertDigestInPlatCert";

                /// <summary>Validates the evidence UUID appears in the Platform Certificate.</summary>
                public const string EvidenceUuidInPlatCert = "EvidenceUuidInPlatCert";

                /// <summary>EpSC Evidence Structure Invalid - Invalid EpSC Evidence Claims Structure DER</summary>
                public const string EvidenceStructureInvalid = "EpscEvidenceStructureInvalid";

                /// <summary>
                /// Result name for a Platform Certificate that could not be loaded. Unlike
                /// EvidenceStructureInvalid, whose value carries an "Epsc" prefix, this value
                /// equals the constant name.
                /// </summary>
                public const string PlatformCertificateLoadError = "PlatformCertificateLoadError";
            }
        }

        /// <summary>
        /// Skip messages for EPSC Bootlog Evidence tests only
        /// </summary>
        public static class TestSkippedMessage
        {
            /// <summary>
            /// Every skip message starts with "Not Run", so a report reader can recognise a skipped
            /// test by that prefix, with the suffix giving the reason. This one carries no reason.
            /// </summary>
            public const string DefaultSkipped = "Not Run";
            /// <summary>
            /// For tests that need a reference nonce when the caller supplied none. A supplied
            /// nonce is expected to be RequiredNonceSize (32) bytes.
            /// </summary>
            public const string NonceSkipped = "Not Run - No reference nonce provided";
            /// <summary>
            /// The same text serves the evidence UUID check and the Platform Certificate UUID check
            /// when no reference UUID was supplied.
            /// </summary>
            public const string UuidSkipped = "Not Run - No reference UUID provided";
            /// <summary>
            /// The Attestation certificate is absent from the inputs, as opposed to
            /// AttestationCertSkipped, where one was supplied but failed to load.
            /// </summary>
            public const string AttestationNotProvided = "Not Run - No IXVEVO EpSC Attestation Certificate provided";
            /// <summary>
            /// The certificate was supplied but could not be loaded. It is kept distinct from
            /// AttestationNotProvided so the report tells a missing input from a broken one.
            /// </summary>
            public const string AttestationCertSkipped = "Not Run - Unable to load IXVEVO EpSC Attestation Certificate provided";
            /// <summary>
            /// No EpSC certificate chain is available to run chain or signature tests against.
            /// </summary>
            public const string EpscCertValidationSkipped = "Not Run - No IXVEVO EpSC Certificate Chain to be used";
            /// <summary>
            /// No Platform Certificate, so tests that read the UUID or the Device ID digest from it
            /// have nothing to read.
            /// </summary>
            public const string PlatformCertificateValidationSkipped = "Not Run - No Platform Certificate provided";
            /// <summary>
            /// No Device ID certificate digest, which the digest comparison tests need as their
            /// input.
            /// </summary>
            public const string DeviceIdDigestSkipped = "Not Run - No IXVEVO EpSC Device ID digest available";
        }

    }
}
