/*
 * Pairs an optional SetLinearSection with a SimulationInfo and validates them. SetLinearSection is
 * checked only when present, while SimulationInfo must always be set because IsValid dereferences
 * it in both branches.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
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
