using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// vcp sub features for a master feature
    /// </summary>
    public class VCPSubFeature
    {
        /// <summary>
        /// Gets or sets Sub feature
        /// </summary>
        public VCPSubFunction SubFeature { get; set; }

        /// <summary>
        /// Gets or sets Sub Feature name
        /// </summary>
        public string SubFeatureName { get; set; }
    }
}
