/*
 * Finds the one colorimeter that is attached, leaves it open for calibration, and separately
 * checks file paths. CheckForMeter first sums device counts over the meter types and returns
 * MultipleMeterError once more than one device is seen. Otherwise it tries the i1Pro, i1Display,
 * Klein, UprTek and CR probes in that order and returns the first one that opens. Each probe works
 * through the shared static CalibrationOptions.colorimeterHandler, so after a successful check
 * that field holds the open meter. MeterDetection runs the same check on a BackgroundWorker and
 * reports an int meter code through MeterDetectionFailed or MeterDetectionSucceeded.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Contains Utility functions
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Holds the worker of the latest MeterDetection call. Each call replaces it, and
        /// MeterDetectionComplete cancels and clears it.
        /// </summary>
        private static BackgroundWorker BgWorker;

        /// <summary>
        /// Delegate function for Meter Detection result
        /// </summary>
        /// <param name="meterCode"></param>
        public delegate void CalibrationMeterMessageEventHandler(int meterCode);

        /// <summary>
        /// Event to notify Meter Fail
        /// </summary>
        public static event CalibrationMeterMessageEventHandler MeterDetectionFailed;

        /// <summary>
        /// Event to notify Meter Success
        /// </summary>
        public static event CalibrationMeterMessageEventHandler MeterDetectionSucceeded;

        #region  Public Functions
        /// <summary>
        /// Detect the Colori-meter Connected
        /// </summary>
        public static void MeterDetection()
        {
            // A new worker is built for each call. WorkerSupportsCancellation lets
            // MeterDetectionComplete call CancelAsync without an InvalidOperationException.
            BgWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            BgWorker.DoWork += MeterDetectionAsync;
            // RunWorkerCompleted is raised on the synchronization context captured at
            // RunWorkerAsync, when one exists, so the result events reach subscribers there rather
            // than on the worker thread.
            BgWorker.RunWorkerCompleted += MeterDetectionComplete;
            // This returns at once; the result arrives only through MeterDetectionFailed or
            // MeterDetectionSucceeded.
            BgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Function to check for the Color-meter
        /// </summary>
        /// <returns></returns>
        public static ColoriMeterTypes CheckForMeter()
        {
            ILogger logger = CalibrationLogger.Instance.Logger;
            logger?.WriteLog(EventLevel.Informational, "Entering CheckForMeter");
            try
            {
                // The multi-meter check comes first so that no probe opens a meter while two
                // devices are attached. It only counts devices and does not set
                // colorimeterHandler.
                if (IsMultipleMeterConnected()) // Here return true if multiple meters are connected to cause of error
                {
                    logger?.WriteLog(EventLevel.Warning, "ColoriMeterDetection:CheckForMeter multiple Meter connected");
                    return ColoriMeterTypes.MultipleMeterError;
                }
                else if (OpenDevicesXritei1Pro())
                {
                    logger?.WriteLog(EventLevel.Informational, "ColoriMeterDetection:CheckForMeter :Found Xrite i1Pro");
                    return ColoriMeterTypes.I1Pro;
                }
                else if (OpenDevicesXritei1Display())
                {
                    logger?.WriteLog(EventLevel.Informational, "ColoriMeterDetection:CheckForMeter: Found Xrite i1 Display");
                    return ColoriMeterTypes.I1Display;
                }
                else if (OpenDevicesKlein())
                {
                    logger?.WriteLog(EventLevel.Informational, "ColoriMeterDetection:CheckForMeter Found Klein");
                    return ColoriMeterTypes.Klein;
                }
                else if (OpenDevicesUprTek())
                {
                    logger?.WriteLog(EventLevel.Informational, "ColoriMeterDetection:CheckForMeter Found UprTek");
                    return ColoriMeterTypes.UPRTek;
                }
                else if (OpenCRDevices(out ColoriMeterTypes ColoriMeter))
                {
                    logger?.WriteLog(EventLevel.Informational, $"ColoriMeterDetection:CheckForMeter Found CR Device {ColoriMeter}");
                    return ColoriMeter;
                }
                logger?.WriteLog(EventLevel.Warning, "ColoriMeterDetection:CheckForMeter Could not find any Colorimeter");
                // After every probe has failed, the last created handler may still be stored;
                // closing it leaves colorimeterHandler null when None is returned.
                CloseColoriMeter();
            }
            catch (Exception ex)
            {
                // The probes catch most of their own failures, so anything else is logged here and
                // falls through to the None result.
                logger.LogException(ex);
            }
            // None is returned both when no meter was found and after an exception.
            return ColoriMeterTypes.None;
        }

        /// <summary>
        /// Check if multiple meters are connected
        /// </summary>
        /// <returns>True if multiple meters connected else false</returns>
        private static bool IsMultipleMeterConnected()
        {
            // This is a running total across all meter types. For example, one i1Display plus one
            // Klein gives 2 and returns true, and so does a single type that reports two devices.
            int count = 0;
            var logger = CalibrationLogger.Instance.Logger;
            // Enum.GetValues yields the values in ascending order, so the types are counted as
            // I1Display, Klein, UPRTek, I1Pro, Cr100 and then Cr250.
            foreach (ColoriMeterTypes meterType in Enum.GetValues(typeof(ColoriMeterTypes)).Cast<ColoriMeterTypes>())
            {
                if (meterType != ColoriMeterTypes.None && meterType != ColoriMeterTypes.MultipleMeterError)// Skip the values that are not real meters
                {
                    try
                    {
                        switch (meterType)
                        {
                            // Each case builds a fresh meter object only to ask for its device
                            // count; that object is not stored in colorimeterHandler.
                            case ColoriMeterTypes.I1Pro:
                                count += GetDeviceCount(() => new Xritei1ProColorimeter().GetDeviceCount(), "Xritei1Pro");
                                break;
                            case ColoriMeterTypes.UPRTek:
                                count += GetDeviceCount(() => new UprTekColorimeter().GetDeviceCount(), "UprTek");
                                break;
                            case ColoriMeterTypes.I1Display:
                                count += GetDeviceCount(() => new Xritei1DisplayColorimeter(CalibrationOptions.ProductCode).GetDeviceCount(), "Xritei1Display");
                                break;
                            // CR devices are counted once, through CRDevice under Cr100. Cr250 has
                            // no case and adds nothing.
                            case ColoriMeterTypes.Cr100:
                                count += GetDeviceCount(() => new CRDevice().GetDeviceCount(), "CR");
                                break;
                            case ColoriMeterTypes.Klein:
                                count += GetDeviceCount(() => new KleinColorimeter().GetDeviceCount(), "Klein");
                                break;
                        }

                        // If count is more than 1, return immediately
                        if (count>1)
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing count is logged and leaves count unchanged, so that type is
                        // treated as having no devices and the loop goes on.
                        logger.LogException(ex);
                    }
                }
            }
            // This is reached when the total stayed at 0 or 1.
            return false;
        }
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Gets the device count using the provided function and logs the result.
        /// </summary>
        /// <param name="getCountFunc">The function to get the device count.</param>
        /// <param name="meterName">The name of the meter.</param>
        /// <returns>The count of the devices.</returns>
        private static int GetDeviceCount(Func<int> getCountFunc, string meterName)
        {
            // Get the logger instance from the CalibrationLogger class
            var logger = CalibrationLogger.Instance.Logger;

            // Invoke the provided function to get the device count
            int count = getCountFunc.Invoke();

            // If the count is greater than 0, log the result
            if (count > 0)
            {
                // Only non-zero counts are logged, for example "Klein colori meter count 1".
                logger.WriteLog(EventLevel.Informational, $"{meterName} colori meter count {count}");
            }

            // Return the count of the devices
            return count;
        }


        /// <summary>
        /// Meter detection asynchronously
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MeterDetectionAsync(object sender, DoWorkEventArgs e)
        {
            // The result is boxed in e.Result and read back as ColoriMeterTypes in
            // MeterDetectionComplete.
            e.Result = CheckForMeter();
        }

        /// <summary>
        /// Cancels the worker on completion and triggers the new event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MeterDetectionComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            CalibrationLogger.Instance.Logger?.WriteLog(EventLevel.Informational, "Entering MeterDetectionComplete");
            // The worker has already finished here, so CancelAsync only sets its cancellation
            // flag. Clearing the field means the next MeterDetection call starts from a new
            // worker.
            if (BgWorker != null && BgWorker.WorkerSupportsCancellation)
            {
                BgWorker.CancelAsync();
                BgWorker = null;
            }

            // Send notification if configuration is successful or not
            if ((ColoriMeterTypes)e.Result == ColoriMeterTypes.None || (ColoriMeterTypes)e.Result == ColoriMeterTypes.MultipleMeterError)
            {
                // Failure is raised for None and for MultipleMeterError, each with its own code.
                MeterDetectionFailed?.Invoke((int)e.Result);
            }
            else
            {
                // Success passes the meter code, for example 2 for I1Display or 7 for Cr250.
                // Failure passes 0 for None or 1 for MultipleMeterError.
                MeterDetectionSucceeded?.Invoke((int)e.Result);
            }
        }

        /// <summary>
        /// Opens the USB Port for Xrite colorimeter.
        /// </summary>
        /// <returns>boolean</returns>
        private static bool OpenDevicesXritei1Pro()
        {
            // Every exception from creating or opening the i1Pro handler, including native library
            // load and entry point failures, is logged and turned into false, so CheckForMeter
            // moves on to the next probe.
            try
            {
                CalibrationOptions.ColoriMeterInstanceCreationXritei1Pro();
                // This opens whatever handler CalibrationOptions.colorimeterHandler holds after
                // creation; on true it stays open as the detected meter.
                return CalibrationOptions.colorimeterHandler.OpenColoriMeter();
            }
            catch (EntryPointNotFoundException ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
            catch (MissingMethodException mex)
            {
                CalibrationLogger.Instance.Logger.LogException(mex);
                return false;
            }
            catch (NotSupportedException nex)
            {
                CalibrationLogger.Instance.Logger.LogException(nex);
                return false;
            }
            catch (DllNotFoundException dex)
            {
                CalibrationLogger.Instance.Logger.LogException(dex);
                return false;
            }
            catch (BadImageFormatException bex)
            {
                CalibrationLogger.Instance.Logger.LogException(bex);
                return false;
            }
            catch (MethodAccessException max)
            {
                CalibrationLogger.Instance.Logger.LogException(max);
                return false;
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Open the Upr Tek Device
        /// </summary>
        /// <returns>true or false</returns>
        private static bool OpenDevicesUprTek()
        {
            try
            {
                // Closing first releases any handler a previous probe left stored, so only one
                // meter object is held at a time.
                CloseColoriMeter();
                CalibrationOptions.ColoriMeterInstanceCreationUprTek();
                return CalibrationOptions.colorimeterHandler.OpenColoriMeter();
            }
            catch (EntryPointNotFoundException ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
            catch (MissingMethodException mex)
            {
                CalibrationLogger.Instance.Logger.LogException(mex);
                return false;
            }
            catch (NotSupportedException nex)
            {
                CalibrationLogger.Instance.Logger.LogException(nex);
                return false;
            }
            catch (DllNotFoundException dex)
            {
                CalibrationLogger.Instance.Logger.LogException(dex);
                return false;
            }
            catch (BadImageFormatException bex)
            {
                CalibrationLogger.Instance.Logger.LogException(bex);
                return false;
            }
            catch (MethodAccessException max)
            {
                CalibrationLogger.Instance.Logger.LogException(max);
                return false;
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Open the Klein Device
        /// </summary>
        /// <returns>true or false</returns>
        private static bool OpenDevicesKlein()
        {
            ILogger logger = CalibrationLogger.Instance.Logger;
            try
            {
                CloseColoriMeter();
                logger?.WriteLog(EventLevel.Informational, "Entering OpenDevicesKlein");
                string portnum = null;
                bool portFound = false;
                // This collects the COM port names the registry lists for USB devices with VID
                // 0403 and PID 6001. The Klein probe goes on only if at least one such name
                // exists.
                var deviceInstanceId = ComPortNames("0403", "6001");
                logger?.WriteLog(EventLevel.Informational, $"Found {deviceInstanceId.Count} ports");
                if (deviceInstanceId.Count > 0)
                {
                    // The registry names are intersected with the ports the system reports now, so
                    // a name found only in the registry is not used.
                    var portNames = SerialPort.GetPortNames();
                    foreach (var s in portNames)
                    {
                        logger?.WriteLog(EventLevel.Informational, "Port " + s);
                        // List.Contains compares the whole name exactly and is case-sensitive.
                        if (deviceInstanceId.Contains(s))
                        {
                            portFound = true;
                            // This drops the first three characters, so "COM7" becomes "7". The
                            // loop does not break, so when several ports match, the last one
                            // listed is used.
                            portnum = s.Substring(3);
                            logger?.WriteLog(EventLevel.Informational, "Matched Port " + portnum);
                        }
                    }
                }

                if (portFound)
                {
                    CalibrationOptions.ColoriMeterInstanceCreationKlein();
                    // "7" becomes 7 here. A tail that is not a number throws FormatException,
                    // which the general catch turns into false.
                    int portToOpen = Convert.ToInt32(portnum, System.Globalization.CultureInfo.CurrentCulture);
                    // The monitor model from CalibrationOptions.displayHandler is passed together
                    // with the port number to open the Klein meter.
                    var monitorModel = CalibrationOptions.displayHandler.GetModel();
                    return CalibrationOptions.colorimeterHandler.OpenColoriMeter(portToOpen, monitorModel);
                }

                return false;
            }
            catch (EntryPointNotFoundException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (MissingMethodException mex)
            {
                logger?.LogException(mex);
                return false;
            }
            catch (NotSupportedException nex)
            {
                logger?.LogException(nex);
                return false;
            }
            catch (DllNotFoundException dex)
            {
                logger?.LogException(dex);
                return false;
            }
            catch (BadImageFormatException bex)
            {
                logger?.LogException(bex);
                return false; ;
            }
            catch (MethodAccessException max)
            {
                logger?.LogException(max);
                return false;
            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
            }

            // This is reached only after the general catch, and it also gives false.
            return false;
        }

        /// <summary>
        /// Gets the comport number list from the vid pid value
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="pid"></param>
        /// <returns></returns>
        private static List<string> ComPortNames(string vid, string pid)
        {
            List<string> tmp = new();
            // In this regex the dot matches any single character, so the pattern matches the two
            // ids joined by "&" or any other separator, ignoring case.
            string pattern = string.Format(System.Globalization.CultureInfo.CurrentCulture, "VID_{0}.PID_{1}", vid, pid);
            // The anchored copy is tested on the last path segment only, so the device key must
            // itself start with the VID part, for example "VID_0403&PID_6001", and not merely
            // contain it.
            string pattern2 = string.Format(System.Globalization.CultureInfo.CurrentCulture, "^VID_{0}.PID_{1}", vid, pid);
            Regex _rx = new Regex(pattern, RegexOptions.IgnoreCase);
            Regex _rx2 = new Regex(pattern2, RegexOptions.IgnoreCase);
            // The walk goes Enum\bus\device\instance\Device Parameters and reads PortName from
            // there.
            string rootLocationForPorts = "SYSTEM\\CurrentControlSet\\Enum";
            using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(rootLocationForPorts))
            {
                // If the root key cannot be opened, rootKey is null, GetSubKeys yields nothing and
                // an empty list is returned.
                foreach (RegistryKey usbKey in GetSubKeys(rootKey))
                {
                    foreach (RegistryKey deviceKey in GetSubKeys(usbKey))
                    {
                        // deviceKey.Name is the full key path, so this first match can hit
                        // anywhere in it; the next check narrows it to the last segment.
                        if (_rx.Match(deviceKey.Name).Success)
                        {
                            var nameSplit = deviceKey.Name.Split('\\');
                            if (nameSplit.Length >= 1 && _rx2.Match(nameSplit[nameSplit.Length - 1]).Success)
                            {
                                foreach (RegistryKey subKeys in GetSubKeys(deviceKey))
                                {
                                    // Instance keys without a Device Parameters subkey or without
                                    // a PortName value are skipped through the null checks.
                                    using (RegistryKey key = subKeys?.OpenSubKey("Device Parameters"))
                                    {
                                        string s = (string)key?.GetValue("PortName");
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            tmp.Add(s);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return tmp;
        }

        /// <summary>
        /// Open the 1-Display Device
        /// </summary>
        /// <returns>true or false</returns>
        private static bool OpenDevicesXritei1Display()
        {
            try
            {
                // Closing first releases the handler the i1Pro probe left stored before a new one
                // is created.
                CloseColoriMeter();
                CalibrationOptions.ColoriMeterInstanceCreationXritei1Display();
                return CalibrationOptions.colorimeterHandler.OpenColoriMeter();
            }
            catch (EntryPointNotFoundException ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
            catch (MissingMethodException mex)
            {
                CalibrationLogger.Instance.Logger.LogException(mex);
                return false;
            }
            catch (NotSupportedException nex)
            {
                CalibrationLogger.Instance.Logger.LogException(nex);
                return false;
            }
            catch (DllNotFoundException dex)
            {
                CalibrationLogger.Instance.Logger.LogException(dex);
                return false;
            }
            catch (BadImageFormatException bex)
            {
                CalibrationLogger.Instance.Logger.LogException(bex);
                return false;
            }
            catch (MethodAccessException max)
            {
                CalibrationLogger.Instance.Logger.LogException(max);
                return false;
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the all sub key names in the given registry key
        /// Name is used, not GetName function, because of performance issue
        /// </summary>
        /// <param name="key"></param>
        /// <returns>List of subkeys</returns>
        private static IEnumerable<RegistryKey> GetSubKeys(RegistryKey key)
        {
            // A null key gives a null name list, which is replaced by an empty sequence so callers
            // need no null check.
            IEnumerable<string> SubKeyNames = key?.GetSubKeyNames();
            foreach (var name in SubKeyNames ?? Enumerable.Empty<string>())
            {
                // Each subkey is disposed when the caller's loop moves to the next item or ends,
                // so a yielded key must not be used after its own iteration. The nested loops in
                // ComPortNames still work because the outer key stays open while its inner keys
                // are read.
                using (RegistryKey subKey = key?.OpenSubKey(name))
                {
                    yield return subKey;
                }
            }
        }

        /// <summary>
        /// Open the CR Device COM port and model , based on Model type CR-100 or CR-250 type will be assigned in calibration options
        /// </summary>
        /// <returns>true or false</returns>
        private static bool OpenCRDevices(out ColoriMeterTypes meterType)
        {
            ILogger logger = CalibrationLogger.Instance.Logger;
            // meterType starts as None, so every false return reports no CR type.
            meterType = ColoriMeterTypes.None;
            try
            {
                CloseColoriMeter();
                logger?.WriteLog(EventLevel.Informational, "Entering OpenDevicesCRDevice");
                // Define the VID & PID to identify the CR Device
                string deviceVenderId = "2799";
                // Serial ports whose PNPDeviceID contains VID_2799&PID_0002 are taken as CR
                // devices. The LIKE filter has % on both ends, so the ids may appear anywhere in
                // that string.
                string devicePid = "0002";

                // Construct the WMI query
                var query = new ManagementObjectSearcher($"SELECT * FROM Win32_SerialPort WHERE PNPDeviceID LIKE '%VID_{deviceVenderId}&PID_{devicePid}%'");

                // Execute the WMI query
                if (query.Get().Count > 0)
                {
                    // Each call to query.Get() runs the WMI query again: the first call only tests
                    // for a match, and the second enumerates the ports.
                    string comPort = string.Empty;
                    foreach (var port in query.Get())
                    {
                        // Win32_SerialPort.DeviceID is the port name, such as "COM4", and it is
                        // passed unchanged to OpenColoriMeter.
                        comPort = ((ManagementObject)port)["DeviceID"].ToString();
                        // A new CR handler is created for each port tried.
                        CalibrationOptions.ColoriMeterInstanceCreationCRHundred();
                        if (CalibrationOptions.colorimeterHandler.OpenColoriMeter(comPort)) // opening the commport
                        {
                            // The model reply is searched for "Model:" followed by non-space text,
                            // so "Model:CR-250" gives "CR-250", which is then compared ignoring
                            // case.
                            var modelMatch = Regex.Match(CalibrationOptions.colorimeterHandler.ReadModel(), @"Model:(\S+)");// retriving the modelmatch
                            if (modelMatch.Success)
                            {
                                string model = modelMatch.Groups[1].Value;
                                if (string.Equals(model, "CR-100", StringComparison.OrdinalIgnoreCase))
                                {
                                    meterType = ColoriMeterTypes.Cr100;
                                    (CalibrationOptions.colorimeterHandler as CRDevice).ColoriMeterType = meterType;
                                }
                                else if (string.Equals(model, "CR-250", StringComparison.OrdinalIgnoreCase))
                                {
                                    meterType = ColoriMeterTypes.Cr250;
                                    (CalibrationOptions.colorimeterHandler as CRDevice).ColoriMeterType = meterType;
                                }
                                return true;
                            }
                            else
                            {
                                logger?.WriteLog(EventLevel.Warning, "ColoriMeterDetection:OpenDevicesCRh Un supported Model " + modelMatch.Groups[1].Value);
                            }
                        }
                        else
                        {
                            // An open failure on any port ends the search at once with false, and
                            // later ports are not tried.
                            return false;
                        }
                    }
                }
                // This is reached when no port matched or when no port's model reply contained
                // "Model:".
                return false;
            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Close the Selected Colori-meter
        /// </summary>
        private static void CloseColoriMeter()
        {
            // The shared handler is cleared after closing, so repeated calls are harmless; with no
            // handler, nothing happens.
            if (CalibrationOptions.colorimeterHandler != null)
            {
                CalibrationOptions.colorimeterHandler.CloseDevice();
                CalibrationOptions.colorimeterHandler = null;
            }
        }

        #endregion Private Functions

        /// <summary>
        /// Validates if a file path is valid
        /// </summary>
        /// <param name="filePath">the file path to validate</param>
        /// <returns></returns>
        public static bool ValidateFilePath(string filePath)
        {
            // filePath must not be null: IsMatch runs before the try, so a null argument throws
            // instead of returning false.
            ILogger logger = CalibrationLogger.Instance.Logger;
            
            // Check if the file path matches the expected pattern
            Regex regex = new Regex(@"^[a-zA-Z]:\\(((?![<>:""/\\|?*]).)+((?<![.])\\)?)*$", RegexOptions.IgnoreCase);
            // The pattern requires a drive letter, a colon and a backslash, followed by names free
            // of <>:"/\|?* and separated by single backslashes, where a backslash may not follow a
            // dot. For example, "C:\Reports\out.pdf" and "C:\" pass, while "C:/out.pdf",
            // "\\host\share\f" and "C:\dir.\f" fail.
            if (!regex.IsMatch(filePath))
            {
                return false;
            }

            try
            {
                // Get the full path and root
                string fullPath = System.IO.Path.GetFullPath(filePath);
                // The root is taken from the resolved path, for example "C:\" for
                // "C:\Reports\out.pdf".
                string root = System.IO.Path.GetPathRoot(fullPath);

                // Check if the full path starts with the root path
                if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // Perform additional security checks
                // Example: Check for path traversal vulnerability
                if (fullPath.Contains(".."))
                {
                    // Any ".." left in the resolved path rejects it, including inside a name such
                    // as "a..b".
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures from the path calls are logged and mapped to false.
                logger.LogException(ex);
                return false;
            }

            return true;
        }
    }
}
