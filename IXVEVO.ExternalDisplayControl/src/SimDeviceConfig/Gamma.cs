/*
 * Holds a gamma attribute and converts it for use elsewhere. IsValid accepts a number from 1.0 to
 * 3.0 inclusive, or one of the exact, case-sensitive tokens sRGB and BT1886. GetGammaType maps
 * those tokens to internal type names, and GetGammaValue maps the type names to display labels. So
 * "BT1886" ends as "BT.1886 EOTF", while "2.2" passes through both unchanged.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public class Gamma
    {
        [XmlAttribute]
        public string Value { get; set; }

        public bool IsValid()
        {
            var isValid = false;
            if (!string.IsNullOrEmpty(Value))
            {
                // Only digits and a decimal point are allowed, read with invariant culture. So
                // "2,2", "-2" or " 2.2" fail here and are then checked as tokens.
                if (float.TryParse(Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out float gammaValue))
                {
                    if (gammaValue >= 1.0f && gammaValue <= 3.0f)
                    {
                        isValid = true;
                        return isValid;
                    }
                }

                if (Value.Equals("sRGB", StringComparison.Ordinal) || Value.Equals("BT1886", StringComparison.Ordinal))
                {
                    isValid = true;
                }
            }
            return isValid;
        }

        public string GetGammaType()
        {
            if (Value.Equals("sRGB", StringComparison.Ordinal))
                return "sRGBEOTF";

            if (Value.Equals("BT1886", StringComparison.Ordinal))
                return "BTEOTF";

            return Value;
        }
        public string GetGammaValue()
        {
            string gammaValue;
            var gammaType = GetGammaType();
            switch (gammaType)
            {
                case "BTEOTF":
                    gammaValue = "BT.1886 EOTF";
                    break;
                case "sRGBEOTF":
                    gammaValue = "sRGB EOTF";
                    break;
                default:
                    gammaValue = gammaType;
                    break;
            }
            return gammaValue;
        }
    }
}
