namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Model repr of EPSC evidence + ECR0 + ECR1
    /// </summary>
    public class EpscEvidenceObject
    {
        /// <summary>
        /// Empty
        /// </summary>
        public static readonly EpscEvidenceObject Empty = new();

        /// <summary>
        /// The epsc evidence.
        /// </summary>
        public EpscEvidence EpscEvidence { get; init; } = EpscEvidence.Empty;

        /// <summary>
        /// The ecr0
        /// </summary>
        public Ecr0 Ecr0 { get; init; } = Ecr0.Empty;

        /// <summary>
        /// The ecr1
        /// </summary>
        public Ecr1 Ecr1 { get; init; } = Ecr1.Empty;
    }
}
