/*
 * Mutable holder for parsed boot-log evidence; every property is nullable so unset fields read as
 * null, and the two Ecr fields are dynamic, bound only at run time.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Views
{
    public class EpscBootlogEvidenceView
    {
        public byte? Version { get; set; }

        public dynamic? Ecr0 { get; set; }

        public dynamic? Ecr1 { get; set; }

        public byte[]? Nonce { get; set; }

        public byte[]? AttestationCertDigest { get; set; }

        public string? Uuid { get; set; }

        public byte[]? Signature { get; set; }

        public byte[]? SignedData { get; set; }

        public byte[]? RawData { get; set; }
    }
}
