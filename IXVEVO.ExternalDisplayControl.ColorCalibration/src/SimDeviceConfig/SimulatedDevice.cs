/*
 * Root Devices element holding Device children; the constructor starts Devices as an empty list,
 * so a new instance has no null list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   [XmlRoot(ElementName = "Devices")]
   public class SimulatedDevice
   {
      public SimulatedDevice()
      {
         Devices = new List<Device>();
      }

      [XmlElement("Device", Type = typeof(Device))]
      public List<Device> Devices { get; set; }
   }
}
