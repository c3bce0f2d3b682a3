using System.Collections.Generic;
using IXVEVO.ExternalDisplayControl.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// vcp master features for a monitor
    /// </summary>
    public class VCPMasterFeature
    {
        /// <summary>
        /// Gets or sets Master feature value
        /// </summary>
        public VCPMasterFunction MasterFeature { get; set; }

        /// <summary>
        /// Gets or sets Feature name
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// Gets or sets description about the feature
        /// </summary>
        public string FeatureDescription { get; set; }

        /// <summary>
        /// Gets or sets type of the feature (Eg: continuous or non-continuous)
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public FeatureType FeatureType { get; set; }

        /// <summary>
        /// Gets or sets collection of sub features
        /// </summary>
        public List<VCPSubFunction> SubFeatures { get; set; }

        /// <summary>
        /// Gets or sets vcp code of a feature
        /// </summary>
        public string VCPCode { get; set; }
    }
}
