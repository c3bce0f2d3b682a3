/*
 * Pairs an optional SetLinearSection with a SimulationInfo. IsValid checks the linear section only
 * when it is present. Both branches check SimulationInfo, so it is expected to be set.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class Simulation
    {
        [XmlElement("SetLinearSection", typeof(SetLinearSection))]
        public SetLinearSection SetLinearSection { get; set; }

        [XmlElement("SimulationInfo", typeof(SimulationInfo))]
        public SimulationInfo SimulationInfo { get; set; }

        public bool IsValid()
        {
            if (SetLinearSection != null)
            {
                return SetLinearSection.IsValid() && SimulationInfo.IsValid();
            }

            return SimulationInfo.IsValid();
        }
    }
}
