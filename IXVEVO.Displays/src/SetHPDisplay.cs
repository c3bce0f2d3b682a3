/*
 * Applies monitor settings to connected displays from a PowerShell cmdlet, working through one
 * shared DisplayControls instance. ProcessRecord first rewrites the casing of ValidateSet string
 * parameters, fetches every connected display with details, optionally narrows the list by serial
 * number through GetHPDisplay.GetFilteredList, and fills VCP-based details for each remaining
 * display before any write. For each display, every supplied parameter is checked against the
 * display's advertised features, turned into a VCPSubFunction or other enum value, written, and
 * reported either as a pipeline string or as an ErrorRecord. Unsupplied values are recognised by
 * -1 for integers and by null for strings and nullable booleans. Resolution and frequency changes
 * are matched against the display's supported pairs before SetResolutionAndFrequency writes them,
 * and lock settings are only tried when the current Windows identity is in the Administrator role.
 */
using IXVEVO.ExternalDisplayControl;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Principal;

namespace IXVEVO.Displays
{
    /// <summary>
    /// Cmdlet exposed as Set-HPDisplay. It applies every supplied parameter to each selected
    /// display in turn and reports success or an error per display and per setting.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "HPDisplay", HelpUri = "https://developers.vendor.example/client-management/doc/set-display")]
    public class SetHPDisplay : PSCmdlet
    {
        /// <summary>
        /// One controller instance serves the whole cmdlet run, so details filled for one display
        /// stay available to every later call keyed by that serial number.
        /// </summary>
        private DisplayControls displayControls = new DisplayControls(null);

        /// <summary>
        /// A null or empty array means every connected display is targeted.
        /// </summary>
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "Specifies the serial number(s) of the display(s) to apply changes to. If not specified, all connected displays will be updated.")]
        public string[] SerialNumber { get; set; }

        /// <summary>
        /// -1 is the "not supplied" marker that ProcessRecord tests for. ValidateRange only checks
        /// values that are actually bound, so a caller can never pass -1, while 0 counts as a real
        /// brightness and is written like any other level.
        /// </summary>
        [Parameter(Position = 1, Mandatory = false, HelpMessage = "Specifies the brightness to set to the display. Valid values are between 0 and 100. If a decimal value is specified, it will be rounded to the nearest integer.")]
        [ValidateRange(0, 100)]
        public int Brightness { get; set; } = -1;

        /// <summary>
        /// Null means the resolution is left alone. The text is later compared as an exact string
        /// against the display's supported lists, so it must be spelt exactly as those lists hold
        /// it. The casing loop in ProcessRecord does not touch it, because it carries
        /// ValidatePattern rather than ValidateSet.
        /// </summary>
        [Parameter(Position = 2, Mandatory = false, HelpMessage = "Specifies the resolution to set to the display. Format of string 1234x1234 where two integers are separated by 'x' and the first integer is the width and the second integer is the height.")]
        [ValidatePattern(@"\d+x\d+")]
        public string CurrentResolution { get; set; }

        /// <summary>
        /// -1 means not supplied. The value is used as an integer key into the map of supported
        /// frequencies, so only an exact key such as 60 matches. 0 passes validation but is applied
        /// only if the display's map has a 0 key.
        /// </summary>
        [Parameter(Position = 3, Mandatory = false, HelpMessage = "Specifies the frequency in Hz to set the display. If a decimal value is specified, it will be rounded to the nearest integer.")]
        [ValidateRange(0, 1000)]
        public int Frequency { get; set; } = -1;

        /// <summary>
        /// Uses the same -1 marker as Brightness. The 0 to 100 range is the only check on the value
        /// before it reaches SetContrast, and that happens only after the Contrast feature check
        /// passes.
        /// </summary>
        [Parameter(Position = 4, Mandatory = false, HelpMessage = "Specifies the contrast to set to the display. Valid values are between 0 and 100. If a decimal value is specified, it will be rounded to the nearest integer.")]
        [ValidateRange(0, 100)]
        public int Contrast { get; set; } = -1;

        /// <summary>
        /// The spelling accepted here must match a case label in the active-input switch exactly.
        /// The casing loop in ProcessRecord turns input such as "hdmi1" into "HDMI1" so the switch
        /// matches. The two Thunderbolt4 names have their own cases that map to their own
        /// InputSelect members.
        /// </summary>
        [Parameter(Position = 5, Mandatory = false, HelpMessage = "Specifies the active input to set to the display. Valid values are: VGA1, VGA2, DigitalDVI1, DigitalDVI2, CompositeVideo1, CompositeVideo2, SVideo1, SVideo2, Tuner1, Tuner2, Tuner3, Component1, Component2, Component3, HDMI1, HDMI2, DP1, DP2, USBCVideo1, USBCVideo2")]
        [ValidateSet(new string[] {"VGA1", "VGA2", "DigitalDVI1", "DigitalDVI2", "CompositeVideo1", "CompositeVideo2", "SVideo1", "SVideo2", "Tuner1", "Tuner2", "Tuner3", "Component1", "Component2", "Component3", "HDMI1", "HDMI2", "DP1", "DP2", "USBCVideo1", "USBCVideo2","USBCVideo1Thunderbolt4", "USBCVideo2Thunderbolt4" })]
        public string ActiveInput { get; set; }

        /// <summary>
        /// Null means the auto input switch is left alone; true selects AutoInputSwitchOn and false
        /// selects AutoInputSwitchOff. The casing loop in ProcessRecord passes over this property,
        /// because its value is not a string.
        /// </summary>
        [Parameter(Position = 6, Mandatory = false, HelpMessage = "If set to false, auto input switch value will be set to 'Off'. If set to true, auto input switch value will be set to 'On'.")]
        [ValidateSet(new string[] { "True", "False" }, IgnoreCase = true)]
        public bool? AutoInputEnabled { get; set; }

        /// <summary>
        /// Each of the two names has its own case in the power-mode switch. The casing loop maps
        /// any casing, for example "powersavermode", to the exact spelling before the switch runs,
        /// so the switch's default branch is not hit for a validated value.
        /// </summary>
        [Parameter(Position = 7, Mandatory = false, HelpMessage = "Specifies the power management value to set to the display. Valid values are: PowerSaverMode, PerformanceMode")]
        [ValidateSet(new string[] { "PowerSaverMode", "PerformanceMode" })]
        public string PowerManagement { get; set; }

        /// <summary>
        /// Null leaves mute untouched. True writes AudioMuteMuteAudio and false writes
        /// AudioMuteUnmuteAudio, and this setting is written without the feature check that most
        /// other settings get.
        /// </summary>
        [Parameter(Position = 8, Mandatory = false, HelpMessage = "If set to false, speaker mute value will be set to 'UnMute'. If set to true, speaker mute value will be set to 'Mute'.")]
        [ValidateSet(new string[] { "True", "False" }, IgnoreCase = true)]
        public bool? MuteSpeaker { get; set; }

        /// <summary>
        /// Music, Movie and Voice each map to their own audio-preset member. The mapping only runs
        /// after the AudioPreset feature check passes for the display.
        /// </summary>
        [Parameter(Position = 9, Mandatory = false, HelpMessage = "Specifies the built-in audio preset to set to the display. Valid values are: Music, Movie, Voice")]
        [ValidateSet(new string[] { "Music", "Movie", "Voice" })]
        public string BuiltInAudio { get; set; }

        /// <summary>
        /// All fifteen names in this set have a matching case label in the USB-C switch. After
        /// casing is fixed, none of them reaches that switch's default branch. Adding a name here
        /// without adding a case would end the run at that branch.
        /// </summary>
        [Parameter(Position = 10, Mandatory = false, HelpMessage = "Specifies the USB-C port to set to the display. Valid values are: USBCVideoUSB20, USBCVideoUSB30, USBCVideoUSB32, USB3840216060HzUSB20, USB3840216030HzUSB30, USB2560144060HzUSB20, USB2560144060HzUSB30, USB34401440100HzUSB20, USB3440144060HzUSB30, USB1920120060HzUSB20, USB1920120060HzUSB30, USB5120216060HzUSB20, USB5120216060HzUSB30, USB3840216060HzUSB30, USBCAUTO.    ")]
        [ValidateSet(new string[] { "USBCVideoUSB20", "USBCVideoUSB30", "USBCVideoUSB32", "USB3840216060HzUSB20", "USB3840216030HzUSB30", "USB2560144060HzUSB20", "USB2560144060HzUSB30", "USB34401440100HzUSB20", "USB3440144060HzUSB30", "USB1920120060HzUSB20", "USB1920120060HzUSB30", "USB5120216060HzUSB20", "USB5120216060HzUSB30", "USB3840216060HzUSB30", "USBCAUTO" })]
        public string USBCPort { get; set; }

        /// <summary>
        /// Each of the four levels maps to a BlackStretch member. The setting is gated on the
        /// GrayScaleExpansion feature rather than on a feature named after black stretch.
        /// </summary>
        [Parameter(Position = 11, Mandatory = false, HelpMessage = "Specifies the black stretch value to set to the display. Valid values are: Off, Low, Medium, High")]
        [ValidateSet(new string[] { "Off", "Low", "Medium", "High" })]
        public string BlackStretch { get; set; }

        /// <summary>
        /// Unlike most string settings, this one is not mapped by a switch. It is parsed straight
        /// into a VCPSubFunction by name, and the parsed member must also be in the list this
        /// particular display reports as supported.
        /// </summary>
        [Parameter(Position = 12, Mandatory = false, HelpMessage = "Specifies the color preset to set to the display. Valid values are: UserCalib1,UserCalib2,UserCalib3,UserCalib4,UserCalib5,UserCalib6,UserCalib7,UserCalib8,UserCalib9,UserCalib10,UserCalib11,UserCalib12,UserCalib13,UserCalib14,UserCalib15,UserCalib16,DesignforprintsRGBD50,DesignforwebsRGBD65,PhotographyP3D65,HDvideoBT709,sRGBD50,BT709,BT709D65,BT601,P3D65,AdobeRGBD50,AdobeRGBD65,BT2020,sRGBD65,EPD,DICOM,FullNative,SDRCustom1,SDRCustom2,SDRCustom3,SDRCustom4,SDRCustom5,Warm,Cool,Neutral,Standard,Gaming,Cinema,Multimedia,Photo, HPEnhance,CustomRGB,RetroGamingMode,ColorMatch,PQ2084HDR10,HLG,SDRLowBlueLight,ReadingMode,Vivid,Movie,Night,DisplayP3,GameRemasterMode,ECO,FPS,RPG,RTS,ColorPresetsRGB,ColorPresetPanelNative,ColorPresetCinema,ColorPresetWarm,ColorPresetStandardNeutral,ColorPresetCool,ColorPresetGaming,ColorPresetVivid,ColorPresetCustomColor,ColorPresetHPEnhancePlus,ColorPresetLowBlueLight,Reading,TrNight,TrDicom,TrDicom0,TrDicom2,Text,Custom,MovieorCinema,LegacyPhoto,LegacyGaming,LegacyHPEnhancePlus,LegacyLowBlueLight,LegacyReading,LegacyNight,LegacyTechnicolor,LegacyMultimedia,LegacyWarm,LegacyNeutralorStandard,LegacyCool,Full,sRGB,Rec709BT709,AdobeRGB,Rec601,DCIP3,Custom1,Custom2,Custom3,Custom4,Custom5,Custom6,Custom7,DCIM,Custom1,Custom2,Custom3,Custom4,Custom5,Custom6,Custom7,DCIM")]
        [ValidateSet(new string[] { "UserCalib1", "UserCalib2", "UserCalib3", "UserCalib4", "UserCalib5", "UserCalib6", "UserCalib7", "UserCalib8", "UserCalib9", "UserCalib10", "UserCalib11", "UserCalib12", "UserCalib13", "UserCalib14", "UserCalib15", "UserCalib16", "DesignforprintsRGBD50", "DesignforwebsRGBD65", "PhotographyP3D65", "HDvideoBT709", "sRGBD50", "BT709", "BT709D65", "BT601", "P3D65", "AdobeRGBD50", "AdobeRGBD65", "BT2020", "sRGBD65", "EPD", "DICOM", "FullNative", "SDRCustom1", "SDRCustom2", "SDRCustom3", "SDRCustom4", "SDRCustom5", "Warm", "Cool", "Neutral", "Standard", "Gaming", "Cinema", "Multimedia", "Photo", "HPEnhance", "CustomRGB", "RetroGamingMode", "ColorMatch", "PQ2084HDR10", "HLG", "SDRLowBlueLight", "ReadingMode", "Vivid", "Movie", "Night", "DisplayP3", "GameRemasterMode", "ECO", "FPS", "RPG", "RTS", "ColorPresetsRGB", "ColorPresetPanelNative", "ColorPresetCinema", "ColorPresetWarm", "ColorPresetStandardNeutral", "ColorPresetCool", "ColorPresetGaming", "ColorPresetVivid", "ColorPresetCustomColor", "ColorPresetHPEnhancePlus", "ColorPresetLowBlueLight", "Reading", "TrNight", "TrDicom", "TrDicom0", "TrDicom2", "Text", "Custom", "MovieorCinema", "LegacyPhoto", "LegacyGaming", "LegacyHPEnhancePlus", "LegacyLowBlueLight", "LegacyReading", "LegacyNight", "LegacyTechnicolor", "LegacyMultimedia", "LegacyWarm", "LegacyNeutralorStandard", "LegacyCool", "Full", "sRGB", "Rec709BT709", "AdobeRGB", "Rec601", "DCIP3", "Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6", "Custom7", "DCIM" })]
        public string ColorPreset { get; set; }

        /// <summary>
        /// -1 means not supplied. A supplied value always produces a warning per display, and it
        /// reaches SetDisplaySpeakerVolume only when the display advertises the AudioSpeakerVolume
        /// feature.
        /// </summary>
        [Parameter(Position = 13, Mandatory = false, HelpMessage = "Specifies the volume level to set to the display's speaker. Valid values are between 0 and 100. If a decimal value is specified, it will be rounded to the nearest integer. If connected via USBC, SpeakerVolume will follow SystemVolume despite value specified by SpeakerVolume parameter.")]
        [ValidateRange(0, 100)]
        public int SpeakerVolume { get; set; } = -1;

        /// <summary>
        /// The meaning is inverted when the value is written: true writes
        /// DeviceBridgeFileTransferOff and false writes DeviceBridgeFileTransferOn. This is
        /// separate from the DeviceBridgeFileTransfer lock parameter, which is applied only with
        /// administrator rights.
        /// </summary>
        [Parameter(Position = 14, Mandatory = false, HelpMessage = "If set to false, the display will not restrict file transfer. If set to true, the display will restrict file transfer.")]
        [ValidateSet(new string[] { "True", "False" }, IgnoreCase = true)]
        public bool? RestrictFileXfer { get; set; }

        /// <summary>
        /// Maps to OnOffStatus rather than VCPSubFunction, and it is gated on the
        /// PersistentUSBCInputState feature. Only a VCPErrorCode of Success from the setter counts
        /// as applied.
        /// </summary>
        [Parameter(Position = 15, Mandatory = false, HelpMessage = "Specifies the switch USB value to set to the display. Valid values are: Default, Off, On")]
        [ValidateSet(new string[] { "Default", "Off", "On" })]
        public string MaintainInputUntilUSBDisconnect { get; set; }

        /// <summary>
        /// Off and On map to the power-button SPO sync message members. The write goes through
        /// SetOSDMessageStatus, which also takes the master function.
        /// </summary>
        [Parameter(Position = 16, Mandatory = false, HelpMessage = "Specifies the value of the single power on message to set to the display. Valid values are: Off, On")]
        [ValidateSet(new string[] { "Off", "On" })]
        public string SinglePowerOnMessage { get; set; }

        /// <summary>
        /// Each name is parsed as a VCPSubFunction member name. PortuguesePortugal is the one name
        /// handled on its own and is mapped to Portuguese; any other name that fails to parse ends
        /// the whole run.
        /// </summary>
        [Parameter(Position = 17, Mandatory = false, HelpMessage = "Specifies the language to set to the display. Valid values are: ChineseTraditional, English, French, German, Italian, Japanese, Korean, PortuguesePortugal, Russian, Spanish, Swedish, Turkish, ChineseSimplified, PortugueseBrazil, Arabic, Bulgarian, Croatian, Czech, Danish, Dutch, Estonian, Finnish, Greek, Hebrew, Hindi, Hungarian, Latvian, Lithuanian, Norwegian, Polish, Romanian, Serbian, Slovak, Slovenian, Thai, Ukrainian, Vietnamese")]
        [ValidateSet(new string[] { "ChineseTraditional", "English", "French", "German", "Italian", "Japanese", "Korean", "PortuguesePortugal", "Russian", "Spanish", "Swedish", "Turkish", "ChineseSimplified", "PortugueseBrazil", "Arabic", "Bulgarian", "Croatian", "Czech", "Danish", "Dutch", "Estonian", "Finnish", "Greek", "Hebrew", "Hindi", "Hungarian", "Latvian", "Lithuanian", "Norwegian", "Polish", "Romanian", "Serbian", "Slovak", "Slovenian", "Thai", "Ukrainian", "Vietnamese" })]
        public string Language { get; set; }

        /// <summary>
        /// -1 means not supplied. SetSystemVolume takes only the level, not a serial number, yet
        /// the code that applies it sits in the per-display loop and so runs once for each selected
        /// display.
        /// </summary>
        [Parameter(Position = 18, Mandatory = false, HelpMessage = "Specifies the volume level to set to the system. Display volume is synced with the host when connected via USB. Valid values are between 0 and 100.")]
        [ValidateRange(0, 100)]
        public int SystemVolume { get; set; } = -1;

        /// <summary>
        /// Off and Level1 to Level6 each map to a response-time member. Success means a
        /// VCPErrorCode of Success from SetResponseTime.
        /// </summary>
        [Parameter(Position = 19, Mandatory = false, HelpMessage = "Specifes the response time value to set to the display. Valid values are: Off, Level1, Level2, Level3, Level4, Level5, Level6")]
        [ValidateSet(new string[] { "Off", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6" })]
        public string ResponseTime { get; set; }

        /// <summary>
        /// Off and On map to AutoSleepModeOff and AutoSleepModeOn, after the AutoSleepMode feature
        /// check.
        /// </summary>
        [Parameter(Position = 20, Mandatory = false, HelpMessage = "Specifies the value of the auto-sleep mode to set to the display. Valid values are: Off, On")]
        [ValidateSet(new string[] { "Off", "On" })]
        public string AutoSleepMode { get; set; }

        /// <summary>
        /// Parsed by name into VCPSubFunction rather than mapped by a switch, so each entry has to
        /// equal an enum member name exactly, underscores included, as in PbP1_4. The parsed mode
        /// must also be in the display's own list of supported split-screen modes.
        /// </summary>
        [Parameter(Position = 21, Mandatory = false, HelpMessage = "Specifies the split screen value to set to the display. Valid values are: SplitScreenOff, PbP, DeviceBridge, VirtualDualDisplay, PiP, PbP1_4, PbP3_4, VMD1, VDD1_4, VDD3_4, VMD2, ToggleSplitScreenOnorOff, ToggleBetweenWSplitScreenOptions, SwapLeftorRightSplitScreenInputs, ResetSplitScreenMenu, PbP1_3, PbP3_1")]
        [ValidateSet(new string[] { "SplitScreenOff", "PbP", "DeviceBridge", "VirtualDualDisplay", "PiP", "PbP1_4", "PbP3_4", "VMD1", "VDD1_4", "VDD3_4", "VMD2", "ToggleSplitScreenOnorOff", "ToggleBetweenWSplitScreenOptions", "SwapLeftorRightSplitScreenInputs", "ResetSplitScreenMenu", "PbP1_3", "PbP3_1" })]
        public string VirtualMultipleDisplaysConfiguration { get; set; }

        /// <summary>
        /// One of the administrator-only lock settings. It is written only when the current
        /// identity is in the Administrator role; otherwise it leads to a "can only be set in admin
        /// mode" error. Enable and Disable map to the ITAdmin presence-detection members.
        /// </summary>
        [Parameter(Position = 22, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) presence detection menu. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string PresenceDetection { get; set; }

        /// <summary>
        /// Written through ITAdminHandler only in the administrator path and gated on the
        /// ITAdminEthernetPortStatus feature. Without the role it is the second lock checked in the
        /// non-admin error chain.
        /// </summary>
        [Parameter(Position = 23, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the ethernet port menu. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string EthernetPort { get; set; }

        /// <summary>
        /// Gated on the ITAdminUSBHubMenuStatus feature. Enable and Disable map to the USB hub menu
        /// members, and a failed write reports the returned VCPErrorCode in its message.
        /// </summary>
        [Parameter(Position = 24, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the USB Hub. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string USBHub { get; set; }

        /// <summary>
        /// Gated on ITAdminAudioMenuStatus. This lock is separate from the BuiltInAudio and
        /// MuteSpeaker settings, which are written without any role check.
        /// </summary>
        [Parameter(Position = 25, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the audio menu. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string AudioMenu { get; set; }

        /// <summary>
        /// Gated on ITAdminSpeakerStatus. It locks the speaker function and is separate from
        /// SpeakerVolume and MuteSpeaker, which are applied earlier in the loop without
        /// administrator rights.
        /// </summary>
        [Parameter(Position = 26, Mandatory = false, HelpMessage = "Allows the IT adminstrator to disable (lock) speaker function. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string Speakers { get; set; }

        /// <summary>
        /// Gated on ITAdminWebCamStatus and written through SetITAdminWebCamStatus. In the
        /// non-admin path it is the sixth lock checked.
        /// </summary>
        [Parameter(Position = 27, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the webcam function. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string WebCam { get; set; }

        /// <summary>
        /// Gated on ITAdminMicrophoneStatus. Enable and Disable map to the microphone status
        /// members.
        /// </summary>
        [Parameter(Position = 28, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the microphone function. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string Microphone { get; set; }

        /// <summary>
        /// This is the administrator lock for device-bridge file transfer, written through
        /// ITAdminHandler. It is independent of RestrictFileXfer, which writes the plain
        /// DeviceBridgeFileTransfer feature without a role check.
        /// </summary>
        [Parameter(Position = 29, Mandatory = false, HelpMessage = "Allows the IT administrator to disable (lock) the device bridge file transfer function. Valid values are Disable and Enable.")]
        [ValidateSet(new string[] { "Disable", "Enable" })]
        public string DeviceBridgeFileTransfer { get; set; }

        /// <summary>
        /// Does all of the cmdlet's work in one pass: fix casing, enumerate displays, filter them,
        /// fill details, then apply settings display by display. Problems are reported with
        /// WriteError, which does not stop the cmdlet, so a failed setting moves on to the next
        /// one. Only the return statements end the run early.
        /// </summary>
        protected override void ProcessRecord()
        {
            // ValidateSet accepts a value in any case and passes it on as typed, while the
            // switches below compare exactly: each value takes its set's own spelling.
            foreach (var parameter in GetType().GetProperties())
            {
                // Only properties that carry a ValidateSetAttribute and currently hold a string
                // pass this test. Unsupplied string parameters are null and fail the "is string"
                // pattern, and the bool? parameters fail it too, so both keep their values.
                if (Attribute.GetCustomAttribute(parameter, typeof(ValidateSetAttribute)) is ValidateSetAttribute set && parameter.GetValue(this) is string value)
                {
                    // FirstOrDefault returns the set's own spelling of the first entry that
                    // matches ignoring case, so "hdmi1" becomes "HDMI1" and "enable" becomes
                    // "Enable". If nothing matches, the ?? keeps the typed value unchanged.
                    parameter.SetValue(this, set.ValidValues.FirstOrDefault(valid => string.Equals(valid, value, StringComparison.OrdinalIgnoreCase)) ?? value);
                }
            }

            // Every connected display with its details. Serial-number filtering happens after
            // this, so the "no displays" error below only covers the case where nothing is
            // connected at all.
            var monitorInfoList = displayControls.GetDisplaysWithDetails();

            //if no monitors connected at all
            if (monitorInfoList.Count == 0)
            {
                // The return ends the whole run; none of the parameters are applied.
                WriteError(new ErrorRecord(new Exception("No displays are connected"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                // Leaves ProcessRecord before any VCP details are filled, so no display is read
                // for features or written to.
                return;
            }

            //if serial number is specified
            if (SerialNumber != null && SerialNumber.Length > 0)
            {
                // Filtering is delegated to the Get-HPDisplay cmdlet type, so serial numbers are
                // matched by its rules, not here.
                GetHPDisplay getHPDisplay = new GetHPDisplay();
                // The filtered list replaces monitorInfoList, so every later step, including the
                // VCP fill and the per-display loop, sees only the matching displays.
                monitorInfoList = getHPDisplay.GetFilteredList(monitorInfoList, SerialNumber);
            }

            //No monitors connected with the specified serial number either not specified or invalid serial number
            if (monitorInfoList.Count == 0)
            {
                // Reached only after a filter removed every display, because the unfiltered list
                // was already checked for being empty.
                WriteError(new ErrorRecord(new Exception("No displays found with the specified serial number(s)"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                // The message does not list the serial numbers that were asked for, and the
                // record's target object is null. Nothing has been written to any display at this
                // point.
                return;
            }

            //fill VCP based details
            monitorInfoList.ForEach(x => displayControls.FillVCPBasedDetails(x.SerialNumber));

            // Settings are applied in a fixed order per display: brightness, resolution and
            // frequency, contrast, inputs, audio, and so on, ending with the administrator-only
            // locks. A "return" anywhere in this loop stops processing for the current display and
            // for every display after it.
            foreach (var monitorInfo in monitorInfoList)
            {
                //set brightness if specified
                if (Brightness != -1)
                {
                    // Each setting is checked against the display's advertised features first, so
                    // an unsupported feature gives a "not supported" error instead of a failed
                    // write.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.Brightness))
                    {
                        // SetBrightness returns a bool. False becomes a FailedToSetBrightness
                        // record whose target object is the requested level.
                        if (displayControls.SetBrightness(monitorInfo.SerialNumber, Brightness))
                        {
                            // The colour change affects only the host console. WriteObject still
                            // sends a plain string down the pipeline.
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message repeats the requested level; it is not a value read back
                            // from the display.
                            WriteObject($"Brightness set to {Brightness} for display with serial number {monitorInfo.SerialNumber}");
                            // The console colour is put back right after the message, so the cyan
                            // does not carry over to later output.
                            Console.ResetColor();
                        }
                        else
                        {
                            // InvalidOperation is the category used when the display refuses a
                            // write. InvalidArgument is used for values that do not map or are not
                            // in a supported list.
                            WriteError(new ErrorRecord(new Exception($"Failed to set brightness for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetBrightness", ErrorCategory.InvalidOperation, Brightness));
                        }
                    }
                    else
                    {
                        // Errors are reported per display. With two displays where only one
                        // supports brightness, one success line and one NotSupportedBrightness
                        // record are written, and the loop goes on to the other settings.
                        WriteError(new ErrorRecord(new Exception($"Brightness is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedBrightness", ErrorCategory.InvalidOperation, Brightness));
                    }
                }

                //Frequency and Resolution change
                if (CurrentResolution != null || Frequency != -1)
                {
                    // Map from frequency in Hz to the list of "WidthxHeight" strings supported at
                    // that frequency. For example, 60 -> ["1920x1080", "1280x720"] and 75 ->
                    // ["1920x1080"].
                    Dictionary<int, List<String>> resFreq = null;
                    // The map is delivered through the out parameter, and the call's return value
                    // is not used, so a failed lookup can only show up below as an empty map.
                    displayControls.GetSupportedResolutionFrequencyCollection(monitorInfo.SerialNumber, out resFreq);

                    // resFreq is dereferenced here before its Count is checked, so the call above
                    // is relied on to leave a non-null dictionary.
                    foreach (var freq in resFreq.Keys)
                    {
                        // Looks up each key's list of resolution strings so it can be written to
                        // the verbose stream.
                        var item = resFreq[freq];
                        // Verbose output appears only with -Verbose, so a user can compare a
                        // rejected request with what the display offers, for example "Supported
                        // resolutions for frequency 60: 1920x1080, 1280x720".
                        WriteVerbose($"Supported resolutions for frequency {freq}: {String.Join(", ", item)}");
                    }

                    // An empty map leaves nothing to validate against, so neither resolution nor
                    // frequency is changed for this display.
                    if (resFreq.Count == 0)
                    {
                        // The target object is CurrentResolution, which is null when only
                        // -Frequency was given.
                        WriteError(new ErrorRecord(new Exception($"Failed to get supported resolutions with corresponding frequency for display with serial number {monitorInfo.SerialNumber}"), "FailedToGetSupportedResolutions", ErrorCategory.InvalidOperation, CurrentResolution));
                    }
                    else if (CurrentResolution != null && Frequency != -1)
                    {
                        // With both values given, the pair must appear exactly. With the example
                        // map, "1280x720" at 75 is rejected even though each value is supported on
                        // its own.
                        if (!resFreq.ContainsKey(Frequency) || !resFreq[Frequency].Contains(CurrentResolution))
                        {
                            // When both values are given, no fallback is tried: an unsupported
                            // pair is only reported, and the display keeps its current resolution
                            // and frequency.
                            WriteError(new ErrorRecord(new Exception($"Specified resolution {CurrentResolution} and frequency {Frequency} is not supported for display with serial number {monitorInfo.SerialNumber}"), "ResolutionFrequencyNotSupported", ErrorCategory.InvalidArgument, CurrentResolution));
                        }
                        else
                        {
                            // Both values come straight from the parameters, because the exact
                            // pair has just been found in the map.
                            SetResolutionAndFrequency(monitorInfo.SerialNumber, CurrentResolution, Frequency);
                        }
                    }
                    else if (CurrentResolution != null && Frequency == -1)
                    {
                        //get frequency set currently
                        string getFreq = null;
                        // Without the current frequency there is nothing to keep, so the
                        // resolution change is abandoned for this display.
                        if (!displayControls.GetFrequency(monitorInfo.SerialNumber, out getFreq))
                        {
                            // The current frequency could not be read, so no fallback can be
                            // picked either, and the display keeps its resolution.
                            WriteError(new ErrorRecord(new Exception($"Failed to get frequency for display with serial number {monitorInfo.SerialNumber}. Cannot continue with setting resolution"), "FailedToGetFrequency", ErrorCategory.InvalidOperation, CurrentResolution));
                        }
                        else
                        {
                            // The frequency arrives as text. Convert.ToInt32 turns a null string
                            // into 0 and throws FormatException for non-numeric text.
                            int got_int_frequency = Convert.ToInt32(getFreq);
                            // -1 marks that no fallback frequency has been found yet, and it stays
                            // -1 if no key in the map lists the requested resolution.
                            int updatedFrequency = -1;

                            // For example, if the display runs at 75 Hz and "1280x720" is
                            // requested with the map above, 75 does not list it, so the loop below
                            // looks for another frequency.
                            if (!resFreq.ContainsKey(got_int_frequency) || !resFreq[got_int_frequency].Contains(CurrentResolution))
                            {
                                // The first key in enumeration order that lists the resolution
                                // wins. This is not necessarily the highest or lowest frequency;
                                // in the example it is 60.
                                foreach (var freq in resFreq.Keys)
                                {
                                    // List<string>.Contains uses ordinal string equality, so
                                    // "1920x1080" and "1920X1080" count as different entries.
                                    if (resFreq[freq].Contains(CurrentResolution))
                                    {
                                        // The first matching key becomes the new frequency and
                                        // replaces the -1 marker.
                                        updatedFrequency = freq;
                                        // getFreq is the display's current frequency as read
                                        // above, shown in the text form it was returned in.
                                        WriteVerbose($"Specified frequency {getFreq} is not supported for resolution {CurrentResolution}. Changing frequency to {updatedFrequency} Hz");
                                        // The break keeps the first match found.
                                        break;
                                    }
                                }

                                // Still -1 only when no key lists the resolution. The map is known
                                // to be non-empty here, because an empty map was handled earlier.
                                if (updatedFrequency == -1)
                                {
                                    // Nothing is written in this case; the display keeps both its
                                    // resolution and its current frequency.
                                    WriteError(new ErrorRecord(new Exception($"Specified resolution {CurrentResolution} is not supported by any frequency for display with serial number {monitorInfo.SerialNumber}"), "ResolutionNotSupported", ErrorCategory.InvalidArgument, CurrentResolution));
                                }
                                else
                                {
                                    // The resolution changes and the frequency moves to the
                                    // fallback. With the example map, a display at 75 Hz asked for
                                    // "1280x720" ends up at 1280x720 and 60 Hz.
                                    SetResolutionAndFrequency(monitorInfo.SerialNumber, CurrentResolution, updatedFrequency);
                                }
                            }
                            else
                            {
                                // The current frequency already supports the resolution, so it is
                                // written again unchanged with the new resolution. A display at 60
                                // Hz asked for "1920x1080" gets 1920x1080 at 60.
                                SetResolutionAndFrequency(monitorInfo.SerialNumber, CurrentResolution, got_int_frequency);
                            }
                        }
                    }
                    else if (CurrentResolution == null && Frequency != -1)
                    {
                        // With only -Frequency given, the display's current resolution from
                        // monitorInfo is the other half of the pair. With the example map and a
                        // current 1280x720, -Frequency 75 is rejected while 60 is accepted.
                        if (!resFreq.ContainsKey(Frequency) || !resFreq[Frequency].Contains(monitorInfo.CurrentResolution))
                        {
                            // The target object is CurrentResolution, which is null in this branch
                            // because no resolution was given.
                            WriteError(new ErrorRecord(new Exception($"Specified frequency {Frequency} is not supported for current resolution {monitorInfo.CurrentResolution} for display with serial number {monitorInfo.SerialNumber}"), "FrequencyNotSupported", ErrorCategory.InvalidArgument, CurrentResolution));
                        }
                        else
                        {
                            // monitorInfo.CurrentResolution is the resolution captured when the
                            // display list was built, and it is passed on unchanged.
                            SetResolutionAndFrequency(monitorInfo.SerialNumber, monitorInfo.CurrentResolution, Frequency);
                        }
                    }
                }

                //set contrast if specified
                if (Contrast != -1)
                {
                    // Contrast follows the same order as brightness: feature check, a setter that
                    // returns a bool, then a pipeline message or an error record.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.Contrast))
                    {
                        // The requested value is passed on unchanged. Both 0 and 100 pass
                        // ValidateRange and are written as given.
                        if (displayControls.SetContrast(monitorInfo.SerialNumber, Contrast))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // Like the brightness message, this repeats the requested value rather
                            // than a read-back.
                            WriteObject($"Contrast set to {Contrast} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The record's target object is the integer Contrast value, so it
                            // shows which level was refused.
                            WriteError(new ErrorRecord(new Exception($"Failed to set contrast for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetContrast", ErrorCategory.InvalidOperation, Contrast));
                        }
                    }
                    else
                    {
                        // The display does not advertise the Contrast feature, so SetContrast is
                        // not called for it.
                        WriteError(new ErrorRecord(new Exception($"Contrast is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedContrast", ErrorCategory.InvalidOperation, Contrast));
                    }
                }

                //set auto input switch if specified
                if (AutoInputEnabled != null)
                {
                    // Auto input switch is gated on the input-source feature, not a feature of its
                    // own.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.InputSelect))
                    {
                        // Off is the default, so only an explicit true switches to On.
                        var autoInputSwitchMode = VCPSubFunction.AutoInputSwitchOff;
                        // Value is read only after the null check above, so it cannot throw here.
                        if (AutoInputEnabled.Value == true)
                        {
                            // Only an explicit true gets here. For example, -AutoInputEnabled
                            // $false keeps AutoInputSwitchOff.
                            autoInputSwitchMode = VCPSubFunction.AutoInputSwitchOn;
                        }

                        // SetInputAutoSwitch takes only the serial number and the sub-function,
                        // with no master-function argument as in SetOSDMessageStatus.
                        if (displayControls.SetInputAutoSwitch(monitorInfo.SerialNumber, autoInputSwitchMode))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The bool? is formatted into the text as True or False.
                            WriteObject($"Auto Input Switch set to {AutoInputEnabled} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The target object is the nullable boolean itself, which is known to
                            // be non-null here.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Auto Input Switch for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetAutoInputSwitch", ErrorCategory.InvalidOperation, AutoInputEnabled));
                        }
                    }
                    else
                    {
                        // The InputSelect feature check is shared with ActiveInput, so a display
                        // without it rejects both settings.
                        WriteError(new ErrorRecord(new Exception($"Auto Input Switch is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedAutoInputSwitch", ErrorCategory.InvalidOperation, AutoInputEnabled));
                    }
                }

                //set power management if specified
                if (PowerManagement != null)
                {
                    // PowerModeStatus must be advertised before the power-mode switch runs; on a
                    // display without it, the value is not mapped at all.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.PowerModeStatus))
                    {
                        // Each case assigns the variable before it is used, and the default branch
                        // returns, so the compiler sees it as definitely assigned at the setter
                        // call.
                        VCPSubFunction mode;
                        // ValidateSet normally keeps the default branch unreachable. If it is
                        // reached, the return stops all remaining settings and displays, not just
                        // this one.
                        switch (PowerManagement)
                        {
                            case "PowerSaverMode":
                                mode = VCPSubFunction.PowerSaverMode;
                                break;
                            case "PerformanceMode":
                                mode = VCPSubFunction.PerformanceMode;
                                break;
                            default:
                                // The error record carries the raw parameter text, so the value
                                // that did not match a case is visible.
                                WriteError(new ErrorRecord(new Exception($"Invalid Power Management value {PowerManagement}"), "InvalidPowerManagement", ErrorCategory.InvalidArgument, PowerManagement));
                                // Because this return leaves ProcessRecord, any displays still to
                                // come in the list are not processed.
                                return;
                        }

                        // SetPowerMode returns a bool, unlike the later setters that return
                        // VCPErrorCode.
                        if (displayControls.SetPowerMode(monitorInfo.SerialNumber, mode))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message uses the parameter text, such as "PowerSaverMode",
                            // rather than the enum member written.
                            WriteObject($"Power Management set to {PowerManagement} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Reported as InvalidOperation with the requested mode as the target
                            // object.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Power Management for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetPowerManagement", ErrorCategory.InvalidOperation, PowerManagement));
                        }
                    }
                    else
                    {
                        // No write is attempted when PowerModeStatus is not advertised.
                        WriteError(new ErrorRecord(new Exception($"Power Management is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedPowerManagement", ErrorCategory.InvalidOperation, PowerManagement));
                    }
                }

                //set mute speaker if specified
                if (MuteSpeaker != null)
                {
                    // Unlike most settings, mute is written without an IsFeatureSupported check,
                    // so an unsupported display surfaces as a failed write.
                    var speakerMuteMode = VCPSubFunction.AudioMuteUnmuteAudio;
                    // Value is safe to read after the null check. True selects mute, and false
                    // keeps the unmute value chosen above.
                    if (MuteSpeaker.Value == true)
                    {
                        // Replaces the unmute default only when muting was asked for.
                        speakerMuteMode = VCPSubFunction.AudioMuteMuteAudio;
                    }

                    // This is the only step in this stretch where a display lacking the feature
                    // shows up as FailedToSetMuteSpeaker rather than as a NotSupported record.
                    if (displayControls.SetSpeakerMute(monitorInfo.SerialNumber, speakerMuteMode))
                    {
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        // The bool? is formatted as True or False, so the message reads, for
                        // example, "Mute Speaker set to True".
                        WriteObject($"Mute Speaker set to {MuteSpeaker} for display with serial number {monitorInfo.SerialNumber}");
                        Console.ResetColor();
                    }
                    else
                    {
                        // The target object is the nullable MuteSpeaker value.
                        WriteError(new ErrorRecord(new Exception($"Failed to set Mute Speaker for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetMuteSpeaker", ErrorCategory.InvalidOperation, MuteSpeaker));
                    }
                }

                //set built in audio if specified
                if (BuiltInAudio != null)
                {
                    // AudioPreset must be advertised before any preset name is mapped.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.AudioPreset))
                    {
                        // Assigned by one of the three cases; the default branch returns, so the
                        // variable is never read unassigned.
                        VCPSubFunction preset;
                        // ValidateSet normally keeps the default branch unreachable; reaching it
                        // ends the run for all remaining displays.
                        switch (BuiltInAudio)
                        {
                            case "Music":
                                preset = VCPSubFunction.MusicAudioPreset;
                                break;
                            case "Movie":
                                preset = VCPSubFunction.MovieAudioPreset;
                                break;
                            case "Voice":
                                preset = VCPSubFunction.VoiceAudioPreset;
                                break;
                            default:
                                // The record names the rejected preset text; the return then ends
                                // processing for all remaining displays.
                                WriteError(new ErrorRecord(new Exception($"Invalid Built In Audio value {BuiltInAudio}"), "InvalidBuiltInAudio", ErrorCategory.InvalidArgument, BuiltInAudio));
                                return;
                        }

                        // SetAudioPresetStatus returns a bool that decides between the success
                        // message and the failure record.
                        if (displayControls.SetAudioPresetStatus(monitorInfo.SerialNumber, preset))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the preset name as given, for example "Movie".
                            WriteObject($"Built In Audio set to {BuiltInAudio} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Written when the display refuses the preset, even though it
                            // advertises AudioPreset.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Built In Audio for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetBuiltInAudio", ErrorCategory.InvalidOperation, BuiltInAudio));
                        }
                    }
                    else
                    {
                        // No mapping or write happens when AudioPreset is not advertised.
                        WriteError(new ErrorRecord(new Exception($"Built In Audio is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedBuiltInAudio", ErrorCategory.InvalidOperation, BuiltInAudio));
                    }
                }

                //set USBC port if specified
                if (USBCPort != null)
                {
                    // The USBCConfigurationStatus feature gates every USB-C value, including
                    // USBCAUTO.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.USBCConfigurationStatus))
                    {
                        // Left unassigned until a case sets it; the default branch returns before
                        // the setter could read it.
                        VCPSubFunction portOption;
                        // Each accepted USB-C text maps to the VCPSubFunction member with the same
                        // name (spelt USBCVIDEO for the USBCVideo ones). A value added to the ValidateSet needs a
                        // matching case here, or it falls into the default branch and ends the
                        // run.
                        switch (USBCPort)
                        {
                            case "USB3840216060HzUSB20":
                                portOption = VCPSubFunction.USB3840216060HzUSB20;
                                break;
                            case "USB3840216030HzUSB30":
                                portOption = VCPSubFunction.USB3840216030HzUSB30;
                                break;
                            case "USB2560144060HzUSB20":
                                portOption = VCPSubFunction.USB2560144060HzUSB20;
                                break;
                            case "USB2560144060HzUSB30":
                                portOption = VCPSubFunction.USB2560144060HzUSB30;
                                break;
                            case "USB34401440100HzUSB20":
                                portOption = VCPSubFunction.USB34401440100HzUSB20;
                                break;
                            case "USB3440144060HzUSB30":
                                portOption = VCPSubFunction.USB3440144060HzUSB30;
                                break;
                            case "USB1920120060HzUSB20":
                                portOption = VCPSubFunction.USB1920120060HzUSB20;
                                break;
                            case "USB1920120060HzUSB30":
                                portOption = VCPSubFunction.USB1920120060HzUSB30;
                                break;
                            // The three USBCVideo names map to members spelt in capitals.
                            // Enum.TryParse is case-sensitive by default, so parsing the text
                            // directly would not find these members, which is why an explicit
                            // switch is used here.
                            case "USBCVideoUSB20":
                                portOption = VCPSubFunction.USBCVIDEOUSB20;
                                break;
                            case "USBCVideoUSB30":
                                portOption = VCPSubFunction.USBCVIDEOUSB30;
                                break;
                            case "USBCVideoUSB32":
                                portOption = VCPSubFunction.USBCVIDEOUSB32;
                                break;
                            case "USB5120216060HzUSB20":
                                portOption = VCPSubFunction.USB5120216060HzUSB20;
                                break;
                            case "USB5120216060HzUSB30":
                                portOption = VCPSubFunction.USB5120216060HzUSB30;
                                break;
                            case "USB3840216060HzUSB30":
                                portOption = VCPSubFunction.USB3840216060HzUSB30;
                                break;
                            // The automatic option maps to the member of the same name.
                            case "USBCAUTO":
                                portOption = VCPSubFunction.USBCAUTO;
                                break;
                            default:
                                // Returns from ProcessRecord, so every later setting and display
                                // in this run is skipped.
                                WriteError(new ErrorRecord(new Exception($"Invalid USBC Port value {USBCPort}"), "InvalidUSBCPort", ErrorCategory.InvalidArgument, USBCPort));
                                return;
                        }

                        // SetUSBCConfiguration returns a bool for the chosen port option.
                        if (displayControls.SetUSBCConfiguration(monitorInfo.SerialNumber, portOption))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message uses the parameter text, not the enum member name, which
                            // differs for the USBCVideo values.
                            WriteObject($"USBC Port set to {USBCPort} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The target object is the USBCPort text that could not be applied.
                            WriteError(new ErrorRecord(new Exception($"Failed to set USBC Port for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetUSBCPort", ErrorCategory.InvalidOperation, USBCPort));
                        }
                    }
                    else
                    {
                        // Reported when the display does not advertise USBCConfigurationStatus.
                        WriteError(new ErrorRecord(new Exception($"USBC Port is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedUSBCPort", ErrorCategory.InvalidOperation, USBCPort));
                    }
                }

                //set black stretch if specified
                if (BlackStretch != null)
                {
                    // GrayScaleExpansion is the feature checked before black stretch is mapped or
                    // written.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.GrayScaleExpansion))
                    {
                        // Assigned by one of the four cases before the setter call.
                        VCPSubFunction blackStretchOption;
                        // The default branch returns out of the whole run, as in the other
                        // mappings.
                        switch (BlackStretch)
                        {
                            case "Off":
                                blackStretchOption = VCPSubFunction.BlackStretchOff;
                                break;
                            case "Low":
                                blackStretchOption = VCPSubFunction.BlackStretchLow;
                                break;
                            case "Medium":
                                blackStretchOption = VCPSubFunction.BlackStretchMedium;
                                break;
                            case "High":
                                blackStretchOption = VCPSubFunction.BlackStretchHigh;
                                break;
                            default:
                                // The raw BlackStretch text is the target object of this record.
                                WriteError(new ErrorRecord(new Exception($"Invalid Black Stretch value {BlackStretch}"), "InvalidBlackStretch", ErrorCategory.InvalidArgument, BlackStretch));
                                return;
                        }

                        // SetBlackStretch returns a bool for the chosen level.
                        if (displayControls.SetBlackStretch(monitorInfo.SerialNumber, blackStretchOption))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the level name, for example "High".
                            WriteObject($"Black Stretch set to {BlackStretch} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The display advertises the feature but refused this level.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Black Stretch for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetBlackStretch", ErrorCategory.InvalidOperation, BlackStretch));
                        }
                    }
                    else
                    {
                        // No black stretch write is attempted on this display.
                        WriteError(new ErrorRecord(new Exception($"Black Stretch is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedBlackStretch", ErrorCategory.InvalidOperation, BlackStretch));
                    }
                }

                //set color preset if specified
                if (ColorPreset != null)
                {
                    // Receives the parsed preset when TryParse succeeds.
                    VCPSubFunction colorPreset;
                    // The preset name is parsed directly as a VCPSubFunction member name,
                    // case-sensitively. A ValidateSet entry is only usable if a member of exactly
                    // that name exists; otherwise the else branch ends the whole run.
                    if (Enum.TryParse<VCPSubFunction>(ColorPreset, out colorPreset))
                    {
                        // Starts as null and is filled by the out parameter of the call below.
                        List<VCPSubFunction> supportedColorPresetValues = null;
                        // The display's own list decides support. Passing the ValidateSet and
                        // parsing as an enum does not mean this display accepts the preset.
                        displayControls.ColorPreset.GetSupportedColorPresetValues(monitorInfo.SerialNumber, out supportedColorPresetValues);

                        // supportedColorPresetValues is used without a null check, so the call
                        // above is relied on to fill it.
                        if (!supportedColorPresetValues.Contains(colorPreset))
                        {
                            // The message lists every supported value by enum name, so a user can
                            // see which presets this display does accept.
                            WriteError(new ErrorRecord(new Exception($"Color Preset {ColorPreset} is not supported by display with serial number {monitorInfo.SerialNumber}. Supported Color Preset Values: {string.Join(", ", supportedColorPresetValues)}"), "InvalidColorPreset", ErrorCategory.InvalidArgument, ColorPreset));
                        }
                        else
                        {
                            // Both reading the supported list and writing the preset go through
                            // the ColorPreset member of displayControls rather than through
                            // methods on DisplayControls itself.
                            if (displayControls.ColorPreset.SetColorPresetValue(monitorInfo.SerialNumber, colorPreset))
                            {
                                // The supported list is echoed on success as well as on failure,
                                // so the alternatives are visible in verbose output.
                                WriteVerbose($"Supported Color Preset Values: {string.Join(", ", supportedColorPresetValues)}");
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // The message uses the parameter text, which is also the enum
                                // member name, since the value was parsed by name.
                                WriteObject($"Color Preset set to {ColorPreset} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // The supported list is added to the failure message as well, in
                                // the same comma-separated form.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Color Preset for display with serial number {monitorInfo.SerialNumber}. Supported Color Preset Values: {string.Join(", ", supportedColorPresetValues)}"), "FailedToSetColorPreset", ErrorCategory.InvalidOperation, ColorPreset));
                            }
                        }
                    }
                    else
                    {
                        // This return stops every remaining setting and display, not just the
                        // colour preset.
                        WriteError(new ErrorRecord(new Exception($"Invalid Color Preset value {ColorPreset}"), "InvalidColorPreset", ErrorCategory.InvalidArgument, ColorPreset));
                        // Reached only when ColorPreset passed its ValidateSet but matches no
                        // VCPSubFunction member name.
                        return;
                    }
                }

                // Null means the file-transfer setting is not touched.
                if (RestrictFileXfer != null)
                {
                    // The restrict flag is written through the device-bridge file transfer setter,
                    // using allow/restrict values rather than the admin enable/disable values used
                    // further down.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.DeviceBridgeFileTransfer))
                    {
                        // Transfer is allowed unless restriction is asked for, so false, meaning
                        // no restriction, writes the On member.
                        var xfer = VCPSubFunction.DeviceBridgeFileTransferOn;
                        // An explicit true swaps to the Off member, which blocks transfer.
                        if (RestrictFileXfer.Value == true)
                            xfer = VCPSubFunction.DeviceBridgeFileTransferOff;

                        // SetDeviceBridgeFileTransfer returns a bool, while the administrator lock
                        // of the same feature later returns a VCPErrorCode.
                        if (displayControls.SetDeviceBridgeFileTransfer(monitorInfo.SerialNumber, xfer))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message shows the requested restrict flag as True or False, not
                            // the On or Off member that was written.
                            WriteObject($"Restrict File Transfer set to {RestrictFileXfer} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The target object is the nullable restrict flag.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Restrict File Transfer for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetRestrictFileTransfer", ErrorCategory.InvalidOperation, RestrictFileXfer));
                        }
                    }
                    else
                    {
                        // Gated on the plain DeviceBridgeFileTransfer feature, not on the ITAdmin
                        // status feature used by the lock setting.
                        WriteError(new ErrorRecord(new Exception($"Restrict File Transfer is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedRestrictFileTransfer", ErrorCategory.InvalidOperation, RestrictFileXfer));
                    }
                }

                // Null leaves the persistent USB-C input state alone.
                if (MaintainInputUntilUSBDisconnect != null)
                {
                    // PersistentUSBCInputState must be advertised before any of the three values
                    // is mapped.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.PersistentUSBCInputState))
                    {
                        // Unlike the other mappings, this uses OnOffStatus, which has a Default
                        // value alongside On and Off.
                        OnOffStatus maintainInputUntilUSBDisconnectStatus;
                        // Default, On and Off each map to the OnOffStatus member of the same name.
                        switch (MaintainInputUntilUSBDisconnect)
                        {
                            case "Default":
                                maintainInputUntilUSBDisconnectStatus = OnOffStatus.Default;
                                break;
                            case "On":
                                maintainInputUntilUSBDisconnectStatus = OnOffStatus.On;
                                break;
                            case "Off":
                                maintainInputUntilUSBDisconnectStatus = OnOffStatus.Off;
                                break;
                            default:
                                // The return ends the run for every remaining setting and display.
                                WriteError(new ErrorRecord(new Exception($"Invalid MaintainInputUntilUSBDisconnect value {MaintainInputUntilUSBDisconnect}"), "InvalidMaintainInputUntilUSBDisconnectValue", ErrorCategory.InvalidArgument, MaintainInputUntilUSBDisconnect));
                                return;
                        }

                        // These setters report a VCPErrorCode instead of a bool; only Success
                        // counts as success.
                        if (displayControls.SetPersistentUSBCInputState(monitorInfo.SerialNumber, maintainInputUntilUSBDisconnectStatus) == VCPErrorCode.Success)
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the requested text, for example "Default".
                            WriteObject($"MaintainInputUntilUSBDisconnect set to {MaintainInputUntilUSBDisconnect} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Any VCPErrorCode other than Success is reported as a failure, but
                            // the code itself is not included in this message.
                            WriteError(new ErrorRecord(new Exception($"Failed to set MaintainInputUntilUSBDisconnect for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetMaintainInputUntilUSBDisconnect", ErrorCategory.InvalidOperation, MaintainInputUntilUSBDisconnect));
                        }
                    }
                    else
                    {
                        // No write is attempted when the feature is missing.
                        WriteError(new ErrorRecord(new Exception($"MaintainInputUntilUSBDisconnect is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedMaintainInputUntilUSBDisconnect", ErrorCategory.InvalidOperation, MaintainInputUntilUSBDisconnect));
                    }
                }

                // Null leaves the power-on message setting untouched.
                if (SinglePowerOnMessage != null)
                {
                    // The same master function that is checked here is passed again to
                    // SetOSDMessageStatus below.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus))
                    {
                        VCPSubFunction singlePowerOnMessageStatus;
                        // Off and On are the only two cases; any other text reaches the default
                        // branch.
                        switch (SinglePowerOnMessage)
                        {
                            case "Off":
                                singlePowerOnMessageStatus = VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOff;
                                break;
                            case "On":
                                singlePowerOnMessageStatus = VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOn;
                                break;
                            default:
                                // The return ends processing for all remaining settings and
                                // displays.
                                WriteError(new ErrorRecord(new Exception($"Invalid SinglePowerOnMessage value {SinglePowerOnMessage}"), "SinglePowerOnMessage", ErrorCategory.InvalidArgument, SinglePowerOnMessage));
                                return;
                        }

                        // The master function is passed again to the setter along with the on/off
                        // value.
                        if (displayControls.SetOSDMessageStatus(monitorInfo.SerialNumber, VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus, singlePowerOnMessageStatus) == VCPErrorCode.Success)
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes "Off" or "On" as given.
                            WriteObject($"SinglePowerOnMessage set to {SinglePowerOnMessage} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Non-Success codes are reported without the code value.
                            WriteError(new ErrorRecord(new Exception($"Failed to set SinglePowerOnMessage for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetSinglePowerOnMessage", ErrorCategory.InvalidOperation, SinglePowerOnMessage));
                        }
                    }
                    else
                    {
                        // No mapping or write happens when the OSD message feature is missing.
                        WriteError(new ErrorRecord(new Exception($"Single Power On Message is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedSinglePowerOnMessage", ErrorCategory.InvalidOperation, SinglePowerOnMessage));
                    }
                }

                if (Language != null)
                {
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.OSDLanguage))
                    {
                        // Receives the parsed language, or Portuguese for the special case below.
                        VCPSubFunction language;
                        
                        // The language text is first tried as a VCPSubFunction member name,
                        // case-sensitively.
                        if (!Enum.TryParse<VCPSubFunction>(Language, out language))
                        {
                            //since PortuguesePortugal is not a valid enum value, we need to handle it separately
                            if (Language == "PortuguesePortugal")
                            {
                                // PortuguesePortugal has no enum member of that name, so it maps
                                // to the plain Portuguese member. Any other ValidateSet name that
                                // fails to parse ends the whole run below.
                                language = VCPSubFunction.Portuguese;
                            }
                            else
                            {
                                // Reached for a ValidateSet name that has no matching
                                // VCPSubFunction member and is not PortuguesePortugal.
                                WriteError(new ErrorRecord(new Exception($"Invalid Language value {Language}"), "InvalidLanguageValue", ErrorCategory.InvalidArgument, Language));
                                // Leaves ProcessRecord, so later settings and displays are not
                                // processed.
                                return;
                            }
                            
                        }

                        // SetOSDLanguage returns a VCPErrorCode, and only Success counts.
                        if (displayControls.SetOSDLanguage(monitorInfo.SerialNumber, language) == VCPErrorCode.Success)
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the requested name, for example
                            // "PortuguesePortugal", rather than the enum member that was written.
                            WriteObject($"Language set to {Language} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Reports a refused language write; the returned code is not included
                            // in the message.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Language for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetLanguage", ErrorCategory.InvalidOperation, Language));
                        }
                    }
                    else
                    {
                        // The OSDLanguage feature was not advertised, so no language write
                        // happened.
                        WriteError(new ErrorRecord(new Exception($"OSD Language is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedOSDLanguage", ErrorCategory.InvalidOperation, Language));
                    }
                }

                // The system volume is a host-wide setting, but it sits inside the per-display
                // loop, so it is set and reported once for each selected display.
                if (SystemVolume != -1)
                {
                    // The setter's result is not checked. Success is judged only by reading the
                    // volume back.
                    displayControls.SetSystemVolume(SystemVolume);

                    // The initial 0 is overwritten by the out parameter and is read only when
                    // GetSystemVolume returns true.
                    int volume = 0;

                    // A false return means the read-back failed, which is reported apart from a
                    // value mismatch.
                    if (!displayControls.GetSystemVolume(out volume))
                    {
                        // The target object is the requested SystemVolume level.
                        WriteError(new ErrorRecord(new Exception($"Failed to detect if system volume was set successfully."), "DetectSystemVolume", ErrorCategory.InvalidOperation, SystemVolume));
                    }
                    else
                    {
                        // Success requires an exact read-back. For example, setting 50 and reading
                        // 49 is reported as a failure.
                        if (volume == SystemVolume)
                        {
                            // Reached only when the read-back equals the requested level exactly.
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // This message has no serial number because the volume is not per
                            // display; with two selected displays it appears twice.
                            WriteObject($"SystemVolume set to {SystemVolume}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Covers a read-back that differs from the request, for example
                            // setting 30 and reading 31.
                            WriteError(new ErrorRecord(new Exception($"Failed to set SystemVolume"), "FailedToSetSystemVolume", ErrorCategory.InvalidOperation, SystemVolume));
                        }
                    }
                }

                // -1 means the speaker volume was not supplied, so the warning below does not
                // appear.
                if (SpeakerVolume != -1)
                {
                    // The warning is written once per display, whether or not the display supports
                    // speaker volume.
                    WriteWarning("If connected via USBC, SpeakerVolume will follow SystemVolume despite value specified by SpeakerVolume parameter");
                    // AudioSpeakerVolume must be advertised before the level is written.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.AudioSpeakerVolume))
                    {
                        // SetDisplaySpeakerVolume takes the 0 to 100 level unchanged and returns a
                        // bool.
                        if (displayControls.SetDisplaySpeakerVolume(monitorInfo.SerialNumber, SpeakerVolume))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // Unlike most success messages, this one does not state the level that
                            // was set.
                            WriteObject($"Speaker Volume updated for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The target object is the requested level.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Speaker Volume for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetSpeakerVolume", ErrorCategory.InvalidOperation, SpeakerVolume));
                        }
                    }
                    else
                    {
                        // The warning has already been written even though nothing is applied to
                        // this display.
                        WriteError(new ErrorRecord(new Exception($"Speaker Volume is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedSpeakerVolume", ErrorCategory.InvalidOperation, SpeakerVolume));
                    }
                }

                // Null means the active input is not changed.
                if (ActiveInput != null)
                {
                    // InputSelect is the feature checked, the same one that gates the auto input
                    // switch.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.InputSelect))
                    {
                        VCPSubFunction input;
                        // The ValidateSet and these cases must list the same names. A name in one
                        // but not the other either cannot be passed or hits the default branch,
                        // which ends the run.
                        switch (ActiveInput)
                        {
                            // VGA1 and VGA2 map to the AV input members rather than to members
                            // named after VGA.
                            case "VGA1":
                                input = VCPSubFunction.InputSelectAVone;
                                break;
                            case "VGA2":
                                input = VCPSubFunction.InputSelectAVTwo;
                                break;
                            case "DigitalDVI1":
                                input = VCPSubFunction.InputSelectDVIOne;
                                break;
                            case "DigitalDVI2":
                                input = VCPSubFunction.InputSelectDVITwo;
                                break;
                            case "CompositeVideo1":
                                input = VCPSubFunction.InputSelectCompositeVideoOne;
                                break;
                            case "CompositeVideo2":
                                input = VCPSubFunction.InputSelectCompositeVideoTwo;
                                break;
                            case "SVideo1":
                                input = VCPSubFunction.InputSelectSVideoOne;
                                break;
                            case "SVideo2":
                                input = VCPSubFunction.InputSelectSVideoTwo;
                                break;
                            case "Tuner1":
                                input = VCPSubFunction.InputSelectTunerOne;
                                break;
                            case "Tuner2":
                                input = VCPSubFunction.InputSelectTunerTwo;
                                break;
                            case "Tuner3":
                                input = VCPSubFunction.InputSelectTunerThree;
                                break;
                            case "Component1":
                                input = VCPSubFunction.InputSelectComponentVideoOne;
                                break;
                            case "Component2":
                                input = VCPSubFunction.InputSelectComponentVideoTwo;
                                break;
                            case "Component3":
                                input = VCPSubFunction.InputSelectComponentVideoThree;
                                break;
                            case "HDMI1":
                                input = VCPSubFunction.InputSelectHDMIOne;
                                break;
                            case "HDMI2":
                                input = VCPSubFunction.InputSelectHDMITwo;
                                break;
                            case "DP1":
                                input = VCPSubFunction.InputSelectDisplayPortOne;
                                break;
                            case "DP2":
                                input = VCPSubFunction.InputSelectDisplayPortTwo;
                                break;
                            case "USBCVideo1":
                                input = VCPSubFunction.InputSelectUSBC1;
                                break;
                            case "USBCVideo2":
                                input = VCPSubFunction.InputSelectUSBC2;
                                break;
                            case "USBCVideo1Thunderbolt4":
                                input = VCPSubFunction.InputSelectUSBC1VideoThunderbolt4;
                                break;
                            case "USBCVideo2Thunderbolt4":
                                input = VCPSubFunction.InputSelectUSBC2VideoThunderbolt4;
                                break;
                            default:
                                // The return ends processing for every remaining display, not just
                                // this setting.
                                WriteError(new ErrorRecord(new Exception($"Invalid Active Input value {ActiveInput}"), "InvalidActiveInput", ErrorCategory.InvalidArgument, ActiveInput));
                                return;
                        }

                        // The input change comes after the auto-input write earlier in the loop,
                        // so when both are given the auto-input setting is written first.
                        if (displayControls.SetInputSelect(monitorInfo.SerialNumber, input))
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the input name as given, for example "DP1".
                            WriteObject($"Active Input set to {ActiveInput} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Written when the display refuses the chosen input.
                            WriteError(new ErrorRecord(new Exception($"Failed to set Active Input for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetActiveInput", ErrorCategory.InvalidOperation, ActiveInput));
                        }
                    }
                    else
                    {
                        // No input mapping or write happens when InputSelect is not advertised.
                        WriteError(new ErrorRecord(new Exception($"Active Input is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedActiveInput", ErrorCategory.InvalidOperation, ActiveInput));
                    }
                }

                // Null means the response time is left unchanged.
                if (ResponseTime != null)
                {
                    // ResponseTimeCurrentSettingStatus is the feature that gates all seven levels.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ResponseTimeCurrentSettingStatus))
                    {
                        VCPSubFunction responseTime;
                        // The default branch returns out of the whole run, as in the other
                        // mappings.
                        switch (ResponseTime)
                        {
                            // The Off case maps to ResponseTimeOff, while the levels map to
                            // members named ResponseLevel1 to ResponseLevel6.
                            case "Off":
                                responseTime = VCPSubFunction.ResponseTimeOff;
                                break;
                            case "Level1":
                                responseTime = VCPSubFunction.ResponseLevel1;
                                break;
                            case "Level2":
                                responseTime = VCPSubFunction.ResponseLevel2;
                                break;
                            case "Level3":
                                responseTime = VCPSubFunction.ResponseLevel3;
                                break;
                            case "Level4":
                                responseTime = VCPSubFunction.ResponseLevel4;
                                break;
                            case "Level5":
                                responseTime = VCPSubFunction.ResponseLevel5;
                                break;
                            case "Level6":
                                responseTime = VCPSubFunction.ResponseLevel6;
                                break;
                            default:
                                // The return leaves ProcessRecord, so later settings and displays
                                // are skipped.
                                WriteError(new ErrorRecord(new Exception($"Invalid ResponseTime value {ResponseTime}"), "ResponseTime", ErrorCategory.InvalidArgument, ResponseTime));
                                return;
                        }

                        // Only a VCPErrorCode of Success counts as applied.
                        if (displayControls.SetResponseTime(monitorInfo.SerialNumber, responseTime) == VCPErrorCode.Success)
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes the level text, for example "Level3".
                            WriteObject($"ResponseTime set to {ResponseTime} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // The returned code is not included in this message.
                            WriteError(new ErrorRecord(new Exception($"Failed to set ResponseTime for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetResponseTime", ErrorCategory.InvalidOperation, ResponseTime));
                        }
                    }
                    else
                    {
                        // No mapping or write happens when the response-time feature is missing.
                        WriteError(new ErrorRecord(new Exception($"Response Time is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedResponseTime", ErrorCategory.InvalidOperation, ResponseTime));
                    }
                }

                // Null means the auto-sleep setting is left unchanged.
                if (AutoSleepMode != null)
                {
                    // Gated on the AutoSleepMode feature of the same name.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.AutoSleepMode))
                    {
                        VCPSubFunction autoSleepMode;
                        // "Off"/"On" map to the AutoSleepModeOff/On members.
                        switch (AutoSleepMode)
                        {
                            case "Off":
                                autoSleepMode = VCPSubFunction.AutoSleepModeOff;
                                break;
                            case "On":
                                autoSleepMode = VCPSubFunction.AutoSleepModeOn;
                                break;
                            default:
                                // The return ends processing for all remaining settings and
                                // displays.
                                WriteError(new ErrorRecord(new Exception($"Invalid AutoSleepMode value {AutoSleepMode}"), "AutoSleepMode", ErrorCategory.InvalidArgument, AutoSleepMode));
                                return;
                        }

                        // SetAutoSleepModeStatus returns a VCPErrorCode, and only Success counts.
                        if (displayControls.SetAutoSleepModeStatus(monitorInfo.SerialNumber, autoSleepMode) == VCPErrorCode.Success)
                        {
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            // The message echoes "Off" or "On" as given.
                            WriteObject($"AutoSleepMode set to {AutoSleepMode} for display with serial number {monitorInfo.SerialNumber}");
                            Console.ResetColor();
                        }
                        else
                        {
                            // Non-Success codes are reported without their value.
                            WriteError(new ErrorRecord(new Exception($"Failed to set AutoSleepMode for display with serial number {monitorInfo.SerialNumber}"), "FailedToSetAutoSleepMode", ErrorCategory.InvalidOperation, AutoSleepMode));
                        }
                    }
                    else
                    {
                        // No write is attempted on a display without AutoSleepMode.
                        WriteError(new ErrorRecord(new Exception($"Auto Sleep Mode is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedAutoSleepMode", ErrorCategory.InvalidOperation, AutoSleepMode));
                    }
                }

                // Null means the split-screen mode is left unchanged.
                if (VirtualMultipleDisplaysConfiguration != null)
                {
                    // SplitScreen must be advertised before the mode name is parsed.
                    if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.SplitScreen))
                    {
                        // Receives the parsed mode from TryParse.
                        VCPSubFunction splitScreenMode;
                        // The mode name must be an exact VCPSubFunction member name. A parse
                        // failure ends the whole run, not just this setting.
                        if (!Enum.TryParse<VCPSubFunction>(VirtualMultipleDisplaysConfiguration, out splitScreenMode))
                        {
                            // The record names the text that failed to parse.
                            WriteError(new ErrorRecord(new Exception($"Invalid VirtualMultipleDisplaysConfiguration value {VirtualMultipleDisplaysConfiguration}"), "InvalidVirtualMultipleDisplaysConfiguration", ErrorCategory.InvalidArgument, VirtualMultipleDisplaysConfiguration));
                            // Leaves ProcessRecord, skipping the lock settings and any later
                            // displays.
                            return;
                        }

                        // Starts as null and is filled by the out parameter of the call below.
                        List<VCPSubFunction> supportedSplitScreenModes = null;
                        // The display's own list decides support, as with colour presets. The list
                        // is used without a null check.
                        displayControls.GetSupportedSplitScreenModes(monitorInfo.SerialNumber, out supportedSplitScreenModes);

                        // The parsed mode must be in this display's own list; passing ValidateSet
                        // is not enough.
                        if (!supportedSplitScreenModes.Contains(splitScreenMode))
                        {
                            // The message lists the supported modes by enum name so the user can
                            // choose one this display accepts.
                            WriteError(new ErrorRecord(new Exception($"VirtualMultipleDisplaysConfiguration {VirtualMultipleDisplaysConfiguration} is not supported by display with serial number {monitorInfo.SerialNumber}. Supported Split Screen Mode Values: {string.Join(", ", supportedSplitScreenModes)}"), "InvalidSplitScreenMode", ErrorCategory.InvalidArgument, VirtualMultipleDisplaysConfiguration));

                        }
                        else
                        {
                            // SetSplitScreenMode returns a bool for the chosen mode.
                            if (displayControls.SetSplitScreenMode(monitorInfo.SerialNumber, splitScreenMode))
                            {
                                // The supported list is also written to the verbose stream on
                                // success.
                                WriteVerbose($"Supported Split Screen Mode Values: {string.Join(", ", supportedSplitScreenModes)}");
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // The message echoes the mode name as given, for example "PiP".
                                WriteObject($"VirtualMultipleDisplaysConfiguration set to {VirtualMultipleDisplaysConfiguration} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // The supported modes are included in the failure text as well.
                                WriteError(new ErrorRecord(new Exception($"Failed to set VirtualMultipleDisplaysConfiguration for display with serial number {monitorInfo.SerialNumber}. Supported Split Screen Mode Values: {string.Join(", ", supportedSplitScreenModes)}"), "FailedToSetVirtualMultipleDisplaysConfiguration", ErrorCategory.InvalidOperation, VirtualMultipleDisplaysConfiguration));
                            }
                        }
                    }
                    else
                    {
                        // No parse or write happens on a display without the SplitScreen feature.
                        WriteError(new ErrorRecord(new Exception($"Virtual Multiple Displays Configuration is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedVirtualMultipleDisplaysConfiguration", ErrorCategory.InvalidOperation, VirtualMultipleDisplaysConfiguration));
                    }
                }

                // The administrator check runs again for every display in the loop; its result
                // does not change within one run.
                var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // IsInRole checks the current process token, so in a process started without
                // elevation it returns false even for an account in the Administrators group.
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // Written only to the verbose stream, once per display.
                    WriteVerbose("Running as admin");

                    // ret and feature are shared by all the lock settings below. Each switch
                    // either assigns feature or returns, so feature is always assigned before it
                    // is used.
                    VCPErrorCode ret;
                    VCPSubFunction feature;

                    // Null means presence detection is not locked or unlocked.
                    if (PresenceDetection != null)
                    {
                        // The PresenceDetection feature check comes before the value is mapped.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.PresenceDetection))
                        {
                            // Disable and Enable map to the ITAdmin presence-detection members;
                            // any other text reaches the default branch.
                            switch (PresenceDetection)
                            {
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminPresenceDetectionDisabled;
                                    break;
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminPresenceDetectionEnabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Presence Detection value {PresenceDetection}"), "InvalidPresenceDetection", ErrorCategory.InvalidArgument, PresenceDetection));
                                    // Returns from ProcessRecord, so the remaining locks and
                                    // displays are skipped.
                                    return;
                            }

                            // The admin handler returns a VCPErrorCode, which is included in the
                            // error text so the device's reason is visible.
                            ret = displayControls.ITAdminHandler.SetITAdminPresenceDetectionStatus(monitorInfo.SerialNumber, feature);
                            // Any code other than Success is treated as a failure.
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // The message echoes "Enable" or "Disable" as given.
                                WriteObject($"Presence Detection set to {PresenceDetection} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // The enum code is formatted by name into the message, for example
                                // "Error code: " followed by the member name.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Presence Detection for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetPresenceDetection", ErrorCategory.InvalidOperation, PresenceDetection));
                            }
                        }
                        else
                        {
                            // No lock write happens when PresenceDetection is not advertised.
                            WriteError(new ErrorRecord(new Exception($"Presence Detection is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedPresenceDetection", ErrorCategory.InvalidOperation, PresenceDetection));
                        }
                    }

                    // Null means the Ethernet port lock is not changed.
                    if (EthernetPort != null)
                    {
                        // Gated on ITAdminEthernetPortStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminEthernetPortStatus))
                        {
                            // Enable and Disable map to the Ethernet port status members.
                            switch (EthernetPort)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminEthernetPortStatusEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminEthernetPortStatusDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Ethernet Port value {EthernetPort}"), "InvalidEthernetPort", ErrorCategory.InvalidArgument, EthernetPort));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // Reuses the shared ret and feature variables from the earlier lock
                            // step.
                            ret = displayControls.ITAdminHandler.SetITAdminEthernetPortStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Success message for the Ethernet port lock, echoing the
                                // requested text.
                                WriteObject($"Ethernet Port set to {EthernetPort} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // The returned code is included so the device's reason is visible.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Ethernet Port for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetEthernetPort", ErrorCategory.InvalidOperation, EthernetPort));
                            }
                        }
                        else
                        {
                            // Reported when the display does not advertise the Ethernet port
                            // status feature.
                            WriteError(new ErrorRecord(new Exception($"Ethernet Port is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedEthernetPort", ErrorCategory.InvalidOperation, EthernetPort));
                        }
                    }

                    // Null means the USB hub lock is not changed.
                    if (USBHub != null)
                    {
                        // Gated on ITAdminUSBHubMenuStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminUSBHubMenuStatus))
                        {
                            // Enable and Disable map to the USB hub menu members.
                            switch (USBHub)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminUSBHubMenuEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminUSBHubMenuDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid USB Hub value {USBHub}"), "InvalidUSBHub", ErrorCategory.InvalidArgument, USBHub));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // ret is overwritten here, so it always holds the result of the most
                            // recent lock write.
                            ret = displayControls.ITAdminHandler.SetITAdminUSBHubMenuStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested USBHub text.
                                WriteObject($"USB Hub set to {USBHub} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned VCPErrorCode in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set USB Hub for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetUSBHub", ErrorCategory.InvalidOperation, USBHub));
                            }
                        }
                        else
                        {
                            // No write happens when ITAdminUSBHubMenuStatus is missing.
                            WriteError(new ErrorRecord(new Exception($"USB Hub is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedUSBHub", ErrorCategory.InvalidOperation, USBHub));
                        }
                    }

                    // Null means the audio menu lock is not changed.
                    if (AudioMenu != null)
                    {
                        // Gated on ITAdminAudioMenuStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminAudioMenuStatus))
                        {
                            // Enable and Disable map to the audio menu status members.
                            switch (AudioMenu)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminAudioMenuStatusEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminAudioMenuStatusDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Audio Menu value {AudioMenu}"), "InvalidAudioMenu", ErrorCategory.InvalidArgument, AudioMenu));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // The audio menu lock is written through ITAdminHandler with the
                            // mapped member.
                            ret = displayControls.ITAdminHandler.SetITAdminAudioMenuStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested AudioMenu text.
                                WriteObject($"Audio Menu set to {AudioMenu} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned code in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Audio Menu for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetAudioMenu", ErrorCategory.InvalidOperation, AudioMenu));
                            }
                        }
                        else
                        {
                            // Reported when ITAdminAudioMenuStatus is not advertised.
                            WriteError(new ErrorRecord(new Exception($"Audio Menu is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedAudioMenu", ErrorCategory.InvalidOperation, AudioMenu));
                        }
                    }

                    // Null means the speaker lock is not changed.
                    if (Speakers != null)
                    {
                        // Gated on ITAdminSpeakerStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminSpeakerStatus))
                        {
                            // Enable and Disable map to the speaker enabled and disabled members.
                            switch (Speakers)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminSpeakerEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminSpeakerDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Speakers value {Speakers}"), "InvalidSpeakers", ErrorCategory.InvalidArgument, Speakers));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // The speaker lock is written through ITAdminHandler; ret holds its
                            // VCPErrorCode.
                            ret = displayControls.ITAdminHandler.SetITAdminSpeakerStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested Speakers text.
                                WriteObject($"Speakers set to {Speakers} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned code in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Speakers for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetSpeakers", ErrorCategory.InvalidOperation, Speakers));
                            }
                        }
                        else
                        {
                            // Reported when ITAdminSpeakerStatus is not advertised.
                            WriteError(new ErrorRecord(new Exception($"Speakers is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedSpeakers", ErrorCategory.InvalidOperation, Speakers));
                        }
                    }

                    // Null means the webcam lock is not changed.
                    if (WebCam != null)
                    {
                        // Gated on ITAdminWebCamStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminWebCamStatus))
                        {
                            // Enable and Disable map to the webcam members.
                            switch (WebCam)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminWebCamEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminWebCamDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid WebCam value {WebCam}"), "InvalidWebCam", ErrorCategory.InvalidArgument, WebCam));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // The webcam lock is written through ITAdminHandler.
                            ret = displayControls.ITAdminHandler.SetITAdminWebCamStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested WebCam text.
                                WriteObject($"WebCam set to {WebCam} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned code in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set WebCam for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetWebCam", ErrorCategory.InvalidOperation, WebCam));
                            }
                        }
                        else
                        {
                            // Reported when ITAdminWebCamStatus is not advertised.
                            WriteError(new ErrorRecord(new Exception($"WebCam is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedWebCam", ErrorCategory.InvalidOperation, WebCam));
                        }
                    }

                    // Null means the microphone lock is not changed.
                    if (Microphone != null)
                    {
                        // Gated on ITAdminMicrophoneStatus.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminMicrophoneStatus))
                        {
                            // Enable and Disable map to the microphone status members.
                            switch (Microphone)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminMicrophoneStatusEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminMicrophoneStatusDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Microphone value {Microphone}"), "InvalidMicrophone", ErrorCategory.InvalidArgument, Microphone));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // The microphone lock is written through ITAdminHandler.
                            ret = displayControls.ITAdminHandler.SetITAdminMicrophoneStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested Microphone text.
                                WriteObject($"Microphone set to {Microphone} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned code in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Microphone for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetMicrophone", ErrorCategory.InvalidOperation, Microphone));
                            }
                        }
                        else
                        {
                            // Reported when ITAdminMicrophoneStatus is not advertised.
                            WriteError(new ErrorRecord(new Exception($"Microphone is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedMicrophone", ErrorCategory.InvalidOperation, Microphone));
                        }
                    }

                    // The last lock step, and so the last step of the loop body in the
                    // administrator path.
                    if (DeviceBridgeFileTransfer != null)
                    {
                        // Gated on ITAdminDeviceBridgeFileTransferStatus, not on the plain feature
                        // used by RestrictFileXfer.
                        if (displayControls.IsFeatureSupported(monitorInfo.SerialNumber, VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus))
                        {
                            // Enable and Disable map to the ITAdmin device-bridge members.
                            switch (DeviceBridgeFileTransfer)
                            {
                                case "Enable":
                                    feature = VCPSubFunction.ITAdminDeviceBridgeFileTransferEnabled;
                                    break;
                                case "Disable":
                                    feature = VCPSubFunction.ITAdminDeviceBridgeFileTransferDisabled;
                                    break;
                                default:
                                    WriteError(new ErrorRecord(new Exception($"Invalid Device Bridge File Transfer value {DeviceBridgeFileTransfer}"), "InvalidDeviceBridgeFileTransfer", ErrorCategory.InvalidArgument, DeviceBridgeFileTransfer));
                                    // Returns from ProcessRecord, ending the run.
                                    return;
                            }

                            // The device-bridge lock is written through ITAdminHandler.
                            ret = displayControls.ITAdminHandler.SetITAdminDeviceBridgeFileTransferStatus(monitorInfo.SerialNumber, feature);
                            if (ret == VCPErrorCode.Success)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                // Echoes the requested DeviceBridgeFileTransfer text.
                                WriteObject($"Device Bridge File Transfer set to {DeviceBridgeFileTransfer} for display with serial number {monitorInfo.SerialNumber}");
                                Console.ResetColor();
                            }
                            else
                            {
                                // Includes the returned code in the message.
                                WriteError(new ErrorRecord(new Exception($"Failed to set Device Bridge File Transfer for display with serial number {monitorInfo.SerialNumber}. Error code: {ret}"), "FailedToSetDeviceBridgeFileTransfer", ErrorCategory.InvalidOperation, DeviceBridgeFileTransfer));
                            }
                        }
                        else
                        {
                            // Reported when the ITAdmin device-bridge feature is not advertised.
                            WriteError(new ErrorRecord(new Exception($"Device Bridge File Transfer is not supported for display with serial number {monitorInfo.SerialNumber}"), "NotSupportedDeviceBridgeFileTransfer", ErrorCategory.InvalidOperation, DeviceBridgeFileTransfer));
                        }
                    }
                }
                else
                {
                    // Without administrator rights, all lock settings are skipped. The first one
                    // supplied produces an error, and processing moves on to the next display, so
                    // only one lock error is reported per display.
                    WriteVerbose("Running as non-admin. Certain features cannot be set.");
                    // Checked first, so when it is given it is the only lock error reported for
                    // this display.
                    if (PresenceDetection != null)
                    {
                        // The target object is the requested PresenceDetection text.
                        WriteError(new ErrorRecord(new Exception($"Presence Detection can only be set in admin mode"), "PresenceDetectionNotAdmin", ErrorCategory.InvalidOperation, PresenceDetection));
                        // continue moves on to the next display. For example, with -WebCam and
                        // -Microphone both given, only the WebCam error appears for each display.
                        continue;
                    }

                    if (EthernetPort != null)
                    {
                        // Reported only when PresenceDetection was not given.
                        WriteError(new ErrorRecord(new Exception($"Ethernet Port can only be set in admin mode"), "EthernetPortNotAdmin", ErrorCategory.InvalidOperation, EthernetPort));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (USBHub != null)
                    {
                        // Reported only when neither earlier lock was given.
                        WriteError(new ErrorRecord(new Exception($"USB Hub can only be set in admin mode"), "USBHubNotAdmin", ErrorCategory.InvalidOperation, USBHub));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (AudioMenu != null)
                    {
                        // Reported when AudioMenu is the first lock given.
                        WriteError(new ErrorRecord(new Exception($"Audio Menu can only be set in admin mode"), "AudioMenuNotAdmin", ErrorCategory.InvalidOperation, AudioMenu));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (Speakers != null)
                    {
                        // Reported when Speakers is the first lock given.
                        WriteError(new ErrorRecord(new Exception($"Speakers can only be set in admin mode"), "SpeakersNotAdmin", ErrorCategory.InvalidOperation, Speakers));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (WebCam != null)
                    {
                        // Reported when WebCam is the first lock given.
                        WriteError(new ErrorRecord(new Exception($"WebCam can only be set in admin mode"), "WebCamNotAdmin", ErrorCategory.InvalidOperation, WebCam));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (Microphone != null)
                    {
                        // Reported when Microphone is the first lock given.
                        WriteError(new ErrorRecord(new Exception($"Microphone can only be set in admin mode"), "MicrophoneNotAdmin", ErrorCategory.InvalidOperation, Microphone));
                        // Skips the remaining lock checks for this display.
                        continue;
                    }

                    if (DeviceBridgeFileTransfer != null)
                    {
                        // Reported only when DeviceBridgeFileTransfer is the only lock given.
                        WriteError(new ErrorRecord(new Exception($"Device Bridge File Transfer can only be set in admin mode"), "DeviceBridgeFileTransferNotAdmin", ErrorCategory.InvalidOperation, DeviceBridgeFileTransfer));
                        // As the last check, this continue has the same effect as reaching the end
                        // of the loop body.
                        continue;
                    }
                }
            }

        }

        /// <summary>
        /// Writes a resolution and frequency pair that the caller has already matched against the
        /// display's supported list, and reports the outcome.
        /// </summary>
        public void SetResolutionAndFrequency(string serialNumber, string resolution, int frequency)
        {
            // This setter reports an ErrorCode, a different type from the VCPErrorCode used by the
            // other setters.
            if (displayControls.SetResolutionAndFrequency(serialNumber, resolution, frequency) != ErrorCode.Success)
            {
                // The error's target object is the CurrentResolution parameter, which is null when
                // only a frequency was given; the resolution actually used appears in the message
                // text.
                WriteError(new ErrorRecord(new Exception($"Failed to set resolution and frequency for display with serial number {serialNumber} to {resolution} and {frequency}"), "FailedToSetResolutionFrequency", ErrorCategory.InvalidOperation, CurrentResolution));
            }
            else
            {
                // Reached when the setter returns ErrorCode.Success.
                Console.ForegroundColor = ConsoleColor.Cyan;
                // The message reports the values passed in, which may include a fallback frequency
                // chosen by ProcessRecord rather than one the caller typed.
                WriteObject($"Resolution set to {resolution} and Frequency set to {frequency} for display with serial number {serialNumber}");
                // Puts the console colour back after the success message.
                Console.ResetColor();
            }
        }
    }
}
