/*
 * Loads and saves the simulated-device list as SimulatedDevices.xml under Constants.localAppPath
 * using XmlSerializer, through one lazily created shared instance. Both operations check their
 * paths with ValidateFilePath, which accepts only drive-letter paths without reserved characters
 * or "..". Failures are logged rather than rethrown, so a failed load returns null and a failed
 * save is skipped.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public sealed class SimDeviceXmlFileHandler
   {
      private SimDeviceXmlFileHandler()
      {
         logger = CalibrationLogger.Instance.Logger;
      }

      private readonly ILogger logger;
      private static readonly Lazy<SimDeviceXmlFileHandler> instance = new Lazy<SimDeviceXmlFileHandler>(() => new SimDeviceXmlFileHandler());
      public static SimDeviceXmlFileHandler Instance => instance.Value;

      public SimulatedDevice GetSimulatedDevices()
      {
         SimulatedDevice result = null;
         string simulatedDevicesFilePath = Path.Combine(Constants.localAppPath, "SimulatedDevices.xml");

         // An invalid path, a missing file or a deserialization error all return null, so callers
         // must check for it.
         if (ValidateFilePath(simulatedDevicesFilePath) && File.Exists(simulatedDevicesFilePath))
         {
            XmlReader reader = null;
            try
            {
               using (var file = new StreamReader(simulatedDevicesFilePath))
               {
                  var        serializer = new XmlSerializer(typeof(SimulatedDevice));
                  // A null XmlResolver keeps the reader from resolving external entities and DTD
                  // references.
                  reader = XmlReader.Create(file, new XmlReaderSettings() { XmlResolver = null });
                  result = (SimulatedDevice)serializer.Deserialize(reader);
               }
            }
            catch (InvalidOperationException ex)
            {
               logger.LogException(ex);
            }
            catch (ArgumentNullException ex)
            {
               logger.LogException(ex);
            }
            catch (Exception ex)
            {
               logger.LogException(ex);
            }
            finally
            {
               // The XmlReader is created outside the using block, so it is disposed here.
               reader?.Dispose();
            }
         }
         return result;
      }

      public void SaveSimulatedDevices(SimulatedDevice simulatedDevice)
      {
         try
         {
            var serializer = new XmlSerializer(typeof(SimulatedDevice));
            string simulatedDevicesFilePath = Constants.localAppPath;

            // An invalid folder path only skips creating the folder; the file path check below
            // then decides whether anything is written.
            if (ValidateFilePath(simulatedDevicesFilePath) && !Directory.Exists(simulatedDevicesFilePath))
            {
               Directory.CreateDirectory(simulatedDevicesFilePath);
            }
            string file = Path.Combine(simulatedDevicesFilePath, "SimulatedDevices.xml");
            if (ValidateFilePath(file))
            {
               // StreamWriter truncates an existing file, so each save replaces the whole list.
               using (var textWriter = new StreamWriter(file))
               {
                  serializer.Serialize(textWriter, simulatedDevice);
               }
            }
         }
         catch (InvalidOperationException ex)
         {
            logger.LogException(ex);
         }
         catch (Exception ex)
         {
            logger.LogException(ex);
         }
      }

      public bool ValidateFilePath(string filePath)
      {
         // Example: C:\Data\file.xml matches. Relative or UNC paths, segments containing < > : " /
         // | ? *, and a dot directly before a backslash, as in C:\a.\b, are rejected.
         Regex regex = new Regex(@"^[a-zA-Z]:\\(((?![<>:""/\\|?*]).)+((?<![.])\\)?)*$", RegexOptions.IgnoreCase);
         if (!regex.IsMatch(filePath))
         {
            return false;
         }

         try
         {
            // Additional validations by validating if the canonical path has traversed backwards
            string fullPath = System.IO.Path.GetFullPath(filePath);
            string rootPath = System.IO.Path.GetPathRoot(fullPath);

            if (!fullPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
               return false;
            }

            // After normalization, any remaining "..", even inside a name such as a..b, marks the
            // path invalid.
            if (fullPath.Contains(".."))
            {
               return false;
            }
         }
         catch (Exception ex)
         {
            // GetFullPath throws on malformed paths; those cases are logged and treated as
            // invalid.
            logger.LogException(ex);
            return false;
         }

         return true;
      }
   }
}
