/*
 * Maps a Devices root element to a list of CatDevice entries, one for each Device child element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   [XmlRoot(ElementName = "Devices")]
   public class CatDevicesConfig
   {
      [XmlElement("Device", Type = typeof(CatDevice))]
      public List<CatDevice> Devices { get; set; }
   }
}
