/*
 * Holds a linear-section count from an XML attribute. IsValid accepts only an integer from 1 to
 * 1024, so null, empty, zero or non-numeric text is rejected.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class SetLinearSection
    {
        [XmlAttribute]
        public string Value { get; set; }

        public bool IsValid()
        {
            var isValid = false;
            if (int.TryParse(Value, out int setLinearSectionValue))
            {
                if (setLinearSectionValue > 0 && setLinearSectionValue <= 1024)
                {
                    isValid = true;
                }
            }
            return isValid;
        }
    }
}
