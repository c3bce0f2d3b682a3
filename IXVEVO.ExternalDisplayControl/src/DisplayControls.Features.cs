/*
 * Exposes per-monitor feature controls of the partial DisplayControls class. Each control is
 * addressed by serial number and reads or writes one non-continuous VCP feature through the
 * monitor helper, reporting a VCPErrorCode. Most members log on entry, make one helper call inside
 * try/catch, and on an exception log it and return a fallback: FeatureNotExist for setters and
 * Failure for getters. HDR settings add a translation layer: the setter first makes sure the
 * monitor's VCP feature list is loaded and maps a generic Off/On/Auto request to a variant the
 * monitor lists, and the getter maps any variant read back into the generic value. A few members
 * work from other data: the EDID capability string for readiness, a VCP string for user preset
 * names, and the audio and desktop partition handlers.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.Calibration;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        #region PBP/PIP

        /// <summary>
        /// Method to Switch PBP or PIP or SinglePIP settings
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode TogglePbPOrPIPSettings(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside TogglePbPOrPIPSettings");
            // Stays FeatureNotExist only when the helper call throws; otherwise the helper's own
            // code is returned. The same fallback is used by each VCP setter in this file.
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // Sends one fixed toggle sub-function instead of a chosen value, so every call
                // sends the same command and the resulting input arrangement is not read back
                // here.
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentPIPSecondaryInputSetting, serialNumber, VCPSubFunction.TogglePIPPrimarySecondaryinputs);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : TogglePbPOrPIPSettings", ex);
            }

            return setResult;
        }

        #endregion

        #region SHDR

        /// <summary>
        /// IsDisplayReady is implemented using EDID Get Capability string and for that EDID Get capability string timeout is increased to 3 sec
        /// </summary>
        /// <returns></returns>
        public bool IsDisplayReady(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside CheckDisplayReadiness");
            try
            {
                // Readiness is false straight away when no MonitorInfo is found for the serial
                // number.
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitor))
                {
                    // Queries the capability string with a 3000 ms timeout, and the monitor counts
                    // as ready only when that string comes back non-empty.
                    _displayEnumerator.GetEDIDCapability(ref monitor, 3000);
                    if (!string.IsNullOrEmpty(monitor.CapabilityString))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : CheckDisplayReadiness", ex);
            }
            // Also reached when the lookup or the capability query throws, so a false result
            // cannot tell an unknown serial number from a monitor that did not answer in time.
            return false;
        }


        /// <summary>
        /// Method to Get Current CP Code Status
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetCurrentDisplayPortMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetCurrentDisplayPortMode");
            // Preset so the out value is defined even if the read throws; getters here return
            // Failure in that case rather than FeatureNotExist.
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DisplayPortModeStatus, out vcpSubFunction);
            }

            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetCurrentDisplayPortMode", ex);
            }
            return VCPErrorCode.Failure;
        }

        /// <summary>
        /// Method to Set DP Mode (CP On/CP Off/Audio Mute)
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode SetDisplayPortMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetDisplayPortMode");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // The caller's sub-function is passed through as given; whether the monitor
                // accepts it shows only in the returned code.
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.DisplayPortModeStatus, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetDisplayPortMode", ex);
            }

            return setResult;
        }
        #endregion

        #region IsHDRCalibrationSupported
        /// <summary>
        /// Is HDR Calibration Supported
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool IsHDRCalibrationSupported(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside IsHDRCalibrationSupported");
            try
            {
                // A null Calibration object yields false instead of an exception, and any
                // exception inside the support check is logged and also yields false.
                return Calibration?.IsCalibrationSupported(serialNumber, true) ?? false;
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : IsHDRCalibrationSupported", ex);
            }
            return false;
        }
        #endregion

        #region HDR Settings

        /// <summary>
        /// Get HDR Settings
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetHDRSettings(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetHDRSettings");
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                // getResult is the method's return value even though the out value is rewritten
                // next, so callers should check the returned code before trusting the mapped out
                // value.
                VCPErrorCode getResult = MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HDR, out vcpSubFunction);
                // Collapses monitor-specific variants such as HDROnOSD back to the generic HDROn,
                // HDROff or HDRAuto that SetHDRSettings accepts, so a value read here can be
                // passed back to the setter unchanged.
                VCPSubFunction result = GetHDRVcpValue(serialNumber, vcpSubFunction);
                vcpSubFunction = result;
                return getResult;
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetHDRSettings", ex);
            }
            return VCPErrorCode.Failure;
        }

        /// <summary>
        /// Set HDR Settings
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetHDRSettings(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetHDRSettings");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // Makes sure the monitor's VCP master feature list is loaded before the HDR write;
                // any code other than Success is returned as is and nothing is written.
                VCPErrorCode featureExists = CheckVCPFeaturesExists(serialNumber: serialNumber);
                if (featureExists != VCPErrorCode.Success)
                {
                    return featureExists;
                }
                // Translates the generic request into the code this monitor lists; for example
                // HDROn becomes HDROnOSD when the monitor lists HDROnOSD and otherwise stays
                // HDROn. If the supported list can't be read, or the request is not Off, On or
                // Auto, Default is the value written.
                VCPSubFunction result = SetHDRVcpValueCheck(serialNumber, vcpSubFunction);
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HDR, serialNumber, result);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetHDRSettings", ex);
            }

            return setResult;
        }
        /// <summary>
        /// Maps a generic HDR request to a monitor-specific code using the supported sub-function
        /// list of the HDR master function. Off and On each prefer their OSD variant when it is
        /// listed. Auto prefers HDRAutoOn, then HDRAutoOSD, then HDRAutoOffOSD, and falls back to
        /// plain HDRAuto; for example a list holding HDRAutoOSD and HDRAutoOffOSD yields
        /// HDRAutoOSD. Any other request, or a failed list read, yields Default.
        /// </summary>
        private VCPSubFunction SetHDRVcpValueCheck(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            var result = VCPSubFunction.Default;
            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.HDR, out List<VCPSubFunction> supportedValues))
            {
                if (vcpSubFunction == VCPSubFunction.HDROff)
                {
                    result = supportedValues.Contains(VCPSubFunction.HDROffOSD) ? VCPSubFunction.HDROffOSD : VCPSubFunction.HDROff;
                }
                if (vcpSubFunction == VCPSubFunction.HDROn)
                {
                    result = supportedValues.Contains(VCPSubFunction.HDROnOSD) ? VCPSubFunction.HDROnOSD : VCPSubFunction.HDROn;
                }
                if (vcpSubFunction == VCPSubFunction.HDRAuto)
                {
                    result = VCPSubFunction.HDRAuto;
                    // The first match in this chain wins, so reordering it changes which code is
                    // sent to monitors that list several Auto variants.
                    if (supportedValues.Contains(VCPSubFunction.HDRAutoOn))
                    {
                        result = VCPSubFunction.HDRAutoOn;
                    }
                    else if (supportedValues.Contains(VCPSubFunction.HDRAutoOSD))
                    {
                        result = VCPSubFunction.HDRAutoOSD;
                    }
                    else if (supportedValues.Contains(VCPSubFunction.HDRAutoOffOSD))
                    {
                        result = VCPSubFunction.HDRAutoOffOSD;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of SetHDRVcpValueCheck: both Off codes map to HDROff, both On codes to HDROn,
        /// and the four Auto codes to HDRAuto. Any other value, including Default, stays Default.
        /// The three checks cannot overlap, so their order does not change the result.
        /// </summary>
        private VCPSubFunction GetHDRVcpValue(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            VCPSubFunction result = VCPSubFunction.Default;

            if (vcpSubFunction == VCPSubFunction.HDROff || vcpSubFunction == VCPSubFunction.HDROffOSD)
            {
                result = VCPSubFunction.HDROff;
            }
            if (vcpSubFunction == VCPSubFunction.HDROn || vcpSubFunction == VCPSubFunction.HDROnOSD)
            {
                result = VCPSubFunction.HDROn;
            }
            if (vcpSubFunction == VCPSubFunction.HDRAuto || vcpSubFunction == VCPSubFunction.HDRAutoOn || vcpSubFunction == VCPSubFunction.HDRAutoOSD || vcpSubFunction == VCPSubFunction.HDRAutoOffOSD)
            {
                result = VCPSubFunction.HDRAuto;
            }
            return result;
        }
        #endregion HDR Settings

        #region PresenceDetection

        /// <summary>
        /// Get Presence Detection Status
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetPresenceDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPresenceDetectionStatus");
            // Preset to PresenceDetectionOn rather than Default, so this is what callers see if
            // the read throws before the helper writes the out argument.
            vcpSubFunction = VCPSubFunction.PresenceDetectionOn;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.PresenceDetection, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPresenceDetectionStatus", ex);
            }
            return VCPErrorCode.Failure;
        }

        /// <summary>
        /// Set Presence Detection Status
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetPresenceDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetPresenceDetectionStatus");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // Written as given, without the supported-value remapping that SetHDRSettings
                // applies.
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PresenceDetection, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetPresenceDetectionStatus", ex);
            }

            return setResult;
        }
        #endregion PresenceDetection

        #region Sync

        /// <summary>
        /// Method to Get the Sync status on the monitor
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetSyncingStatus(string serialNumber, out OnOffStatus status, out string syncType)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetSyncingStatus");
            // Failure-path values: Unsupported and an empty syncType are returned together with
            // the helper's non-Success code.
            status = OnOffStatus.Unsupported;
            syncType = string.Empty;
            VCPErrorCode getResult = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber,
            VCPMasterFunction.DisplayModeCurrentSettingStatus, out VCPSubFunction subFunction);
            if (getResult == VCPErrorCode.Success)
            {

                // Each listed off variant, whether for DisplayPort or HDMI, is normalised to
                // SyncOff. For example GSyncOffDPOsdOff reports Off with syncType "SyncOff".
                if (new List<VCPSubFunction>
                    {
                        VCPSubFunction.SyncOffDPOsdOff,
                        VCPSubFunction.FSOffDPOsdOff,
                        VCPSubFunction.FSPremiumOffDPOsdOff,
                        VCPSubFunction.FSPremiumProOffDPOsdOff,
                        VCPSubFunction.FSOffHDMIOsdOff,
                        VCPSubFunction.FSPremiumOffHDMIOsdOff,
                        VCPSubFunction.FSPremiumProOffHDMIOsdOff,
                        VCPSubFunction.GSyncOffDPOsdOff,
                        VCPSubFunction.GSyncUltimateOffDPOsdOff,
                        VCPSubFunction.SyncOffHDMIOsdOff
                    }.Contains(subFunction))
                {
                    subFunction = VCPSubFunction.SyncOff;
                }
                // Any other successful value counts as On, including values not in the list above,
                // and syncType becomes that enum member's name. A monitor off-code missing from
                // the list would therefore read as On.
                status = subFunction == VCPSubFunction.SyncOff ? OnOffStatus.Off : OnOffStatus.On;
                syncType = subFunction.ToString();
                _logger.WriteLog(EventLevel.Informational, $"DisplayControls : GetSyncingStatus {status}");
                return getResult;
            }
            _logger.WriteLog(EventLevel.Warning, "DisplayControls : GetSyncingStatus unspupported");
            return getResult;
        }
        #endregion


        #region Picture In PIPicture

        /// <summary>
        /// Method to Get the PIP Posistion
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetPIPPosition(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPIPPosition");
            // Getters in this region start from Failure and keep it only if the helper throws.
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.PIPPosition, out vcpSubFunction);
            }

            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPIPPosition", ex);
            }
            return result;
        }

        /// <summary>
        /// Method to Set PIP Posistion
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode SetPIPPosition(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetPIPPosition");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PIPPosition, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                // This overload logs only the exception, without the method label that the other
                // handlers pass.
                _logger.LogException(ex);
            }
            return setResult;
        }


        /// <summary>
        /// Method to Get the PIP Size Status
        /// </summary>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetPIPSize(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPIPSize");
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.PIPSize, out vcpSubFunction);
            }

            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPIPSize", ex);
            }
            return result;
        }


        /// <summary>
        /// Method to Set PIP Size
        /// </summary>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetPIPSize(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetPIPPosition");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PIPSize, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return setResult;
        }
        #endregion

        /// <summary>
        /// Reads a user-defined preset name as a VCP string from the monitor with this serial
        /// number, tidies it with RemoveEmptyWhiteSpaces, and reports whether the name is usable.
        /// </summary>
        public bool GetUserDefinedColorPresetName(string serialNumber, VCPMasterFunction userDefinedPresetEnum, out string userDefinedPresetName)
        {
            userDefinedPresetName = string.Empty;
            // If no MonitorInfo is found, the name stays empty and the method returns false.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitor))
            {
                userDefinedPresetName = RemoveEmptyWhiteSpaces(_displayEnumerator.ReadStringValueofVCP(userDefinedPresetEnum, monitor));
            }

            // True only for a non-empty name of at most 22 characters. A cleaned 23-character name
            // returns false, yet it is still handed back in the out parameter.
            return !(string.IsNullOrEmpty(userDefinedPresetName) || userDefinedPresetName.Length > 22);
        }

        /// <summary>
        /// Collapses each run of whitespace into one space, drops leading and trailing whitespace,
        /// and removes NUL characters. For example, two spaces, "My", two spaces, "Preset" and two
        /// NULs (14 characters) become "My Preset" (9). Null or empty input is returned as is.
        /// </summary>
        private protected string RemoveEmptyWhiteSpaces(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            // The capacity equals the input length because the output can never be longer.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(source.Length);
            bool isWhitespace = false;
            for (int i = 0; i < source.Length; ++i)
            {
                char current = source[i];

                // skip \0. this character seems to signal the end of the string
                // instead of stopping at this point though, treat it as whitespace and
                // continue until the end of the string
                if (current == 0)
                {
                    continue;
                }

                if (char.IsWhiteSpace(current))
                {
                    isWhitespace = true;
                }
                else
                {
                    // The sb.Length check stops leading whitespace from producing a space. A space
                    // is only added just before the next visible character, so trailing whitespace
                    // is dropped as well.
                    if (isWhitespace && sb.Length > 0)
                    {
                        sb.Append(' ');
                    }

                    isWhitespace = false;
                    sb.Append(current);
                }
            }

            // When the length did not change, the original string instance is returned instead of
            // a new string built from the StringBuilder.
            if (sb.Length != source.Length)
            {
                return sb.ToString();
            }

            return source;
        }

        /// <summary>
        /// Utility method to check if VCP master features - ImportFeatures and Methods
        /// are null and try to re-read and populate
        /// but if they are already populated, then return
        /// </summary>
        /// <param name="monitorInfo"></param>
        /// <returns></returns>
        protected VCPErrorCode CheckVCPFeaturesExists(MonitorInfo monitorInfo = null, string serialNumber = null)
        {
            // Either argument may identify the monitor; the serial number is used only when no
            // MonitorInfo is passed. The lookup's bool result is not checked, so its outcome shows
            // only in monitorInfo.
            if (monitorInfo == null && !string.IsNullOrEmpty(serialNumber))
            {
                MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo);
            }

            // A non-empty feature list returns Success at once; only an absent or empty list
            // triggers a fresh read.
            if (monitorInfo?.VCPMasterFeatures != null && monitorInfo?.VCPMasterFeatures?.Count > 0)
            {
                return VCPErrorCode.Success;
            }

            // Re-reads the VCP details into monitorInfo by reference and returns the enumerator's
            // code, which SetHDRSettings passes on to its caller whenever it is not Success.
            return _displayEnumerator.FillVCPBasedDetails(ref monitorInfo);

        }

        /// <summary>
        /// Reads the AudioMenuStatus feature with the same fallback rules as the other getters:
        /// Default in the out value and Failure if the call throws.
        /// </summary>
        public VCPErrorCode GetAudioMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetAudioMenuStatus");
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AudioMenuStatus, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetAudioMenuStatus", ex);
            }
            return result;
        }

        /// <summary>
        /// Writes the caller's AudioMenuStatus value unchanged and returns FeatureNotExist only if
        /// the helper throws.
        /// </summary>
        public VCPErrorCode SetAudioMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetAudioMenuStatus");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AudioMenuStatus, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return setResult;
        }

        /// <summary>
        /// Mutes or unmutes through AudioHandler rather than a VCP write. It takes no serial
        /// number, so it does not address a particular monitor.
        /// </summary>
        public void SetMasterVolumeMute(bool value)
        {
            AudioHandler.SetMasterVolumeMute(value);
        }
        #region HDR Clipping Level
        /// <summary>
        /// Method to Get HDR Clipping Level
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetHDRClippingLevel(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetHDRClippingLevel");
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HDRClippingLevel, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetHDRClippingLevel", ex);
            }
            return result;
        }

        /// <summary>
        /// Method to Set HDR Clipping level
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode SetHDRClippingLevel(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : SetHDRClippingLevel");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // The value is passed through unchanged, unlike in SetHDRSettings, which remaps it
                // first.
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HDRClippingLevel, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetHDRClippingLevel", ex);
            }

            return setResult;
        }
        #endregion

        #region Pixel Refresh
        /// <summary>
        /// Raw read of the PixelRefresh feature; IsPixelRefreshRunning builds its bool on top of
        /// this method.
        /// </summary>
        public VCPErrorCode GetPixelRefreshRunningStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPixelRefreshRunningStatus");
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber,
                    VCPMasterFunction.PixelRefresh, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPixelRefreshRunningStatus", ex);
            }
            return result;
        }

        public VCPErrorCode StartPixelRefresh(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : StartPixelRefresh");
            VCPErrorCode setResult = VCPErrorCode.FeatureNotExist;
            try
            {
                // Only the StartPixelRefresh sub-function is ever sent here; progress is checked
                // separately through IsPixelRefreshRunning.
                setResult = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PixelRefresh, serialNumber, VCPSubFunction.StartPixelRefresh);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : StartPixelRefresh", ex);
            }

            return setResult;
        }

        public VCPErrorCode IsPixelRefreshRunning(string serialNumber, out bool status)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPixelRefreshRunningStatus");
            var result = VCPErrorCode.Failure;
            status = false;
            try
            {
                // The code from the raw read is returned as is, and that read already catches and
                // logs its own exceptions.
                result = GetPixelRefreshRunningStatus(serialNumber, out VCPSubFunction subFunction);
                // status is true only for PixelRefreshRunning and is computed even when the read
                // failed, so a false status alone cannot tell "not running" from "unreadable";
                // check the returned code first.
                status = (subFunction == VCPSubFunction.PixelRefreshRunning);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPixelRefreshRunningStatus", ex);
            }
            return result;
        }
        #endregion

        #region RGBBias
        /// <summary>
        /// Method to Get RGB Bias
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetRGBBias(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetRGBBias");
            var result = VCPErrorCode.Failure;
            vcpSubFunction = VCPSubFunction.Default;
            try
            {
                // Returns the current RGBBiasControl sub-function, or Default with Failure if the
                // helper throws.
                result = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.RGBBiasControl, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetRGBBias", ex);
            }
            return result;
        }
        #endregion

        #region Desktop Partition API's

        /// <summary>
        /// Initializes the desktop partition settings.
        /// </summary>
        public void InitializeDesktopPartitionSettings()
        {
            // Forwards to the desktop partition handler, with no logging or exception handling of
            // its own.
            _deskTopPartitionHandler.InitializeDesktopPartitionSettings();
        } 
        #endregion Desktop Partition API's
    }
}
