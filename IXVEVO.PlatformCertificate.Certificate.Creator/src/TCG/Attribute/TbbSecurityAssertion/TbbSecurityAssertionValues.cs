/*
 * Takes four independent boolean flags at construction and exposes them through get-only
 * properties, so they cannot change afterwards; any combination of values is accepted.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion
{
    /// <summary>
    /// Immutable holder of four platform security flags, read by the TBB security assertion
    /// attribute builder.
    /// </summary>
    public class TbbSecurityAssertionValues
    {
        /// <summary>
        /// All four parameters are bool, so two arguments passed in the wrong order still compile
        /// and quietly set the wrong flags.
        /// </summary>
        public TbbSecurityAssertionValues(bool isRtmTypeHybrid, bool hasPhysicalTamperProtection,
            bool hasPhysicalTamperDetection, bool hasExternalDmaSupport)
        {
            IsRtmTypeHybrid = isRtmTypeHybrid;
            HasPhysicalTamperProtection = hasPhysicalTamperProtection;
            HasPhysicalTamperDetection = hasPhysicalTamperDetection;
            HasExternalDmaSupport = hasExternalDmaSupport;
        }

        public bool IsRtmTypeHybrid { get; }
        public bool HasPhysicalTamperProtection { get; }
        public bool HasPhysicalTamperDetection { get; }
        public bool HasExternalDmaSupport { get; }
    }
}
