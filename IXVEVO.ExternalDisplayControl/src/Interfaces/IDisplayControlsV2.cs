/*
 * Declares a second-generation contract for reading and changing monitor settings, layered on top
 * of IDisplayControls. Callers first call Initialize, then address each display by its serial
 * number string. Every method other than Initialize returns a VCPErrorCode and hands its read
 * values back through out parameters. Most settings are a Get/Set pair that moves a VCPSubFunction
 * value. The lighting members also take a VCPMasterFunction or a Zone to pick a target within the
 * display. Colour preset, theft, power scheduling and camera work are reached through four handler
 * properties rather than through methods declared here.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Anything that implements this must also implement every member of IDisplayControls, so code
    /// that only knows the older interface can still take a V2 instance.
    /// </summary>
    public interface IDisplayControlsV2 : IDisplayControls
    {
        /// <summary>
        /// Each handler property has both a getter and a setter, so an implementation may have its
        /// handler replaced after it is built; callers should not cache a handler reference across
        /// such a swap.
        /// </summary>
        IColorPresetHandlerV2 ColorPreset { get; set; }
        ITheftHandlerV2 Theft { get; set; }
        IPowerSchedulerHandlerV2 PowerSchedulerHandler { get; set; }
        /// <summary>
        /// The camera handler relates to the optional cameraDeviceID parameter of
        /// ExecuteFactoryReset below, which is the only method here that takes a camera identifier.
        /// </summary>
        ICameraHandlerV2 CameraHandler { get; set; }

        /// <summary>
        /// Returns void, unlike every other method here, so any failure has to surface some other
        /// way than a VCPErrorCode. appLocalDataPath is optional, so callers that omit it get the
        /// default the signature sets.
        /// </summary>
        void Initialize(string appLocalDataPath = "");
        /// <summary>
        /// Overloads by out-parameter count: this form gives only the current value, and the next
        /// one also gives maxValue so a caller can scale or clamp the value before passing it to
        /// SetBrightness.
        /// </summary>
        VCPErrorCode GetBrightness(string serialNumber, out int value);
        VCPErrorCode GetBrightness(string serialNumber, out int value, out int maxValue);
        VCPErrorCode SetBrightness(string serialNumber, int value);
        /// <summary>
        /// Contrast follows the same three-member shape as brightness: a value-only read, a
        /// value-plus-maximum read, and a plain int write.
        /// </summary>
        VCPErrorCode GetContrast(string serialNumber, out int value);
        VCPErrorCode GetContrast(string serialNumber, out int value, out int maxValue);
        VCPErrorCode SetContrast(string serialNumber, int value);
        /// <summary>
        /// Backlight hours can only be read; no matching setter is declared here.
        /// </summary>
        VCPErrorCode GetBackLightHours(string serialNumber, out int value);
        VCPErrorCode GetSharpness(string serialNumber, out int value);
        VCPErrorCode SetSharpness(string serialNumber, int value);
        /// <summary>
        /// From here on most settings trade a VCPSubFunction rather than an int, so each value is
        /// one member of that enumeration, not a number on a scale.
        /// </summary>
        VCPErrorCode GetBlackStretch(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetBlackStretch(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetInputSelect(string serialNumber, out VCPSubFunction vcpSubFunction);
        /// <summary>
        /// A caller can list the allowed input sources before calling SetInputSelect, so it only
        /// offers values the display accepts.
        /// </summary>
        VCPErrorCode GetSupportedInputSourceValues(string serialNumber, out List<VCPSubFunction> vcpSubFunction);
        /// <summary>
        /// This overload adds an int selectedWindows, letting the list of input sources be asked
        /// for a given window, for example when split screen is in use.
        /// </summary>
        VCPErrorCode GetSupportedInputSourceValues(string serialNumber, int selectedWindows, out List<VCPSubFunction> vcpSubFunction);
        VCPErrorCode SetInputSelect(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetInputAutoSwitch(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetInputAutoSwitch(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetHotPlugDetection(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetHotPlugDetection(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Split screen has three members: a list of supported modes, the current mode, and a
        /// setter, so a UI can show choices, mark the active one, and apply one.
        /// </summary>
        VCPErrorCode GetSupportedSplitScreenModes(string serialNumber, out List<VCPSubFunction> splitScreenModes);
        VCPErrorCode GetCurrentSplitScreenMode(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetSplitScreenMode(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetDeviceBridgeFileTransfer(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetDeviceBridgeFileTransfer(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetAmbientLightSensorStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetAmbientLightSensorStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetDynamicContrast(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetDynamicContrast(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetUSBCConfiguration(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetUSBCConfiguration(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMicrophoneNoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMicrophoneNoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetAINoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetAINoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMicrophoneMode(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMicrophoneMode(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetAudioPresetStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetAudioPresetStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Each Execute method takes only the serial number and has no value to pass in; the
        /// VCPErrorCode alone reports the outcome.
        /// </summary>
        VCPErrorCode ExecuteAudioReset(string serialNumber);
        /// <summary>
        /// The read hands back a bool, but SetSpeakerMute takes a VCPSubFunction, so a caller has
        /// to map between the two forms itself.
        /// </summary>
        VCPErrorCode GetSpeakerMuteStatus(string serialNumber, out bool speakerMuteStatus);
        VCPErrorCode SetSpeakerMute(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode ExecuteBrightnessContrastReset(string serialNumber);
        VCPErrorCode ExecuteColorReset(string serialNumber);
        /// <summary>
        /// cameraDeviceID defaults to null, so callers with no camera can leave it out.
        /// </summary>
        VCPErrorCode ExecuteFactoryReset(string serialNumber, string cameraDeviceID = null);
        /// <summary>
        /// Power consumption comes back as a string, not a number, so any arithmetic on it needs
        /// parsing first.
        /// </summary>
        VCPErrorCode GetPowerConsumption(string serialNumber, out string powerConsumptionValue);
        /// <summary>
        /// Power modes follow the same list, read and set pattern as split screen.
        /// </summary>
        VCPErrorCode GetSupportedPowerModes(string serialNumber, out List<VCPSubFunction> vcpSubFunction);
        VCPErrorCode GetPowerMode(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetPowerMode(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// SaveSettings takes the list of VCPMasterFunction entries to save, while RestoreSettings
        /// takes only the serial number and has no list to choose from.
        /// </summary>
        VCPErrorCode SaveSettings(string serialNumber, List<VCPMasterFunction> vCPMasterFunctions);
        VCPErrorCode RestoreSettings(string serialNumber);
        /// <summary>
        /// The MAC address is handed back as a string in whatever format the implementation
        /// produces.
        /// </summary>
        VCPErrorCode GetMACAddress(string serialNumber, out string macAddress);
        /// <summary>
        /// The firmware update status is a plain int whose values are not defined by this
        /// interface.
        /// </summary>
        VCPErrorCode GetDisconnectedFirmwareUpdateStatus(string serialNumber, out int status);
        /// <summary>
        /// A VCPMasterFunction picks which down-stream value to read. The overload with an extra
        /// maximum out parameter is declared two lines lower, not next to this one.
        /// </summary>
        VCPErrorCode GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue);
        VCPErrorCode IsHdrOsdVcpAvailable(string serialNumber, out bool isAvailable);
        VCPErrorCode GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue, out int downStreamMaxValue);
        /// <summary>
        /// The write takes a plain int; reading the maximum first through the two-out overload
        /// gives the upper bound to respect.
        /// </summary>
        VCPErrorCode SetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, int downStreamValue);
        /// <summary>
        /// userDefinedPresetEnum is a VCPMasterFunction naming which user-defined preset's name to
        /// fetch; the name comes back as a string.
        /// </summary>
        VCPErrorCode GetUserDefinedColorPresetName(string serialNumber, VCPMasterFunction userDefinedPresetEnum, out string userDefinedPresetName);
        VCPErrorCode GetShadowVisionMode(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetShadowVisionMode(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// The crosshair is spread over three pairs (status here, option and colour below), so
        /// turning it on and styling it take separate calls.
        /// </summary>
        VCPErrorCode GetCrosshairStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetCrosshairStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetEnhancePlusStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetEnhancePlusStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMessageTimersColor(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMessageTimersColor(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMessageTimersLocation(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMessageTimersLocation(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetCurrentCountdownTimerStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetCurrentCountdownTimerStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMessageTimersStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMessageTimersStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMessageTimersSelection(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMessageTimersSelection(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetHideTimerDataStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetHideTimerDataStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetFPSLocation(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetFPSLocation(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetFPSStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetFPSStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetMPRTStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetMPRTStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetFPSColor(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetFPSColor(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetCrosshairOption(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetCrosshairOption(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetEdgePrecision(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetEdgePrecision(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// The three OLED protection detections (static screen, lower third, letterbox/split
        /// screen) each have their own Get/Set pair and are changed one at a time.
        /// </summary>
        VCPErrorCode GetOLEDProtectionStaticScreenDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetOLEDProtectionStaticScreenDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetOLEDProtectionLowerThirdDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetOLEDProtectionLowerThirdDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetOLEDProtectionLetterboxSplitScreenDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetOLEDProtectionLetterboxSplitScreenDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetCrosshairColor(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetCrosshairColor(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// This is the only read outside the lighting group that needs a VCPMasterFunction in
        /// addition to the serial number, to pick which USB hub connection to report.
        /// </summary>
        VCPErrorCode GetUSBHubConnectedStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Unlike the Execute resets, this reset takes a VCPSubFunction, so the caller passes a
        /// value along with the request.
        /// </summary>
        VCPErrorCode ResetOSDMenu(string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// The USB audio pair spells its parameter vCPSubFunction, which matters only to callers
        /// that use named arguments.
        /// </summary>
        VCPErrorCode GetUSBAudioStatus(string serialNumber, out VCPSubFunction vCPSubFunction);
        VCPErrorCode SetUSBAudioStatus(string serialNumber, VCPSubFunction vCPSubFunction);

        #region
        /// <summary>
        /// In this lighting group most Get/Set pairs take a VCPMasterFunction to pick the target,
        /// followed by the sub-function value to read or write.
        /// </summary>
        VCPErrorCode GetExternalLightingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingColorCycle(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingColorCycle(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingScreenGlow(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingScreenGlow(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingBreathingSpeed(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingBreathingSpeed(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingTaskStaticColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingTaskStaticColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingTaskStaticColor(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingTaskStaticColor(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalBreathingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalBreathingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingTaskLightStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingTaskLightStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Colour gain breaks the group's pattern: it is keyed by Zone and moves a List&lt;int&gt;
        /// instead of one VCPSubFunction, so several gain values travel in one call.
        /// </summary>
        VCPErrorCode GetExternalLightingColorGain(string serialNumber, Zone zone, out List<int> gainList);
        /// <summary>
        /// The setter takes the same List&lt;int&gt; shape the getter returns, so a caller can
        /// read, change entries and write back.
        /// </summary>
        VCPErrorCode SetExternalLightingColorGain(string serialNumber, Zone zone, List<int> gainList);
        VCPErrorCode GetExternalLightingTaskRandomColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingTaskRandomColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingTaskRandomColorTime(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingTaskRandomColorTime(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingCurrentLEDBrightness(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingCurrentLEDBrightness(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// The apply-to-all-zones and copy-from-zone-1 pairs take no VCPMasterFunction or Zone,
        /// since they act across zones, not on one target.
        /// </summary>
        VCPErrorCode GetExternalLightingApplySettingAllZones(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingApplySettingAllZones(string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode GetExternalLightingApplySettingCopyZone1(string serialNumber, out VCPSubFunction vcpSubFunction);
        VCPErrorCode SetExternalLightingApplySettingCopyZone1(string serialNumber, VCPSubFunction vcpSubFunction);
        #endregion
    }
}
