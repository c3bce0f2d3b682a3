/*
 * Maps one Device element: its Name attribute and its SetLinearSection and SimulationInfo child
 * elements, which stay null when absent.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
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
