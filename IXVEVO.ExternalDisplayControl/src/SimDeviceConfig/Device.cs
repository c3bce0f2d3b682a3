/*
 * XML shape of one simulated device: a Name attribute plus SetLinearSection and SimulationInfo
 * child elements, each left null when absent.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class Device
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("SetLinearSection", typeof(SetLinearSection))]
        public SetLinearSection SetLinearSection { get; set; }

        [XmlElement("SimulationInfo", typeof(SimulationInfo))]
        public SimulationInfo SimulationInfo { get; set; }
    }
}
