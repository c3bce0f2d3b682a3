/*
 * Immutable input record for certificate-chain validation: string settings and on/off flags set
 * once through object initializers; as a record, two instances compare equal when all properties
 * match.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs
{
    public record CertificateChainValidationInputs
    {
        /// <summary>
        /// Strings start empty so properties a caller leaves unset are never null.
        /// </summary>
        public CertificateChainValidationInputs()
        {
            Ica = string.Empty;
            Source = string.Empty;
            OssUrl = string.Empty;
            OssClientId = string.Empty;
            OssClientSecret = string.Empty;
        }

        public string Ica { get; init; }

        public string Source { get; init; }

        public bool UseLocal { get; init; }

        public bool UseOnlineCertificateChain { get; init; }

        public bool ValidateRevocation { get; init; }

        public bool UseOssIntegration { get; init; }

        public string OssUrl { get; init; }

        public string OssClientId { get; init; }

        public string OssClientSecret { get; init; }
    }
}
