/*
 * Groups Name, TargetPrimaries and Gamma. IsValid calls each one's own IsValid, so all three must
 * be non-null, and each must pass.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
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
