/*
 * Display names for a simulated device. They are valid only when both UI and Osd are non-empty and
 * Osd has at most 30 characters.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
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
