/*
 * Exposes monitor settings as calls keyed by serial number that return a VCPErrorCode. Most calls
 * forward one VCPMasterFunction to the MonitorHelper singleton as a continuous (integer) or
 * non-continuous (sub-function) read or write. Methods that depend on hardware variants first
 * fetch the monitor record and run CheckVCPFeaturesExists, then route by the features it lists.
 * Audio calls pick VCP or RealtekHIDHandler by the AudioRealtek or AudioSynaptec sub-feature, and
 * speaker mute uses AudioHandler on USB-C inputs. SaveSettings writes a CSV that RestoreSettings
 * reads back through ImportandSetSettings. The vcpErrorCode field and the power tables cached on
 * monitor objects carry state between calls.
 */
using HidLibrary;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.Camera;
using IXVEVO.ExternalDisplayControl.Model.ColorPresets;
using IXVEVO.ExternalDisplayControl.Model.Scheduler;
using IXVEVO.ExternalDisplayControl.Model.Theft;
using IXVEVO.ExternalDisplayControl.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Forms;

namespace IXVEVO.ExternalDisplayControl
{
    /// <summary>
    /// Version 2 of the display controls. Most members forward one VCP feature code to
    /// MonitorHelper and return its VCPErrorCode, so callers must check the code rather than expect
    /// exceptions.
    /// </summary>
    public class DisplayControlsV2 : DisplayControls, IDisplayControlsV2
    {
        /// <summary>
        /// Holds the last error from the non-continuous read in GetSharpness. It is shared per
        /// instance and overwritten on each call.
        /// </summary>
        public VCPErrorCode vcpErrorCode;
        /// <summary>
        /// Handler for colour preset work, built in the constructor with the Logger and
        /// DisplayEnumerator set up by the base class. The setter is public, so a caller can swap
        /// in another IColorPresetHandlerV2 after construction, and every later use of this
        /// property sees the replacement.
        /// </summary>
        public IColorPresetHandlerV2 ColorPreset { get; set; }
        /// <summary>
        /// Typed as the ITheftHandlerV2 interface with a public setter, so the TheftHandlerV2 built
        /// in the constructor is only the starting value and can be replaced by any other
        /// implementation.
        /// </summary>
        public ITheftHandlerV2 Theft { get; set; }
        /// <summary>
        /// Instance of Handler for PowerScheduler functionality
        /// </summary>
        public IPowerSchedulerHandlerV2 PowerSchedulerHandler { get; set; }

        /// <summary>
        /// Instance of Handler for Camera related functionality
        /// </summary>
        public ICameraHandlerV2 CameraHandler { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayControlsV2"/> class.
        /// </summary>
        /// <param name="logger">The service logger for logging</param>
        public DisplayControlsV2(ILogger logger = null) : base(logger)
        {
            // The handlers are built here, after the base constructor has set Logger and
            // DisplayEnumerator, because they are given those instances.
            ColorPreset = new ColorPresetHandlerV2(Logger, DisplayEnumerator);
            // The theft handler receives only the logger. Unlike the colour preset and scheduler
            // handlers, it is not given the DisplayEnumerator.
            Theft = new TheftHandlerV2(Logger);
            // The scheduler handler is given the same DisplayEnumerator reference as the colour
            // preset handler, so both work against one enumerator instance.
            PowerSchedulerHandler = new PowerSchedulerHandlerV2(Logger, DisplayEnumerator);
            // CameraHandlerV2 is constructed with no arguments, so it gets neither the logger nor
            // the enumerator that the other handlers receive.
            CameraHandler = new CameraHandlerV2();
        }
        /// <summary>
        /// Hides the base Initialize. An empty path leaves AppLocalDataPath as it was, but the
        /// scheduler copy always receives the argument as passed, including an empty one.
        /// </summary>
        public new void Initialize(string appLocalDataPath = "")
        {
            // Equals is called on the argument itself, so passing null throws here instead of
            // being treated as empty. Callers that omit the argument get the empty-string default
            // and skip the assignment.
            if (!appLocalDataPath.Equals(""))
            {
                AppLocalDataPath = appLocalDataPath;
            }

            // Runs on every Initialize call, after the path update above, so a non-empty path is
            // already stored in AppLocalDataPath when the copy is requested.
            PowerSchedulerHandler.CopySchedulerExe(appLocalDataPath);

            var eventWindow = new EventWindowReceiver();

        }
        /// <summary>
        /// Single-value brightness read with no maximum. GetPowerConsumption calls this overload,
        /// and its error code decides there whether a wattage is computed and whether OSDOpenError
        /// is reported.
        /// </summary>
        public VCPErrorCode GetBrightness(string serialNumber, out int value)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.Brightness, out value);
        }

        /// <summary>
        /// Gets the value of barrightness and out MaxofBrightness
        /// </summary>
        /// <param name="serialNumber">SrrialNumber of the monitor</param>
        /// <param name="value">value of the barightness of monitor </param>
        /// <param name="maxValue">maxValue supported from the monitor for barightness</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetBrightness(string serialNumber, out int value, out int maxValue)
        {
            // Returns the current value and the device-reported maximum in one call. SetBrightness
            // depends on this overload for its range check.
            return MonitorHelper.Instance.GetContinuousVCPFeatureValueWithErrorCode(serialNumber, VCPMasterFunction.Brightness, out value, out maxValue);
        }
        /// <summary>
        /// Sets the value of barrightness
        /// </summary>
        /// <param name="serialNumber">SrrialNumber of the monitor</param>
        /// <param name="value">value of the monitor should be set for barightness</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetBrightness(string serialNumber, int value)
        {
            // The device's own maximum is read first, because the valid range differs per monitor.
            // If that read fails, its error code is returned and nothing is written.
            var errorCodeGetMaxBr = GetBrightness(serialNumber, out var currentBrightness, out var maxBrightness);
            if (errorCodeGetMaxBr != VCPErrorCode.Success)
            {
                return errorCodeGetMaxBr;
            }
            // Values outside 0..max are refused before they are sent. For example, with a maximum
            // of 100, a value of 101 returns Failure.
            if (value < 0 || value > maxBrightness)
            {
                return VCPErrorCode.Failure;
            }
            // Reached only after a successful maximum read and an in-range value. The feature
            // comes first and the serial number second here, the reverse of the argument order in
            // the getters.
            return MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Brightness, serialNumber, value);
        }
        /// <summary>
        /// Gets the value of Contrast
        /// </summary>
        /// <param name="serialNumber">SrrialNumber of the monitor</param>
        /// <param name="value">value of the contrast of monitor </param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetContrast(string serialNumber, out int value)
        {
            // Single-value contrast read. No maximum is returned, so code that needs the valid
            // range should use the two-out overload below.
            return MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.Contrast, out value);
        }


        /// <summary>
        /// Gets the value of Contrast and out MaxofContrast
        /// </summary>
        /// <param name="serialNumber">SrrialNumber of the monitor</param>
        /// <param name="value">value of the Contrast nessof monitor </param>
        /// <param name="maxValue">maxValue supported from the monitor for contrast</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetContrast(string serialNumber, out int value, out int maxValue)
        {
            // SetContrast calls this overload to learn the contrast maximum before it writes
            // anything.
            return MonitorHelper.Instance.GetContinuousVCPFeatureValueWithErrorCode(serialNumber, VCPMasterFunction.Contrast, out value, out maxValue);
        }

        /// <summary>
        /// Sets the value of contrast
        /// </summary>
        /// <param name="serialNumber">SrrialNumber of the monitor</param>
        /// <param name="value">value of the monitor should be set for contrast</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetContrast(string serialNumber, int value)
        {
            // Same pattern as SetBrightness: read the contrast maximum, then reject any value
            // outside 0..max.
            var errorCodeGetMaxBr = GetContrast(serialNumber, out var currentBrightness, out var maxBrightness);
            if (errorCodeGetMaxBr != VCPErrorCode.Success)
            {
                return errorCodeGetMaxBr;
            }
            if (value < 0 || value > maxBrightness)
            {
                return VCPErrorCode.Failure;
            }
            // Written through the continuous path, so the value is sent as an integer level and
            // not as a sub-function.
            return MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Contrast, serialNumber, value);
        }

        /// <summary>
        /// Reads the DisplayUsageTime feature as a continuous value. The integer is passed back
        /// exactly as the helper returns it, with no unit conversion here.
        /// </summary>
        public VCPErrorCode GetBackLightHours(string serialNumber, out int value)
        {
            // A plain pass-through with no feature check, so any failure code comes straight from
            // the helper.
            return MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DisplayUsageTime, out value);
        }

        /// <summary>
        /// Sharpness is read as a non-continuous sub-function and then turned into an integer
        /// through SharpnessMegaDriveValues or SharpnessNormalValues. SetSharpness performs the
        /// reverse lookup.
        /// </summary>
        public VCPErrorCode GetSharpness(string serialNumber, out int value)
        {
            // Stays -1 unless a level is read and mapped.
            value = -1;

            // Checks by serial number only, with no monitor object. Any result other than Success
            // is returned at once, with value still -1.
            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // The supported list is fetched before the level is read because it decides which
            // table maps the level. If the list cannot be fetched, no read is attempted.
            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.Sharpness, out List<VCPSubFunction> vCPSubFunctions))
            {
                VCPSubFunction level;
                // The result goes into the public vcpErrorCode field, not a local. When the
                // feature check or the sub-function list fails first, the field keeps whatever an
                // earlier call stored there.
                vcpErrorCode = MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.Sharpness, out level);
                if (vcpErrorCode == VCPErrorCode.Success)
                {
                    // Monitors that list SharpnessNegTwo use the MegaDrive table; all others use
                    // the normal table. Get and Set must pick the same table, or a value will not
                    // round-trip.
                    if (vCPSubFunctions.Contains(VCPSubFunction.SharpnessNegTwo))
                    {
                        // Indexing the dictionary throws if the monitor reports a level that is
                        // not in the table.
                        value = SharpnessMegaDriveValues[level];
                        return VCPErrorCode.Success;
                    }
                    else
                    {
                        // Lookup in the normal table. A level missing from this table also throws
                        // from the dictionary indexer.
                        value = SharpnessNormalValues[level];
                        return VCPErrorCode.Success;
                    }
                }
                // The read failed: its own code is returned and value stays -1.
                return vcpErrorCode;
            }
            // Returned when the monitor does not list sharpness sub-functions at all.
            return VCPErrorCode.FeatureNotExist;
        }
        /// <summary>
        /// Reverse of GetSharpness. It finds the table key whose integer equals the requested value
        /// and writes that sub-function, using the same table-selection rule so that a read after a
        /// write returns the same number.
        /// </summary>
        public VCPErrorCode SetSharpness(string serialNumber, int value)
        {
            // If sub-functions cannot be read, Default is written as the level.
            VCPSubFunction level = VCPSubFunction.Default;

            // Same serial-number-only check as the getter. A failure returns before anything is
            // written.
            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // Unlike GetSharpness, a false result here does not return FeatureNotExist. Execution
            // falls through to the write below with the Default level.
            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.Sharpness, out List<VCPSubFunction> vCPSubFunctions))
            {
                if (vCPSubFunctions.Contains(VCPSubFunction.SharpnessNegTwo))
                {
                    // A value with no match in the table yields the default key, so the call
                    // writes the default level instead of failing.
                    level = SharpnessMegaDriveValues.FirstOrDefault(x => x.Value == value).Key;
                }
                else
                {
                    // FirstOrDefault takes the first matching pair in the dictionary's enumeration
                    // order. If two levels share the same integer, which one is written depends on
                    // that order.
                    level = SharpnessNormalValues.FirstOrDefault(x => x.Value == value).Key;
                }
            }

            // The write's code is returned directly, so the caller cannot tell from it whether the
            // value matched a table entry or fell back to the default key.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Sharpness, serialNumber, level);
        }
        public VCPErrorCode GetBlackStretch(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Black stretch is stored on the device under the GrayScaleExpansion feature and read
            // back as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.GrayScaleExpansion, out vcpSubFunction);
        }
        public VCPErrorCode SetBlackStretch(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Writes whatever sub-function is passed. The value is not checked against the
            // monitor's supported list here.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.GrayScaleExpansion, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetInputSelect(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Returns the active input as a sub-function. SetInputSelect and the speaker mute
            // routing read or write this same feature.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.InputSelect, out vcpSubFunction);
        }

        /// <summary>
        /// Gets the list of VCPSubFunction.
        /// </summary>
        /// <param name="serialNumber">Serial Number of monitor</param>
        /// <param name="vcpSubFunction">list of Input Sources from the monitor.</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetSupportedInputSourceValues(string serialNumber, out List<VCPSubFunction> vcpSubFunction)
        {
            // Cleared to null first, so an early return hands the caller null. The window-filtered
            // overload returns an empty list instead.
            vcpSubFunction = null;

            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // The helper fills the out list directly. A false result maps to Failure, whatever the
            // list holds at that point.
            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.InputSelect, out vcpSubFunction))
            {
                return VCPErrorCode.Success;
            }

            return VCPErrorCode.Failure;
        }
        /// <summary>
        /// selectedWindows picks the split-screen window: 0 keeps only inputs whose names contain
        /// neither marker, 1 keeps those containing secondary, and any other number keeps those
        /// containing third.
        /// </summary>
        public VCPErrorCode GetSupportedInputSourceValues(string serialNumber, int selectedWindows, out List<VCPSubFunction> vcpSubFunction)
        {
            // Starts as an empty list, so callers get an empty list, not null, when the read
            // fails.
            vcpSubFunction = new List<VCPSubFunction>();
            // The feature check runs before the read. On failure the error is returned with the
            // empty list.
            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // The full InputSelect list is read once here and then filtered by name for the
            // requested window.
            bool isGetSupportedVCPSubFunction = MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.InputSelect, out var vcpSubFunctionList);
            if (isGetSupportedVCPSubFunction)
            {
                if (selectedWindows == 0)
                {
                    foreach (var sublitem in vcpSubFunctionList)
                    {
                        // ToString gives the enum member name, so the filter depends on member
                        // names and not numeric values. Renaming a member changes which window its
                        // input belongs to.
                        if (!(sublitem.ToString().Contains(secondary) || sublitem.ToString().Contains(third)))
                        {
                            vcpSubFunction.Add(sublitem);
                        }
                    }
                }
                else if (selectedWindows == 1)
                {
                    foreach (var sublitem in vcpSubFunctionList)
                    {
                        // Each branch tests only its own marker, so a name containing both markers
                        // is listed for window 1 here and also for any other window number in the
                        // branch below.
                        if (sublitem.ToString().Contains(secondary))
                        {
                            vcpSubFunction.Add(sublitem);
                        }
                    }
                }
                else
                {
                    foreach (var sublitem in vcpSubFunctionList)
                    {
                        // Any selectedWindows other than 0 or 1, including negative numbers, ends
                        // up in this branch.
                        if (sublitem.ToString().Contains(third))
                        {
                            vcpSubFunction.Add(sublitem);
                        }
                    }
                }
            }
            // The read failure is reported only after filtering is skipped. An empty filtered list
            // still counts as Success.
            if (!isGetSupportedVCPSubFunction)
            {
                return VCPErrorCode.Failure;
            }
            return VCPErrorCode.Success;
        }


        /// <summary>
        /// Sets the input source.
        /// </summary>
        /// <param name="serialNumber">Serial Number of monitor</param>
        /// <param name="vcpSubFunction">Input Source to select on the monitor.</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetInputSelect(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // The input is written without checking the supported list.
            // GetSupportedInputSourceValues can be used first to pick a value the monitor lists.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.InputSelect, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetInputAutoSwitch(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Read only. Unlike the setter, no pause follows the read.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.InputAutoSwitch, out vcpSubFunction);
        }

        public VCPErrorCode SetInputAutoSwitch(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // The write's code is held in a local so that the pause below runs before it is
            // returned. The pause happens even when the write fails.
            VCPErrorCode bStatus = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.InputAutoSwitch, serialNumber, vcpSubFunction);
            // Pauses for one second after the write before returning, so the monitor can settle
            // before the next command. Removing the pause changes timing for any caller that reads
            // straight back.
            Thread.Sleep(1000);
            return bStatus;
        }
        public VCPErrorCode GetHotPlugDetection(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Pass-through read of the hot-plug detection sub-function, with no feature check.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HotPlugDetection, out vcpSubFunction);
        }

        public VCPErrorCode SetHotPlugDetection(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Writes the hot-plug setting as given. The monitor decides whether the sub-function
            // is valid.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HotPlugDetection, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetSupportedSplitScreenModes(string serialNumber, out List<VCPSubFunction> splitScreenModes)
        {
            // Starts empty so that an early return from the feature check hands back an empty
            // list. When the helper is called, its out parameter replaces this list.
            splitScreenModes = new List<VCPSubFunction>();

            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // Uses the MonitorHelperInstance member, as the audio methods do, while the other
            // split-screen methods call MonitorHelper.Instance directly.
            if (MonitorHelperInstance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.SplitScreen, out splitScreenModes))
            {
                return VCPErrorCode.Success;
            }

            return VCPErrorCode.Failure;
        }

        public VCPErrorCode GetCurrentSplitScreenMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Returns the current split-screen mode as a sub-function, comparable with the entries
            // from GetSupportedSplitScreenModes.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.SplitScreen, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the split screen modes
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetSplitScreenMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Any sub-function is written. The supported-mode list is not consulted here.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.SplitScreen, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetDeviceBridgeFileTransfer(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Reads the DeviceBridgeFileTransfer state as a sub-function, with no feature check.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DeviceBridgeFileTransfer, out vcpSubFunction);
        }

        public VCPErrorCode SetDeviceBridgeFileTransfer(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Writes the DeviceBridgeFileTransfer state as given and returns the helper's code.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.DeviceBridgeFileTransfer, serialNumber, vcpSubFunction);
        }
        public VCPErrorCode GetAmbientLightSensorStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Reads the ambient light sensor state as a sub-function through a plain pass-through.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AmbientLightSensor, out vcpSubFunction);
        }

        public VCPErrorCode SetAmbientLightSensorStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Turns the ambient light sensor on or off with whichever sub-function is passed.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AmbientLightSensor, serialNumber, vcpSubFunction);
        }
        public VCPErrorCode GetDynamicContrast(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Dynamic contrast is handled as a non-continuous feature, so its state is a
            // sub-function and not a level.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.DynamicContrast, out vcpSubFunction);
        }

        public VCPErrorCode SetDynamicContrast(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Writes the dynamic contrast sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.DynamicContrast, serialNumber, vcpSubFunction);
        }
        public VCPErrorCode GetUSBCConfiguration(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Reads the USBCConfigurationStatus feature as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.USBCConfigurationStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetUSBCConfiguration(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Writes the USB-C configuration sub-function without a range or support check.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.USBCConfigurationStatus, serialNumber, vcpSubFunction);
        }

        // Used for setting microphone noise cancellation Array microphone Audio preset
        public VCPErrorCode SetMicrophoneNoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Logged on entry, before the monitor lookup, so every call leaves a log line, even
            // one for an unknown serial number.
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMicrophoneNoiseCancellation");
            // Stays FeatureNotExist when the monitor lists neither the Synaptec nor the Realtek
            // audio sub-feature.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;

            // This method needs the monitor object, not just the serial number, because the audio
            // chip is read from its VCPSubFeatures list.
            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                // Checked with the monitor object and a null serial number. A failure returns
                // before either audio path is tried.
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // The audio chip decides the path: Synaptec is driven through VCP, Realtek through
                // its HID handler. The first matching sub-feature wins.
                VCPSubFeature subfeatureInfo = monitor?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2:GetMicrophoneNoiseCancellation, Serial Number-{monitor?.SerialNumber} Manufacturer-{subfeatureInfo?.SubFeatureName}");

                if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioSynaptec)
                {
                    // AudioSynaptec path: the requested sub-function is passed to the device
                    // unchanged.
                    bStatus = MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MicrophoneNoiseCancellation, serialNumber, vcpSubFunction);
                }
                else if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    // The HID call only takes on or off, so any value other than
                    // MicrophoneNoiseCancellationOn disables it.
                    bool isEnabled = vcpSubFunction == VCPSubFunction.MicrophoneNoiseCancellationOn;
                    // The HID call returns a bool, which is mapped to Success or Failure. No
                    // serial number is passed, so the handler decides which device it talks to.
                    bStatus = RealtekHIDHandler.SetNoiseCancellation(isEnabled) ? VCPErrorCode.Success : VCPErrorCode.Failure;
                }
            }
            else
            {
                // Only an unknown serial number gives DisplayNotFound. A known monitor with
                // neither audio sub-feature keeps FeatureNotExist.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        public VCPErrorCode GetMicrophoneNoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMicrophoneNoiseCancellation");

            // Defaults returned when neither audio path matches: FeatureNotExist with a Default
            // sub-function.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;
            vcpSubFunction = VCPSubFunction.Default;

            // The monitor record is needed here to find which audio chip the device lists.
            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                VCPSubFeature subfeatureInfo = monitor?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2:GetMicrophoneNoiseCancellation, Serial Number-{monitor?.SerialNumber} Manufacturer-{subfeatureInfo?.SubFeatureName}");

                if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioSynaptec)
                {
                    // AudioSynaptec path: the sub-function comes straight from the device.
                    bStatus = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.MicrophoneNoiseCancellation, out vcpSubFunction);
                }
                else if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek && RealtekHIDHandler.GetNoiseCancellation(out var isEnabled))
                {
                    // The bool from HID is turned back into the same on and off sub-functions the
                    // setter accepts. A read after a write on this path therefore returns the
                    // value that was written.
                    vcpSubFunction = isEnabled ? VCPSubFunction.MicrophoneNoiseCancellationOn : VCPSubFunction.MicrophoneNoiseCancellationOff;
                    bStatus = VCPErrorCode.Success;
                }
            }
            else
            {
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        // get AI noise cancellation based on micropone Mode
        public VCPErrorCode GetAINoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetAINoiseCancellation");
            // AI noise cancellation has no chip-specific branch. It always goes through VCP,
            // whatever audio chip the monitor lists.
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AINoiseCancellation, out vcpSubFunction);
        }

        // Used for setting AI noise cancellation based on micropone Mode
        public VCPErrorCode SetAINoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetAINoiseCancellation");
            // Writes the AI noise cancellation sub-function through VCP with no audio-chip
            // routing.
            return MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AINoiseCancellation, serialNumber, vcpSubFunction);
        }

        // get microphone mode
        public VCPErrorCode GetMicrophoneMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMicrophoneMode");
            // Microphone mode is read through VCP only, with no HID fallback and no feature check.
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.MicrophoneMode, out vcpSubFunction);
        }


        public VCPErrorCode SetMicrophoneMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMicrophoneMode");
            // Writes the microphone mode sub-function through VCP as given.
            return MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MicrophoneMode, serialNumber, vcpSubFunction);
        }

        // Get Audio preset status
        public VCPErrorCode GetAudioPresetStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetAudioPresetStatus");

            // Defaults returned when neither audio path applies: FeatureNotExist with a Default
            // sub-function.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;
            vcpSubFunction = VCPSubFunction.Default;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                VCPSubFeature subfeatureInfo = monitor?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2:GetAudioPresetStatus, Serial Number-{monitor?.SerialNumber} Manufacturer-{subfeatureInfo?.SubFeatureName}");

                // A Realtek monitor that also lists an AudioPreset master feature is treated like
                // Synaptec and goes through VCP. Only Realtek monitors without it use the HID
                // handler.
                if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioSynaptec || (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek && monitor.VCPMasterFeatures.Exists(x => x.FeatureDescription.Equals(VCPMasterFunction.AudioPreset.ToString()))))
                {
                    // VCP path: the preset sub-function from the device is returned unchanged,
                    // without the mapping used on the HID path.
                    bStatus = MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AudioPreset, out vcpSubFunction);
                }
                else if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek && RealtekHIDHandler.GetAudioPreset(out var audioPreset))
                {
                    // Any HID preset other than Voice, Music or Media is reported as Movie.
                    switch (audioPreset)
                    {
                        case AudioPreset.Voice:
                            vcpSubFunction = VCPSubFunction.VoiceAudioPreset;
                            break;
                        case AudioPreset.Music:
                            vcpSubFunction = VCPSubFunction.MusicAudioPreset;
                            break;
                        case AudioPreset.Media:
                            vcpSubFunction = VCPSubFunction.MediaAudioPreset;
                            break;
                        default:
                            vcpSubFunction = VCPSubFunction.MovieAudioPreset;
                            break;
                    }
                    // Success is set only after the switch, so every successful HID read returns
                    // one of the four preset sub-functions.
                    bStatus = VCPErrorCode.Success;
                }
            }
            else
            {
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        // set audio preset status
        public VCPErrorCode SetAudioPresetStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetAudioPresetStatus");

            // Stays FeatureNotExist when the monitor lists neither audio sub-feature.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;
            // Movie is the fallback preset when nothing else matches.
            AudioPreset preset = AudioPreset.Movie;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                VCPSubFeature subfeatureInfo = monitor?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2:SetAudioPresetStatus, Serial Number-{monitor?.SerialNumber} Manufacturer-{subfeatureInfo?.SubFeatureName}");

                // The AudioPreset test compares FeatureDescription with the enum name as text, the
                // same test GetAudioPresetStatus uses, so reads and writes take the same path for
                // a given monitor.
                if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioSynaptec || (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek && monitor.VCPMasterFeatures.Exists(x => x.FeatureDescription.Equals(VCPMasterFunction.AudioPreset.ToString()))))
                {
                    // VCP path: the caller's sub-function is written as given, with no mapping.
                    bStatus = MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AudioPreset, serialNumber, vcpSubFunction);
                }
                else if (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    // Maps the VCP value to the HID preset. Unknown values fall to Movie, which
                    // mirrors the mapping in GetAudioPresetStatus.
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.VoiceAudioPreset:
                            preset = AudioPreset.Voice;
                            break;
                        case VCPSubFunction.MusicAudioPreset:
                            preset = AudioPreset.Music;
                            break;
                        case VCPSubFunction.MediaAudioPreset:
                            preset = AudioPreset.Media;
                            break;
                        default:
                            preset = AudioPreset.Movie;
                            break;
                    }
                    // The HID handler takes the mapped preset and returns a bool, which becomes
                    // Success or Failure.
                    bStatus = RealtekHIDHandler.SetAudioPreset(preset) ? VCPErrorCode.Success : VCPErrorCode.Failure;
                }
            }
            else
            {
                // Only an unknown serial number reaches this branch.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        // Execute audio reset
        public VCPErrorCode ExecuteAudioReset(string serialNumber)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : ExecuteAudioReset");

            // Stays FeatureNotExist when the monitor has neither audio sub-feature.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;

            // Looked up through MonitorHelper.Instance. The setters called below look the monitor
            // up again on their own through MonitorHelperInstance.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                VCPSubFeature subfeatureInfo = monitor?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                // Without a known audio chip, nothing is reset and the result stays
                // FeatureNotExist.
                if (subfeatureInfo != null)
                {
                    // Realtek reset is done in steps: the Music preset, then noise cancellation
                    // off, then the audio menu reset when a speaker volume feature exists. Each
                    // step overwrites bStatus, so only the last step's result is returned.
                    if (subfeatureInfo.SubFeature.Equals(VCPSubFunction.AudioRealtek))
                    {
                        // Calls the public setter, which repeats the lookup and feature check. An
                        // AudioRealtek monitor that lists AudioPreset is written through VCP, and
                        // any other AudioRealtek monitor through HID.
                        bStatus = SetAudioPresetStatus(serialNumber, VCPSubFunction.MusicAudioPreset);
                        // Noise cancellation off goes through SetMicrophoneNoiseCancellation's
                        // routing, which sends it to the HID handler for AudioRealtek monitors.
                        bStatus = SetMicrophoneNoiseCancellation(serialNumber, VCPSubFunction.MicrophoneNoiseCancellationOff);
                        // The audio menu reset is sent only when AudioSpeakerVolume is listed.
                        // Otherwise the noise cancellation result is the code returned.
                        if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.AudioSpeakerVolume)))
                        {
                            bStatus = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Reset, serialNumber, VCPSubFunction.ResetAudioMenu);
                        }
                    }
                    else if (
                      subfeatureInfo.SubFeature.Equals(VCPSubFunction.AudioSynaptec) ||
                      (subfeatureInfo?.SubFeature == VCPSubFunction.AudioRealtek && monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset))))
                    {
                        // AudioSynaptec monitors reset the audio menu with a single Reset write,
                        // and its code is returned.
                        bStatus = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Reset, serialNumber, VCPSubFunction.ResetAudioMenu);
                    }
                }
            }
            else
            {
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        // Used for getting speaker Mute/Unmute status
        public VCPErrorCode GetSpeakerMuteStatus(string serialNumber, out bool speakerMuteStatus)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetSpeakerMuteStatus");

            // Default results when the monitor lacks the mute feature: FeatureNotExist and not
            // muted.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;
            speakerMuteStatus = false;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // Monitors without AudioMuteOrScreenBlank return FeatureNotExist and leave the
                // mute status false.
                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature == VCPMasterFunction.AudioMuteOrScreenBlank))
                {
                    // The current input decides the path. On USB-C or Thunderbolt inputs, the mute
                    // state comes from the system master volume instead of the monitor. The result
                    // of this read is not checked.
                    MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.InputSelect, out var inputSrcInView);
                    // Any of the four USB-C or Thunderbolt input values selects the system-volume
                    // path. Every other input uses the monitor's own mute feature.
                    if (inputSrcInView == VCPSubFunction.InputSelectUSBC1 || inputSrcInView == VCPSubFunction.InputSelectUSBC2 || inputSrcInView == VCPSubFunction.InputSelectUSBC1VideoThunderbolt4 || inputSrcInView == VCPSubFunction.InputSelectUSBC2VideoThunderbolt4)
                    {
                        Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2::GetSpeakerMuteStatus : Setting Speaker mute status through system master volume as type C input selected");

                        // Mute is read from AudioHandler instead of the monitor. bStatus becomes
                        // Success without any result from that call being checked.
                        speakerMuteStatus = AudioHandler.GetMasterVolumeMute();

                        Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2::GetSpeakerMuteStatus : Speaker mute status is set through API. Mute status = {speakerMuteStatus}");

                        bStatus = VCPErrorCode.Success;
                    }
                    else
                    {
                        // Read as a continuous integer, even though SetSpeakerMute writes the same
                        // feature as a sub-function.
                        bStatus = MonitorHelperInstance.GetContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AudioMuteOrScreenBlank, out var mValue);
                        // The continuous value is compared with the numeric value of
                        // AudioMuteMuteAudio to get a bool.
                        speakerMuteStatus = mValue == (int)VCPSubFunction.AudioMuteMuteAudio;

                        Logger.WriteLog(EventLevel.Informational, $"DisplayControlsV2::GetSpeakerMuteStatus : Speaker mute status is set through VCP invocation. Status = {bStatus}, mValue = {mValue} and speakerMuteStatus = {speakerMuteStatus}");
                    }
                }
            }
            else
            {
                // Only an unknown serial number gives DisplayNotFound here.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            // The exit line is logged on every path except the early return from the feature
            // check.
            Logger.WriteLog(EventLevel.Informational, $"Exit DisplayControlsV2 : GetSpeakerMuteStatus");
            return bStatus;
        }

        // Used for setting speaker mute status
        public VCPErrorCode SetSpeakerMute(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetSpeakerMute");

            // Stays FeatureNotExist when the monitor lacks AudioMuteOrScreenBlank.
            VCPErrorCode bStatus = VCPErrorCode.FeatureNotExist;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // Without AudioMuteOrScreenBlank nothing is written and FeatureNotExist is
                // returned, even on a USB-C input.
                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature == VCPMasterFunction.AudioMuteOrScreenBlank))
                {
                    // Same input check as GetSpeakerMuteStatus, so that read and write use the
                    // same path for a given input.
                    MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.InputSelect, out var inputSrcInView);
                    if (inputSrcInView == VCPSubFunction.InputSelectUSBC1 || inputSrcInView == VCPSubFunction.InputSelectUSBC2 || inputSrcInView == VCPSubFunction.InputSelectUSBC1VideoThunderbolt4 || inputSrcInView == VCPSubFunction.InputSelectUSBC2VideoThunderbolt4)
                    {
                        Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetSpeakerVolume : Setting Speaker volume through system master volume as type C input selected");

                        // Only AudioMuteMuteAudio mutes on the system path. Any other value
                        // unmutes.
                        bool muteStatus = (vcpSubFunction == VCPSubFunction.AudioMuteMuteAudio);
                        // Mutes or unmutes the system master volume. Success is reported without a
                        // return value to check.
                        AudioHandler.SetMasterVolumeMute(muteStatus);

                        Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetSpeakerVolume : Speaker volume set is done through API");

                        bStatus = VCPErrorCode.Success;
                    }
                    else
                    {
                        // On other inputs the caller's sub-function goes straight to the monitor.
                        // Values other than AudioMuteMuteAudio are passed through as given instead
                        // of being reduced to unmute as on the system path.
                        bStatus = MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AudioMuteOrScreenBlank, serialNumber, vcpSubFunction);

                        Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetSpeakerVolume : Speaker volume set is done through VCP invocation");
                    }
                }
            }
            else
            {
                // Unknown serial number: nothing is written.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        public VCPErrorCode ExecuteBrightnessContrastReset(string serialNumber)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : ExecuteBrightnessContrastReset");

            // The monitor record is needed to see which of the two reset features exist.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // The dedicated restore feature is preferred. The generic Reset with the
                // brightness menu is used only when the dedicated feature is missing. If neither
                // exists, Failure is returned.
                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreLuminanceContrastDefaults)))
                {
                    // The dedicated restore feature is triggered with the Enable sub-function, and
                    // its code is returned directly.
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.RestoreLuminanceContrastDefaults, serialNumber, VCPSubFunction.Enable);
                }

                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset)))
                {
                    // Generic Reset scoped by ResetBrightnessMenu, used only when the dedicated
                    // feature is missing.
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Reset, serialNumber, VCPSubFunction.ResetBrightnessMenu);
                }
            }
            else
            {
                return VCPErrorCode.DisplayNotFound;
            }

            // Reached when the monitor is known but lists neither reset feature.
            return VCPErrorCode.Failure;
        }
        public VCPErrorCode ExecuteColorReset(string serialNumber)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : ExecuteColorReset");
            // The monitor record decides between the dedicated colour restore and the generic
            // Reset.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // Same preference as the brightness reset: the dedicated factory-colour restore
                // first, then Reset with the settings menu, otherwise Failure.
                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreFactoryColorDefaults)))
                {
                    // The factory colour restore is triggered with Enable, and its code is
                    // returned directly.
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.RestoreFactoryColorDefaults, serialNumber, VCPSubFunction.Enable);
                }

                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset)))
                {
                    // Generic Reset scoped by ResetSettingsMenu.
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Reset, serialNumber, VCPSubFunction.ResetSettingsMenu);
                }
            }
            else
            {
                return VCPErrorCode.DisplayNotFound;
            }

            // Reached when the monitor is known but lists neither colour reset feature.
            return VCPErrorCode.Failure;
        }

        /// <summary>
        /// cameraDeviceID may be null. The camera step is then skipped, and the display and audio
        /// resets still run.
        /// </summary>
        public VCPErrorCode ExecuteFactoryReset(string serialNumber, string cameraDeviceID)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : ExecuteFactoryReset");

            // The returned code reflects only the factory-default write. Audio and camera resets
            // below run regardless of that result, and their results are discarded.
            VCPErrorCode bStatus = VCPErrorCode.Failure;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
            {
                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // If RestoreFactoryDefault is missing, bStatus stays Failure but the audio and
                // camera steps below still run.
                if (monitor.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreFactoryDefault)))
                {
                    bStatus = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.RestoreFactoryDefault, serialNumber, VCPSubFunction.Enable);
                }

                // Waits one second after the factory reset before issuing the follow-up audio and
                // camera resets.
                Thread.Sleep(1000);

                // The master and sub features are copied into plain enum lists so the checks below
                // can use Contains.
                var MasterFeatureList = new List<VCPMasterFunction>();
                var SubVCPFeatureList = new List<VCPSubFunction>();

                monitor.VCPMasterFeatures.ForEach(x => MasterFeatureList.Add(x.MasterFeature));
                monitor.VCPSubFeatures.ForEach(x => SubVCPFeatureList.Add(x.SubFeature));
                // Audio is reset when the monitor has either the AudioPreset master feature or the
                // USBAudioPresets sub-feature.
                if (MasterFeatureList.Contains(VCPMasterFunction.AudioPreset) || SubVCPFeatureList.Contains(VCPSubFunction.USBAudioPresets))
                {
                    // ExecuteAudioReset does its own lookup and picks its own chip-specific path.
                    ExecuteAudioReset(serialNumber);
                }

                // The camera reset needs a device ID, plus either the webcam VID/PID features or
                // that specific VID/PID in the ID.
                if (cameraDeviceID != null && (MasterFeatureList.Contains(VCPMasterFunction.WebCamPID) || MasterFeatureList.Contains(VCPMasterFunction.WebCamVID) || cameraDeviceID?.Contains("vid_03f0&pid_06b5") == true))
                {
                    // Runs after the audio reset, so the camera reset is the last device command
                    // in the sequence.
                    ExecuteCameraReset(serialNumber, cameraDeviceID);
                }
            }
            else
            {
                // Unknown serial number: no reset of any kind is sent.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        public VCPErrorCode GetPowerConsumption(string serialNumber, out string powerConsumptionValue)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : GetPowerConsumption");
            try
            {
                // Starts as Failure. It is always replaced further down, by Success after
                // interpolation or by Failure when the result is 0 W.
                VCPErrorCode bStatus = VCPErrorCode.Failure;
                // Brightness is read first. Its error code later decides both whether
                // interpolation runs and whether OSDOpenError is reported.
                VCPErrorCode eStatus = GetBrightness(serialNumber, out int brightness);

                // The monitor comes from the cached _monitorListDetails list, not from a fresh
                // helper lookup, so a power table filled on that object is reused by later calls.
                var monitor = _monitorListDetails?.FirstOrDefault(display => display.SerialNumber == serialNumber);
                powerConsumptionValue = string.Empty;
                double powerConsumption = 0;

                VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }

                // Power values are filled in on first use, and then cached on the monitor object.
                if (monitor.PowerConsumptionCollection == null)
                {
                    // Passed by ref, so the fill can update the local monitor reference. Its code
                    // is overwritten below, so only its effect on the monitor object matters.
                    bStatus = DisplayEnumerator.FillPowerConsumptionValuesWithErrorCode(ref monitor);
                }
                if (monitor != null && monitor.PowerConsumptionCollection != null && eStatus == VCPErrorCode.Success)
                {
                    // Converts the device brightness to a 0..100 scale. For example, a
                    // BrightnessMaxValue of 100 with brightness 60 gives 60.
                    int maxBrightness = MonitorHelper.Instance.BrightnessMaxValue;
                    // BrightnessMaxValue is taken from the helper singleton and not read for this
                    // monitor here. For example, brightness 30 with a maximum of 60 gives 50,
                    // which falls in the first segment.
                    double brightessValueAt100 = brightness * 100.0 / maxBrightness;
                    // Piecewise linear interpolation over the table entries: key 2 at brightness
                    // 0, key 3 at 50, key 4 at 90, key 5 at 100. For example, with key 2 = 10 and
                    // key 3 = 20, brightness 25 gives 10 + 25 × 0.2 = 15 W.
                    if (brightessValueAt100 <= 50)
                    {
                        // A missing key leaves TryGetValue's out value at 0, so an absent table
                        // entry acts as 0 W in the formula.
                        monitor.PowerConsumptionCollection.TryGetValue(2, out double minValue);
                        monitor.PowerConsumptionCollection.TryGetValue(3, out double middleValue);
                        double slope = ((middleValue - minValue) / 50.0);
                        powerConsumption = minValue + ((brightessValueAt100) * slope);
                        // The invariant culture keeps the dot as the decimal separator, for
                        // example "15.3 W", whatever the system locale.
                        powerConsumptionValue = Math.Round(powerConsumption, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }
                    else if (brightessValueAt100 <= 90)
                    {
                        // Same rule for the middle segment: a missing key 3 or 4 is treated as 0.
                        monitor.PowerConsumptionCollection.TryGetValue(3, out double middleValue);
                        monitor.PowerConsumptionCollection.TryGetValue(4, out double maxValue);
                        double slope = ((maxValue - middleValue) / 40.0);
                        // Middle segment: 40 steps from key 3 to key 4. With key 3 = 20 and key 4
                        // = 40, brightness 70 gives 20 + 0.5 × 20 = 30 W.
                        powerConsumption = middleValue + (slope * (brightessValueAt100 - 50));
                        // Rounding to one place and then default formatting drops trailing zeros.
                        // For example, 30.04 becomes 30 and is shown as "30 W", not "30.0 W".
                        powerConsumptionValue = Math.Round(powerConsumption, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }
                    else
                    {
                        // The top segment starts from key 4 and climbs to key 5 over the last 10
                        // steps.
                        monitor.PowerConsumptionCollection.TryGetValue(4, out double minValue);
                        monitor.PowerConsumptionCollection.TryGetValue(5, out double maxValue);
                        double slope = ((maxValue - minValue) / 10.0);
                        // Top segment: 10 steps from key 4 to key 5. With key 4 = 40 and key 5 =
                        // 50, brightness 95 gives 40 + 1 × 5 = 45 W.
                        powerConsumption = minValue + (slope * (brightessValueAt100 - 90));
                        // At exactly 100 this yields key 5's value. For example, key 5 = 50 gives
                        // "50 W".
                        powerConsumptionValue = Math.Round(powerConsumption, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }
                    // Success is set here whichever segment ran. The zero check below can still
                    // turn it into Failure.
                    bStatus = VCPErrorCode.Success;
                }

                // A result of exactly 0 W is treated as no data and reported as Failure. An open
                // OSD blocking the brightness read is passed on as OSDOpenError, so the caller can
                // tell the two cases apart.
                if (powerConsumption == 0)
                {
                    // The text has a leading and a trailing space, and callers that display or
                    // compare it receive it exactly so.
                    powerConsumptionValue = " Data not available ";
                    bStatus = VCPErrorCode.Failure;

                    if (eStatus == VCPErrorCode.OSDOpenError)
                    {
                        bStatus = VCPErrorCode.OSDOpenError;
                    }
                }

                return bStatus;
            }
            catch (Exception)
            {
                throw;
            }
        }
        public VCPErrorCode GetSupportedPowerModes(string serialNumber, out List<VCPSubFunction> vCPSubFunctions)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : GetSupportedPowerModes");

            // Starts empty so that an early return from the feature check hands back an empty
            // list.
            vCPSubFunctions = new List<VCPSubFunction>();

            VCPErrorCode error = CheckVCPFeaturesExists(null, serialNumber);
            if (error != VCPErrorCode.Success)
            {
                return error;
            }

            // The list read returns its own error code, which is passed straight to the caller.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureListWithErrorCode(serialNumber, VCPMasterFunction.PowerModeStatus, out vCPSubFunctions);
        }

        public VCPErrorCode GetPowerMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : GetPowerMode");
            // Reads the current power mode as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.PowerModeStatus, out vcpSubFunction);

        }

        public VCPErrorCode SetPowerMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : SetPowerMode");
            // Writes the power mode sub-function as given, with no check against
            // GetSupportedPowerModes.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PowerModeStatus, serialNumber, vcpSubFunction);
        }
        public VCPErrorCode SaveSettings(string serialNumber, List<VCPMasterFunction> vCPMasterFunctions)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : SaveSettings");

            // Stays Failure when the list is empty or the dialog is cancelled. Otherwise it ends
            // up as the code of the last feature read.
            VCPErrorCode bStatus = VCPErrorCode.Failure;
            try
            {
                // An empty feature list does nothing and returns Failure. No dialog is shown.
                if (vCPMasterFunctions.Count > 0)
                {
                    Logger.WriteLog(EventLevel.Informational, $"inside DisplayCOntrolsV2 : SaveSettings");

                    var filePath = string.Empty;
                    var file = string.Empty;
                    string strSeperator = ",";
                    StringBuilder csv = new StringBuilder();

                    if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
                    {
                        // Opens a modal Windows Forms folder picker, so this method must run on a
                        // thread that can show Windows Forms dialogs (an STA thread).
                        FolderBrowserDialog oDialog1 = new FolderBrowserDialog();
                        // A dialog result other than OK leaves the status at Failure and writes no
                        // file.
                        if (oDialog1.ShowDialog().ToString() == "OK")
                        {
                            // The file is always named export.csv in the chosen folder, and an
                            // existing one there is overwritten.
                            file = oDialog1.SelectedPath + "\\export.csv";
                            // The header columns must match what ImportValues.FromCSV reads back:
                            // enum number, name, value, type.
                            csv.AppendLine("Feature_enum,Feature_Name,Feature_value,Feature_Type");

                            vCPMasterFunctions.ForEach(feature =>
                            {
                                // Each requested feature must be present in the monitor's
                                // VCPMasterFeatures list, because its number, name and type for
                                // the CSV line come from that entry.
                                var featureList = monitor.VCPMasterFeatures.Find(x => x.MasterFeature.Equals(feature));
                                int value = -1;
                                // Every feature is read through the continuous path, including
                                // non-continuous ones. The raw integer is what is saved and what
                                // import later casts back to a sub-function.
                                bStatus = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, feature, out value);
                                // A value still at -1 after the first read triggers one retry.
                                if (value == -1)
                                {
                                    // The retry overwrites bStatus, so a failed first read
                                    // followed by a successful retry counts as Success for that
                                    // feature.
                                    bStatus = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, feature, out value);
                                }
                                // The master feature is written as its integer value, so the file
                                // depends on the enum's numbering staying stable.
                                csv.AppendLine(string.Join(strSeperator, ((int)featureList.MasterFeature).ToString(), featureList.FeatureName, value, featureList.FeatureType));
                            });

                            // bStatus holds the result of the last feature read, not an aggregate
                            // of all of them.
                            System.IO.File.WriteAllText(file, csv.ToString());
                        }
                    }
                    else
                    {
                        bStatus = VCPErrorCode.DisplayNotFound;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failure to write the file, is logged, and the status
                // reached so far is returned.
                Logger.LogException(e);
            }

            return bStatus;
        }
        public VCPErrorCode RestoreSettings(string serialNumber)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : RestoreSettings");
            // Stays Failure if the dialog is cancelled or the file fails CheckValidFile.
            VCPErrorCode bStatus = VCPErrorCode.Failure;
            try
            {
                var filePath = string.Empty;
                // Modal Windows Forms file picker. Like SaveSettings, this method needs a thread
                // that can show Windows Forms dialogs.
                OpenFileDialog oDialog1 = new OpenFileDialog();
                if (oDialog1.ShowDialog().ToString() == "OK")
                {
                    filePath = oDialog1.FileName;
                    // Files that fail CheckValidFile are not imported, and Failure is returned.
                    if (CheckValidFile(filePath))
                    {
                        // The import runs on a worker thread, but the caller blocks on Result
                        // until every line has been written to the monitor.
                        bStatus = Task.Run(() => ImportandSetSettings(serialNumber, filePath)).Result;
                    }
                }
                return bStatus;
            }
            catch (Exception e)
            {
                // Exceptions are logged, and the last status is returned instead of the exception
                // being passed on.
                Logger.LogException(e);
                return bStatus;
            }
        }
        public VCPErrorCode GetMACAddress(string serialNumber, out string macAddress)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : GetMACAddress");

            // Stays Failure unless the read or the length check below sets it to something else.
            VCPErrorCode bStatus = VCPErrorCode.Failure;
            macAddress = string.Empty;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                // Reads the string feature through the display enumerator with the monitor object.
                // For example, a 12-character result returns Success, while an empty or
                // five-character result keeps the read's own code.
                bStatus = DisplayEnumerator.ReadStringValueofVCPWithErrorCode(VCPMasterFunction.MACAddress, monitor, out macAddress);
                // A string longer than 5 characters counts as success, even if the read itself
                // returned an error code.
                if (!string.IsNullOrEmpty(macAddress) && macAddress.Length > 5)
                {
                    bStatus = VCPErrorCode.Success;
                }
            }
            else
            {
                // Unknown serial number: macAddress stays empty.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }

        /// <summary>
        /// Get the the Disconnected Firmware Update Status
        /// </summary>
        /// <param name="serialNumber">Monitor Serial number</param>
        /// <param name="status">if status = 0 it means Disconneceted Firmware Update is enabled, if status = 1 it means Disconneceted Firmware Update is disabled</param>
        /// <returns>Error Code</returns>
        public VCPErrorCode GetDisconnectedFirmwareUpdateStatus(string serialNumber, out int status)
        {
            Logger.WriteLog(EventLevel.Informational, "DisplayControlsV2 : Inside GetDisconnectedFirmwareUpdateStatus");
            VCPErrorCode errorCode = VCPErrorCode.Failure; // Initializing value
            // Stays 0 when the read fails or throws, which reads the same as the enabled state
            // described above.
            status = 0;
            try
            {
                // Only the maximum from the two-byte read is used. The first out value is
                // discarded.
                errorCode = MonitorHelper.Instance.GetVCPFeatureTwoByteMaximumValueWithErrorCode(serialNumber, VCPMasterFunction.DisconnectedFirmwareUpdate, out var _, out var brightness_value);
                if (errorCode == VCPErrorCode.Success)
                {
                    // The flag is bit 15 of the two-byte maximum value. For example, 0x8000 gives
                    // 1 and 0x7FFF gives 0.
                    status = (brightness_value >> 15) & 0x1;
                }
            }
            catch (Exception eGetDisconnectedFirmwareUpdateStatus)
            {
                // An exception is logged and the initial Failure code is returned, with status 0.
                Logger.LogException("DisplayControlsV2 : GetDisconnectedFirmwareUpdateStatus", eGetDisconnectedFirmwareUpdateStatus);
            }
            return errorCode;
        }


        /// <summary>
        /// Gets the Status of HDRModeonoff via VCP
        /// </summary>
        /// <param name="serialNumber">Monitor Serial number</param>
        /// <param name="isAvailable">Tells if HDR Status is available for this Monitor</param>
        /// <returns>Error Code</returns>
        public VCPErrorCode IsHdrOsdVcpAvailable(string serialNumber, out bool isAvailable)
        {
            var errorCode = VCPErrorCode.Failure; // Initializing value
            isAvailable = false;
            Logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside IsHdrOsdVcpAvailable");
            try
            {
                // Looks the monitor up fresh. An unknown serial number returns DisplayNotFound
                // with isAvailable false.
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitor))
                {
                    VCPErrorCode error = CheckVCPFeaturesExists(monitor, null);
                    if (error != VCPErrorCode.Success)
                    {
                        return error;
                    }

                    // Takes the first HDR master feature. Its SubFeatures list is searched below.
                    var hdrFeature = monitor.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.HDR);
                    if (hdrFeature?.SubFeatures != null)
                    {
                        // Any one of the OSD-capable HDR sub-functions is enough to mark HDR as
                        // available.
                        if (new List<VCPSubFunction>()
                        {
                            VCPSubFunction.HDROnOSD,
                            VCPSubFunction.HDROffOSD,
                            VCPSubFunction.HDRAutoOSD,
                            VCPSubFunction.HDRAutoOffOSD,
                            VCPSubFunction.HDRAutoOnWithOSD,
                        }
                        .Any(hdrFeature.SubFeatures.Contains))
                        {
                            isAvailable = true;
                            return VCPErrorCode.Success;
                        }

                        // A monitor whose HDR feature lists sub-functions, but none of the OSD
                        // ones, still gets Success, with isAvailable false.
                        isAvailable = false;
                        return VCPErrorCode.Success;
                    }
                    // Returned when the HDR feature is missing or lists no sub-functions.
                    return VCPErrorCode.FeatureNotExist;
                }
                return VCPErrorCode.DisplayNotFound;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            // Only an exception reaches this return, which gives Failure with isAvailable false.
            return errorCode;
        }

        /// <summary>
        /// A generic method to get the down stream value
        /// </summary>
        /// <param name="serialNumber">Serial Number of the device</param>
        /// <param name="vcpMasterFunction">Passes the master function.</param>
        /// <param name="downStreamValue">The value from function to obtain that.</param>
        /// <returns>error code</returns>
        public VCPErrorCode GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue)
        {
            Logger.WriteLog(EventLevel.Informational, "DisplayControlsV2 : Inside GetDownStreamValue");
            // Set to 0 first so the out value is defined when the helper throws and Failure is
            // returned.
            downStreamValue = 0;
            try
            {
                // Any continuous feature can be passed. Nothing here restricts vcpMasterFunction
                // to a particular set.
                return MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out downStreamValue);

            }
            catch (Exception eGetDownStreamValue)
            {
                Logger.LogException("DisplayControlsV2 : GetDownStreamValue", eGetDownStreamValue);
            }
            // Reached only after an exception, with downStreamValue left at 0.
            return VCPErrorCode.Failure;
        }

        /// <summary>
        /// A generic method to get the down stream value
        /// </summary>
        /// <param name="serialNumber">Serial Number of the device</param>
        /// <param name="vcpMasterFunction">Passes the master function.</param>
        /// <param name="downStreamValue">The value from function to obtain that.</param>
        /// <param name="downStreamMaxValue">The maximum possible value of the function.</param>
        /// <returns>error code</returns>
        public VCPErrorCode GetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int downStreamValue, out int downStreamMaxValue)
        {
            Logger.WriteLog(EventLevel.Informational, "DisplayControlsV2 : Inside GetDownStreamValue");
            // Both outs are set to 0 so they are defined on the exception path.
            downStreamValue = 0;
            downStreamMaxValue = 0;
            try
            {
                // Returns the value and its maximum together, like the two-out brightness read.
                return MonitorHelper.Instance.GetContinuousVCPFeatureValueWithErrorCode(serialNumber, vcpMasterFunction, out downStreamValue, out downStreamMaxValue);
            }
            catch (Exception eGetDownStreamValue)
            {
                Logger.LogException("DisplayControlsV2 : GetDownStreamValue", eGetDownStreamValue);
            }
            // Reached only after an exception: Failure with both outs at 0.
            return VCPErrorCode.Failure;
        }


        /// <summary>
        /// A generic method to set the down stream value
        /// </summary>
        /// <param name="serialNumber">Serial Number of the device</param>
        /// <param name="vcpMasterFunction">Passes the master function.</param>
        /// <param name="downStreamValue">The value from function to set the value.</param>
        /// <returns>error code</returns>
        public VCPErrorCode SetRGBDownStreamValue(string serialNumber, VCPMasterFunction vcpMasterFunction, int downStreamValue)
        {
            Logger.WriteLog(EventLevel.Informational, "DisplayControlsV2 : Inside SetDownStreamValue");
            try
            {
                // Written with no range check. Unlike SetBrightness, the maximum is not read
                // first.
                return MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, downStreamValue);
            }
            catch (Exception eSetDownStreamValue)
            {
                Logger.LogException("DisplayControlsV2 : SetDownStreamValue", eSetDownStreamValue);
            }
            // Reached only after an exception in the write.
            return VCPErrorCode.Failure;
        }
        /// <summary>
        /// Gets the user defined color preset name
        /// </summary>
        /// <param name="serialNumber">Serial Number of the device</param>
        /// <param name="userDefinedPresetEnum">function to get the userDefined Preset.</param>
        /// <param name="userDefinedPresetName">name to obtain.</param>
        /// <returns>error code</returns>
        public VCPErrorCode GetUserDefinedColorPresetName(string serialNumber, VCPMasterFunction userDefinedPresetEnum, out string userDefinedPresetName)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : GetUserDefinedColorPresetName");

            VCPErrorCode bStatus = VCPErrorCode.Failure;
            // Starts empty, and an unknown serial number leaves it empty.
            userDefinedPresetName = string.Empty;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out var monitor))
            {
                // userDefinedPresetEnum picks which string feature is read. For example, a
                // 23-character name after whitespace removal keeps the read's own code instead of
                // Success.
                bStatus = DisplayEnumerator.ReadStringValueofVCPWithErrorCode(userDefinedPresetEnum, monitor, out userDefinedPresetName);

                // Whitespace is removed before the length check.
                userDefinedPresetName = RemoveEmptyWhiteSpaces(userDefinedPresetName);

                // Success needs a name of 1 to 22 characters. Anything longer, or empty, keeps the
                // read's error code.
                if (!string.IsNullOrEmpty(userDefinedPresetName) && userDefinedPresetName.Length <= 22)
                {
                    bStatus = VCPErrorCode.Success;
                }
            }
            else
            {
                // Unknown serial number: the name stays empty.
                bStatus = VCPErrorCode.DisplayNotFound;
            }

            return bStatus;
        }


        public VCPErrorCode GetShadowVisionMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetShadowVisionMode");
            // Shadow vision is stored under the ShadowBoostModeonoffStatus feature and read as a
            // sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ShadowBoostModeonoffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetShadowVisionMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetShadowVisionMode");
            // Writes the ShadowBoostModeonoffStatus sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ShadowBoostModeonoffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetCrosshairStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetCrosshairStatus");
            // Crosshair on or off state, read from CrosshairCurrentStatusSetting.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CrosshairCurrentStatusSetting, out vcpSubFunction);
        }

        public VCPErrorCode SetCrosshairStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetCrosshairStatus");
            // Writes the crosshair on or off sub-function without checking the supported list.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CrosshairCurrentStatusSetting, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetCrosshairOption(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetCrosshairOption");
            // The crosshair option is held in the CrosshairStepping feature.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CrosshairStepping, out vcpSubFunction);
        }

        public VCPErrorCode SetCrosshairOption(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetCrosshairOption");
            // Writes the crosshair option sub-function to CrosshairStepping.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CrosshairStepping, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetCrosshairColor(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetCrosshairColor");
            // Crosshair colour is read from CrosshairCurrentColorSettingStatus as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CrosshairCurrentColorSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetCrosshairColor(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetCrosshairColor");
            // Writes the crosshair colour sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CrosshairCurrentColorSettingStatus, serialNumber, vcpSubFunction);
        }

        private VCPErrorCode ImportandSetSettings(string serialNumber, string filepath)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DispalyControlsV2 : ImportandSetSettings");
            // Stays Failure for a file with only a header line, since no line is applied.
            VCPErrorCode bStatus = VCPErrorCode.Failure;
            try
            {
                // Skip(1) drops the header written by SaveSettings. Lines are applied in file
                // order, and only the last line's result is returned.
                File.ReadAllLines(filepath).Skip(1).Select(v => ImportValues.FromCSV(v)).ToList().ForEach(x =>
                {
                    // The type column is compared as text with the enum name. Any value other than
                    // Continuous is sent as a non-continuous sub-function.
                    if (x.FeatureType.Equals(FeatureType.Continuous.ToString()))
                    {
                        // The parsed FeatureName selects which feature is written, and the saved
                        // integer is sent as the continuous value.
                        bStatus = MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(x.FeatureName, serialNumber, x.FeatureValue);
                    }
                    else
                    {
                        // The saved integer is cast back to VCPSubFunction, so the non-continuous
                        // path relies on the enum values matching what SaveSettings read from the
                        // device.
                        bStatus = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(x.FeatureName, serialNumber, (VCPSubFunction)x.FeatureValue);
                    }

                });

                return bStatus;
            }
            catch (Exception e)
            {
                // A parse or write exception stops the remaining lines. Lines already applied stay
                // changed on the monitor.
                Logger.LogException(e);
                return bStatus;
            }
        }

        public VCPErrorCode GetEnhancePlusStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetEnhancePlusStatus");
            // Reads the HPEnhance feature as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HPEnhance, out vcpSubFunction);
        }

        public VCPErrorCode SetEnhancePlusStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetEnhancePlusStatus");
            // Writes the HPEnhance sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HPEnhance, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetMessageTimersColor(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMessageTimersColor");
            // Timer text colour is read from CurrentTimerTextColorStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentTimerTextColorStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetMessageTimersColor(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMessageTimersColor");
            // Writes the timer text colour sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentTimerTextColorStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetMessageTimersLocation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMessageTimersLocation");
            // Timer on-screen position, read from CurrentTimerLocationStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentTimerLocationStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetMessageTimersLocation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMessageTimersLocation");
            // Writes the timer position sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentTimerLocationStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetCurrentCountdownTimerStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetCurrentCountdownTimerStatus");
            // The countdown time is exchanged as a sub-function from
            // CurrentCountdownTimerTimeStatus, not as a continuous number.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentCountdownTimerTimeStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetCurrentCountdownTimerStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetCurrentCountdownTimerStatus");
            // Writes the countdown time as a sub-function, so only values the enum defines can be
            // sent.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentCountdownTimerTimeStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetMessageTimersSelection(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMessageTimersSelection");
            // Which message or timer is selected, read from CurrentMessageSelectionStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentMessageSelectionStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetMessageTimersSelection(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMessageTimersSelection");
            // Writes the message or timer selection sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentMessageSelectionStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetMessageTimersStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMessageTimersStatus");
            // Reads the message timer's on or off state from MessageTimerCurrentOnOffStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.MessageTimerCurrentOnOffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetMessageTimersStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMessageTimersSelection");
            // Writes the message timer on or off sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MessageTimerCurrentOnOffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetHideTimerDataStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetHideTimerDataStatus");

            // Reads whether timer data is hidden, from HideTimerDataCurrentSettingStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.HideTimerDataCurrentSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetHideTimerDataStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetHideTimerDataStatus");
            // Writes the hide-timer-data sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.HideTimerDataCurrentSettingStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetFPSLocation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetFPSLocation");

            // FPS counter position, read from CurrentFPSLocationSettingStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentFPSLocationSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetFPSLocation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetFPSLocation");
            // Writes the FPS counter position sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentFPSLocationSettingStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetFPSStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetFPSStatus");
            // FPS counter on or off state, read from CurrentFPSOnOffStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentFPSOnOffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetFPSStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetFPSStatus");
            // Writes the FPS counter on or off sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentFPSOnOffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetMPRTStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetMPRTStatus");
            // Reads the MPRTSettingStatus feature as a sub-function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.MPRTSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetMPRTStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetMPRTStatus");
            // Writes the MPRTSettingStatus sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.MPRTSettingStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetFPSColor(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetFPSColor");
            // FPS counter text colour, read from CurrentFPStextcolorStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CurrentFPStextcolorStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetFPSColor(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetFPSColor");
            // Writes the FPS text colour sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CurrentFPStextcolorStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetEdgePrecision(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetEdgePrecision");
            // Edge precision maps to EdgeEnhancementonoffStatus on the device.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.EdgeEnhancementonoffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetEdgePrecision(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetEdgePrecision");
            // Writes the EdgeEnhancementonoffStatus sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.EdgeEnhancementonoffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetOLEDProtectionStaticScreenDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetOLEDProtectionStaticScreenDetectionStatus");
            // OLED static screen detection state, read from OLEDStaticScreenonoffStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.OLEDStaticScreenonoffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetOLEDProtectionStaticScreenDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetOLEDProtectionStaticScreenDetectionStatus");
            // Writes the OLED static screen detection sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.OLEDStaticScreenonoffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetOLEDProtectionLowerThirdDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetOLEDProtectionLowerThirdDetectionStatus");

            // OLED lower-third detection state, read from OLEDLowerThirdonoffStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.OLEDLowerThirdonoffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetOLEDProtectionLowerThirdDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetOLEDProtectionLowerThirdDetectionStatus");

            // Writes the OLED lower-third detection sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.OLEDLowerThirdonoffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetOLEDProtectionLetterboxSplitScreenDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetOLEDProtectionLetterboxSplitScreenDetectionStatus");
            // OLED letterbox and split-screen detection state, read from
            // OLEDLetterboxSplitScreenonoffStatus.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetOLEDProtectionLetterboxSplitScreenDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetOLEDProtectionLetterboxSplitScreenDetectionStatus");
            // Writes the OLED letterbox detection sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetUSBHubConnectedStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetUSBHubConnectedStatus");
            // Default is what the caller receives together with ReadingError for an unsupported
            // feature.
            vcpSubFunction = VCPSubFunction.Default;

            // Only the two hub status features are accepted. Any other feature returns
            // ReadingError without touching the device.
            if (vcpMasterFunction == VCPMasterFunction.USBHubOneStatus)
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.USBHubOneStatus, out vcpSubFunction);
            }
            else if (vcpMasterFunction == VCPMasterFunction.USBHubTwoStatus)
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.USBHubTwoStatus, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode ResetOSDMenu(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : ResetOSDMenu");
            // vcpSubFunction decides what Reset clears, as with ResetAudioMenu in
            // ExecuteAudioReset or ResetBrightnessMenu in the brightness reset.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.Reset, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetUSBAudioStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetUSBAudioStatus");
            // USB audio state is read from the USBCAudio feature.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.USBCAudio, out vcpSubFunction);
        }

        public VCPErrorCode SetUSBAudioStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetUSBAudioStatus");
            // Writes the USBCAudio sub-function as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.USBCAudio, serialNumber, vcpSubFunction);
        }

        public VCPErrorCode GetExternalLightingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingStatus");
            vcpSubFunction = VCPSubFunction.Default;

            // The zone getters and setters below accept only their own Zone1 and Zone2 features.
            // Any other feature returns ReadingError for a get or WritingError for a set, without
            // touching the device.
            if ((vcpMasterFunction == VCPMasterFunction.Zone1CurrentOnOffStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2CurrentOnOffStatus))
            {
                // The caller's feature is passed through, so Zone1 and Zone2 share this one call.
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingStatus");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1CurrentOnOffStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2CurrentOnOffStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingColorCycle(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingColorCycle");
            // Default is returned together with ReadingError for any feature other than the two
            // colour-cycle ones.
            vcpSubFunction = VCPSubFunction.Default;

            if ((vcpMasterFunction == VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingColorCycle(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingColorCycle");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingScreenGlow(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingScreenGlow");
            // Default is returned together with ReadingError for any feature other than the two
            // screen-glow ones.
            vcpSubFunction = VCPSubFunction.Default;

            if ((vcpMasterFunction == VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingScreenGlow(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingScreenGlow");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingTaskLightStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingTaskLightStatus");
            // Default is returned together with ReadingError for any feature other than the two
            // task-light ones.
            vcpSubFunction = VCPSubFunction.Default;

            if ((vcpMasterFunction == VCPMasterFunction.Zone1TaskLightCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2TaskLightCurrentSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingTaskLightStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingTaskLightStatus");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1TaskLightCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2TaskLightCurrentSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingColorGain(string serialNumber, Zone zone, out List<int> gainList)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingColorGain");

            // Filled in red, green, blue order. If a read fails partway, the list holds only the
            // channels read so far.
            gainList = new List<int>(3);

            // The three-entry array fixes the red, green, blue read order used to fill gainList.
            VCPMasterFunction[] gainFunctions;
            switch (zone)
            {
                case Zone.Zone1:
                    gainFunctions = new VCPMasterFunction[]
                        {
                            VCPMasterFunction.Zone1RedGain,
                            VCPMasterFunction.Zone1GreenGain,
                            VCPMasterFunction.Zone1BlueGain
                        };
                    break;
                case Zone.Zone2:
                    gainFunctions = new VCPMasterFunction[]
                        {
                            VCPMasterFunction.Zone2RedGain,
                            VCPMasterFunction.Zone2GreenGain,
                            VCPMasterFunction.Zone2BlueGain
                        };
                    break;
                default:
                    // A zone other than Zone1 or Zone2 fails before any read, leaving the list
                    // empty.
                    return VCPErrorCode.Failure;
            }

            foreach (VCPMasterFunction gainFunction in gainFunctions)
            {
                // Each channel is its own continuous read. A failure returns that read's code at
                // once.
                VCPErrorCode error = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, gainFunction, out int gain);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }
                gainList.Add(gain);
            }

            // Reached only when all three reads succeed, so gainList then holds exactly three
            // values.
            return VCPErrorCode.Success;
        }

        public VCPErrorCode SetExternalLightingColorGain(string serialNumber, Zone zone, List<int> gainList)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingColorGain");

            // Exactly three gains are required, in red, green, blue order. A null list also fails
            // here.
            if (gainList?.Count != 3)
            {
                // For example, a two-entry list returns Failure before the zone is even examined.
                return VCPErrorCode.Failure;
            }

            // Same channel order as the getter, so a list read by GetExternalLightingColorGain can
            // be written back unchanged.
            VCPMasterFunction[] gainFunctions;
            switch (zone)
            {
                case Zone.Zone1:
                    gainFunctions = new VCPMasterFunction[]
                        {
                            VCPMasterFunction.Zone1RedGain,
                            VCPMasterFunction.Zone1GreenGain,
                            VCPMasterFunction.Zone1BlueGain
                        };
                    break;
                case Zone.Zone2:
                    gainFunctions = new VCPMasterFunction[]
                        {
                            VCPMasterFunction.Zone2RedGain,
                            VCPMasterFunction.Zone2GreenGain,
                            VCPMasterFunction.Zone2BlueGain
                        };
                    break;
                default:
                    // Any other zone fails before anything is written.
                    return VCPErrorCode.Failure;
            }

            // Each channel is checked and written in turn. A bad value or failed write stops the
            // loop, but channels already written stay changed on the monitor.
            for (int i = 0; i < gainList.Count; i++)
            {
                // Ensure that the gain is between 0 and 255
                if ((gainList[i] < 0) || (gainList[i] > 255))
                {
                    // For example, {10, 300, 20} writes red = 10, then stops at green with Failure
                    // and leaves blue unchanged.
                    return VCPErrorCode.Failure;
                }

                // gainFunctions[i] pairs each list index with its channel, so index 0 is always
                // red.
                VCPErrorCode error = MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(gainFunctions[i], serialNumber, gainList[i]);
                if (error != VCPErrorCode.Success)
                {
                    return error;
                }
            }

            // Reached only after all three channels pass the range check and are written.
            return VCPErrorCode.Success;
        }

        public VCPErrorCode GetExternalBreathingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalBreathingStatus");
            vcpSubFunction = VCPSubFunction.Default;

            // Only the two zone breathing features are accepted. Any other feature gets
            // ReadingError and a Default sub-function.
            if ((vcpMasterFunction == VCPMasterFunction.Zone1BreathingCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2BreathingCurrentSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalBreathingStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalBreathingStatus");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1BreathingCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2BreathingCurrentSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingCurrentLEDBrightness(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingCurrentLEDBrightness");
            vcpSubFunction = VCPSubFunction.Default;

            // The LED brightness is exchanged as a sub-function, not a continuous level, for both
            // zones.
            if ((vcpMasterFunction == VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingCurrentLEDBrightness(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingCurrentLEDBrightness");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus))
            {
                // Writes the LED brightness sub-function for whichever of the two zone features is
                // passed.
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingBreathingSpeed(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingBreathingSpeed");
            vcpSubFunction = VCPSubFunction.Default;

            // The breathing speed is a sub-function for each zone. Any other feature gets
            // ReadingError.
            if ((vcpMasterFunction == VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingBreathingSpeed(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingBreathingSpeed");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingTaskStaticColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingTaskStaticColorStatus");
            vcpSubFunction = VCPSubFunction.Default;

            // Static colour on or off state. Only the two zone features are accepted.
            if ((vcpMasterFunction == VCPMasterFunction.Zone1StaticColorOnOffStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2StaticColorOnOffStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingTaskStaticColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingTaskStaticColorStatus");
            if ((vcpMasterFunction == VCPMasterFunction.Zone1StaticColorOnOffStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2StaticColorOnOffStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingTaskStaticColor(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingTaskStaticColor");
            vcpSubFunction = VCPSubFunction.Default;

            // Zone 1's static colour feature is StaticMenuCurrentColorSettingStatus, without a
            // Zone1 prefix, paired with the Zone2-prefixed feature.
            if ((vcpMasterFunction == VCPMasterFunction.StaticMenuCurrentColorSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingTaskStaticColor(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingTaskStaticColor");
            // The setter accepts the same unprefixed zone 1 feature and the Zone2 feature. Any
            // other feature gets WritingError.
            if ((vcpMasterFunction == VCPMasterFunction.StaticMenuCurrentColorSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingTaskRandomColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingTaskRandomColorStatus");
            vcpSubFunction = VCPSubFunction.Default;

            // The random colour state uses RandomColorSettingStatus for zone 1 and a
            // Zone2-prefixed feature for zone 2.
            if ((vcpMasterFunction == VCPMasterFunction.RandomColorSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2RandomColorSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingTaskRandomColorStatus(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingTaskRandomColorStatus");
            if ((vcpMasterFunction == VCPMasterFunction.RandomColorSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2RandomColorSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingTaskRandomColorTime(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingTaskRandomColorTime");
            vcpSubFunction = VCPSubFunction.Default;

            // The random colour time uses RandomMenuCurrentTimeSettingStatus for zone 1 and the
            // Zone2-prefixed feature for zone 2.
            if ((vcpMasterFunction == VCPMasterFunction.RandomMenuCurrentTimeSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus))
            {
                return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, vcpMasterFunction, out vcpSubFunction);
            }
            return VCPErrorCode.ReadingError;
        }

        public VCPErrorCode SetExternalLightingTaskRandomColorTime(string serialNumber, VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingTaskRandomColorTime");
            if ((vcpMasterFunction == VCPMasterFunction.RandomMenuCurrentTimeSettingStatus) || (vcpMasterFunction == VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus))
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(vcpMasterFunction, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingApplySettingAllZones(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingApplySettingAllZones");
            // The apply-to-all-zones state is read with no sub-function filtering, unlike its
            // setter.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ApplytoAllZonesCurrentValueStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetExternalLightingApplySettingAllZones(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingApplySettingAllZones");
            // Only the ApplytoAllZones on and off values are accepted. Anything else returns
            // WritingError.
            if ((vcpSubFunction == VCPSubFunction.ApplytoAllZonesOff) || (vcpSubFunction == VCPSubFunction.ApplytoAllZonesOn))
            {
                // Only ApplytoAllZonesOff or ApplytoAllZonesOn reach the device.
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ApplytoAllZonesCurrentValueStatus, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }

        public VCPErrorCode GetExternalLightingApplySettingCopyZone1(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : GetExternalLightingApplySettingCopyZone1");
            // The copy-zone-1 state is read with no value filtering, unlike its setter.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.CopyZone1CurrentValueStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetExternalLightingApplySettingCopyZone1(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, $"Inside DisplayControlsV2 : SetExternalLightingApplySettingCopyZone1");
            // Only the CopyZone1 on and off values are accepted. Anything else returns
            // WritingError.
            if ((vcpSubFunction == VCPSubFunction.CopyZone1Off) || (vcpSubFunction == VCPSubFunction.CopyZone1On))
            {
                // Only CopyZone1Off or CopyZone1On reach the device.
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.CopyZone1CurrentValueStatus, serialNumber, vcpSubFunction);
            }
            return VCPErrorCode.WritingError;
        }
    }
}
