namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Model repr of ECR Digests
    /// </summary>
    public class EcrDigestObject
    {
        /// <summary>
        /// Empty
        /// </summary>
        public static readonly EcrDigestObject Empty = new();

        /// <summary>
        /// Register count
        /// </summary>
        public byte RegisterCount { get; init; }

        /// <summary>
        /// Length of Ecr0
        /// </summary>
        public ushort Ecr0Length { get; init; }

        /// <summary>
        /// Length of Ecr1
        /// </summary>
        public ushort Ecr1Length { get; init; }

        /// <summary>
        /// Ecr0 hash
        /// </summary>
        public byte[] Ecr0 { get; init; } = [];

        /// <summary>
        /// Ecr1 hash
        /// </summary>
        public byte[] Ecr1 { get; init; } = [];
    }
}
