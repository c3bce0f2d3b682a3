/*
 * Defines the XML-serializable settings record for a display's enhance light: a serial number plus
 * a list of per-light shape entries, each holding a light type, an on/off flag, a WPF color and an
 * integer size.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.Model.EnhanceLight
{
    [XmlRoot("Enhance Light Configuration")]
    [XmlInclude(typeof(ShapeValues))]
    public class ELConfigurationDetails
    {
        [XmlElement("Serial Number")]
        public string SerialNumber { get; set; }
        [XmlArray("ShapeValues"), XmlArrayItem("ShapeValueObject")]
        public List<ShapeValues> ShapeDetails = new List<ShapeValues>();
    }

    [XmlType("ShapeValues")]
    public class ShapeValues
    {
        public LightType LightType { get; set; }
        public bool IsEnabled { get; set; }
        public Color Color { get; set; }
        public int Size { get; set; }

        public ShapeValues(LightType lightType, bool isEnabled, Color color, int size)
        {
            LightType = lightType;
            IsEnabled = isEnabled;
            Color = color;
            Size = size;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create each ShapeValues entry
        /// while reading the list back; the properties are then set from the XML.
        /// </summary>
        public ShapeValues() { }
    }
}
