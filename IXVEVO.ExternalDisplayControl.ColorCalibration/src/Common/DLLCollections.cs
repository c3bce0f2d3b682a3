using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Common Color Calibration Dll information
    /// </summary>
    [XmlRoot(ElementName = "ColorCalibrationDllInfo")]
    public class DllCollections
    {
        ///<summary>
        /// Gets or sets the dll node array list
        ///</summary>
        [XmlArray("DllCollections")]
        [XmlArrayItem("Dll", Type = typeof(Dll))]
        public List<Dll> DllList { get; set; }
    }
}
