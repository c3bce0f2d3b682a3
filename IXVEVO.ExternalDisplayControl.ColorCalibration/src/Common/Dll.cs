using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Information regarding the dll
    /// </summary>
    [XmlRoot(ElementName ="dll")]
    public class Dll
    {

        ///<summary>
        /// Gets or sets the name
        ///</summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        ///<summary>
        /// Gets or sets the environment
        ///</summary>
        [XmlAttribute("Environment")]
        public string Environment { get; set; }

        ///<summary>
        /// Gets or sets the Manufacturer
        ///</summary>
        [XmlAttribute("Manufacturer")]
        public string Manufacturer { get; set; }
    }
}
