namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>HPQ_EPSC_BootlogEvidence</c> WMI class instance.
    /// </summary>
    public class HpEpscBootlogEvidence
    {
        /// <summary>
        /// The nonce.
        /// </summary>
        public byte[] Nonce { get; init; }
        
        /// <summary>
        /// The BootLog evidence data.
        /// </summary>
        public byte[] EvidenceData { get; init; }
    }
}
