/*
 * Reads and writes monitor settings through VCP feature codes, covering OSD message toggles,
 * persistent USB-C input, webcam, markers, DSC, conferencing mode, caption safe area and DTS
 * virtual. Most methods pass a serial number and a master function to the monitor helper and
 * return its VCPErrorCode or the sub-function it reports. Some results take several steps:
 * supported OSD messages are a fixed list narrowed to what the monitor reports, calibration
 * reports find a preset's index among the color presets before fetching report data as HTML or
 * JSON, and disconnected firmware update tests one bit of a two-byte value before downloading.
 * Many methods catch exceptions, log them and fall back to false or a preset error code. Turning
 * on the EBU R95 caption safe area first makes sure markers are on.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Helpers;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.Camera;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;

namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        /// <summary>
        /// GetSupportedOSDMessages : gets the supported OSD masterfeatures
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool GetSupportedOSDMessages(string serialNumber, out List<VCPMasterFunction> vcpMasterFunctions)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetSupportedOSDMessages");
            // Starts as an empty list so callers get a non-null list even when the monitor is not
            // found and false is returned.
            vcpMasterFunctions = new List<VCPMasterFunction>();
            // The fixed set of OSD-message master functions this method knows about; only entries
            // that the monitor also reports are returned, so a new OSD message is exposed only if
            // it is listed here.
            List<VCPMasterFunction> osdMasterFeatures = new List<VCPMasterFunction>{
                VCPMasterFunction.OSDMessagesColorPresetChangeStatus,
                VCPMasterFunction.OSDMessagesPowerOnLogoStatus,
                VCPMasterFunction.OSDMessagesNoInputSignalWarningStatus,
                VCPMasterFunction.OSDMessagesPowerModeMessageStatus,
                VCPMasterFunction.OSDMessagesPowerModeChangeStatus,
                VCPMasterFunction.OSDMessagesUSBHostSelectionStatus,
                VCPMasterFunction.OSDMessagesUSBHostEnabledStatus,
                VCPMasterFunction.OSDMessagesUSBCMSOSMessagesStatus,
                VCPMasterFunction.OSDMessagesConfirmChangeMessageStatus,
                VCPMasterFunction.OSDMessagesUSBCAutoChangeStatus,
                VCPMasterFunction.OSDMessagesAutoSwitchToUSB20Status,
                VCPMasterFunction.OSDMessageWebcamMicOnOffStatus,
                VCPMasterFunction.OSDMessagesOnscreenInputNameStatus,
                VCPMasterFunction.OSDMessagesConfirmUSBPortChangeStatus,
                VCPMasterFunction.OSDMessagesALSOnOffMessageStatus,
                VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus,
                VCPMasterFunction.OSDMessagesOMENGearSwitchConfigChangeStatus,
                VCPMasterFunction.OSDMessagesKVMButtonDisabledStatus,
                VCPMasterFunction.OSDMessagesKVMSettings,
                VCPMasterFunction.OSDMessagesUSBHostDetectionStatus
            };

            if (
                MonitorHelperInstance.GetMonitorInfo(serialNumber, out MonitorInfo monitor))
            {
                // Runs before VCPMasterFeatures is read below, so the list read afterwards
                // reflects whatever this check does to the monitor's state.
                CheckVCPFeaturesExists(monitor, serialNumber);

                // Collects the monitor's master features; Intersect then keeps the order of
                // osdMasterFeatures and drops duplicates, e.g. a reply of [PowerOnLogoStatus, some
                // non-OSD feature, ColorPresetChangeStatus] yields [ColorPresetChangeStatus,
                // PowerOnLogoStatus].
                List<VCPMasterFunction> displayFeatures = new List<VCPMasterFunction>();
                // If VCPMasterFeatures is null nothing is added, so the intersection is empty but
                // the method still returns true.
                monitor.VCPMasterFeatures?.ForEach(x =>
                {
                    displayFeatures.Add(x.MasterFeature);
                });
                // Get common features supported
                vcpMasterFunctions = osdMasterFeatures.Intersect(displayFeatures).ToList();
                // True means the monitor was found, not that any message is supported; a count of
                // zero is still a success.
                _logger.WriteLog(EventLevel.Informational, $"DisplayControls : Inside GetSupportedOSDMessages : Number of supported messages : {vcpMasterFunctions.Count}");
                return true;
            }
            // Reached only when the monitor lookup fails; vcpMasterFunctions is then the empty
            // list.
            return false;
        }

        /// <summary>
        /// GetOSDMessageStatus :
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpMasterFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetOSDMessageStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetOSDMessageStatus");
            // The helper's error code is returned unchanged, and vcpSubFunction holds whatever it
            // reported for the requested master function.
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
        }

        /// <summary>
        /// SetOSDMessageStatus
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpMasterFunction"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetOSDMessageStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetResponseTime");
            // The setter takes the master function before the serial number, the reverse of the
            // getter's argument order.
            return MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// GetPersistentUSBCInputState
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public VCPErrorCode GetPersistentUSBCInputState(string serialNumber, out OnOffStatus status)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetOSDMessageStatus");
            status = OnOffStatus.Default;
            VCPErrorCode vcpErrorCode = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.PersistentUSBCInputState, out VCPSubFunction vcpSubFunction);
            // Every sub-function other than PersistenUSBCInputStateOn maps to Off, including the
            // value left by a failed read, so the Default set above is always overwritten and only
            // the returned error code separates a real Off from a failed read.
            status = vcpSubFunction == VCPSubFunction.PersistenUSBCInputStateOn ? OnOffStatus.On : OnOffStatus.Off;
            return vcpErrorCode;
        }

        /// <summary>
        /// SetPersistentUSBCInputState
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public VCPErrorCode SetPersistentUSBCInputState(string serialNumber, OnOffStatus status)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetResponseTime");
            // Only On writes the On sub-function; Off and Default both write
            // PersistenUSBCInputStateOff.
            VCPSubFunction vcpSubFunction = status == OnOffStatus.On ? VCPSubFunction.PersistenUSBCInputStateOn : VCPSubFunction.PersistenUSBCInputStateOff;
            return MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PersistentUSBCInputState, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// GetMACAddress
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        public bool GetMACAddress(string serialNumber, out string macAddress)
        {
            // Stays empty when the monitor is not found, which makes the method return false.
            macAddress = string.Empty;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // The MAC address is read as a string value from the MACAddress VCP feature of the
                // found monitor.
                macAddress = _displayEnumerator.ReadStringValueofVCP(VCPMasterFunction.MACAddress, monitorInfo);
            }
            // Success needs more than five characters: a five-character reply returns false even
            // though macAddress still holds that text.
            return !(string.IsNullOrEmpty(macAddress) || macAddress.Length <= 5);
        }

        /// <summary>
        /// Get Supported Web Cams Device Ids
        /// </summary>
        /// <returns></returns>
        public List<CameraDetails> GetSupportedCamerasVidPid()
        {
            // Every camera device that CameraHandler enumerates is included; this method applies
            // no filter of its own and builds each CameraDetails from the device path.
            List<MediaFoundation.MFDevice> retDevices = CameraHandler.GetAllCameraDevices();
            List<CameraDetails> DeviceIds = new List<CameraDetails>();
            retDevices.ForEach(device =>
            {
                DeviceIds.Add(new CameraDetails(device.DevicePath));
            });
            return DeviceIds;
        }

        /// <summary>
        /// Get Status Disconnected Firmware Update Comptibility
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool GetDisconnectedFirmwareUpdateStatus(string serialNumber, out int status)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetDisconnectedFirmwareUpdateStatus");
            bool retValue = false;
            // Zero is kept if the read fails or throws.
            status = 0;
            try
            {
                // The support flag is carried in the two-byte maximum value of the
                // DisconnectedFirmwareUpdate feature.
                if (MonitorHelper.Instance.GetVCPFeatureTwoByteMaximumValue(serialNumber, VCPMasterFunction.DisconnectedFirmwareUpdate, out int fwUpdateValue))
                {
                    // Takes bit 15 only, e.g. 0x8001 gives 1 and 0x7FFF gives 0; all lower bits
                    // are ignored.
                    status = (fwUpdateValue >> 15) & 1;
                    // True means the value was read, not that the update is supported; callers
                    // must also check that status is 1.
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                // After an exception the method returns false with status still zero.
                _logger.LogException("DisplayControls : GetDisconnectedFirmwareUpdateStatus", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Get Electronic Calibration is supported or not
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetElectronicCalibrationSupportStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetElectronicCalibrationSupportStatus");
            // Reads the CalibrationReportStatus feature; the returned sub-function tells whether
            // electronic calibration is supported.
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CalibrationReportStatus, out vcpSubFunction);
        }

        /// <summary>
        /// Get Color Presets
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="presetResult"></param>
        /// <returns></returns>
        public bool GetColorPresets(string serialNumber, out Dictionary<int, string> presetResult)
        {
            bool retValue = false;
            // Keeps an empty dictionary if the call below throws before assigning its out
            // parameter.
            presetResult = new Dictionary<int, string>();
            try
            {
                // Keys are preset indices that the report methods later pass as a byte index, and
                // values are the preset names as read from the monitor.
                retValue = Calibration.GetColorPresetInformation(serialNumber, out presetResult);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetColorPresets", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Get Calibration Report
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="preset"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool GetCalibrationReport(string serialNumber, Presets preset, out string report)
        {
            bool retValue = false;
            // This text stays in report whenever any step fails, so callers must use the return
            // value rather than test the string.
            report = "Calibration report is not supported";
            try
            {

                // Presets come from GetColorPresets, which already logs and swallows its own
                // exceptions.
                if (GetColorPresets(serialNumber, out Dictionary<int, string> presets))
                {
                    string presetName = preset.GetDescription();
                    // NUL characters become spaces before an exact, case-sensitive comparison with
                    // the enum's description, e.g. "Warm\0White" matches "Warm White"; the first
                    // match in dictionary order wins and -1 means not found.
                    int presetIndex = presets.Where(x => x.Value.Replace("\0", " ").Equals(presetName)).Select(x => x.Key).DefaultIfEmpty(-1).First();
                    // Short-circuiting means report data is fetched only for a found index.
                    if (presetIndex >= 0 && Calibration.GetCalibrationReportData(serialNumber, (byte)presetIndex, out IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces.ICalibrationReportData data))
                    {
                        // The data gets the enum identifier as its PresetName, while the HTML
                        // below is given the description text.
                        data.PresetName = preset.ToString();
                        //get htmlreport
                        if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                        {
                            // A new helper is created for each call; if the monitor lookup fails
                            // the method returns false and report keeps the default text even
                            // though data was fetched.
                            IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.ReportHtmlHelper htmlHelper = new IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.ReportHtmlHelper();
                            report = htmlHelper.GetHtmlReport(monitorInfo.UserFriendlyName, serialNumber, data, presetName);
                            retValue = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetCalibrationReport", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Get Calibration Report in Json format
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="preset"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool GetCalibrationReportJson(string serialNumber, Presets preset, out string report)
        {
            bool retValue = false;
            report = "Calibration report is not supported";
            try
            {

                // Uses the same preset lookup as GetCalibrationReport.
                if (GetColorPresets(serialNumber, out Dictionary<int, string> presets))
                {
                    string presetName = preset.GetDescription();
                    // Same NUL-to-space, exact-match rule as the HTML variant, with -1 meaning no
                    // preset matched.
                    int presetIndex = presets.Where(x => x.Value.Replace("\0", " ").Equals(presetName)).Select(x => x.Key).DefaultIfEmpty(-1).First();
                    if (presetIndex >= 0 && Calibration.GetCalibrationReportData(serialNumber, (byte)presetIndex, out IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces.ICalibrationReportData data))
                    {
                        // PresetName is the enum identifier, as in the HTML report.
                        data.PresetName = preset.ToString();
                        // The whole data object is serialized with Newtonsoft defaults; no monitor
                        // lookup is needed, so this succeeds in cases where the HTML variant stops
                        // at GetMonitorInfo.
                        report = JsonConvert.SerializeObject(data);
                        retValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetCalibrationReport", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Update disconnected FW
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="t_detect"></param>
        /// <param name="t_start"></param>
        /// <returns></returns>
        public bool UpdateDisconnectedFirmware(string serialNumber, int? t_detect = null, int? t_start = null)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside UpdateDisconnectedFirmware");
            bool flashOk = false;

            // Null means the value was not supplied; a supplied t_detect must be 1 to 60 and
            // t_start 0 to 1440, e.g. t_detect 0 or t_start 1441 is rejected, while t_start 1440
            // passes.
            if ((t_detect != null && (t_detect < 1 || t_detect > 60)) || (t_start != null && (t_start < 0 || t_start > 1440)))
            {
                // Out-of-range values only log a warning; nothing is sent to the monitor and the
                // method returns false.
                _logger.WriteLog(EventLevel.Warning, $"DisplayControls : UpdateDisconnectedFirmware - Invalid value t_detect {t_detect}, t_start {t_start}");
            }
            else
            {
                try
                {
                    // Needs both a successful read and bit 15 set; a successful read with the bit
                    // clear counts as not supported.
                    if (GetDisconnectedFirmwareUpdateStatus(serialNumber, out int value) && value == 1)
                    {
                        //Initialize InitializeFirmwareUpdateService
                        InitializeFWUpdateService(serialNumber);
                        // Runs after the update service is initialized for this serial number, and
                        // the download below goes through the same _fwUpdateService.
                        if (CheckFirmwareUpdateAvailable())
                        {
                            // Position 0 is t_detect and position 1 is t_start; omitted values are
                            // passed as null entries, not dropped.
                            string[] inputArgs = new string[2] { t_detect?.ToString(), t_start?.ToString() };
                            // Only a Success flash status counts; every other status leaves
                            // flashOk false.
                            flashOk = _fwUpdateService.DownloadFirmware(FlashingModes.Disconnected, inputArgs) == FirmwareFlashStatus.Success;
                            _logger.WriteLog(EventLevel.Informational, "DisplayControls : UpdateDisconnectedFirmware - FW update success");
                        }
                        else
                        {
                            _logger.WriteLog(EventLevel.Informational, "DisplayControls : UpdateDisconnectedFirmware - FW update not available");
                        }
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Informational, "DisplayControls : UpdateDisconnectedFirmware - Disconnected FW update not supported");
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogException("DisplayControls : UpdateDisconnectedFirmware", ex);
                }
            }
            // False on every path except a download that reports Success.
            return flashOk;
        }

        /// <summary>
        /// Get USB Connection Status
        /// </summary>
        /// <returns></returns>
        public bool GetUSBConnectionStatus(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetUSBConnectionStatus");
            bool isInternalScalar = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // Called with a null serial number, unlike GetSupportedOSDMessages, which passes
                // the caller's serial.
                CheckVCPFeaturesExists(monitorInfo, null);
                // The scalar type is stored on the shared GLCommandHelperInstance before
                // Initialize, so it affects every later user of that helper.
                IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.GLCommandHelperInstance.MonitorScalarType = Calibration.GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                // The GL helper is tried first; comparing to true makes a null helper or a failed
                // Initialize fall through to the Realtek path.
                if (IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.GLCommandHelperInstance.GLCommandHelper?.Initialize(serialNumber, out isInternalScalar) == true)
                {
                    // The device is closed straight after a successful Initialize, so this method
                    // only probes for a connection and leaves nothing open.
                    IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.GLCommandHelperInstance.GLCommandHelper.GLHubCloseDevice();
                    _logger.WriteLog(EventLevel.Informational, "DisplayControls : USB Connection available ");
                    return true;
                }
                else if (IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.RealtekCommandsHelper.InitializeRealtekHub(serialNumber, out isInternalScalar))
                {
                    // Realtek hub is the fallback path, and its device is likewise closed at once
                    // after a successful initialize.
                    IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.RealtekCommandsHelper.CloseRealtekHubDevice();
                    _logger.WriteLog(EventLevel.Informational, "DisplayControls : Realtek USB Connection available ");
                    return true;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "DisplayControls : USB Connection not found ");
                    // Neither USB path could be initialized for this monitor.
                    return false;
                }
            }

            // The monitor was not found, so no USB probe was made.
            return false;
        }

        /// <summary>
        /// Get Electronic Calibration Presets
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="presetNames"></param>
        public void GetElectronicCalibrationPresets(string serialNumber, out List<string> presetNames)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetElectronicCalibrationPresets");
            // An empty list is returned when the color presets cannot be read.
            presetNames = new List<string>();
            if (GetColorPresets(serialNumber, out Dictionary<int, string> result))
            {
                // Only the names are kept; the preset indices are dropped, and the order follows
                // dictionary enumeration.
                presetNames = result.Values.ToList();
                presetNames.ForEach(presetname =>
                {
                    // Null names are logged as an empty string but stay null in the returned list.
                    _logger.WriteLog(EventLevel.Informational, presetname ?? "");
                });
            }
            else
            {
                _logger.WriteLog(EventLevel.Error, "GetElectronicCalibrationPresets Failed");
            }
        }

        /// <summary>
        /// GetWebCamStatus
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="webCamStatus"></param>
        /// <returns></returns>
        public VCPErrorCode GetWebCamStatus(string serialNumber, out WebCamStatus webCamStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetWebCamStatus");
            webCamStatus = WebCamStatus.Default;
            // The return value is this result, not the first read's code, so it stays Failure
            // whenever the webcam is found unsupported.
            VCPErrorCode result = VCPErrorCode.Failure;
            VCPErrorCode retValue = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.WebCamISPMFRStatus, out VCPSubFunction webcamISPMFRStatus);
            // A webcam counts as present only when the ISP manufacturer read succeeds and reports
            // a non-Default sub-function.
            if (retValue == VCPErrorCode.Success && webcamISPMFRStatus != VCPSubFunction.Default)
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.WebCamOnOffStatus, out VCPSubFunction vcpSubFunction);
                if (result == VCPErrorCode.Success)
                {
                    // Any value other than WebCamEnable, not just an explicit disable, maps to
                    // Disabled.
                    webCamStatus = vcpSubFunction == VCPSubFunction.WebCamEnable ? WebCamStatus.Enabled : WebCamStatus.Disabled;
                    _logger.WriteLog(EventLevel.Informational, $"DisplayControls : GetWebCamStatus {webCamStatus}");
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "DisplayControls : GetWebCamStatus web cam manufaturer not found");
                    // A failed on/off read after a found ISP manufacturer is also reported as
                    // Unsupported.
                    webCamStatus = WebCamStatus.Unsupported;
                }
            }
            else
            {
                webCamStatus = WebCamStatus.Unsupported;
                _logger.WriteLog(EventLevel.Warning, "DisplayControls : GetWebCamStatus unspupported");
            }
            return result;
        }

        /// <summary>
        /// SetWebCamStatus
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetWebCamStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetWebCamStatus");
            // The caller's sub-function is written as given, with no support check or mapping.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.WebCamOnOffStatus, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Reads the Markers feature: MarkerOn maps to On and any other value to Off, while a
        /// failed read leaves Default and returns the helper's code.
        /// </summary>
        public VCPErrorCode GetMarkers(string serialNumber, out OnOffStatus markerStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetMarker");
            markerStatus = OnOffStatus.Default;
            VCPErrorCode retValue = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.Markers, out VCPSubFunction vcpSubFunction);
            if (retValue == VCPErrorCode.Success)
            {
                markerStatus = vcpSubFunction == VCPSubFunction.MarkerOn ? OnOffStatus.On : OnOffStatus.Off;
                _logger.WriteLog(EventLevel.Informational, $"DisplayControls : GetMarker {markerStatus}");
            }
            else
            {
                _logger.WriteLog(EventLevel.Warning, "DisplayControls : GetMarker unspupported");
            }

            return retValue;
        }
        /// <summary>
        /// Writes the Markers feature; FeatureNotExist is returned if the helper throws.
        /// </summary>
        public VCPErrorCode SetMarkers(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetMarker");
            VCPErrorCode retValue = VCPErrorCode.FeatureNotExist;
            try
            {
                retValue = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Markers, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetMarkers", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Returns Success with Unsupported when the DSCSwitch feature is not supported, so callers
        /// must read status as well; DSCOn maps to On and every other value to Unsupported, with no
        /// Off state.
        /// </summary>
        public VCPErrorCode GetDSCSwitchStatus(string serialNumber, out SupportStatus status)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetDSCSwitchStatus");
            VCPErrorCode retValue = VCPErrorCode.Success;
            status = SupportStatus.Unsupported;
            try
            {
                if (IsFeatureSupported(serialNumber, VCPMasterFunction.DSCSwitch))
                {

                    retValue = MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DSCSwitch, out VCPSubFunction vcpSubFunction);
                    status = vcpSubFunction == VCPSubFunction.DSCOn ? SupportStatus.On : SupportStatus.Unsupported;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetDSCSwitchStatus", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Writes the DSCSwitch feature without a support check, returning FeatureNotExist if the
        /// helper throws.
        /// </summary>
        public VCPErrorCode SetDSCSwitchStatus(string serialNumber, VCPSubFunction mode)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetDSCSwitchStatus");
            VCPErrorCode retValue = VCPErrorCode.FeatureNotExist;
            try
            {
                retValue = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(
                    VCPMasterFunction.DSCSwitch, serialNumber, mode);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetDSCSwitchStatus", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Reads the ConferencingModetatus feature and returns the helper's code and sub-function
        /// unchanged.
        /// </summary>
        public VCPErrorCode GetConferencingMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetElectronicCalibrationSupportStatus");
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ConferencingModetatus, out vcpSubFunction);
        }

        /// <summary>
        /// Writes the ConferencingModetatus feature; FeatureNotExist is returned if the helper
        /// throws.
        /// </summary>
        public VCPErrorCode SetConferencingMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetConferencingMode");
            VCPErrorCode retValue = VCPErrorCode.FeatureNotExist;
            try
            {
                retValue = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ConferencingModetatus, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetConferencingMode", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Makes sure markers are on: a failed read gives Failure, and a read of Off triggers
        /// SetMarkers with MarkerOn.
        /// </summary>
        private VCPErrorCode CheckMarkerStatus(string serialNumber)
        {
            if (GetMarkers(serialNumber, out OnOffStatus status) == VCPErrorCode.Success)
            {
                // Only a Failure result from SetMarkers stops here; any other code, such as
                // FeatureNotExist after an exception, is treated as success.
                if (status == OnOffStatus.Off && SetMarkers(serialNumber, VCPSubFunction.MarkerOn) == VCPErrorCode.Failure)
                {
                    _logger.WriteLog(EventLevel.Warning, "DisplayControls : SetEBUR95CaptionSafeArea marker unspupported");
                    return VCPErrorCode.Failure;
                }
            }
            else
            {
                _logger.WriteLog(EventLevel.Warning, "DisplayControls : SetEBUR95CaptionSafeArea marker unspupported");
                return VCPErrorCode.Failure;
            }
            // Markers were already on or were switched on without a Failure result.
            return VCPErrorCode.Success;
        }

        /// <summary>
        /// The caption safe area is shown only over markers, so turning it on first makes sure
        /// markers are on.
        /// </summary>
        public VCPErrorCode SetEBUR95CaptionSafeArea(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetEBUR95CaptionSafeArea");

            VCPErrorCode retValue = VCPErrorCode.FeatureNotExist;

            // The marker check runs only for the On value; any other sub-function is written
            // directly.
            if (vcpSubFunction == VCPSubFunction.EBUR95CaptionSafeAreaOn && CheckMarkerStatus(serialNumber) == VCPErrorCode.Failure)
            {
                return VCPErrorCode.Failure;
            }

            try
            {
                // FeatureNotExist stays the result if this write throws.
                retValue = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.EBUR95CaptionSafeArea, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetEBUR95CaptionSafeArea", ex);
            }

            return retValue;
        }

        /// <summary>
        /// Reads the DTSVirtualStatus feature and returns the helper's code and sub-function
        /// unchanged.
        /// </summary>
        public VCPErrorCode GetDTSVirtual(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetDTSVirtual");
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DTSVirtualStatus, out vcpSubFunction);
        }
    }
}
