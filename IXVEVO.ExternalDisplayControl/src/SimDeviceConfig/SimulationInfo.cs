/*
 * Groups a device's name, target primaries and gamma. IsValid is true only when all three are
 * valid, checked in that order and stopping at the first failure, and it expects all three to be
 * set.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class SimulationInfo
    {
        [XmlElement("Name", typeof(SimInfoName))]
        public SimInfoName Name { get; set; }

        [XmlElement("TargetPrimaries", typeof(TargetPrimaries))]
        public TargetPrimaries TargetPrimaries { get; set; }

        [XmlElement("Gamma", typeof(Gamma))]
        public Gamma Gamma { get; set; }

        public bool IsValid()
        {
            return Name.IsValid() && TargetPrimaries.IsValid() && Gamma.IsValid();
        }
    }
}
