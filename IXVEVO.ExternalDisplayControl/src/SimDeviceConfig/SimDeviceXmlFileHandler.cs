/*
 * Lazily created, process-wide single instance that loads and saves the simulated-device list as
 * SimulatedDevices.xml in an IXVEVO\IXVEVO External Control folder under LocalAppData. Loading
 * returns null when the file is missing, or when deserialization fails with
 * InvalidOperationException or ArgumentNullException, which are only logged. Other errors are
 * wrapped in CalibrationException. Saving creates the folder if needed and writes the file, with
 * the same split between logged and wrapped errors.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.SimDeviceConfig
{
    public sealed class SimDeviceXmlFileHandler
    {
        private readonly ILogger logger;

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode builds the instance once, on the first
        /// read of Instance, even under concurrent calls.
        /// </summary>
        private static readonly Lazy<SimDeviceXmlFileHandler> instance = new Lazy<SimDeviceXmlFileHandler>(() => new SimDeviceXmlFileHandler());

        private SimDeviceXmlFileHandler()
        {
            logger = CalibrationLogger.Instance.Logger;
        }

        public static SimDeviceXmlFileHandler Instance => instance.Value;

        public SimulatedDevice GetSimulatedDevices()
        {
            SimulatedDevice simulatedDevice = null;

            string simulatedDevicesFilePath = Environment.GetEnvironmentVariable("LocalAppData") + "\\IXVEVO\\IXVEVO External Control\\SimulatedDevices.xml";

            if (File.Exists(simulatedDevicesFilePath))
            {
                XmlReader reader = null;
                try
                {
                    using (TextReader sr = new StreamReader(simulatedDevicesFilePath))
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(SimulatedDevice));
                        // A null XmlResolver stops the reader from fetching any external resource
                        // the file refers to.
                        reader = XmlReader.Create(sr, new XmlReaderSettings() { XmlResolver = null });
                        simulatedDevice = (SimulatedDevice)xs.Deserialize(reader);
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
                    throw new CalibrationException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, ex);
                }
                finally
                {
                    // The reader is not covered by the using block for the stream, so it is
                    // disposed here separately, also after a caught exception.
                    reader?.Dispose();
                }
            }
            return simulatedDevice;
        }

        public void SaveSimulatedDevices(SimulatedDevice simulatedDevice)
        {
            try
            {
                var xs = new XmlSerializer(typeof(SimulatedDevice));

                string simulatedDevicesFolderPath = Environment.GetEnvironmentVariable("LocalAppData") + "\\IXVEVO\\IXVEVO External Control\\";

                if (!Directory.Exists(simulatedDevicesFolderPath))
                {
                    Directory.CreateDirectory(simulatedDevicesFolderPath);
                }

                // StreamWriter replaces any existing file rather than appending to it.
                using (TextWriter sw = new StreamWriter(simulatedDevicesFolderPath + "SimulatedDevices.xml"))
                {
                    xs.Serialize(sw, simulatedDevice);
                }
            }
            catch (InvalidOperationException ex)
            {
                logger.LogException(ex);
            }
            catch (Exception ex)
            {
                throw new CalibrationException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
