/*
 * Keeps the preset names, model name and serial number of one connected monitor in static fields,
 * picks a display handler that can talk to that monitor, and reads its user calibrated color
 * presets through ColorPrimaries. SetModelName has to be called before GetUserCalibPresetNames or
 * InitializeDisplayHandler, because both read the stored model name. GetUserCalibPresetNames
 * chooses a handler by model name, then GL hub, then Realtek hub. It opens the handler through
 * OpenDeviceAndGetPreset and copies the monitor's names into
 * ColorPrimaries.monitorPresetNamesUpdated, which GetPresetNames and GetPresetMaxCount then serve.
 * InitializeDisplayHandler chooses and opens a handler in CalibrationOptions.displayHandler
 * without reading presets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using System.Threading;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;
using System.Reflection;
using System.Text.RegularExpressions;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    public static class UserColorPresetHandler
    {
        /// <summary>
        /// Last preset names read from the monitor; null until a read sets it, and set back to null
        /// at the start of each GetUserCalibPresetNames call.
        /// </summary>
        private static string[] userCalibPresetNames;
        /// <summary>
        /// Serial number passed to the latest GetUserCalibPresetNames call; OpenDeviceAndGetPreset
        /// opens the handler with it.
        /// </summary>
        private static string serialNumber;
        private static string userFriendlyName;
        /// <summary>
        /// Written only by GetPresetNamesAfterCalib, and stays null there when the re-read throws.
        /// </summary>
        private static List<string> userCalibPresetNamesUpdated;
        /// <summary>
        /// Returns a new array copied from the shared updated list when that list exists, and
        /// stores it in userCalibPresetNames; otherwise returns the last stored array, which may be
        /// null.
        /// </summary>
        public static string[] GetPresetNames()
        {
            if (ColorPrimaries.monitorPresetNamesUpdated != null)
            {
                userCalibPresetNames = ColorPrimaries.monitorPresetNamesUpdated.ToArray();
                return userCalibPresetNames;
            }
            return userCalibPresetNames;
        }
        /// <summary>
        /// Prefers the count of the updated list, falls back to the stored array length when that
        /// list is empty, and returns 0 when neither has names. For example, an empty list and a
        /// stored array of four names gives 4.
        /// </summary>
        public static int GetPresetMaxCount()
        {
            if (ColorPrimaries.monitorPresetNamesUpdated.Count != 0)
                return ColorPrimaries.monitorPresetNamesUpdated.Count;
            else if (userCalibPresetNames != null)
                return userCalibPresetNames.Length;
            else
                return 0;
        }

        /// <summary>
        /// Sets the modelname for colorcalibration.
        /// </summary>
        /// <param name="modelName">Model name for loaded monitor</param>
        public static void SetModelName(string modelName)
        {
            // Read later as the regex input in GetUserCalibPresetNames and for exact name
            // comparison in InitializeDisplayHandler.
            userFriendlyName = modelName;
        }
        public static string GetModelName()
        {
            return userFriendlyName;
        }
        /// <summary>
        /// Calibrate and get the user calib presetNames
        /// </summary>
        /// <returns>Always true</returns>
        public static bool GetPresetNamesAfterCalib()
        {
            CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "Inside GetPresetNamesAfterCalib");
            // Cleared first so it stays null when the re-read below throws.
            userCalibPresetNamesUpdated = null;
            try
            {
                ColorPrimaries.GetMonitorUpdatedPresetCountAndNames();
                userCalibPresetNamesUpdated = ColorPrimaries.monitorPresetNamesUpdated;
            }
            catch (InvalidOperationException invalOpExpn)
            {
                CalibrationLogger.Instance.Logger.LogException(invalOpExpn);
            }
            catch(CalibrationException calibrationException)
            {
                CalibrationLogger.Instance.Logger.LogException(calibrationException);
            }
            // Runs whether or not the re-read succeeded, so the stored array follows
            // ColorPrimaries.monitorPresetNames in both cases.
            userCalibPresetNames = ColorPrimaries.monitorPresetNames;
            CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "leaving GetPresetNamesAfterCalib");
            return true;
        }
        /// <summary>
        /// Gets User Calib PresetNames From the monitor, which is using during UI Menu load
        /// </summary>
        /// <param name="serialNum">MonitorSerial number</param>
        /// <returns>Success or Error</returns>
        public static bool GetUserCalibPresetNames(string serialNum, MonitorScalarTypes monitorScalarType, out bool serialNumberMatch)
        {
            bool returnVal = true;
            serialNumberMatch = false;
            CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "############# Get User Calibrated Color Preset Names From monitor ##############");

            // Both name stores start empty, so UpdatePresetListandModify appends into a new list
            // and names from an earlier monitor do not remain.
            userCalibPresetNames = null;
            ColorPrimaries.monitorPresetNamesUpdated = new List<string>();
            serialNumber = serialNum;
            try
            {
                // Matches names such as "hp z25xs g3" or "IXVEVO Z27xs G3" in any case.
                // userFriendlyName must be set through SetModelName first, or IsMatch throws and
                // the general catch returns false.
                Regex regEx = new Regex(string.Format(CultureInfo.CurrentCulture, "hp\\sz2[57]xs\\sg3"), 
                                        RegexOptions.IgnoreCase);
                // Set before any branch so each handler created below sees this scalar type.
                GLCommandHelperInstance.MonitorScalarType = monitorScalarType;
                // A model-name match takes precedence; the GL and Realtek hubs are probed only
                // when the name does not match.
                if (regEx.IsMatch(userFriendlyName))
                {
                    serialNumberMatch = true;
                    // The handler is disposed when the using block ends, after the presets have
                    // been read.
                    using (ICalibrationHandler displayHandler = new CalibMonitor())
                    {
                        CalibrationOptions.displayHandler = displayHandler;
                        returnVal = OpenDeviceAndGetPreset(monitorScalarType);
                    }

                    return returnVal;
                }
                else if (GLCommandHelperInstance.GLCommandHelper.Initialize(serialNum, out bool glSerialNumberMatch))
                {
                    serialNumberMatch = true;
                    // The GL hub handler is created outside a using block, unlike the other two
                    // branches.
                    CalibrationOptions.displayHandler = new GLHubHandler(monitorScalarType);
                    returnVal = OpenDeviceAndGetPreset(monitorScalarType);
                    return returnVal;
                }
                else if (!serialNumberMatch)
                {
                    // The single & evaluates both sides, so isBureauMonitor is read after the call
                    // has set it; this path needs both a successful hub initialization and the
                    // bureau flag.
                    if (RealtekCommandsHelper.InitializeRealtekHub(serialNumber, out bool isBureauMonitor) & isBureauMonitor)
                    {
                        serialNumberMatch = true;

                        using (ICalibrationHandler displayHandler = new RealtekHubHandler())
                        {
                            CalibrationOptions.displayHandler = displayHandler;
                            OpenDeviceAndGetPreset(monitorScalarType);
                        }
                    }
                    else
                    {
                        // No handler matched, so the caller gets false with serialNumberMatch
                        // still false.
                        returnVal = false;
                    }
                }
            }
            catch (InvalidOperationException invalOpExpn)
            {
                // Exceptions end as a false return; a null model name passed to IsMatch arrives in
                // the general catch below.
                returnVal = false;
                CalibrationLogger.Instance.Logger.LogException("Invalid Operation Exception occured from " + MethodBase.GetCurrentMethod().Name, invalOpExpn);
            }
            catch (Exception exception)
            {
                returnVal = false;
                CalibrationLogger.Instance.Logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);
            }

            return returnVal;
        }
        /// <summary>
        /// Opening device and getting present from monitor/Hub
        /// </summary>
        /// <param name="scalar">Monitor scalar type</param>
        private static bool OpenDeviceAndGetPreset(MonitorScalarTypes scalar)
        {
            bool returnVal = true;
            // Opens with the serialNumber field stored by GetUserCalibPresetNames.
            if(CalibrationOptions.displayHandler.Open(serialNumber) !=  Status.Success)
            {
                CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Error, "Open failed: leaving OpenDeviceAndGetPreset");
                returnVal = false;
            }
            // GetCurrentSettings runs even after a failed open, so both failures can be logged;
            // presets are copied only when both steps pass.
            if (!ColorPrimaries.GetCurrentSettings(CalibrationLogger.Instance.Logger, scalar))
            {
                CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Error, "GetCurrentSettings failed: leaving OpenDeviceAndGetPreset");
                returnVal = false;
            }
            if(returnVal)
               UpdatePresetListandModify();

            return returnVal;
        }
        /// <summary>
        /// At UI load time calibrated presetnames are read from monitor and
        /// Listthos User Presets 
        /// </summary>
        private static void UpdatePresetListandModify()
        {
            try
            {
                //get user calibrated names 
                userCalibPresetNames = ColorPrimaries.monitorPresetNames;
                // A null array leaves the updated list unchanged.
                if (userCalibPresetNames != null)
                {
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "UpdatePresetListandModify : calibrated colors from  monitor");
                    foreach (string ccMenu in userCalibPresetNames)
                    {
                        CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, ccMenu);
                        // Appends rather than replaces, so the list must be new before this runs,
                        // as GetUserCalibPresetNames makes it.
                        ColorPrimaries.monitorPresetNamesUpdated.Add(ccMenu);
                    }
                }
            }
            catch (Exception exception)
            {
                CalibrationLogger.Instance.Logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);
            }
        }

        /// <summary>
        /// Initializers the display handler.
        /// </summary>
        /// <param name="serialNum">The serial number of the monitor.</param>
        /// <param name="monitorScalarType">Monitor scalar type</param>
        /// <returns>Success if the displayhandler is initialized, failure otherwise.</returns>
        public static Status InitializeDisplayHandler(string serialNum, MonitorScalarTypes monitorScalarType, bool IsHDR = false)
        {
            // Stays Success unless a branch returns early or Open reports another status.
            Status status = Status.Success;
            bool serialNumberMatch = false;
            try
            {
                GLCommandHelperInstance.MonitorScalarType = monitorScalarType;
                // Clears earlier hub state before the probes below.
                GLCommandHelperInstance.ResetHandler();
                CalibrationOptions.ScalerType = monitorScalarType;

                // Exact, case-sensitive comparison, unlike the case-insensitive regex in
                // GetUserCalibPresetNames.
                if (userFriendlyName.Equals("IXVEVO Z25xs G3") || userFriendlyName.Equals("IXVEVO Z27xs G3"))
                {
                    CalibrationOptions.displayHandler = new CalibMonitor();
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "InitializeDisplayHandler:: Initialized Z25/Z27");
                }
                else if (IsHDR && GLCommandHelperInstance.SetHdrCommandHelper(serialNum, out serialNumberMatch))
                {
                    // Reached only when IsHDR is true, because && skips SetHdrCommandHelper
                    // otherwise.
                    CalibrationOptions.displayHandler = new HDRGLHubHandler();
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "InitializeDisplayHandler:: Initialized HDR GL Hub handler");
                }
                else if (GLCommandHelperInstance.GLCommandHelper.Initialize(serialNum, out serialNumberMatch))
                {
                    CalibrationOptions.displayHandler = new GLHubHandler(monitorScalarType);
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "InitializeDisplayHandler:: Initialized GL Hub handler");
                }
                else if (RealtekCommandsHelper.InitializeRealtekHub(serialNum, out serialNumberMatch))
                {
                    // Realtek initialization can succeed without a matching serial; a new handler
                    // is assigned only when the serial matches.
                    if (serialNumberMatch)
                    {
                        CalibrationOptions.displayHandler = new RealtekHubHandler();
                        CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "InitializeDisplayHandler:: Initialized Realtek Hub handler");
                    }
                }
                else if(!serialNumberMatch)
                {
                    // serialNumberMatch holds the out value of the last probe tried, the Realtek
                    // one. If Realtek initialization fails and reports no match, this returns
                    // ErrorSerialNoMismatch; if it fails but reports a match, the else below
                    // returns Failure.
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Error, "InitializeDisplayHandler::Serial Number Mismatched");
                    return Status.ErrorSerialNoMismatch;
                }
                else
                {
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Error, "InitializeDisplayHandler::Not Initialized");
                    return Status.Failure;

                }
                // Opens whichever handler CalibrationOptions.displayHandler now holds.
                status = CalibrationOptions.displayHandler.Open(serialNum);
                if (status != Status.Success)
                {
                    CalibrationLogger.Instance.Logger.WriteLog(EventLevel.Informational, "InitializeDisplayHandler:: Open failed: leaving GetUserCalibPresetNames");
                    return status;
                }
            }
            catch (InvalidOperationException exception)
            {
                CalibrationLogger.Instance.Logger.LogException(exception);
            }
            catch (Exception exception)
            {
                CalibrationLogger.Instance.Logger.LogException(exception);
            }
            return status;
        }
    }

    /// <summary>
    /// Holds an internal array of user calibrated preset names; the constructor does no work.
    /// </summary>
    public class UserCalibMsgModel
    {
        internal string[] userCalibPrests;
        public UserCalibMsgModel()
        {

        }
    }
}
