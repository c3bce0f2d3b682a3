/*
 * Reads, lists and changes a monitor's colour preset over VCP, and turns low blue light on either
 * directly or on a daily schedule through Windows Task Scheduler. Each operation first looks up a
 * MonitorInfo by serial number through MonitorHelper. Where an operation needs feature lists, it
 * fills them once through FillMonitorVcpDetails and the DisplayEnumerator. Legacy monitors spread
 * presets over three master features (ColorGamut, ViewingModes and SelectColorPreset), while other
 * monitors use NonLegacyViewingModes alone, so most methods branch on IsLegacy. Scheduling
 * registers an on task and an off task per monitor, each with a "serial|preset" argument, and
 * DisableLowBlueLightScheduler deletes them by the same names. The constructor subscribes
 * ProcessLBLScheduleMessage to scheduler messages, which it splits in that same shape and applies.
 */
#region Using Directives
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalControl.Log;
#endregion

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// Keeps no per-monitor state of its own beyond the scheduler name and culture from its last
    /// call; monitor data lives in the MonitorInfo objects that MonitorHelper returns.
    /// </summary>
    public class ColorPresetHandler: IColorPresetHandler
    {
        #region Private Variables
        private ILogger _logger;
        private readonly DisplayEnumerator _displayEnumerator;
        /// <summary>
        /// Name of the task most recently registered by SaveLBLTaskSchedule; every call overwrites
        /// it, so it only ever reflects the latest on or off task.
        /// </summary>
        private string _currentSchedulerName;
        /// <summary>
        /// Refreshed from CultureInfo.CurrentCulture before each parse, so AM/PM designators follow
        /// the culture at call time rather than at construction.
        /// </summary>
        private CultureInfo _currentCultureInfo;
        /// <summary>
        /// A 12-hour clock with the AM/PM designator directly after the minutes, e.g. "07:45PM";
        /// on/off strings must match it exactly or ParseExact throws FormatException.
        /// </summary>
        private string _dateTimeFormat = "hh:mmtt";


        /// <summary>
        /// Presets counted as low blue light on legacy monitors; IsLowBlueLightSupported,
        /// GetLowBlueLightStatus and ScheduleLowBlueLight check this list first. Those checks do
        /// not test IsLegacy, so a non-legacy monitor whose current preset appears here is also
        /// treated as low blue light.
        /// </summary>
        private List<VCPSubFunction> availableLegacyLowBlueLightColors = new List<VCPSubFunction>()
        {
            VCPSubFunction.LegacyLowBlueLight,
            VCPSubFunction.LegacyNight,
            VCPSubFunction.LegacyReading,
            VCPSubFunction.Reading,
            VCPSubFunction.TrNight,
            VCPSubFunction.ColorPresetLowBlueLight
        };

        /// <summary>
        /// Low blue light presets for non-legacy monitors; also one of three filters that decide
        /// which NonLegacyViewingModes values GetSupportedColorPresetValues reports.
        /// </summary>
        private List<VCPSubFunction> availableNonLegacyLowBlueLightColors = new List<VCPSubFunction>()
        {
            VCPSubFunction.SDRLowBlueLight,
            VCPSubFunction.ReadingMode,
            VCPSubFunction.Night
        };
        /// <summary>
        /// User calibration and colour-space presets; on non-legacy monitors a reported preset must
        /// appear here, in the low blue light list or in NonLegacyTraditionalColorList to be
        /// offered as supported.
        /// </summary>
        private List<VCPSubFunction> availableUserCalibColors = new List<VCPSubFunction>()
        {
            VCPSubFunction.UserCalib1,
            VCPSubFunction.UserCalib2,
            VCPSubFunction.UserCalib3,
            VCPSubFunction.UserCalib4,
            VCPSubFunction.UserCalib5,
            VCPSubFunction.UserCalib6,
            VCPSubFunction.UserCalib7,
            VCPSubFunction.UserCalib8,
            VCPSubFunction.UserCalib9,
            VCPSubFunction.UserCalib10,
            VCPSubFunction.UserCalib11,
            VCPSubFunction.UserCalib12,
            VCPSubFunction.UserCalib13,
            VCPSubFunction.UserCalib14,
            VCPSubFunction.UserCalib15,
            VCPSubFunction.UserCalib16,
            VCPSubFunction.DisplayP3,
            VCPSubFunction.DesignforprintsRGBD50,
            VCPSubFunction.DesignforwebsRGBD65,
            VCPSubFunction.PhotographyP3D65,
            VCPSubFunction.HDvideoBT709,
            VCPSubFunction.sRGBD50,
            VCPSubFunction.BT709D65,
            VCPSubFunction.BT601,
            VCPSubFunction.P3D65,
            VCPSubFunction.AdobeRGBD50,
            VCPSubFunction.AdobeRGBD65,
            VCPSubFunction.BT2020,
            VCPSubFunction.sRGBD65,
            VCPSubFunction.EPD,
            VCPSubFunction.DICOM,
            VCPSubFunction.SRGB,
            VCPSubFunction.AdobeRGB,
            VCPSubFunction.BT709,
            VCPSubFunction.ITURBT2100,
            VCPSubFunction.PQ2084HDR10,
            VCPSubFunction.HLG
        };

        /// <summary>
        /// Ordinary picture modes for non-legacy monitors; the order here does not affect results,
        /// since Intersect keeps the order of the monitor's own list.
        /// </summary>
        private List<VCPSubFunction> NonLegacyTraditionalColorList = new List<VCPSubFunction>()
        {
            VCPSubFunction.FullNative,
            VCPSubFunction.SDRCustom1,
            VCPSubFunction.SDRCustom2,
            VCPSubFunction.SDRCustom3,
            VCPSubFunction.SDRCustom4,
            VCPSubFunction.SDRCustom5,
            VCPSubFunction.Warm,
            VCPSubFunction.Cool,
            VCPSubFunction.Neutral,
            VCPSubFunction.Standard,
            VCPSubFunction.Gaming,
            VCPSubFunction.Cinema,
            VCPSubFunction.Multimedia,
            VCPSubFunction.Photo,
            VCPSubFunction.HPEnhance,
            VCPSubFunction.CustomRGB,
            VCPSubFunction.GameRemasterMode,
            VCPSubFunction.ColorMatch,
            VCPSubFunction.Racing,
            VCPSubFunction.GSYNCEsports,
            VCPSubFunction.Sports,
            VCPSubFunction.ECO,
            VCPSubFunction.FPS,
            VCPSubFunction.RPG,
            VCPSubFunction.RTS
        };
        /// <summary>
        /// Gives derived types in the same assembly read access to the logger without letting them
        /// replace it.
        /// </summary>
        private protected ILogger Logger => _logger;
        #endregion

        #region Constructor

        public ColorPresetHandler(ILogger logger, DisplayEnumerator displayEnumerator)
        {
            _logger = logger;
            _displayEnumerator = displayEnumerator;
            // The delegate references this instance, so the singleton keeps it reachable, and
            // every constructed handler receives and applies every scheduler message.
            EventWindowHandler.Instance.LBLSchedulerMessageEvent += ProcessLBLScheduleMessage;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Merges the presets a monitor offers into one list without duplicates. Legacy monitors
        /// contribute every sub-feature of ColorGamut, ViewingModes and SelectColorPreset. Other
        /// monitors contribute only those NonLegacyViewingModes values found in the traditional,
        /// low blue light or user calibration lists, in that group order. The return value only
        /// says whether the monitor was found: a monitor without VCP features still returns true
        /// with an empty list.
        /// </summary>
        public bool GetSupportedColorPresetValues(string serialNumber, out List<VCPSubFunction> currentColorPresets)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetSupportedColorPresetValues");
            currentColorPresets = new List<VCPSubFunction>();
            MonitorInfo monitorModel;
            bool retVal = MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel);
            // Fills the feature lists before the branches below read them; it only queries the
            // display while the master feature list is still empty.
            FillMonitorVcpDetails(monitorModel);
            if (retVal == true)
            {
                if (monitorModel?.VCPMasterFeatures != null)
                {
                    if (monitorModel.IsLegacy == true)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetSupportedColorPresetValues - {monitorModel.SerialNumber} is a Legacy monitor");

                        // A master feature that the monitor lacks yields null and is skipped, so a
                        // legacy monitor with only ViewingModes still gets a list.
                        List<VCPSubFunction> colorGamutColors = monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.ColorGamut)?.SubFeatures; 
                        List<VCPSubFunction> viewingModesColors = monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.ViewingModes)?.SubFeatures;
                        List<VCPSubFunction> selectedColorPresets = monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.SelectColorPreset)?.SubFeatures;
                       
                            if (colorGamutColors != null)
                            {
                                currentColorPresets.AddRange(colorGamutColors);
                            }
                            if (viewingModesColors != null)
                            {
                                currentColorPresets.AddRange(viewingModesColors);
                            }
                            if (selectedColorPresets != null)
                            {
                                currentColorPresets.AddRange(selectedColorPresets);
                            }
                        // A preset can sit under more than one master feature; Distinct keeps its
                        // first occurrence, so [A, B] from ColorGamut plus [B, C] from
                        // ViewingModes gives [A, B, C].
                        currentColorPresets = currentColorPresets.Distinct().ToList();
                        return retVal;
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetSupportedColorPresetValues - {monitorModel.SerialNumber} is a Non-Legacy monitor");

                        var curColors = monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.NonLegacyViewingModes)?.SubFeatures;
                        if (curColors != null)
                        {
                            // Intersect keeps the monitor's own order within each group and drops
                            // values outside the filter. For example, reported [Night, Warm, Q]
                            // with Q in no list gives traditional [Warm] and low blue light
                            // [Night], so the result is [Warm, Night] and Q is never offered.
                            List<VCPSubFunction> availableNonLegacytraditionaColors = curColors.Intersect(NonLegacyTraditionalColorList).ToList();
                            List<VCPSubFunction> availableNonLegacyLowBlueLightsColors = curColors.Intersect(availableNonLegacyLowBlueLightColors).ToList();
                            List<VCPSubFunction> availableNonLegacyUserCalibColors = curColors.Intersect(availableUserCalibColors).ToList();
                            if (availableNonLegacytraditionaColors != null)
                            {
                                currentColorPresets.AddRange(availableNonLegacytraditionaColors);
                            }
                            if(availableNonLegacyLowBlueLightsColors != null)
                            {
                                currentColorPresets.AddRange(availableNonLegacyLowBlueLightsColors);
                            }
                            if (availableNonLegacyUserCalibColors != null)
                            {
                                currentColorPresets.AddRange(availableNonLegacyUserCalibColors);
                            }
                            currentColorPresets = currentColorPresets.Distinct().ToList();
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the active preset. On legacy monitors it reads ColorGamut, ViewingModes and
        /// SelectColorPreset in that order, and the first non-Default value wins with true. If all
        /// three read Default, the out value is Default and the result is whatever the
        /// SelectColorPreset read returned. Non-legacy monitors read NonLegacyViewingModes once. An
        /// unknown serial gives false and Default.
        /// </summary>
        public bool GetColorPresetValue(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetColorPresetValue");
            bool retVal = false;
            vcpSubFunction = VCPSubFunction.Default;
            MonitorInfo monitorModel;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel))
            {
                if (monitorModel.IsLegacy == true)
                {
                    _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetColorPresetValue : {monitorModel.SerialNumber} is a legacy monitor");
                    // A Default value from one master feature moves the search on to the next
                    // feature rather than ending it.
                    retVal = MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.ColorGamut, out vcpSubFunction);
                    if (vcpSubFunction != VCPSubFunction.Default)
                    {
                        return true;
                    }
                    retVal = MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.ViewingModes , out vcpSubFunction);
                    if (vcpSubFunction != VCPSubFunction.Default)
                    {
                        return true;
                    }
                    retVal = MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.SelectColorPreset, out vcpSubFunction);
                    if (vcpSubFunction != VCPSubFunction.Default)
                    {
                        return true;
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetColorPresetValue : {monitorModel.SerialNumber} is a Non-legacy monitor");
                    return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.NonLegacyViewingModes, out vcpSubFunction);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Applies a preset only when the monitor lists it among its VCP sub-features; otherwise
        /// nothing is written and the method returns false. Legacy monitors also need the right
        /// master feature, chosen by which feature's list holds the preset.
        /// </summary>
        public bool SetColorPresetValue(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetColorPresetValue");
            bool retVal = false;
            MonitorInfo monitorModel;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel))
            {
                FillMonitorVcpDetails(monitorModel);
                var subFeatures = monitorModel.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == vcpSubFunction);
                if (subFeatures != null && monitorModel.VCPMasterFeatures != null)
                {
                    if (monitorModel.IsLegacy == true)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetColorPresetValue : {monitorModel.SerialNumber} is a legacy monitor");
                        // Fallback when no legacy master feature lists the preset. The checks
                        // below have no else, so a later match overrides an earlier one: a preset
                        // listed under both ColorGamut and SelectColorPreset is written through
                        // SelectColorPreset.
                        VCPMasterFunction masterFeature = VCPMasterFunction.ViewingModes;
                        if (monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.ColorGamut)?.SubFeatures?.Contains(vcpSubFunction) == true)
                        {
                            masterFeature = VCPMasterFunction.ColorGamut;
                        }
                        if (monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.ViewingModes)?.SubFeatures?.Contains(vcpSubFunction) == true)
                        {
                            masterFeature = VCPMasterFunction.ViewingModes;
                        }
                        if (monitorModel.VCPMasterFeatures.FirstOrDefault(x => x.MasterFeature == VCPMasterFunction.SelectColorPreset)?.SubFeatures?.Contains(vcpSubFunction) == true)
                        {
                            masterFeature = VCPMasterFunction.SelectColorPreset;
                        }
                        retVal = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(masterFeature, vcpSubFunction, monitorModel);
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetColorPresetValue : {monitorModel.SerialNumber} is a Non-legacy monitor");
                        // Non-legacy monitors keep every preset under a single master feature, so
                        // no lookup is needed.
                        retVal = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.NonLegacyViewingModes, vcpSubFunction, monitorModel); ;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Pass-throughs to MonitorHelper for RGB gain. The on/off status is read as a
        /// non-continuous feature, and gain values are continuous features read or written under
        /// whatever master function the caller passes.
        /// </summary>
        public bool GetRGBGainControlStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetRGBGainControlStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.RGBGainControl, out vcpSubFunction);
        }
        public bool GetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetRGBGainValue");
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, vcpMasterFunction, out value);
        }
        /// <summary>
        /// Same read as above, also returning the feature's maximum value from MonitorHelper.
        /// </summary>
        public bool GetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetRGBGainValue");
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, vcpMasterFunction, out value, out maxValue);
        }
        public bool SetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, int value)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetRGBGainValue");
            // MonitorHelper takes the master function before the serial number here, the reverse
            // of the getters.
            return MonitorHelper.Instance.SetContinuousVCPFeatureValue(vcpMasterFunction, serialNumber, value);
        }

        /// <summary>
        /// True when any supported preset appears in either low blue light list. The legacy list is
        /// checked first only to pick the log message, since both branches set the same result.
        /// </summary>
        public bool IsLowBlueLightSupported(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : IsLowBlueLightSupported");
            bool isSupported = false;
            if (GetSupportedColorPresetValues(serialNumber, out List<VCPSubFunction> vcpSubFunction) == true)
            {
                if (vcpSubFunction != null)
                {
                    if (availableLegacyLowBlueLightColors.Intersect(vcpSubFunction).ToList().Count > 0)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : IsLowBlueLightSupported :{serialNumber} - Legacy monitor supports low blue light ");
                        isSupported = true;
                    }
                    else if (availableNonLegacyLowBlueLightColors.Intersect(vcpSubFunction).ToList().Count > 0)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : IsLowBlueLightSupported :{serialNumber} - Non-legacy monitor supports low blue light ");
                        isSupported = true;
                    }
                }
            }
            return isSupported;
        }

        /// <summary>
        /// Reports the current preset only when it is in a low blue light list; any other preset,
        /// or a failed read, gives false and Default. Both lists are checked whatever kind of
        /// monitor it is.
        /// </summary>
        public bool GetLowBlueLightStatus(string serialNumber, out VCPSubFunction lblValue)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetLowBlueLightStatus");
            bool retVal = false;
            lblValue = VCPSubFunction.Default;
            if (this.GetColorPresetValue(serialNumber, out VCPSubFunction curColorPreset) == true)
            {
                    if(availableLegacyLowBlueLightColors.Contains(curColorPreset))
                    {
                        lblValue = curColorPreset;
                        retVal = true;
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetLowBlueLightStatus : LBLValue : {curColorPreset}");
                    }
                    else if (availableNonLegacyLowBlueLightColors.Contains(curColorPreset))
                    {
                        lblValue = curColorPreset;
                        retVal = true;
                        _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetLowBlueLightStatus : LBLValue : {curColorPreset}");
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Switches the monitor to the preset chosen by GetLBLPreset through SetColorPresetValue.
        /// It returns false when the monitor is unknown, offers no low blue light preset, or the
        /// write fails.
        /// </summary>
        public bool EnableLowBlueLight(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetLowBlueLightStatus");
            bool isLBLEnabled = false;
            MonitorInfo monitorModel;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel))
            {
                // GetLBLPreset fills the VCP details itself, so no fill is needed before this
                // call.
                VCPSubFunction vcpValue = GetLBLPreset(monitorModel);
                _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetLowBlueLightStatus : LBLValue : {vcpValue}");
                if (vcpValue != VCPSubFunction.Default)
                {
                    isLBLEnabled = SetColorPresetValue(serialNumber, vcpValue);
                    _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SetLowBlueLightStatus - {isLBLEnabled}");
                }
            }
            return isLBLEnabled;
        }

        /// <summary>
        /// Registers two daily tasks: one at onTime that applies a low blue light preset, and one
        /// at offTime that restores the preset active now. With Default, the preset comes from
        /// GetLBLPreset; an explicit preset must be in a low blue light list and supported by this
        /// monitor. Failed time checks, an unknown monitor, no usable preset or a current preset
        /// reading Default all return false without registering anything.
        /// </summary>
        public bool ScheduleLowBlueLight(string serialNumber, string onTime, string offTime, DateTime endDate, VCPSubFunction vcpSubFunction = VCPSubFunction.Default)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : ScheduleLowBlueLight");
            bool isScheduled = false;
            MonitorInfo monitorModel;

            // CheckDateandTime runs first, so malformed time strings throw FormatException before
            // the monitor is even looked up.
            if (CheckDateandTime(onTime, offTime, endDate) && MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel))
            {
                FillMonitorVcpDetails(monitorModel);
                // availLBLColors holds every supported preset, not only low blue light ones; it is
                // consulted only when the caller passes an explicit preset.
                GetSupportedColorPresetValues(serialNumber, out List<VCPSubFunction> availLBLColors);
                if (vcpSubFunction == VCPSubFunction.Default)
                {
                    vcpSubFunction =GetLBLPreset(monitorModel);
                    _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : ScheduleLowBlueLight : LBLValue - {vcpSubFunction}");
                }
                else
                {
                    // An explicit preset must belong to a low blue light list, so Warm is rejected
                    // here even if the monitor supports it. It must then also be in the monitor's
                    // supported list.
                    if (!availableLegacyLowBlueLightColors.Contains(vcpSubFunction) && !availableNonLegacyLowBlueLightColors.Contains(vcpSubFunction))
                    {
                        return isScheduled;
                    }
                    else
                    {
                        if (!availLBLColors.Contains(vcpSubFunction))
                        {
                            return isScheduled;
                        }
                    }
                }

                // Still Default at this point only when GetLBLPreset found no low blue light
                // preset on the monitor.
                if (vcpSubFunction == VCPSubFunction.Default)
                {
                    return isScheduled;
                }
                // The preset active at scheduling time is what the off task restores; if it reads
                // Default, no tasks are registered and the method returns false.
                GetColorPresetValue(monitorModel.SerialNumber, out VCPSubFunction curSelectedLBL);
                if(curSelectedLBL != VCPSubFunction.Default)
                {
                    // Both tasks share endDate, so both stop firing after the same last day.
                    SaveLBLTaskSchedule(true, monitorModel, vcpSubFunction, onTime, endDate);
                    SaveLBLTaskSchedule(false, monitorModel, curSelectedLBL, offTime, endDate);
                    isScheduled = true;
                }
                _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : ScheduleLowBlueLight : Status - {isScheduled}");
            }
            return isScheduled;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Parses both times as times on today's date, because ParseExact fills in the current date
        /// when the format has none. If endDate is today, both times must still be ahead and off
        /// must follow on: at 8:00 PM, on "09:00PM" with off "10:00PM" passes, while off "08:30PM"
        /// fails. For a later endDate only the date is checked, so off may be earlier than on.
        /// </summary>
        private bool CheckDateandTime(string onTime, string offTime, DateTime endDate)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : CheckDateandTime");
            _currentCultureInfo = CultureInfo.CurrentCulture;
            DateTime tempOnTime = DateTime.ParseExact(onTime, _dateTimeFormat, _currentCultureInfo);
            DateTime tempOffTime = DateTime.ParseExact(offTime, _dateTimeFormat, _currentCultureInfo);
            // Compares current-culture short date strings, so only the calendar day of endDate
            // matters, not its time part.
            if (endDate.ToShortDateString() == DateTime.Now.ToShortDateString())
            {
                if ((tempOnTime < DateTime.Now) || (tempOffTime < DateTime.Now) || (tempOffTime <= tempOnTime))
                {
                    return false;
                }
            }
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : CheckDateandTime : Status - {DateTime.Compare(endDate, DateTime.Today) >= 0}");
            // The comparison is against midnight today, so an endDate at any time later today
            // still counts as not expired.
            return (DateTime.Compare(endDate, DateTime.Today) >= 0);
        }
        /// <summary>
        /// Returns the first available preset in a fixed priority order. For legacy monitors the
        /// order is LegacyLowBlueLight, LegacyReading, LegacyNight, ColorPresetLowBlueLight,
        /// Reading, TrNight. For other monitors it is LowBlueLight, SDRLowBlueLight, Reading,
        /// ReadingMode, Night. Returns Default when none is available.
        /// </summary>
        private VCPSubFunction GetLBLPreset(MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetLBLPreset");
            // Ensures VCPSubFeatures is populated before it is scanned below.
            FillMonitorVcpDetails(monitorInfo);

            VCPSubFunction retColor = VCPSubFunction.Default;
            List<VCPSubFunction> curVCPSubFunctionlist = new List<VCPSubFunction>();
            // Flattens the sub-feature objects to their values so each priority check below is a
            // simple Contains.
            monitorInfo.VCPSubFeatures.ForEach(x => curVCPSubFunctionlist.Add(x.SubFeature));
            if (monitorInfo.IsLegacy == true)
            {
                if (curVCPSubFunctionlist.Contains(VCPSubFunction.LegacyLowBlueLight))
                {
                    retColor = VCPSubFunction.LegacyLowBlueLight;
                }
                else if (curVCPSubFunctionlist.Contains(VCPSubFunction.LegacyReading))
                {
                    retColor = VCPSubFunction.LegacyReading;
                }
                else if (curVCPSubFunctionlist.Contains(VCPSubFunction.LegacyNight))
                {
                    retColor = VCPSubFunction.LegacyNight;
                }
                else if (curVCPSubFunctionlist.Contains(VCPSubFunction.ColorPresetLowBlueLight)) 
                {
                    retColor = VCPSubFunction.ColorPresetLowBlueLight;
                }               
                else if (curVCPSubFunctionlist.Contains(VCPSubFunction.Reading)) 
                {
                    retColor = VCPSubFunction.Reading;
                }
                else if (curVCPSubFunctionlist.Contains(VCPSubFunction.TrNight)) 
                {
                    retColor = VCPSubFunction.TrNight;
                }
                else
                {
                    retColor = VCPSubFunction.Default;
                }
            }
            else
            {
                retColor = curVCPSubFunctionlist.Contains(VCPSubFunction.LowBlueLight) ? VCPSubFunction.LowBlueLight : curVCPSubFunctionlist.Contains(VCPSubFunction.SDRLowBlueLight) ? VCPSubFunction.SDRLowBlueLight : curVCPSubFunctionlist.Contains(VCPSubFunction.Reading) ? VCPSubFunction.Reading : curVCPSubFunctionlist.Contains(VCPSubFunction.ReadingMode) ? VCPSubFunction.ReadingMode : curVCPSubFunctionlist.Contains(VCPSubFunction.Night) ? VCPSubFunction.Night : VCPSubFunction.Default;
            }

            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetLBLPreset : LBLValue - {retColor}");
            return retColor;
        }

        /// <summary>
        /// Registers one task in the Task Scheduler root folder. The task runs the scheduler
        /// executable daily at the given time until endDate ends and passes "serial|preset" as its
        /// argument, e.g. "S1|Night". IsLBLOn only selects the task name.
        /// </summary>
        private void SaveLBLTaskSchedule(bool IsLBLOn, MonitorInfo monitorInfo, VCPSubFunction vcpSubFunction, string time, DateTime endDate)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SaveLBLTaskSchedule");
            _currentCultureInfo = CultureInfo.CurrentCulture;
            string schedulerData;
            // The parsed time carries today's date, so the trigger's first run is today at that
            // time.
            DateTime dateTime = DateTime.ParseExact(time, _dateTimeFormat, _currentCultureInfo);

            using (TaskService ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                td.RegistrationInfo.Description = "Display Control Low blue light Scheduler Task";
                // The constructor sets Sunday only, but the initializer widens DaysOfWeek to
                // AllDays with a one-week interval, so the task fires every day. EndBoundary is
                // the last tick of endDate's day, so a run at any time on endDate still occurs.
                WeeklyTrigger trigger = new WeeklyTrigger(DaysOfTheWeek.Sunday, 1)
                {
                    StartBoundary = dateTime,
                    DaysOfWeek = DaysOfTheWeek.AllDays,
                    EndBoundary = endDate.Date.AddDays(1).AddTicks(-1)
                };
                td.Triggers.Add(trigger);
                if (IsLBLOn)
                {
                    // Task names combine direction and serial number, giving each monitor its own
                    // on/off names; DisableLowBlueLightScheduler rebuilds these exact names to
                    // delete the tasks.
                    _currentSchedulerName = "DisplayControlLBLOnTask_" + monitorInfo.SerialNumber;
                }
                else
                {
                    _currentSchedulerName = "DisplayControlLBLOffTask_" + monitorInfo.SerialNumber;
                }
                // Writes the enum name, which ProcessLBLScheduleMessage turns back into a value
                // with Enum.TryParse.
                schedulerData = $"{monitorInfo.SerialNumber}|{vcpSubFunction}";
                // The executable path is built under the folder named by the ProgramData
                // environment variable.
                string path = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "IXVEVO", "IXVEVO External Control", "Scheduler", "HPExternalControlScheduler.exe");
                td.Actions.Add(new ExecAction(path, schedulerData, null));

                td.Settings.Enabled = true;
                // Lets the task start and keep running on battery power, so the schedule is not
                // skipped on an unplugged laptop.
                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                // Nothing in this method catches an exception from registration, so any exception
                // propagates up through ScheduleLowBlueLight.
                ts.RootFolder.RegisterTaskDefinition(_currentSchedulerName, td);
                _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : SaveLBLTaskSchedule : Low blue light Schedule is saved in Windows task for the monitor S/N : " + monitorInfo.SerialNumber);
            }
        }

        /// <summary>
        /// Handles scheduler messages of the form "serial|preset". The message must contain '|', or
        /// indexing element 1 throws. An unrecognised preset name leaves the enum's default value,
        /// which SetColorPresetValue then writes only if the monitor lists it as a sub-feature.
        /// </summary>
        private void ProcessLBLScheduleMessage(string message)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : ProcessLBLScheduleMessage");
            if (!string.IsNullOrEmpty(message))
            {
                _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : ProcessLBLScheduleMessage : Received message - " + message);
                string[] schedulerData = message.Split('|');
                Enum.TryParse(schedulerData[1], out VCPSubFunction vcpSubFunction);
                SetColorPresetValue(schedulerData[0], vcpSubFunction);
            }
        }

        /// <summary>
        /// Deletes the on task and then the off task for a monitor. The returned value comes from
        /// the off-task deletion alone, so it is true only when an off task was found and deleted,
        /// whatever happened to the on task.
        /// </summary>
        public bool DisableLowBlueLightScheduler(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : DisableLowBlueLightScheduler");
            bool retValue = false;
            MonitorInfo monitorModel;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorModel))
            {
                string schedulerName = "DisplayControlLBLOnTask_" + monitorModel.SerialNumber;
                retValue = DeleteSchedulerWithName(schedulerName, monitorModel);
                schedulerName = "DisplayControlLBLOffTask_" + monitorModel.SerialNumber;
                retValue = DeleteSchedulerWithName(schedulerName, monitorModel);
            }
            return retValue;
        }

        /// <summary>
        /// Deletes every root-folder task whose name matches schedulerName used as a regular
        /// expression. Any exception is logged and turned into false.
        /// </summary>
        private bool DeleteSchedulerWithName(string schedulerName, MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : DeleteSchedulerWithName");
            bool retValue = false;
            try
            {
                _logger.WriteLog(EventLevel.Verbose, "ColorPresetHandler::DeleteScheduler - Start");
                using (TaskService ts = new())
                {
                    Regex nameRegex = new("(" + schedulerName + ")");
                    foreach (Microsoft.Win32.TaskScheduler.Task task in ts.RootFolder.GetTasks(nameRegex))
                    {
                        ts.RootFolder.DeleteTask(task.Name);
                        GetValuesFromTaskAction(task.Definition.Actions);
                        // Becomes true once at least one matching task has been deleted; if no
                        // task matches, false is returned.
                        retValue = true;
                    }
                }
                _logger.WriteLog(EventLevel.Verbose, "ColorPresetHandler::DeleteScheduler - End");
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Parses an ExecAction argument of the form "A|B#C~D": A becomes the third tuple item, D
        /// the serial string, and C is parsed as the preset. The loop stops at the first action
        /// whose second field contains '~'; A comes from the last action examined. For example,
        /// "S1|Night" has no '~' and yields ("", PowerButtonOff, "S1").
        /// </summary>
        private Tuple<string, VCPSubFunction, string> GetValuesFromTaskAction(ActionCollection actions)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside ColorPresetHandler : GetValuesFromTaskAction");
            string serialNumberString = string.Empty,
                   resultString = string.Empty;
            // Fallback returned when no C part is reached; if C is reached but fails to parse,
            // Enum.TryParse overwrites this with the enum's default value instead.
            VCPSubFunction retResult = VCPSubFunction.PowerButtonOff;
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    if (action is ExecAction execAction)
                    {
                        string[] dataArray = execAction.Arguments?.Split('|');
                        if (dataArray != null)
                        {
                            resultString = dataArray[0].Trim();
                            if (dataArray != null && dataArray.Length > 1)
                            {
                                string[] switchOnTimeArray = dataArray[1].Split('~');
                                if (switchOnTimeArray != null && switchOnTimeArray.Length > 1)
                                {
                                    serialNumberString = switchOnTimeArray[1];
                                    string[] resultDataArray = switchOnTimeArray[0].Split('#');
                                    if (resultDataArray != null && resultDataArray.Length > 1)
                                    {
                                        Enum.TryParse(resultDataArray[1], out retResult);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return Tuple.Create(serialNumberString, retResult, resultString);
        }

        /// <summary>
        /// This method returns the VCP master/sub features for monitor
        /// </summary>
        /// <param name="monitorInfo">monitorInfo monitorInfo</param>
        /// <returns>Returns VCP malfunction code </returns>
        public VCPErrorCode FillMonitorVcpDetails(MonitorInfo monitorInfo)
        {
            // Queries the display only when master features are absent or empty, so calls after
            // the first successful fill return Success without querying again. Otherwise the
            // DisplayEnumerator's error code is returned as its result.
            if (monitorInfo?.VCPMasterFeatures == null || monitorInfo?.VCPMasterFeatures.Count == 0)
            {
                return (VCPErrorCode)_displayEnumerator?.FillVCPBasedDetails(ref monitorInfo);
                
            }
            return VCPErrorCode.Success;/*By default when we do not want to populate VCP details it will be success */
        }
        #endregion
    }
}
