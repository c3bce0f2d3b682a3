/*
 * Holds a gamma setting as text. It is valid as a number from 1 to 3 or as one of the names sRGB
 * and BT1886. GetGammaType turns those names into internal tokens, and GetGammaValue turns the
 * tokens into display labels; both pass numeric values through unchanged.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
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
            // AllowDecimalPoint on its own rejects signs, exponents and spaces, so "2.2" passes
            // but "-2" or " 2.2" fails.
            if (Single.TryParse(Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result) &&
                result >= 1 &&
                result <= 3)
            {
               isValid = true;
            }
            else if (Value.Equals("sRGB", StringComparison.Ordinal) || Value.Equals("BT1886", StringComparison.Ordinal))
            {
               isValid = true;
            }
         }

         return isValid;
      }

      public string GetGammaType()
      {
         if (Value.Equals("sRGB", StringComparison.Ordinal))
         {
            return "sRGBEOTF";
         }
         else if (Value.Equals("BT1886", StringComparison.Ordinal))
         {
            return "BTEOTF";
         }

         return Value;
      }

      public string GetGammaValue()
      {
         var gamma  = GetGammaType();
         return gamma == "BTEOTF"? "BT.1886 EOTF" : gamma == "sRGBEOTF"? "sRGB EOTF" : gamma;
      }
   }
}
