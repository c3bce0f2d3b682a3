/*
 * Exposes monitor settings such as markers and safe-area overlays, macOS ColorSync compatibility,
 * DTS virtual, video levels, downstream RGB values, text-to-speech, single power, hot-plug, blue
 * channel and picture-in-picture inputs as calls on a shared monitor helper, each keyed by a
 * monitor serial number and a VCPMasterFunction code. Non-continuous settings travel as
 * VCPSubFunction values and return a VCPErrorCode, while continuous downstream RGB values travel
 * as integers with a bool result. Most methods log entry, make one helper call inside a try block,
 * log any exception and return a default result instead of throwing. The marker-enabling setters
 * first consult CheckMarkerStatus and stop on Failure. The multi-value readers fill a list in a
 * fixed order and stop at the first read that does not succeed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Utilities;
namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        #region Public Method

        /// <summary>
        /// Set DTS Virtual
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetDTSVirtual(string serialNumber,
            VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, string.Format("DisplayControls : Inside SetDTSVirtual"));
            // FeatureNotExist is the starting result; because the catch only logs, an exception
            // from the helper leaves this value as the one returned.
            VCPErrorCode setDTSVirtualErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // No IsFeatureSupported check is made here, so the write is always attempted and
                // the helper's error code is returned as is.
                setDTSVirtualErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.DTSVirtualStatus, serialNumber, vcpSubFunction);

            }
            catch (Exception ex)
            {
                // Logging keeps the exception from reaching the caller; the return below then
                // reports the value set before the try.
                _logger.LogException("DisplayControls : SetDTSVirtual", ex);
            }

            return setDTSVirtualErrorCode;
        }

        /// <summary>
        /// Get macOS ColorSync Compatibility
        /// </summary>
        /// <returns></returns>
        /// 
        public VCPErrorCode GetmacOSColorSync(string serialNumber, out VCPSubFunction CurrentmacOSColorSync)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, string.Format("DisplayControls : Inside GetmacOSColorSync"));
            // Out parameters must be assigned on every path, so Default is set first; it is what
            // the caller sees when the feature is unsupported, because then no read happens.
            CurrentmacOSColorSync = VCPSubFunction.Default;
            VCPErrorCode getMacSyncErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // When IsFeatureSupported reports false, no read is issued and the method returns
                // FeatureNotExist with CurrentmacOSColorSync still Default.
                if (IsFeatureSupported(serialNumber, VCPMasterFunction.MacOSColorSyncCompatibilityStatus))
                {
                    getMacSyncErrorCode = Utilities.MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.MacOSColorSyncCompatibilityStatus, out CurrentmacOSColorSync);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetmacOSColorSync", ex);
            }
            return getMacSyncErrorCode;
        }

        /// <summary>
        /// Set macOS ColorSync Compatibility
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode SetmacOSColorSync(string serialNumber, VCPSubFunction macOSColorSync)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, string.Format("DisplayControls : Inside SetmacOSColorSync"));
            VCPErrorCode setMacSyncErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // The setter writes without the support check used by GetmacOSColorSync, so an
                // unsupported monitor is reported through whatever code the helper returns rather
                // than through the FeatureNotExist default.
                setMacSyncErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MacOSColorSyncCompatibilityStatus, serialNumber, macOSColorSync);

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetmacOSColorSync", ex);
            }

            return setMacSyncErrorCode;
        }
        /// <summary>
        /// Set EBUR95SafeArea value
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetEBUR95SafeArea(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetEBUR95SafeArea");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;

            // Only the On value triggers the marker pre-check; turning the safe area off, or
            // passing any other sub-function, goes straight to the write.
            if (vcpSubFunction == VCPSubFunction.EBUR95SafeAreaOn)
            {
                // CheckMarkerStatus runs outside the try block, so an exception it raises reaches
                // the caller instead of being logged here; of its results, only Failure stops the
                // write, and any other code lets the write proceed.
                var markerStatus = CheckMarkerStatus(serialNumber);
                if (markerStatus == VCPErrorCode.Failure)
                {
                    return VCPErrorCode.Failure;
                }
            }
            try
            {
                // For example, EBUR95SafeAreaOn with a marker status other than Failure arrives
                // here and returns the helper's code, whereas a Failure status has already
                // returned early without writing to the monitor.
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.EBUR95SafeArea, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetEBUR95SafeArea", ex);
            }
            return vcpErrorCode;
        }

        /// <summary>
        /// Set CenterCrosshair value
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetCenterCrosshair(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetCenterCrosshair");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            // Same gate as SetEBUR95SafeArea: CenterCrosshairOn needs a marker status other than
            // Failure, while other values are written directly.
            if (vcpSubFunction == VCPSubFunction.CenterCrosshairOn)
            {
                var markerStatus = CheckMarkerStatus(serialNumber);
                if (markerStatus == VCPErrorCode.Failure)
                {
                    return VCPErrorCode.Failure;
                }
            }
            try
            {
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CenterCrosshair, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetCenterCrosshair", ex);
            }
            return vcpErrorCode;
        }

        /// <summary>
        /// Set Thirds value
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetThirds(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetThirds");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            // ThirdsOn is the only value gated by CheckMarkerStatus; a Failure status returns
            // before any write.
            if (vcpSubFunction == VCPSubFunction.ThirdsOn)
            {
                var markerStatus = CheckMarkerStatus(serialNumber);
                if (markerStatus == VCPErrorCode.Failure)
                {
                    return VCPErrorCode.Failure;
                }
            }
            try
            {
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Thirds, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetThirds", ex);
            }
            return vcpErrorCode;
        }

        /// <summary>
        /// Set AspectRatio value
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetAspectRatio(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetAspectRatio");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            // Both AspectRatio1851On and AspectRatio2391On are gated by the marker check; any
            // other sub-function skips it and is written directly.
            if (vcpSubFunction == VCPSubFunction.AspectRatio1851On || vcpSubFunction == VCPSubFunction.AspectRatio2391On)
            {
                var markerStatus = CheckMarkerStatus(serialNumber);
                if (markerStatus == VCPErrorCode.Failure)
                {
                    return VCPErrorCode.Failure;
                }
            }
            try
            {
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MarkerAspectRatio, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetAspectRatio", ex);
            }
            return vcpErrorCode;
        }

        /// <summary>
        /// Set Marker ColorStatus
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetColorStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetColorStatus");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            {
                // This check sits in a bare block with no condition, so every colour value, not
                // only an On value, is refused when CheckMarkerStatus returns Failure.
                var markerStatus = CheckMarkerStatus(serialNumber);
                if (markerStatus == VCPErrorCode.Failure)
                {
                    return VCPErrorCode.Failure;
                }
            }
            try
            {
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MarkerColorStatus, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetColorStatus", ex);
            }
            return vcpErrorCode;
        }

        /// <summary>
        /// GetMarkerSettings
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="markerSettings"></param>
        /// <returns></returns>
        public VCPErrorCode GetMarkerSettings(string serialNumber, out List<VCPSubFunction> markerSettings)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside GetMarkerSettings");
            // The array fixes the read order, so markerSettings[i] corresponds to the i-th entry
            // here: index 0 is Markers, index 1 EBUR95CaptionSafeArea, and so on through index 6,
            // MarkerColorStatus.
            var enumValues = new[]
            {
                VCPMasterFunction.Markers,
                VCPMasterFunction.EBUR95CaptionSafeArea,
                VCPMasterFunction.EBUR95SafeArea,
                VCPMasterFunction.CenterCrosshair,
                VCPMasterFunction.Thirds,
                VCPMasterFunction.MarkerAspectRatio,
                VCPMasterFunction.MarkerColorStatus,
            };
            // The list is created before any read, so on Failure the caller still receives a list
            // holding only the settings read before the first unsuccessful one.
            markerSettings = new List<VCPSubFunction>();
            foreach (var masterFunction in enumValues)
            {
                // These reads go through MonitorHelperInstance and are not wrapped in a try block,
                // so an exception from a read propagates to the caller.
                var vcpError = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, masterFunction,
                    out var setting);
                // Any non-Success code, FeatureNotExist included, is collapsed into Failure; for
                // example, if the Thirds read fails, the list holds four entries (Markers through
                // CenterCrosshair) and the specific error code is lost.
                if (vcpError != VCPErrorCode.Success)
                {
                    return VCPErrorCode.Failure;
                }

                markerSettings.Add(setting);
            }

            // Success means all seven settings were read and the list has seven entries in array
            // order.
            return VCPErrorCode.Success;
        }

        /// <summary>
        /// Get Video Level Control
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode GetVideoLevelControl(string serialNumber, out VCPSubFunction currentVideoLevelControl)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside GetVideoLevelControl");
            currentVideoLevelControl = VCPSubFunction.Default;
            VCPErrorCode getVideoLevelControl = VCPErrorCode.FeatureNotExist;
            try
            {
                // The same status function is both checked for support and read; when it is
                // unsupported, the result stays FeatureNotExist and the out value stays Default.
                if (IsFeatureSupported(serialNumber, VCPMasterFunction.VideoLevelsCurrentSettingStatus))
                {
                    getVideoLevelControl = Utilities.MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.VideoLevelsCurrentSettingStatus, out currentVideoLevelControl);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetVideoLevelControl", ex);
            }
            return getVideoLevelControl;
        }

        /// <summary>
        /// Set Video Level Control
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="videoLevelControl"></param>
        /// <returns></returns>
        public VCPErrorCode SetVideoLevelControl(string serialNumber, VCPSubFunction videoLevelControl)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetVideoLevelControl");
            VCPErrorCode setVideoLevelControl = VCPErrorCode.FeatureNotExist;
            try
            {
                // This is the only setter here that calls IsFeatureSupported, so an unsupported
                // monitor gets FeatureNotExist without any write being attempted.
                if (IsFeatureSupported(serialNumber, VCPMasterFunction.VideoLevelsCurrentSettingStatus))
                {
                    setVideoLevelControl = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.VideoLevelsCurrentSettingStatus, serialNumber, videoLevelControl);
                }

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetVideoLevelControl", ex);
            }
            return setVideoLevelControl;
        }

        /// <summary>
        /// Get RGBDownStream gain/Color /brightness value
        /// </summary>
        public bool GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside GetDownStreamValue");
            // The out value is zeroed first so that the exception path, which returns false, still
            // leaves it assigned; the value comes from the helper only when true is returned.
            downStreamValue = 0;
            try
            {
                // vcpMasterFunction is passed through without checks, so the caller chooses which
                // continuous feature is read.
                return Utilities.MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, vcpMasterFunction, out downStreamValue);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetDownStreamValue", ex);
            }

            return false;
        }

        /// <summary>
        /// Overload that also reports the feature's maximum; both outputs start at zero, so an
        /// exception leaves value and maximum at 0 with a false result.
        /// </summary>
        public bool GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue, out int downStreamMaxValue)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside GetDownStreamValue");
            downStreamValue = 0;
            downStreamMaxValue = 0;
            try
            {
                return Utilities.MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, vcpMasterFunction, out downStreamValue, out downStreamMaxValue);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetDownStreamValue", ex);
            }

            return false;
        }

        /// <summary>
        /// Set RGBDownStream gain/Color /brightness value
        /// </summary>
        public bool SetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, int downStreamValue)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetDownStreamValue");
            try
            {
                // No range check is made against the maximum reported by GetRGBDownStreamValue;
                // the integer goes to the helper as given and its bool result is returned.
                return Utilities.MonitorHelper.Instance.SetContinuousVCPFeatureValue(vcpMasterFunction, serialNumber, downStreamValue);

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetDownStreamValue", ex);
            }

            // Reached only when the helper threw; the exception has been logged and the failure is
            // reported as false.
            return false;
        }

        /// <summary>
        /// DownStream_RGB_ResetMenuToUnityValues
        /// </summary>
        /// <returns></returns>
        public VCPErrorCode RGBDownStreamResetMenuToUnityValues(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside DownStreamRGBResetMenuToUnityValues");
            VCPErrorCode resetAll = VCPErrorCode.FeatureNotExist;
            try
            {
                // The reset is a non-continuous write on ResetMenuToUnityValues with the fixed
                // RGBDownStreamResetMenuToUnityValues sub-function, so it takes no value from the
                // caller.
                resetAll = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ResetMenuToUnityValues, serialNumber, VCPSubFunction.RGBDownStreamResetMenuToUnityValues);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : DownStreamRGBResetMenuToUnityValues", ex);
            }

            return resetAll;
        }
        public VCPErrorCode GetTTSStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetTTSStatus");
            // TTSOff is assigned first because an out parameter must be set on every path,
            // including the catch path that returns Failure.
            vcpSubFunction = VCPSubFunction.TTSOff;
            try
            {
                // On a normal return the helper's code is passed back as is; unlike the setters,
                // an exception here is reported as Failure rather than FeatureNotExist.
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TTSStatus, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetTTSStatus", ex);
            }

            return VCPErrorCode.Failure;
        }
        public VCPErrorCode SetTTSStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetTTSStatus");
            VCPErrorCode setErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // Writes whichever sub-function the caller gives to TTSStatus, with no support
                // check and no check that it is a TTS value.
                setErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TTSStatus, serialNumber, vcpSubFunction);

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetTTSStatus", ex);
            }

            return setErrorCode;
        }
        public VCPErrorCode ToggleTTSStatus(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside ToggleTTSStatus");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // No current state is read first; the fixed TTSToggleOnOff value is sent on
                // TTSStatus, and GetTTSStatus can be called afterwards to learn the resulting
                // state.
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TTSStatus, serialNumber, VCPSubFunction.TTSToggleOnOff);

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : ToggleTTSStatus", ex);
            }

            return vcpErrorCode;
        }
        public VCPErrorCode GetTTSVolumeLevelStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetTTSVolumeLevelStatus");
            // TTSLow is the starting out value, so the out parameter is assigned on the exception
            // path as well.
            vcpSubFunction = VCPSubFunction.TTSLow;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TTSVolumeStatus, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetTTSVolumeLevelStatus", ex);
            }

            return VCPErrorCode.Failure;
        }
        public VCPErrorCode SetTTSVolumeLevelStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetTTSVolumeLevelStatus");
            VCPErrorCode vcpErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // Volume writes use TTSVolumeStatus with the caller's sub-function unchanged; an
                // exception leaves FeatureNotExist as the result.
                vcpErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TTSVolumeStatus, serialNumber, vcpSubFunction);

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetTTSVolumeLevelStatus", ex);
            }

            return vcpErrorCode;
        }
        public VCPErrorCode GetTTSAdapterStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetTTSAdapterStatus");
            // TTSNotAttached is the starting out value; the read result or, on an exception,
            // Failure is returned.
            vcpSubFunction = VCPSubFunction.TTSNotAttached;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TTSAdapterStatus, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetTTSAdapterStatus", ex);
            }

            return VCPErrorCode.Failure;
        }

        public VCPErrorCode GetSinglePowerOnSettings(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetSinglePowerSettings");
            // Same read pattern as the TTS getters: SinglePowerOff is the starting out value, the
            // helper's code is returned on a normal read and Failure on an exception.
            vcpSubFunction = VCPSubFunction.SinglePowerOff;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.SinglePower, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetSinglePowerSettings", ex);
            }

            return VCPErrorCode.Failure;
        }
        public VCPErrorCode SetSinglePowerOnSettings(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetSinglePowerSettings");
            VCPErrorCode setErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // Any exception leaves FeatureNotExist as the result, so callers cannot tell a
                // thrown error apart from that code.
                setErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.SinglePower, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetSinglePowerSettings", ex);
            }

            return setErrorCode;
        }
        public VCPErrorCode GetHotPlugInitiateSetting(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetHotPlugInitiateSetting");
            // HotPlugInitiateOff is the starting out value, and Failure is the result if the read
            // throws.
            vcpSubFunction = VCPSubFunction.HotPlugInitiateOff;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HotPlugInitiateStatus, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetHotPlugInitiateSetting", ex);
            }

            return VCPErrorCode.Failure;
        }
        public VCPErrorCode SetHotPlugInitiateSetting(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetHotPlugInitiateSetting");
            VCPErrorCode setErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // The caller's sub-function goes to HotPlugInitiateStatus, the same function
                // GetHotPlugInitiateSetting reads.
                setErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HotPlugInitiateStatus, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetHotPlugInitiateSetting", ex);
            }

            return setErrorCode;
        }

        public VCPErrorCode GetCurrentBlueChannelSetting(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : GetCurrentBlueChannelSetting");
            // ShowBlueChannelOnlyOff is the starting out value; this read and the setter below
            // share CurrentBlueChannel as their function code.
            vcpSubFunction = VCPSubFunction.ShowBlueChannelOnlyOff;
            try
            {
                return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentBlueChannel, out vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetCurrentBlueChannelSetting", ex);
            }

            return VCPErrorCode.Failure;
        }

        public VCPErrorCode SetCurrentBlueChannelSetting(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetCurrentBlueChannelSetting");
            VCPErrorCode setErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                setErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentBlueChannel, serialNumber, vcpSubFunction);
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetCurrentBlueChannelSetting", ex);
            }

            return setErrorCode;
        }

        public VCPErrorCode GetPbPOrPIPInputSourceSettings(string serialNumber, out List<VCPSubFunction> inputSourceSettings)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside GetPbPOrPIPInputSourceSettings");
            // The list is created before the try, so the caller gets an instance on every path,
            // holding the readings completed before any failure.
            inputSourceSettings = new List<VCPSubFunction>();
            // Index 0 of the result is the primary input and index 1 the secondary, following this
            // array's order.
            var enumValues = new[]
            {
                VCPMasterFunction.CurrentPIPPrimaryInputSetting,
                VCPMasterFunction.CurrentPIPSecondaryInputSetting,
            };
            try
            {
                foreach (var masterFunction in enumValues)
                {
                    var vcpError = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, masterFunction,
                        out var setting);
                    // A non-Success code from either read is reported as Failure; if only the
                    // secondary read fails, the list still holds the primary entry.
                    if (vcpError != VCPErrorCode.Success)
                    {
                        return VCPErrorCode.Failure;
                    }
                    inputSourceSettings.Add(setting);
                }

            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : GetPbPOrPIPInputSourceSettings", ex);
                return VCPErrorCode.Failure;
            }
            // An exception from a read is logged and reported as Failure, so this line is reached
            // only when both readings succeeded.
            return VCPErrorCode.Success;
        }

        public VCPErrorCode SetPbPOrPIPInputSourceSettings(string serialNumber, List<VCPSubFunction> inputSourceSettings)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayControls : Inside SetPbPOrPIPInputSourceSettings");
            VCPErrorCode setErrorCode = VCPErrorCode.FeatureNotExist;
            try
            {
                // The current split-screen mode is read first; when that read reports false, the
                // mode check is skipped and the writes still go ahead.
                var status = GetCurrentSplitScreenMode(serialNumber, out var splitScreenModeStatus);
                if (status)
                {
                    // Writes continue only for PiP, PbP, PbP1_4 or PbP3_4; a reading of any other
                    // mode returns Failure before any input is sent.
                    if (splitScreenModeStatus != VCPSubFunction.PiP && splitScreenModeStatus != VCPSubFunction.PbP && splitScreenModeStatus != VCPSubFunction.PbP1_4 && splitScreenModeStatus != VCPSubFunction.PbP3_4)
                    {
                        return VCPErrorCode.Failure;
                    }
                }
                // Each entry is written to InputSelect in list order; an empty list writes nothing
                // and returns FeatureNotExist.
                foreach (var subFunction in inputSourceSettings)
                {
                    setErrorCode = Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.InputSelect, serialNumber, subFunction);
                    // The first unsuccessful write ends the loop and its code is returned, leaving
                    // later entries unsent.
                    if (setErrorCode != VCPErrorCode.Success)
                    {
                        break;
                    }
                    // After each successful write the thread blocks for Constants.TwoSec and then
                    // calls FillVCPBasedDetails for this serial number, so a two-entry list blocks
                    // the caller for two such waits.
                    Thread.Sleep(Constants.TwoSec);
                    FillVCPBasedDetails(serialNumber);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("DisplayControls : SetPbPOrPIPInputSourceSettings", ex);
            }
            // On success this is the last entry's code; after an exception it is the code held at
            // that moment, FeatureNotExist if no write had completed, otherwise the last completed
            // write's code.
            return setErrorCode;
        }
        #endregion Public Method
    }
}
