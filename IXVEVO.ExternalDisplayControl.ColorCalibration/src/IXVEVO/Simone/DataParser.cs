/*
 * Turns a semicolon-separated key=value string into a dictionary and returns entries by key,
 * converted to T; conversion errors are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

namespace IXVEVO.Simone
{
   public class DataParser
   {
      private Dictionary<string , string> responses;

      public void Parse(string response)
      {
         if (!string.IsNullOrEmpty(response))
         {
            // Example: "a=1; b=2,5" yields a→"1" and b→"2,5"; a pair without '=' or a repeated key
            // throws here.
            responses = response.Split(';').Select(x => x.Split('=')).ToDictionary(x => x[0].Trim(), x => x[1].Trim());
         }
      }

      public T GetValue<T>(string key, T failVal)
      {
         var logger       = CalibrationLogger.Instance.Logger;
         T   ret          = default;
         var strRetVal    = string.Empty;

         try
         {
            // A missing key returns failVal. A failed conversion, or a call made before any Parse,
            // goes through the catch and returns default(T).
            if (!responses.TryGetValue(key, out strRetVal))
            {
               return failVal;
            }

            strRetVal = CheckTypeAndParse<T>(strRetVal);
            ret       = (T)Convert.ChangeType(strRetVal, typeof(T), CultureInfo.CurrentCulture);


         }
         catch (Exception ex)
         {
            logger?.WriteLog(EventLevel.Error, "Error :" + ex.Message + " Key" + key + " Result" + strRetVal);
         }
         return ret;
      }

      private static string CheckTypeAndParse<T> (string result)
      {
         if (typeof(T) == typeof(double) || typeof(T) == typeof(float))
         {
            //making sure cultureinfo is set properly for decimal
            result = result.Replace(",", ".");
            // Example: "2,5" becomes "2.5", parses as 2.5, and is printed back in the current
            // culture so that ChangeType reads it back the same way.
            result = double.Parse(result, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture);
         }

         return result;
      }
   }
}
