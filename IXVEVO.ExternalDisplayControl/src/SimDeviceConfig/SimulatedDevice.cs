/*
 * Root Devices element of the simulated-device XML, holding repeated Device children. A new
 * instance starts with an empty, not null, list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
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
