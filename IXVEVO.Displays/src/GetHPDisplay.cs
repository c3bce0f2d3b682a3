/*
 * Implements a PowerShell cmdlet that lists connected external displays and writes one PSObject
 * per display. Every value comes from a single DisplayControls instance. ProcessRecord gets the
 * display list and narrows it with GetFilteredList when serial numbers are given. It then calls
 * FillVCPBasedDetails for every remaining display, and only after that reads the supported-feature
 * list and the per-feature values by serial number. Most features are read only when that list
 * contains their code, and raw results pass through the GetStandard mapping methods, which return
 * strings or bools and fall back to "N/A". When a getter reports failure the value stays a
 * placeholder and the reason goes to the verbose stream; error records are written only when
 * serial numbers were given and no display is left to report.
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
    /// The cmdlet is invoked as Get-HPDisplay, built from the Get verb and the noun given here.
    /// OutputType names PSObject because each record wraps an anonymous object, so no named .NET
    /// type describes the output properties.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "HPDisplay", HelpUri = "https://docs.example/client-management/doc/get-display")]
    [OutputType(typeof(PSObject))]
    public class GetHPDisplay : PSCmdlet
    {
        /// <summary>
        /// Position 0 lets serial numbers be passed without naming the parameter, for example
        /// Get-HPDisplay A,B. Null and a zero-length array behave the same: ProcessRecord checks
        /// Length &gt; 0 before filtering, so both report every connected display.
        /// </summary>
        [Parameter(Position = 0, Mandatory = false,
            HelpMessage =
             "Specifies the serial number of the display(s) to retrieve information for. If multiple serial number(s) are given and multiple displays are connected, return data will only show information for Displays associated with specified serial number(s). " +
             "If not specified, information for all connected displays will be returned.")]
        public string[] SerialNumber { get; set; }

        /// <summary>
        /// Main method of the cmdlet
        /// </summary>
        protected override void ProcessRecord()
        {
            // Verbose output appears only when the caller asks for it, for example with -Verbose.
            // It is the only place that says why a given property ended up as "N/A", because the
            // output object itself carries just the placeholder.
            WriteVerbose("Getting display details");
            // A single controller instance serves every display in this call. The fill and feature
            // state it keeps are reused by the later lookups by serial number.
            DisplayControls displayControls = new DisplayControls(null);

            // Count is read without a null check, so GetDisplaysWithDetails must return a list,
            // possibly empty. DeviceID, SerialNumber, ModelName, CurrentResolution, Manufacturer
            // and YearOfManufacture in the output are copied from these entries. Everything else
            // is queried later by serial number.
            List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo> displayList = displayControls.GetDisplaysWithDetails();

            // The empty case is handled before filtering so the user gets a message explaining why
            // nothing matched. With serial numbers it is an error; without them it is only verbose
            // output and the command returns nothing.
            if (displayList.Count == 0)
            {
                // This is the same test the filter uses further down, so "serial numbers given"
                // means the same thing in both places.
                if (SerialNumber != null && SerialNumber.Length > 0)
                {
                    // WriteError is non-terminating, so the pipeline keeps running. The return
                    // below is what keeps this call from writing any objects. The error ID matches
                    // the one used after filtering, so a caller that matches on the ID sees one
                    // kind of failure for both cases and can tell them apart only by the message.
                    WriteError(new ErrorRecord(new Exception("Cannot find display(s) with specified serial number(s) because no displays are connected"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                    return;
                } else
                {
                    // With no filter and no displays the command writes neither output nor an
                    // error, so a script receives an empty result rather than a failure.
                    WriteVerbose("No displays are connected");
                    return;
                }
            }

            // Filtering happens only here. Without serial numbers, displays are reported in the
            // order GetDisplaysWithDetails returned them.
            if (SerialNumber != null && SerialNumber.Length > 0)
            {
                // The variable is replaced by a new list rather than trimmed in place. Trace with
                // displays A and B connected: SerialNumber "B" gives [B], and "B","A" gives [B,A],
                // which is then written in that order.
                displayList = GetFilteredList(displayList, SerialNumber);
            }

            // Reached only after filtering. Either no requested serial number matched, or at least
            // one did not and GetFilteredList returned an empty list.
            if (displayList.Count == 0)
            {
                // GetFilteredList returns only an empty list when a serial number fails to match,
                // so the message cannot name the serial number that was missing.
                WriteError(new ErrorRecord(new Exception("No displays found with the specified serial number(s)"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                return;
            }

            // All displays are filled before any is reported. The feature list and the per-feature
            // getters below are read back by serial number and depend on this fill having run for
            // that serial.
            displayList.ForEach(x =>
            {
                // Any result of FillVCPBasedDetails is discarded here. A display whose fill did
                // not succeed still goes through the loop below, and its getters then report the
                // outcome one feature at a time.
                displayControls.FillVCPBasedDetails(x.SerialNumber);
            });

            // Every value variable is declared inside this loop body, so nothing read for one
            // display can leak into the output of the next.
            foreach (IXVEVO.ExternalDisplayControl.Model.MonitorInfo display in displayList)
            {
                // Most features below are read only when their code appears in this list. A
                // display that does not advertise a feature is reported as "N/A" without being
                // queried.
                List<VCPMasterFeature> supportedVcpFeatures = displayControls.GetSupportedFeatures(display.SerialNumber);

                // Every reported value starts as the string "N/A" typed as object. A successful
                // read replaces it with a number, bool, Version, enum or list, so each output
                // property can carry either a real value or the placeholder.
                var firmwareVersion = (object)"N/A";

                // The out string is used only when the call returns true. On false it is ignored
                // and the placeholder stays.
                if (!displayControls.GetFirmwareVersion(display.SerialNumber, out String firmware))
                {
                    WriteVerbose($"Failed to get firmware version for display {display.SerialNumber}. ");
                }
                else
                {
                    try
                    {
                        // A firmware string that Version cannot parse (for example one with a
                        // single component or letters) throws here. The value then stays "N/A"
                        // rather than ending the whole command.
                        firmwareVersion = new Version(firmware);
                    }
                    catch (Exception ex)
                    {
                        // The exception is neither rethrown nor written as an error record. Only
                        // its message reaches the verbose stream, and processing continues with
                        // the next feature.
                        WriteVerbose($"Failed to convert firmware version for display {display.SerialNumber}: {ex.Message}.");
                    }
                }

                // Frequency is kept as the string the getter returns, with no parsing. The
                // property is therefore a string whether or not the read works, and a real value
                // can be told from the placeholder only by its content.
                var frequency = (object)"N/A";

                if (!displayControls.GetFrequency(display.SerialNumber, out String frequencyRetrieved))
                {
                    WriteVerbose($"Failed to get frequency for display {display.SerialNumber}.");
                }
                else
                {
                    frequency = frequencyRetrieved;
                }

                var brightness = (object)"N/A";
                // Brightness and contrast are matched against named VCPMasterFunction members,
                // while the later features compare (int)MasterFeature with a literal. Both forms
                // test the same enum value held in each feature entry.
                if (supportedVcpFeatures.Any(x => x.MasterFeature == VCPMasterFunction.Brightness))
                {
                    // This message carries no serial number. With several displays, it can be tied
                    // to a display only by the failure or not-supported messages that follow it.
                    WriteVerbose("Brightness supported.");
                    // The getter runs only after the support check passes, so a display that does
                    // not list this feature is never queried for it. On success the int from the
                    // out parameter is stored as-is, with no range check or mapping.
                    if (!displayControls.GetBrightness(display.SerialNumber, out int brightnessRetrieved))
                    {
                        WriteVerbose($"Failed to get brightness for display {display.SerialNumber}.");
                    }
                    else
                    {
                        brightness = brightnessRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"Brightness not supported for display {display.SerialNumber}");
                }

                // Contrast follows the same pattern as brightness: support check, then read, then
                // the raw int is stored unchanged.
                var contrast = (object)"N/A";
                if (supportedVcpFeatures.Any(x => x.MasterFeature == VCPMasterFunction.Contrast))
                {
                    WriteVerbose("Contrast supported");
                    // A false return here leaves "N/A" even though the feature was listed as
                    // supported. The verbose log distinguishes this case ("Failed to get") from an
                    // unsupported feature ("not supported").
                    if (!displayControls.GetContrast(display.SerialNumber, out int contrastRetrieved))
                    {
                        WriteVerbose($"Failed to get contrast for display {display.SerialNumber}.");
                    }
                    else
                    {
                        contrast = contrastRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"Contrast not supported for display {display.SerialNumber}");
                }

                var sharpness = (object)"N/A";
                // From here on, features are matched by casting the enum to int and comparing
                // numeric codes, because not every code has a named VCPMasterFunction member. A
                // comparison works only if the feature list stores these exact values.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x8F))
                {
                    WriteVerbose("Sharpness supported");
                    // Sharpness is stored as the raw int from the getter, as brightness and
                    // contrast are. No named level is applied.
                    if (!displayControls.GetSharpness(display.SerialNumber, out int sharpnessRetrieved))
                    {
                        WriteVerbose($"Failed to get sharpness for display {display.SerialNumber}.");
                    }
                    else
                    {
                        sharpness = sharpnessRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"Sharpness not supported for display {display.SerialNumber}");
                }

                var activeInput = (object)"N/A";
                // The active input is gated by its own numeric code and read as a VCPSubFunction,
                // which GetStandardInputSelectValue then turns into a short input name.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xDE))
                {
                    WriteVerbose("Active input supported");
                    if (!displayControls.GetInputSelect(display.SerialNumber, out VCPSubFunction inputSelectRetrieved))
                    {
                        WriteVerbose($"Failed to get active input for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // A read can succeed and still give "N/A" when the returned input is not
                        // among the mapped cases. No verbose message is written for that, so only
                        // the missing "Failed" message separates it from a failed read.
                        activeInput = GetStandardInputSelectValue(inputSelectRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Active input not supported for display {display.SerialNumber}");
                }

                var autoInputEnabled = (object)"N/A";
                // The auto-input result ends up as true, false or "N/A".
                // GetStandardAutoInputEnabledValue returns object for exactly this reason.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x101))
                {
                    WriteVerbose("Auto Input Enabled supported");
                    if (!displayControls.GetInputAutoSwitch(display.SerialNumber, out VCPSubFunction autoSwitchRetrieved))
                    {
                        WriteVerbose($"Failed to get auto input enabled for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // The output is a bool only when the value is AutoInputSwitchOn or
                        // AutoInputSwitchOff. Any other successfully read value still shows as the
                        // string "N/A".
                        autoInputEnabled = GetStandardAutoInputEnabledValue(autoSwitchRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Auto Input Enabled not supported for display {display.SerialNumber}");
                }

                var powerManagement = (object)"N/A";
                // The power mode is gated by its own code, so displays that do not list it keep
                // "N/A" without being asked.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x482))
                {
                    WriteVerbose("Power Mode supported");
                    if (!displayControls.GetPowerMode(display.SerialNumber, out VCPSubFunction powerModeRetrieved))
                    {
                        WriteVerbose($"Failed to get power mode for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // Only PowerSaverMode and PerformanceMode produce a named mode. Every
                        // other power value read successfully becomes "N/A".
                        powerManagement = GetStandardPowerManagementValue(powerModeRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Power Mode not supported for display {display.SerialNumber}");
                }

                var speakerMuteStatus = (object)"N/A";
                // Mute, color preset, supported color values and system volume are read without
                // any supported-feature check. Displays that lack them report "N/A" through the
                // getter's false return.
                if (!displayControls.GetSpeakerMuteStatus(display.SerialNumber, out bool speakerMuteRetrieved))
                {
                    WriteVerbose($"Failed to get speaker mute status for display {display.SerialNumber}.");
                }
                else
                {
                    // The mute state is stored as a plain bool from the getter. The Mute property
                    // is therefore true, false or the string "N/A".
                    speakerMuteStatus = speakerMuteRetrieved;
                }

                var audioPreset = (object)"N/A";
                // The audio preset read is skipped unless its code is listed. This is separate
                // from the mute read above, which has no such check.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x4D1))
                {
                    WriteVerbose("Audio preset supported");
                    if (!displayControls.GetAudioPresetStatus(display.SerialNumber, out VCPSubFunction audioPresetRetrieved))
                    {
                        WriteVerbose($"Failed to get audio preset status for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // Music, Movie and Voice are the only named presets. Any other preset
                        // value read successfully reports "N/A".
                        audioPreset = GetStandardAudioPreset(audioPresetRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Audio Preset not supported for display {display.SerialNumber}");
                }

                var usbPortConfiguration = (object)"N/A";
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x485))
                {
                    WriteVerbose("USB Port supported");
                    // On success, the out value is used directly. No mapping method exists for the
                    // USB configuration in this class.
                    if (!displayControls.GetUSBCConfiguration(display.SerialNumber, out VCPSubFunction usbPortConfigurationRetrieved))
                    {
                        WriteVerbose($"Failed to get USB configuration for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // The USB configuration and several other values (color preset, language,
                        // split screen mode) are stored as the raw enum value, not mapped to a
                        // string like the neighbouring features.
                        usbPortConfiguration = usbPortConfigurationRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"USB Port not supported for display {display.SerialNumber}");
                }

                var blackStretch = (object)"N/A";
                // Black stretch is gated by its own code and, like the values before it, is
                // queried only for displays that list it.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x79))
                {
                    WriteVerbose("Black stretch supported");

                    if (!displayControls.GetBlackStretch(display.SerialNumber, out VCPSubFunction blackStretchRetrieved))
                    {
                        WriteVerbose($"Failed to get black stretch for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // Trace: BlackStretchMedium becomes "Medium". A value outside the four
                        // mapped levels becomes "N/A", even though the read reported success.
                        blackStretch = GetStandardBlackStretchValue(blackStretchRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Black Stretch not supported for display {display.SerialNumber}");
                }

                var colorPreset = (object)"N/A";
                // The color preset is read through the ColorPreset member of the same controller
                // instance, not through a top-level getter, and no supported-feature check comes
                // first.
                if (!displayControls.ColorPreset.GetColorPresetValue(display.SerialNumber, out VCPSubFunction color))
                {
                    WriteVerbose($"Failed to get color preset for display {display.SerialNumber}. ");
                }
                else
                {
                    colorPreset = color;
                }

                var supportedColorVlaues = (object)"N/A";
                // A successful call gives a list of VCPSubFunction values, which goes into
                // SupportedColorValues unmapped. Both color properties therefore carry raw enum
                // values rather than mapped strings.
                if (!displayControls.ColorPreset.GetSupportedColorPresetValues(display.SerialNumber, out List<VCPSubFunction> vcpSubFunctions))
                {
                    WriteVerbose($"Failed to get supported color preset values for display {display.SerialNumber}.");
                }
                else
                {
                    supportedColorVlaues = vcpSubFunctions;
                }

                var volume = (object)"N/A";
                // Volume here is the display speaker volume for this serial number. It is separate
                // from SystemVolume, which is read later without a serial number.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xEC))
                {
                    WriteVerbose("Speaker volume supported");

                    if (!displayControls.GetDisplaySpeakerVolume(display.SerialNumber, out int volumeRetrieved))
                    {
                        WriteVerbose($"Failed to get speaker volume for display {display.SerialNumber}. ");
                    }
                    else
                    {
                        // The speaker volume is stored as the raw int from the getter, with no
                        // scaling or range check.
                        volume = volumeRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"Speaker volume not supported for display {display.SerialNumber}");
                }

                var restrictFileXferStatus = (object)"N/A";
                // This code gates the file-transfer setting that feeds RestrictFileTransferStatus.
                // The admin section later reads a similar setting under another code into
                // DeviceBridgeFileTransfer.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x4D6))
                {
                    WriteVerbose("Device bridge file transfer supported");

                    if (!displayControls.GetDeviceBridgeFileTransfer(display.SerialNumber, out VCPSubFunction deviceBridgeFileTransfer))
                    {
                        WriteVerbose($"Failed to get device bridge file transfer for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // Trace: DeviceBridgeFileTransferOn gives RestrictFileTransferStatus
                        // false, and DeviceBridgeFileTransferOff gives true. The property reports
                        // whether transfer is restricted, which is the opposite of the on or off
                        // state the getter returns.
                        restrictFileXferStatus = GetStandardRestrictFileXfer(deviceBridgeFileTransfer);
                    }
                }
                else
                {
                    WriteVerbose($"Device bridge file transfer not supported for display {display.SerialNumber}");
                }

                var backlightHours = (object)"N/A";
                // Backlight hours are read only when their code is listed, and are stored as the
                // int from the getter.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xB1))
                {
                    WriteVerbose("Back light hours supported");

                    if (!displayControls.GetBackLightHours(display.SerialNumber, out int backLightHoursRetrieved))
                    {
                        WriteVerbose($"Failed to get backlight hours for display {display.SerialNumber}.");
                    }
                    else
                    {
                        backlightHours = backLightHoursRetrieved;
                    }
                }
                else
                {
                    WriteVerbose($"Back light hours not supported for display {display.SerialNumber}");
                }

                var microphoneNoiseCancellation = (object)"N/A";
                // Noise cancellation is gated by its own code. A display without it keeps "N/A"
                // and logs "not supported".
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x4D2))
                {
                    WriteVerbose("Microphone noise cancellation supported");

                    if (!displayControls.GetMicrophoneNoiseCancellation(display.SerialNumber, out VCPSubFunction microphoneDnn))
                    {
                        WriteVerbose($"Failed to get microphone noise cancellation for display {display.SerialNumber}.");
                    }
                    else
                    {
                        // Only the On and Off members are mapped. Any other returned value yields
                        // "N/A".
                        microphoneNoiseCancellation = GetStandardMicrophoneDnn(microphoneDnn);
                    }
                }
                else
                {
                    WriteVerbose($"Microphone noise cancellation not supported for display {display.SerialNumber}");
                }

                var ambientLightSensorStatus = (object)"N/A";
                // The ambient light sensor is read only when its code is listed.
                // GetStandardLightSensor then turns the value into "Enabled" or "Disabled".
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xDF))
                {
                    WriteVerbose("Ambient light sensor supported");

                    if (!displayControls.GetAmbientLightSensorStatus(display.SerialNumber, out VCPSubFunction ambientLightSensor))
                    {
                        WriteVerbose($"Failed to get ambient light sensor status for display {display.SerialNumber}.");
                    }
                    else
                    {
                        ambientLightSensorStatus = GetStandardLightSensor(ambientLightSensor);
                    }
                }
                else
                {
                    WriteVerbose($"Ambient light sensor not supported for display {display.SerialNumber}");
                }

                // The two calibration values start as separate placeholders and are filled
                // independently below. One can hold real data while the other stays "N/A".
                var electronicCalibrationPresets = (object)"N/A";
                var electronicCalibrationSupportStatus = (object)"N/A";
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x549))
                {
                    WriteVerbose("Electronic calibration supported");

                    // The return value of this call is not checked. A null or empty list both
                    // leave the presets as "N/A", so no list is ever reported.
                    displayControls.GetElectronicCalibrationPresets(display.SerialNumber, out List<string> electronicCalibrationPresetsRetrieved);
                    // The out list is tested for both null and zero entries before use, so an
                    // empty result gives "N/A" with a verbose note rather than an empty list in
                    // the output.
                    if (electronicCalibrationPresetsRetrieved != null && electronicCalibrationPresetsRetrieved.Count > 0)
                    {
                        electronicCalibrationPresets = electronicCalibrationPresetsRetrieved;
                    }
                    else
                    {
                        WriteVerbose($"No supported electronic calibration preset values for display {display.SerialNumber}.");
                    }


                    // This call and the other getters in this group return a VCPErrorCode instead
                    // of a bool. Only Success counts as success, and the code is added to the
                    // verbose message.
                    var errorCode = displayControls.GetElectronicCalibrationSupportStatus(display.SerialNumber, out VCPSubFunction status);
                    if (errorCode != VCPErrorCode.Success)
                    {
                        // Interpolating the enum writes its member name when the value is defined,
                        // and the plain number otherwise.
                        WriteVerbose($"Failed to get electronic calibration support status for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // The raw status goes through
                        // GetStandardElectronicCalibrationSupportStatus, so the output is
                        // "Enabled", "Disabled" or "N/A".
                        electronicCalibrationSupportStatus = GetStandardElectronicCalibrationSupportStatus(status);
                    }
                }
                else
                {
                    WriteVerbose($"Electronic calibration presets not supported for display {display.SerialNumber}");
                }

                var persistentUSBCInputState = (object)"N/A";
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x50F))
                {
                    WriteVerbose("Persistent USBC input state supported");
                    // This feature is read as OnOffStatus rather than VCPSubFunction, so it has
                    // its own mapping method.
                    var errorCode = displayControls.GetPersistentUSBCInputState(display.SerialNumber, out OnOffStatus persistentStateStatus);

                    if (errorCode != VCPErrorCode.Success)
                    {
                        WriteVerbose($"Failed to get persistent USBC input state status for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // OnOffStatus maps to "Off", "On" or "Default". Any other value gives
                        // "N/A".
                        persistentUSBCInputState = GetStandardPersistentUSBCInputState(persistentStateStatus);
                    }
                }
                else
                {
                    WriteVerbose($"Persistent USBC input state not supported for display {display.SerialNumber}");
                }

                var singlePowerOnMessage = (object)"N/A";
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x139A))
                {
                    WriteVerbose("Single PowerOn Message supported");
                    // The feature code is cast to VCPMasterFunction and passed in, so the same
                    // getter can serve other on-screen message features.
                    var errorCode = displayControls.GetOSDMessageStatus(display.SerialNumber, (VCPMasterFunction)0x139A, out VCPSubFunction singlePowerOnMessageStatus);
                    if (errorCode != VCPErrorCode.Success)
                    {
                        WriteVerbose($"Failed to get single power on message for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // The OSD message result is matched by numeric value in
                        // GetStandardSinglePowerOnMessage, so only its two codes produce "Off" or
                        // "On".
                        singlePowerOnMessage = GetStandardSinglePowerOnMessage(singlePowerOnMessageStatus);
                    }
                }
                else
                {
                    WriteVerbose($"Single PowerOn Message not supported for display {display.SerialNumber}");
                }

                var language = (object)"N/A";
                // The OSD language is gated by its own code and read with an error-code result
                // rather than a bool.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xB4))
                {
                    WriteVerbose("Language supported");
                    var errorCode = displayControls.GetOSDLanguage(display.SerialNumber, out VCPSubFunction osdLanguage);
                    if (errorCode != VCPErrorCode.Success)
                    {
                        WriteVerbose($"Failed to get OSD language for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // Language is stored as the raw VCPSubFunction with no mapping, so the
                        // output shows the enum value itself.
                        language = osdLanguage;
                    }
                }
                else
                {
                    WriteVerbose($"Language not supported for display {display.SerialNumber}");
                }

                var systemVolume = (object)"N/A";
                // This call takes no serial number and reads the same value for every display. It
                // is still queried once per display, inside the loop.
                if (!displayControls.GetSystemVolume(out int volumeLevel))
                {
                    WriteVerbose($"Failed to get system volume. ");
                }
                else
                {
                    // The system volume is stored as the int from the getter and appears in every
                    // display's output.
                    systemVolume = volumeLevel;
                }

                var responseTime = (object)"N/A";
                // Response time is gated by its own code, so displays that do not list it keep
                // "N/A".
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x550))
                {
                    WriteVerbose("Response time supported");
                    var errorCode = displayControls.GetResponseTime(display.SerialNumber, out VCPSubFunction responseTimeRetrieved);
                    if (errorCode != VCPErrorCode.Success)
                    {
                        WriteVerbose($"Failed to get response time for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // Off and Level1 through Level6 are the named levels. Any other value read
                        // successfully becomes "N/A".
                        responseTime = GetStandardResponseTime(responseTimeRetrieved);
                    }
                }
                else
                {
                    WriteVerbose($"Response time not supported for display {display.SerialNumber}");
                }

                var autoSleepModeStatus = (object)"N/A";
                // Auto sleep mode is read only when its code is listed, and any non-Success error
                // code leaves "N/A".
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x45A))
                {
                    WriteVerbose("Auto sleep mode supported");
                    var errorCode = displayControls.GetAutoSleepModeStatus(display.SerialNumber, out VCPSubFunction autoSleepMode);
                    if (errorCode != VCPErrorCode.Success)
                    {
                        WriteVerbose($"Failed to get auto sleep mode status for display {display.SerialNumber}. Error code: {errorCode}");
                    }
                    else
                    {
                        // Only the On and Off members are named. Anything else returned with
                        // Success still gives "N/A".
                        autoSleepModeStatus = GetStandardAutoSleepMode(autoSleepMode);
                    }
                }
                else
                {
                    WriteVerbose($"Auto sleep mode not supported for display {display.SerialNumber}");
                }

                var virtualMultipleDisplayConfig = (object)"N/A";
                // The VirtualMultipleDisplayConfig property is filled from the split screen mode
                // getter, gated by its own code.
                if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0xBB8))
                {
                    WriteVerbose("Virtual multiple displays configuration supported");

                    if (!displayControls.GetCurrentSplitScreenMode(display.SerialNumber, out VCPSubFunction currentSplitScreenMode))
                    {
                        WriteVerbose($"Failed to get split screen mode for display {display.SerialNumber}. ");
                    }
                    else
                    {
                        virtualMultipleDisplayConfig = currentSplitScreenMode;
                    }
                }
                else
                {
                    WriteVerbose($"Virtual multiple displays configuration not supported for display {display.SerialNumber}");
                }

                // All nine admin-only values start as "N/A". Trace: in a non-admin session all
                // nine become the non-admin text. As admin, a feature whose code is not listed, or
                // whose read fails, stays "N/A". Only a listed feature with a Success result gets
                // a mapped value.
                var presenceDetection = (object)"N/A";
                var speakers = (object)"N/A";
                var speakersStatus = (object)"N/A";
                var ethernetPort = (object)"N/A";
                var usbHub = (object)"N/A";
                var audioMenu = (object)"N/A";
                var webCam = (object)"N/A";
                var microphone = (object)"N/A";
                var deviceBridgeFile = (object)"N/A";

                // The administrator check is evaluated per display, inside the loop. In a
                // non-admin session every admin-only property is set to an explanatory string
                // instead of "N/A", so the output shows why the value is absent.
                if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // Under User Account Control, a member of Administrators running a
                    // non-elevated session fails this check, so this branch is taken unless
                    // PowerShell runs elevated.
                    WriteVerbose("Running as non-admin. Certain features will not be available.");
                    presenceDetection = "Not available in non-admin mode";
                    speakers = "Not available in non-admin mode";
                    speakersStatus = "Not available in non-admin mode";
                    ethernetPort = "Not available in non-admin mode";
                    usbHub = "Not available in non-admin mode";
                    audioMenu = "Not available in non-admin mode";
                    webCam = "Not available in non-admin mode";
                    microphone = "Not available in non-admin mode";
                    deviceBridgeFile = "Not available in non-admin mode";
                }
                else
                {
                    // Every read in this branch goes through the ITAdminHandler member of the same
                    // controller and returns a VCPErrorCode. Only Success counts.
                    WriteVerbose("Running as admin");

                    // The admin-only features are read through ITAdminHandler. Each one still
                    // needs its feature code to be advertised. A non-Success result leaves that
                    // property as "N/A", not as the non-admin text.
                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x77C))
                    {
                        WriteVerbose("Presence detection supported");

                        // The out status is used only on Success. On any other code it is ignored
                        // and presenceDetection keeps "N/A".
                        var errorCode = displayControls.ITAdminHandler.GetITAdminPresenceDetectionStatus(display.SerialNumber, out VCPSubFunction presenceDetectionStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get presence detection status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // The mapping matches presence detection's own pair of numeric codes,
                            // so any other value gives "N/A".
                            presenceDetection = GetStandardPresenceDetection(presenceDetectionStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Presence detection not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x78A))
                    {
                        WriteVerbose("Speakers supported");

                        // Speaker presence is reported as a plain bool whenever the feature is
                        // advertised. It is set even if reading the speaker status fails right
                        // after.
                        if (displayControls.ITAdminHandler.IsITAdminSpeakerPresent(display.SerialNumber))
                        {
                            // Speakers is a bool, while SpeakersStatus, read just below, is a
                            // mapped string. The two properties can disagree in kind, for example
                            // true alongside "N/A".
                            speakers = true;
                        }
                        else
                        {
                            speakers = false;
                        }

                        // The speakers status read runs whatever IsITAdminSpeakerPresent returned,
                        // so a display reporting no speaker is still asked for its status.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminSpeakerStatus(display.SerialNumber, out VCPSubFunction speakersStatusValue);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get speakers status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the speaker pair of codes maps to "Enabled" or "Disabled". Any
                            // other value gives "N/A".
                            speakersStatus = GetStandardSpeakers(speakersStatusValue);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Speakers not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x78C))
                    {
                        WriteVerbose("Ethernet port supported");

                        // The ethernet port status is read only as admin and only when its code is
                        // listed.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminEthernetPortStatus(display.SerialNumber, out VCPSubFunction ethernetPortStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get ethernet port status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // A Success result with a value outside the ethernet port pair still
                            // produces "N/A".
                            ethernetPort = GetStandardEthernetPort(ethernetPortStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Ethernet port not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x78D))
                    {
                        WriteVerbose("USB hub menu supported");

                        // The USB hub menu status follows the same admin pattern: support check,
                        // ITAdminHandler read, then a mapping by numeric code.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminUSBHubMenuStatus(display.SerialNumber, out VCPSubFunction usbHubStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get USB hub menu status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the USB hub pair of codes is recognised here. Anything else
                            // gives "N/A".
                            usbHub = GetStandardUsbHub(usbHubStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"USB hub menu not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x791))
                    {
                        WriteVerbose("Audio menu supported");

                        // The audio menu status is separate from the AudioPreset property read
                        // earlier, and only this one needs admin rights.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminAudioMenuStatus(display.SerialNumber, out VCPSubFunction audioMenuStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get audio menu status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the audio menu pair maps. Any other value returned with Success
                            // reports "N/A".
                            audioMenu = GetStandardAudioMenu(audioMenuStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Audio menu not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x792))
                    {
                        WriteVerbose("Web cam supported");
                        // The webcam status is read only when its code is listed and the session
                        // passed the admin check.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminWebCamStatus(display.SerialNumber, out VCPSubFunction webCamStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get web cam status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the webcam pair of codes maps to "Enabled" or "Disabled".
                            webCam = GetStandardWebCam(webCamStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Web cam not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x790))
                    {
                        WriteVerbose("Microphone supported");

                        // The microphone status is separate from MicrophoneNoiseCancellation,
                        // which is read outside the admin check.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminMicrophoneStatus(display.SerialNumber, out VCPSubFunction microphoneStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get microphone status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the microphone pair of codes is mapped. Other values give
                            // "N/A".
                            microphone = GetStandardMicrophone(microphoneStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Microphone not supported for display {display.SerialNumber}");
                    }

                    if (supportedVcpFeatures.Any(x => (int)x.MasterFeature == 0x78E))
                    {
                        WriteVerbose("Device bridge file transfer supported");

                        // This read fills DeviceBridgeFileTransfer with "Enabled", "Disabled" or
                        // "N/A". RestrictFileTransferStatus, set earlier from another code, holds
                        // a bool. The two properties describe file transfer with different types
                        // and polarity.
                        var errorCode = displayControls.ITAdminHandler.GetITAdminDeviceBridgeFileTransferStatus(display.SerialNumber, out VCPSubFunction deviceBridgeFileTransferStatus);
                        if (errorCode != VCPErrorCode.Success)
                        {
                            WriteVerbose($"Failed to get device bridge file transfer status for display {display.SerialNumber}." +
                                $" Feature might not be supported for this display. Error code: {errorCode}");
                        }
                        else
                        {
                            // Only the device bridge pair of codes maps. Any other value returned
                            // with Success gives "N/A".
                            deviceBridgeFile = GetStandardDeviceBridgeFileTransfer(deviceBridgeFileTransferStatus);
                        }
                    }
                    else
                    {
                        WriteVerbose($"Device bridge file transfer not supported for display {display.SerialNumber}");
                    }
                }

                // The anonymous type fixes the property names and their order in the output
                // object. Renaming a member here changes what scripts that consume this cmdlet
                // see.
                PSObject displayDetails = new PSObject(new
                {
                    DeviceID = display.DeviceID,
                    SerialNumber = display.SerialNumber,
                    ModelName = display.ModelName,
                    FirmwareVersion = firmwareVersion,
                    CurrentResolution = display.CurrentResolution,
                    Frequency = frequency,
                    Brightness = brightness,
                    Contrast = contrast,
                    Sharpness = sharpness,
                    ActiveInput = activeInput,
                    AutoInputEnabled = autoInputEnabled,
                    PowerManagement = powerManagement,
                    Mute = speakerMuteStatus,
                    AudioPreset = audioPreset,
                    USBPortConfiguration = usbPortConfiguration,
                    BlackStretch = blackStretch,
                    ColorPreset = colorPreset,
                    SupportedColorValues = supportedColorVlaues,
                    Volume = volume,
                    RestrictFileTransferStatus = restrictFileXferStatus,
                    Manufacturer = display.Manufacturer,
                    YearOfManufacture = display.YearOfManufacture,
                    BackLightHours = backlightHours,
                    MicrophoneNoiseCancellation = microphoneNoiseCancellation,
                    AmbientLightSensor = ambientLightSensorStatus,
                    PresenceDetection = presenceDetection,
                    Speakers = speakers,
                    SpeakersStatus = speakersStatus,
                    EthernetPort = ethernetPort,
                    UsbHub = usbHub,
                    AudioMenu = audioMenu,
                    WebCam = webCam,
                    Microphone = microphone,
                    DeviceBridgeFileTransfer = deviceBridgeFile,
                    ElectronicCalibrationSupportStatus = electronicCalibrationSupportStatus,
                    ElectronicCalibrationPresets = electronicCalibrationPresets,
                    PersistentUSBCInputState = persistentUSBCInputState,
                    SinglePowerOnMessage = singlePowerOnMessage,
                    Language = language,
                    SystemVolume = systemVolume,
                    ResponseTime = responseTime,
                    AutoSleepMode = autoSleepModeStatus, 
                    VirtualMultipleDisplayConfig = virtualMultipleDisplayConfig
                });
                // One object is written per display, in the order of the filtered list.
                WriteObject(displayDetails);
            }
        }

        /// <summary>
        /// Narrows the connected displays to those matching the given serial numbers, in the order
        /// the serial numbers were passed. The match is an exact, case-sensitive string comparison.
        /// If any one serial number has no matching display, the whole result is an empty list
        /// rather than a partial one. ProcessRecord then reports that as a single "not found"
        /// error.
        /// </summary>
        public List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo> GetFilteredList(List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo> displayList, String[] serialNumber)
        {
            // A new list is built on each call, and the displayList passed in is never changed.
            List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo> filteredList = new List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo>();
            // The flag records whether the current requested serial number found a display. It is
            // cleared after every serial number.
            Boolean exist = false;

            // The outer loop over requested serial numbers sets the output order. The array must
            // not be null; ProcessRecord calls this method only after checking that.
            foreach (String serialNumberItem in serialNumber)
            {
                // This is a linear scan of every connected display for each requested serial
                // number, so the work is requested times connected comparisons.
                foreach (IXVEVO.ExternalDisplayControl.Model.MonitorInfo display in displayList)
                {
                    // String equality is ordinal and involves no trimming. " A" does not match
                    // "A", and a null entry in the requested array matches a display whose
                    // SerialNumber is null.
                    if (display.SerialNumber == serialNumberItem)
                    {
                        filteredList.Add(display);
                        exist = true;
                        // Only the first display with this serial number is taken. Passing the
                        // same serial number twice adds that display twice, and it is then written
                        // out twice.
                        break;
                    }
                }

                // All or nothing: one unmatched serial number discards every display already
                // collected. For example, with displays "A" and "B" connected and serials "A","X"
                // requested, the result is empty, not ["A"].
                if (!exist)
                {
                    // A fresh empty list is returned, and the partly filled filteredList is
                    // dropped along with any displays already matched.
                    return new List<IXVEVO.ExternalDisplayControl.Model.MonitorInfo>();
                }

                // The flag is reset for each requested serial number, so a match found for an
                // earlier serial never counts for a later one.
                exist = false;
            }

            // This is reached only when every requested serial number matched. The list then holds
            // exactly one entry per requested serial number, in request order, duplicates
            // included.
            return filteredList;
        }

        /// <summary>
        /// Maps an input-source value to the string shown to the user. Any value not listed,
        /// including newer inputs, becomes "N/A" rather than throwing.
        /// </summary>
        public String GetStandardInputSelectValue(VCPSubFunction value)
        {
            // Each case returns directly, so there is no fall-through, and the order of the cases
            // does not affect the result.
            switch (value)
            {
                // The AV members are reported as VGA, the DVI members as DigitalDVI and the
                // DisplayPort members as DP, so the output strings do not always follow the member
                // names.
                case VCPSubFunction.InputSelectAVone: return "VGA1";
                case VCPSubFunction.InputSelectAVTwo: return "VGA2";
                case VCPSubFunction.InputSelectDVIOne: return "DigitalDVI1";
                case VCPSubFunction.InputSelectDVITwo: return "DigitalDVI2";
                case VCPSubFunction.InputSelectCompositeVideoOne: return "CompositeVideo1";
                case VCPSubFunction.InputSelectCompositeVideoTwo: return "CompositeVideo2";
                case VCPSubFunction.InputSelectSVideoOne: return "SVideo1";
                case VCPSubFunction.InputSelectSVideoTwo: return "SVideo2";
                case VCPSubFunction.InputSelectTunerOne: return "Tuner1";
                case VCPSubFunction.InputSelectTunerTwo: return "Tuner2";
                case VCPSubFunction.InputSelectTunerThree: return "Tuner3";
                case VCPSubFunction.InputSelectComponentVideoOne: return "Component1";
                case VCPSubFunction.InputSelectComponentVideoTwo: return "Component2";
                case VCPSubFunction.InputSelectComponentVideoThree: return "Component3";
                case VCPSubFunction.InputSelectHDMIOne: return "HDMI1";
                case VCPSubFunction.InputSelectHDMITwo: return "HDMI2";
                case VCPSubFunction.InputSelectDisplayPortOne: return "DP1";
                case VCPSubFunction.InputSelectDisplayPortTwo: return "DP2";
                case VCPSubFunction.InputSelectUSBC1: return "USBCVideo1";
                case VCPSubFunction.InputSelectUSBC2: return "USBCVideo2";
                // Thunderbolt 4 variants get their own strings, separate from the plain USBC
                // inputs, so a script can tell them apart.
                case VCPSubFunction.InputSelectUSBC1VideoThunderbolt4: return "USBCVideo1Thunderbolt4";
                case VCPSubFunction.InputSelectUSBC2VideoThunderbolt4: return "USBCVideo2Thunderbolt4";
                // Any VCPSubFunction without a case here, including values from other features,
                // reports "N/A".
                default: return "N/A";
            }
        }

        /// <summary>
        /// Only two power modes are recognised; any other value gives "N/A".
        /// </summary>
        public String GetStandardPowerManagementValue(VCPSubFunction value)
        {
            // Both mapped modes keep their member names as strings.
            switch (value)
            {
                case VCPSubFunction.PowerSaverMode: return "PowerSaverMode";
                case VCPSubFunction.PerformanceMode: return "PerformanceMode";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Returns a bool for a recognised value and the string "N/A" otherwise, which is why the
        /// return type is object.
        /// </summary>
        public object GetStandardAutoInputEnabledValue(VCPSubFunction value)
        {
            // Trace: AutoInputSwitchOn gives true, AutoInputSwitchOff gives false, and any other
            // value gives the string "N/A".
            switch (value)
            {
                case VCPSubFunction.AutoInputSwitchOn: return true;
                case VCPSubFunction.AutoInputSwitchOff: return false;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps the black stretch value to one of four level names, with "N/A" for anything else.
        /// </summary>
        public String GetStandardBlackStretchValue(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.BlackStretchOff: return "Off";
                case VCPSubFunction.BlackStretchLow: return "Low";
                case VCPSubFunction.BlackStretchMedium: return "Medium";
                case VCPSubFunction.BlackStretchHigh: return "High";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps the audio preset to "Music", "Movie" or "Voice". Other presets, and values from
        /// unrelated features, give "N/A".
        /// </summary>
        public String GetStandardAudioPreset(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.MusicAudioPreset: return "Music";
                case VCPSubFunction.MovieAudioPreset: return "Movie";
                case VCPSubFunction.VoiceAudioPreset: return "Voice";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Returns true when blocking is on and false when it is off. Any other value gives "N/A",
        /// so the return type is object.
        /// </summary>
        public object GetStandardRestrictFileXfer(VCPSubFunction value)
        {
            switch (value)
            {
                // Transfer on means not restricted, so this case returns false.
                case VCPSubFunction.DeviceBridgeFileTransferOn: return false;
                // Transfer off means restricted, so this case returns true.
                case VCPSubFunction.DeviceBridgeFileTransferOff: return true;
                default: return "N/A";
            }
        }

        /// <summary>
        /// Turns the noise-cancellation value into "On" or "Off". Any other value gives "N/A".
        /// </summary>
        public String GetStandardMicrophoneDnn(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.MicrophoneNoiseCancellationOff: return "Off";
                case VCPSubFunction.MicrophoneNoiseCancellationOn: return "On";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Turns the ambient light sensor value into "Enabled" or "Disabled". Any other value gives
        /// "N/A".
        /// </summary>
        public String GetStandardLightSensor(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.AmbientLightSensorDisabled: return "Disabled";
                case VCPSubFunction.AmbientLightSensorEnabled: return "Enabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// The IT-admin mappings switch on the raw numeric value, because these values are compared
        /// as numbers rather than named members. Each feature has its own pair of codes, one for
        /// "Enabled" and one for "Disabled". Values from another feature's pair give "N/A".
        /// </summary>
        public String GetStandardPresenceDetection(VCPSubFunction value)
        {
            // Trace: a presence-detection read that returns 0x1006 gives "Enabled". If it returned
            // 0x1004, which is the speaker pair, this method gives "N/A".
            switch ((int)value)
            {
                case 0x1006: return "Enabled";
                case 0x1007: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Speaker status uses 0x1004 for "Enabled" and 0x1005 for "Disabled". Any other value
        /// gives "N/A".
        /// </summary>
        public String GetStandardSpeakers(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x1004: return "Enabled";
                case 0x1005: return "Disabled";
                default: return "N/A";
            }
        }
        /// <summary>
        /// Ethernet port status uses 0x1008 for "Enabled" and 0x1009 for "Disabled".
        /// </summary>
        public String GetStandardEthernetPort(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x1008: return "Enabled";
                case 0x1009: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// USB hub menu status uses 0x100A for "Enabled" and 0x100B for "Disabled".
        /// </summary>
        public String GetStandardUsbHub(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x100A: return "Enabled";
                case 0x100B: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Audio menu status uses 0x1012 for "Enabled" and 0x1013 for "Disabled".
        /// </summary>
        public String GetStandardAudioMenu(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x1012: return "Enabled";
                case 0x1013: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Webcam status uses 0x1014 for "Enabled" and 0x1015 for "Disabled".
        /// </summary>
        public String GetStandardWebCam(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x1014: return "Enabled";
                case 0x1015: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Microphone status uses 0x1010 for "Enabled" and 0x1011 for "Disabled".
        /// </summary>
        public String GetStandardMicrophone(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x1010: return "Enabled";
                case 0x1011: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Device bridge file transfer status uses 0x100C for "Enabled" and 0x100D for "Disabled".
        /// These strings differ in type from the bool in RestrictFileTransferStatus.
        /// </summary>
        public String GetStandardDeviceBridgeFileTransfer(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x100C: return "Enabled";
                case 0x100D: return "Disabled";
                default: return "N/A";
            }
        }

        /// <summary>
        /// A "not supported" value is reported as "Disabled" and a "supported" value as "Enabled".
        /// </summary>
        public String GetStandardElectronicCalibrationSupportStatus(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.CalibReportDisabled: return "Disabled";
                case VCPSubFunction.CalibReportEnabled: return "Enabled";
                // A value outside the two report members gives "N/A", even when the read returned
                // Success.
                default: return "N/A";
            }
        }

        /// <summary>
        /// Unlike the other mappings, OnOffStatus has a third recognised state, "Default".
        /// </summary>
        public String GetStandardPersistentUSBCInputState(OnOffStatus value)
        {
            switch (value)
            {
                case OnOffStatus.Off: return "Off";
                case OnOffStatus.On: return "On";
                case OnOffStatus.Default: return "Default";
                // The default covers any OnOffStatus value outside the three named members, for
                // example a number cast into the enum.
                default: return "N/A";
            }
        }

        /// <summary>
        /// Off and On are matched by raw numeric value. Anything else gives "N/A".
        /// </summary>
        public String GetStandardSinglePowerOnMessage(VCPSubFunction value)
        {
            switch ((int)value)
            {
                case 0x10EC: return "Off";
                case 0x10ED: return "On";
                default: return "N/A";
            }
        }


        /// <summary>
        /// Maps the response time to "Off" or "Level1" through "Level6". Any other value gives
        /// "N/A".
        /// </summary>
        public String GetStandardResponseTime(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.ResponseTimeOff: return "Off";
                case VCPSubFunction.ResponseLevel1: return "Level1";
                case VCPSubFunction.ResponseLevel2: return "Level2";
                case VCPSubFunction.ResponseLevel3: return "Level3";
                case VCPSubFunction.ResponseLevel4: return "Level4";
                case VCPSubFunction.ResponseLevel5: return "Level5";
                case VCPSubFunction.ResponseLevel6: return "Level6";
                default: return "N/A";
            }
        }

        /// <summary>
        /// Maps auto sleep mode to "On" or "Off". Any other value, including values from other
        /// features, gives "N/A".
        /// </summary>
        public String GetStandardAutoSleepMode(VCPSubFunction value)
        {
            switch (value)
            {
                case VCPSubFunction.AutoSleepModeOff: return "Off";
                case VCPSubFunction.AutoSleepModeOn: return "On";
                default: return "N/A";
            }
        }
    }
}
