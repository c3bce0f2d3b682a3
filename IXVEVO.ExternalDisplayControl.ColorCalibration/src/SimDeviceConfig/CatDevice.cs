/*
 * Maps the File and Enabled XML attributes of one device element to strings.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public class CatDevice
   {
      [XmlAttribute]
      public string File { get; set; }

      [XmlAttribute]
      public string Enabled { get; set; }
   }
}
