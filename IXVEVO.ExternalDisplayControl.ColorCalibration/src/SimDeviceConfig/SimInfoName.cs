/*
 * Holds a UI name and an Osd name; both must be non-empty, and Osd may be at most 30 characters.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public class SimInfoName
   {
      [XmlAttribute]
      public string UI { get; set; }

      [XmlAttribute]
      public string Osd { get; set; }

      public bool IsValid()
      {
         return !string.IsNullOrEmpty(UI) && !string.IsNullOrEmpty(Osd) && Osd.Length <= 30;
      }
   }
}
