/*
 * Holds a linear-section count as text; it is valid only as an integer from 1 to 1024.
 */
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public class SetLinearSection
   {
      [XmlAttribute]
      public string Value { get; set; }

      public bool IsValid()
      {
         // This is valid if > 0 && <= 1024
         var isValid = false;
         // Null or non-numeric text fails TryParse and counts as invalid.
         var ok      = int.TryParse(Value, out var result);
         if (ok && result > 0)
         {
            if (result <= 1024)
            {
               isValid = true;
            }
         }

         return isValid;
      }
   }
}
