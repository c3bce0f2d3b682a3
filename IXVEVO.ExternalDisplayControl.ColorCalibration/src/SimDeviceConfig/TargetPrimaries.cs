/*
 * Holds the Rx through Wy coordinate attributes, the Wv value and the UseUv flag as XML attribute
 * strings, and validates them as one set.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public class TargetPrimaries
   {
      [XmlAttribute]
      public string Rx { get; set; }

      [XmlAttribute]
      public string Ry { get; set; }

      [XmlAttribute]
      public string Gx { get; set; }

      [XmlAttribute]
      public string Gy { get; set; }

      [XmlAttribute]
      public string Bx { get; set; }

      [XmlAttribute]
      public string By { get; set; }

      [XmlAttribute]
      public string Wx { get; set; }

      [XmlAttribute]
      public string Wy { get; set; }

      [XmlAttribute]
      public string Wv { get; set; }

      private string useUv;
      [XmlAttribute]
      public string UseUv
      {
         get
         {
            // A missing or empty UseUv reads as "xy", so files without the attribute pass
            // validation, and XmlSerializer writes "xy" back on save.
            if (string.IsNullOrEmpty(useUv))
            {
               return "xy";
            }
            return useUv;
         }
         set { useUv = value; }
      }

      public bool IsValid()
      {
         // Each coordinate must parse with the invariant culture and no sign, and must lie between
         // 0 and 1. Wv must be an integer from 48 to 450, and UseUv must be exactly "xy" or "uv".
         // Example: Rx="0.64" passes, while "1.2" or "0,64" fails; evaluation stops at the first
         // failing test.
         return !(!Single.TryParse(Rx, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result1) || result1 < 0 || result1 > 1 ||
                !Single.TryParse(Ry, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result2) || result2 < 0 || result2 > 1 ||
                !Single.TryParse(Gx, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result3) || result3 < 0 || result3 > 1 ||
                !Single.TryParse(Gy, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result4) || result4 < 0 || result4 > 1 ||
                !Single.TryParse(Bx, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result5) || result5 < 0 || result5 > 1 ||
                !Single.TryParse(By, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result6) || result6 < 0 || result6 > 1 ||
                !Single.TryParse(Wx, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result7) || result7 < 0 || result7 > 1 ||
                !Single.TryParse(Wy, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result8) || result8 < 0 || result8 > 1 ||
                !int.TryParse(Wv, out var         result9) || result9       < 48 || result9 > 450 ||
                (!UseUv.Equals("xy", StringComparison.Ordinal) && !UseUv.Equals("uv", StringComparison.Ordinal)));
      }
   }
}
