/*
 * XML-serializable list of Device elements under a Devices root; each element carries File and
 * Enabled attributes kept as raw strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class CatDevice
    {
        [XmlAttribute]
        public string File { get; set; }
        [XmlAttribute]
        public string Enabled { get; set; }
    }

    [XmlRoot(ElementName = "Devices")]
    public class CatDevicesConfig
    {
        [XmlElement("Device", Type = typeof(CatDevice))]
        public List<CatDevice> Devices { get; set; }
    }
}
