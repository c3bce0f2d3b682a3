/*
 * Carries out monitor operations keyed by serial number: factory reset, power-use estimation,
 * firmware and orientation queries, resolution and refresh-rate changes, sharpness and HDR value
 * lists, power modes, an auto-pivot timer and desktop partition layouts. Most methods resolve the
 * monitor through MonitorHelper.Instance.GetMonitorInfo and return false, null or a failure code
 * when the serial number is not found, while GetPowerConsumption and ExecuteAutoPivot search the
 * shared _monitorListDetails list instead. Display properties are read and written through
 * _resolutionOrientationHelper, VCP features through MonitorHelper, and partition layouts through
 * _deskTopPartitionHandler. Most methods that change a partition layout then call
 * InitializeDesktopPartition, which rebuilds the partition windows for every monitor in
 * _monitorListDetails. The auto-pivot timer callback takes _lockObject before it reads and updates
 * a monitor's cached orientation.
 */
using IXVEVO.DesktopPartition;
using IXVEVO.DesktopPartition.Controls;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Controls;

namespace IXVEVO.ExternalDisplayControl
{
    /// <summary>
    /// Defines the <see cref="DisplayControls" />
    /// </summary>
    public partial class DisplayControls : IDisplayControls
    {
        /// <summary>
        /// The ExecuteFactoryReset
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="cameraDeviceID">The cameraDeviceID<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool ExecuteFactoryReset(string serialNumber, string cameraDeviceID = null)
        {
            // The result stays true on every path, including when no monitor matches the serial
            // number.
            bool isSuccess = true;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorDetails))
            {
                // The reset command is sent only when RestoreFactoryDefault is among the monitor's
                // master features; the audio and camera checks below run either way.
                if (monitorDetails.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreFactoryDefault)))
                {
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.RestoreFactoryDefault, serialNumber, VCPSubFunction.Enable);
                }
                // The thread blocks for Constants.OneSec before the follow-up resets, even when no
                // reset command was sent.
                Thread.Sleep(Constants.OneSec);

                // The master and sub feature objects are flattened into plain enum lists so the
                // checks below can use Contains.
                List<VCPMasterFunction> MasterFeatureList = new List<VCPMasterFunction>();
                List<VCPSubFunction> SubVCPFeatureList = new List<VCPSubFunction>();
                monitorDetails.VCPMasterFeatures.ForEach(x => MasterFeatureList.Add(x.MasterFeature));
                monitorDetails.VCPSubFeatures.ForEach(x => SubVCPFeatureList.Add(x.SubFeature));
                // An audio reset runs when either the AudioPreset master feature or the
                // USBAudioPresets sub feature is present.
                if (MasterFeatureList.Contains(VCPMasterFunction.AudioPreset) || SubVCPFeatureList.Contains(VCPSubFunction.USBAudioPresets))
                {
                    ExecuteAudioReset(serialNumber);
                }
                if (cameraDeviceID != null)
                {
                    // A camera reset needs a device ID, plus either a webcam VID or PID master
                    // feature or an ID containing the literal vendor/product substring;
                    // string.Contains is ordinal and case-sensitive, so an upper-case ID does not
                    // match that literal.
                    if (MasterFeatureList.Contains(VCPMasterFunction.WebCamPID) || MasterFeatureList.Contains(VCPMasterFunction.WebCamVID) || cameraDeviceID?.Contains("vid_03f0&pid_06b5") == true)
                    {
                        ExecuteCameraReset(serialNumber, cameraDeviceID);
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The GetPowerConsumption
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="powerConsumptionValue">The powerConsumptionValue<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetPowerConsumption(string serialNumber, out string powerConsumptionValue)
        {
            _logger.WriteLog(EventLevel.Informational, "DispalyControls : GetPowerConsumption");

            try
            {
                bool isSuccess = false;
                // Looks the monitor up in the cached _monitorListDetails list, taking the first
                // match; a null list or an unknown serial number yields null, and the method then
                // reports " Data not available ".
                MonitorInfo retrievedMonitor = _monitorListDetails?.FirstOrDefault(display => display.SerialNumber == serialNumber);
                powerConsumptionValue = string.Empty;
                double wattValue = 0;
                // The return value of this feature check is not used here, and it is called even
                // when retrievedMonitor is null.
                CheckVCPFeaturesExists(retrievedMonitor);
                // The wattage table is filled on first request only; it is passed by ref, so the
                // call may replace the local monitor reference.
                if (retrievedMonitor != null && retrievedMonitor.PowerConsumptionCollection == null)
                {
                    _displayEnumerator.FillPowerConsumptionValues(ref retrievedMonitor);
                }

                // An estimate is produced only when the monitor exists, has a wattage table and
                // its current brightness can be read.
                if (retrievedMonitor != null && retrievedMonitor.PowerConsumptionCollection != null && this.GetBrightness(serialNumber, out int Brightness))
                {
                    // Brightness is converted from the device range to a 0..100 scale. For
                    // example, with a maximum of 100 a brightness of 70 stays 70.
                    double actualBrightness = Brightness * 100.0 / MonitorHelper.Instance.BrightnessMaxValue;

                    // Piecewise linear interpolation: table key 2 is the wattage at brightness 0,
                    // key 3 at 50, key 4 at 90 and key 5 at 100. For example, with key 2 = 10 and
                    // key 3 = 20, brightness 30 gives increment 0.2 and 10 + 30 × 0.2 = 16,
                    // reported as "16 W".
                    if (actualBrightness <= 50)
                    {
                        double lowestBrightnessWatt, miniumBrightnessWatt;
                        // TryGetValue leaves the out value at 0 when a key is missing, so an
                        // absent table entry counts as 0 W in the interpolation.
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(2, out lowestBrightnessWatt);
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(3, out miniumBrightnessWatt);
                        double increment = (miniumBrightnessWatt - lowestBrightnessWatt) / 50;
                        wattValue = lowestBrightnessWatt + (actualBrightness * increment);
                        // Rounding is to one decimal with Math.Round's default to-even midpoint
                        // rule. The invariant culture always gives a '.' separator, as in "16.5
                        // W".
                        powerConsumptionValue = Math.Round(wattValue, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }
                    else if (actualBrightness <= 90)
                    {
                        // Middle segment spans 40 brightness steps. For example, with key 3 = 20
                        // and key 4 = 30, brightness 70 gives increment 0.25 and 20 + 0.25 × 20 =
                        // 25, reported as "25 W".
                        double miniumBrightnessWatt, midBrightnessWatt;
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(3, out miniumBrightnessWatt);
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(4, out midBrightnessWatt);
                        double increment = (midBrightnessWatt - miniumBrightnessWatt) / 40;
                        wattValue = miniumBrightnessWatt + (increment * (actualBrightness - 50));
                        powerConsumptionValue = Math.Round(wattValue, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }
                    else
                    {
                        // Top segment spans 10 steps. For example, with key 4 = 30 and key 5 = 36,
                        // brightness 95 gives increment 0.6 and 30 + 0.6 × 5 = 33, reported as "33
                        // W". Brightness above 100 extrapolates past key 5.
                        double midBrightnessWatt, maximumBrightnessWatt;
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(4, out midBrightnessWatt);
                        retrievedMonitor.PowerConsumptionCollection.TryGetValue(5, out maximumBrightnessWatt);
                        double increment = (maximumBrightnessWatt - midBrightnessWatt) / 10;
                        wattValue = midBrightnessWatt + (increment * (actualBrightness - 90));
                        powerConsumptionValue = Math.Round(wattValue, 1).ToString(CultureInfo.InvariantCulture) + " W";
                    }

                    isSuccess = true;
                }

                // A watt value of exactly 0 covers every path where no estimate was made, and also
                // an estimate that comes out at 0. All of these return false with the text " Data
                // not available ", which keeps its leading and trailing spaces.
                if (wattValue == 0)
                {
                    powerConsumptionValue = " Data not available ";
                    isSuccess = false;
                }

                return isSuccess;
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so callers see the
                // exception as if there were no try block.
                throw;
            }
        }

        /// <summary>
        /// The GetFirmwareVersion
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="firmwareVersion">The firmwareVersion<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetFirmwareVersion(string serialNumber, out string firmwareVersion)
        {
            // Success requires both a known serial number and a non-empty PackageRevision;
            // otherwise the out value is empty or whatever the revision held.
            bool isSuccess = false;
            firmwareVersion = string.Empty;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo retrievedMonitor))
            {
                // The result of this feature check is not used.
                CheckVCPFeaturesExists(retrievedMonitor);
                firmwareVersion = retrievedMonitor.FirmwareInfo.PackageRevision;
                if (!string.IsNullOrEmpty(firmwareVersion))
                {
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The GetOrientation
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="orientation">The orientation<see cref="DisplayOrientation"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetOrientation(string serialNumber, out DisplayOrientation orientation)
        {
            bool isSuccess = false;
            // Landscape is the out value whenever the serial number is unknown.
            orientation = DisplayOrientation.Landscape;
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                // The helper's string is parsed as a DisplayOrientation name or number. Enum.Parse
                // throws if the string is null or matches no member, so failures surface as
                // exceptions, not as a false return.
                orientation = (DisplayOrientation)Enum.Parse(typeof(DisplayOrientation), _resolutionOrientationHelper.GetDisplayPropertyValue(retrievedMonitor?.DeviceName, DisplayProperties.Orientation));
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// The SetOrientation
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="displayOrientation">The displayOrientation<see cref="DisplayOrientation"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool SetOrientation(string serialNumber, DisplayOrientation displayOrientation)
        {
            bool isSuccess = false;
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                // The orientation is passed as a one-element int array holding the enum's numeric
                // value; the helper's result is returned as-is.
                isSuccess = _resolutionOrientationHelper.SetDisplayPropertyValue(retrievedMonitor?.DeviceName, DisplayProperties.Orientation, new int[] { (int)displayOrientation });
            }

            return isSuccess;
        }

        /// <summary>
        /// The GetSupportedResolutionFrequencyCollection
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="supportedResolutionFrequencyValues">The supportedResolutionFrequencyValues<see cref="Dictionary{int, List{string}}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetSupportedResolutionFrequencyCollection(string serialNumber, out Dictionary<int, List<string>> supportedResolutionFrequencyValues)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetSupportedResolutionFrequencyCollection");
            // The out value stays null when the serial number is unknown or the monitor has no
            // resolution table.
            supportedResolutionFrequencyValues = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo retrievedMonitor) && retrievedMonitor.SupportedResolutions != null)
            {
                // The table is keyed by refresh rate, and each key lists "widthxheight" strings;
                // SetResolutionAndFrequency validates requests against this same table.
                supportedResolutionFrequencyValues = retrievedMonitor.SupportedResolutions;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The GetSupportedFeatureValues
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="vCPMasterFunction">The vCPMasterFunction<see cref="VCPMasterFunction"/></param>
        /// <param name="supportedList">The supportedList<see cref="List{VCPSubFunction}"/></param>
        /// <returns>The <see cref="VCPErrorCode"/></returns>
        public VCPErrorCode GetSupportedFeatureValues(string serialNumber, VCPMasterFunction vCPMasterFunction, out List<VCPSubFunction> supportedList)
        {
            // Starting from an empty list means the early return below hands back an empty list,
            // not null.
            supportedList = new List<VCPSubFunction>();

            // Any non-success code from the feature check is returned unchanged before the monitor
            // is queried.
            VCPErrorCode checkVcpResult = CheckVCPFeaturesExists(null, serialNumber);

            if (checkVcpResult != VCPErrorCode.Success)
            {
                return checkVcpResult;
            }

            VCPErrorCode result = MonitorHelper.Instance.GetNonContinuousVCPFeatureListWithErrorCode(serialNumber, vCPMasterFunction, out supportedList);
            // HDR values are remapped and returned at once, so the sharpness adjustment below
            // never applies to them.
            if (vCPMasterFunction == VCPMasterFunction.HDR)
            {
                supportedList = this.ConvertHDRSupport(serialNumber, supportedList);
                return result;
            }

            if (vCPMasterFunction == VCPMasterFunction.Sharpness)
            {
                // When both SharpnessSharp and SharpnessNegTwo are reported, the first
                // SharpnessSharp entry is replaced in place by SharpnessNegThree, keeping the
                // list's length and order.
                if (supportedList.Contains(VCPSubFunction.SharpnessSharp) && supportedList.Contains(VCPSubFunction.SharpnessNegTwo))
                {
                    supportedList[supportedList.IndexOf(VCPSubFunction.SharpnessSharp)] = VCPSubFunction.SharpnessNegThree;
                }
            }

            return result;
        }

        /// <summary>
        /// The ConvertHDRSupport
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="supportedList">The supportedList<see cref="List{VCPSubFunction}"/></param>
        /// <returns>The <see cref="List{VCPSubFunction}"/></returns>
        private List<VCPSubFunction> ConvertHDRSupport(string serialNumber, List<VCPSubFunction> supportedList)
        {
            // A null or empty list is returned unchanged.
            if (supportedList != null && supportedList.Count > 0)
            {
                var supportedSubList = new List<VCPSubFunction>();
                foreach (var subFunction in supportedList)
                {
                    // Each reported value is mapped through GetHDRVcpValue. Mappings that come
                    // back Default are dropped, and Distinct then collapses values that map to the
                    // same result; for example, three inputs where two map alike and one maps to
                    // Default yield one entry.
                    var vcpValue = GetHDRVcpValue(serialNumber, subFunction);
                    if (vcpValue != VCPSubFunction.Default)
                    {
                        supportedSubList.Add(vcpValue);
                    }
                }
                supportedList = supportedSubList.Distinct().ToList();
            }
            return supportedList;
        }

        /// <summary>
        /// The GetSharpnessRange
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="min">The min<see cref="int"/></param>
        /// <param name="max">The max<see cref="int"/></param>
        /// <returns>The <see cref="VCPErrorCode"/></returns>
        public VCPErrorCode GetSharpnessRange(string serialNumber, out int min, out int max)
        {
            // Both bounds stay 0 when the feature check fails, the list is empty, or an endpoint
            // has no table entry.
            min = 0;
            max = 0;

            VCPErrorCode checkVcpResult = CheckVCPFeaturesExists(null, serialNumber);

            if (checkVcpResult != VCPErrorCode.Success)
            {
                return checkVcpResult;
            }

            List<VCPSubFunction> supportedSubFunction;
            VCPErrorCode result = MonitorHelper.Instance.GetNonContinuousVCPFeatureListWithErrorCode(serialNumber, VCPMasterFunction.Sharpness, out supportedSubFunction);
            if (result == VCPErrorCode.Success && supportedSubFunction != null && supportedSubFunction.Count > 0)
            {
                // Sorting by the enum's numeric value makes the first and last entries the lowest
                // and highest sub-functions. Only those two endpoints are mapped: a sorted list
                // [A, B, C] gives min = table[A] and max = table[C].
                supportedSubFunction = supportedSubFunction.OrderBy(X => X).ToList();
                // The presence of SharpnessOne selects _sharpnessMegaDriveValues; any other list
                // uses _sharpnessNormalValues.
                if (supportedSubFunction.Contains(VCPSubFunction.SharpnessOne))
                {
                    // Both endpoints must be found in the table; if either is missing, min and max
                    // stay 0 while the code returned can still be Success.
                    if (_sharpnessMegaDriveValues.TryGetValue(supportedSubFunction.FirstOrDefault(), out int firstValue) && _sharpnessMegaDriveValues.TryGetValue(supportedSubFunction.LastOrDefault(), out int lastValue))
                    {
                        min = firstValue;
                        max = lastValue;
                        return result;
                    }
                }
                else
                {
                    if (_sharpnessNormalValues.TryGetValue(supportedSubFunction.FirstOrDefault(), out int firstValue) && _sharpnessNormalValues.TryGetValue(supportedSubFunction.LastOrDefault(), out int lastValue))
                    {
                        min = firstValue;
                        max = lastValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The GetResolution
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="resolutionValue">The resolutionValue<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetResolution(string serialNumber, out string resolutionValue)
        {
            // An empty string from the helper counts as success; only null fails, and null is then
            // also the out value.
            bool isSuccess = false;
            resolutionValue = string.Empty;
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                resolutionValue = _resolutionOrientationHelper.GetDisplayPropertyValue(retrievedMonitor?.DeviceName, DisplayProperties.Resolution);
                if (resolutionValue != null)
                {
                    isSuccess = true;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// The GetPreferredResolution
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="preferredResolution">The preferredResolution<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetPreferredResolution(string serialNumber, out string preferredResolution)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : GetPreferredResolution");
            bool isSuccess = false;
            preferredResolution = string.Empty;
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                // This lookup is keyed by serial number, while the other display property calls
                // use DeviceName.
                preferredResolution = _resolutionOrientationHelper.GetPreferredResolution(retrievedMonitor?.SerialNumber);
                // This condition reduces to a non-null check, so an empty preferred resolution
                // still counts as success.
                if (!string.IsNullOrEmpty(preferredResolution) || preferredResolution != null)
                {
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The GetFrequency
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="frequencyValue">The frequencyValue<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetFrequency(string serialNumber, out string frequencyValue)
        {
            bool isSuccess = false;
            frequencyValue = string.Empty;
            MonitorInfo retrievedMonitor;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                // As with resolution, only a null frequency string fails, and null is then the out
                // value.
                frequencyValue = _resolutionOrientationHelper.GetDisplayPropertyValue(retrievedMonitor?.DeviceName, DisplayProperties.Frequency);
                if (frequencyValue != null)
                {
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The SetResolutionAndFrequency
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="resolution">The resolution<see cref="string"/></param>
        /// <param name="frequency">The frequency<see cref="int"/></param>
        /// <returns>The <see cref="ErrorCode"/></returns>
        public ErrorCode SetResolutionAndFrequency(string serialNumber, string resolution, int frequency)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetResolutionAndFrequency");
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo retrievedMonitor))
            {
                // The input is trimmed, lower-cased and split on 'x', so " 1920X1080 " becomes
                // [1920, 1080]. int.Parse accepts surrounding spaces, as in "1920 x 1080", but
                // throws on non-numeric parts. Fewer than two parts throws on indexing, and extra
                // parts are ignored.
                resolution = resolution.Trim().ToLower();
                var EachResolutionValue = resolution.Split('x');
                var widthCoordinate = int.Parse(EachResolutionValue[0]);
                var heightCoordinate = int.Parse(EachResolutionValue[1]);
                // The resolution must appear under the exact refresh-rate key. Rebuilding the
                // string from the parsed numbers means "01920x1080" matches "1920x1080". A miss
                // returns UnSupportedValue without touching the display.
                if (!retrievedMonitor.SupportedResolutions.TryGetValue(frequency, out List<string> frequencyResolutions) || !frequencyResolutions.Contains($"{widthCoordinate}x{heightCoordinate}"))
                {
                    return ErrorCode.UnSupportedValue;
                }
                // The helper receives width, height and frequency in that order.
                if (_resolutionOrientationHelper.SetDisplayPropertyValue(retrievedMonitor.DeviceName, DisplayProperties.Resolution, new int[] { widthCoordinate, heightCoordinate, frequency }))
                {
                    return ErrorCode.Success;
                }
            }
            // Failure covers both an unknown serial number and a helper that could not apply the
            // mode.
            return ErrorCode.Failure;
        }

        /// <summary>
        /// The ExecuteAutoPivot
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        /// <param name="interval">The interval<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool ExecuteAutoPivot(string serialNumber, bool IsEnabled, int interval)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : ExecuteAutoPivot");
            bool isSuccess = false;
            // The method returns false on every path; callers learn nothing from its result about
            // whether the timer started.
            if (!string.IsNullOrEmpty(serialNumber))
            {
                if (_monitorListDetails?.Count > 0)
                {
                    if (this.CheckForVCPFeatureSupport<VCPMasterFunction>(serialNumber, VCPMasterFunction.ScreenOrientation))
                    {
                        // Each call creates its own timer object, held only in this local
                        // variable.
                        System.Timers.Timer visibilityTimer = new System.Timers.Timer();
                        // The first monitor with a matching serial number is captured by the
                        // Elapsed handler and read on every tick.
                        MonitorInfo monitorRef = _monitorListDetails.Where(monitor => monitor.SerialNumber.Equals(serialNumber)).FirstOrDefault();
                        if (IsEnabled)
                        {
                            visibilityTimer.Stop();
                            // The interval is given in seconds and converted to milliseconds, so 5
                            // becomes 5000. System.Timers.Timer rejects a value of zero or less
                            // with an exception, and by default repeats after every interval.
                            visibilityTimer.Interval = interval * 1000;
                            visibilityTimer.Elapsed += (sender, e) => AutoPivotTimerElapsed(sender, e, monitorRef);
                            visibilityTimer.Start();
                        }
                        else
                        {
                            visibilityTimer.Stop();
                        }
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Warning, "DisplayControls : ExecuteAutoPivot: OSAuto Rotation Feature not exist");
                        isSuccess = false;
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The AutoPivotTimerElapsed
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="ElapsedEventArgs"/></param>
        /// <param name="monitorRef">The monitorRef<see cref="MonitorInfo"/></param>
        private void AutoPivotTimerElapsed(object sender, ElapsedEventArgs e, MonitorInfo monitorRef)
        {
            // Elapsed events run on thread-pool threads; taking _lockObject keeps overlapping
            // ticks from reading and updating the cached orientation at the same time.
            lock (_lockObject)
            {
                // The monitor's ScreenOrientation VCP value is read and named through
                // VCPSubFunction; a number with no matching member turns into its digits by
                // ToString.
                MonitorHelper.Instance.GetVCPFeatureValue(VCPMasterFunction.ScreenOrientation, monitorRef, out int vcpOrientation);
                string osOrientation = ((VCPSubFunction)vcpOrientation).ToString();
                string hpOrientation = monitorRef.DisplayOrientation.ToString();
                // The orientation is applied only when the monitor's reported name differs from
                // the cached DisplayOrientation name and is neither "Default" nor "OSDOpen".
                if (!osOrientation.Equals(hpOrientation) && (!osOrientation.Equals("Default") && !osOrientation.Equals("OSDOpen")))
                {
                    // The conversion works by member name, so a VCP orientation maps to the
                    // DisplayOrientation member with the same name.
                    Enum.TryParse(osOrientation, out DisplayOrientation displayOrientationEnum);
                    _resolutionOrientationHelper.SetDisplayPropertyValue(monitorRef.DeviceName, DisplayProperties.Orientation, new int[] { (int)displayOrientationEnum });
                    // Updating the cached orientation makes later ticks do nothing until the
                    // monitor reports a different orientation.
                    monitorRef.DisplayOrientation = displayOrientationEnum;
                }
            }
        }

        /// <summary>
        /// The GetSupportedPowerModes
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="powerModes">The powerModes<see cref="List{VCPSubFunction}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetSupportedPowerModes(string serialNumber, out List<VCPSubFunction> powerModes)
        {
            // The result of this feature check is not used; the supported modes come straight from
            // the helper.
            CheckVCPFeaturesExists(null, serialNumber);
            return this.MonitorHelperInstance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.PowerModeStatus, out powerModes);
        }

        /// <summary>
        /// The GetPowerMode
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="vcpSubFunction">The vcpSubFunction<see cref="VCPSubFunction"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetPowerMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.PowerModeStatus, out vcpSubFunction);
        }

        /// <summary>
        /// The SetPowerMode
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="vcpSubFunction">The vcpSubFunction<see cref="VCPSubFunction"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool SetPowerMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PowerModeStatus, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// The InitializeDesktopPartition
        /// </summary>
        public void InitializeDesktopPartition()
        {
            // The layout is rebuilt from scratch: every partition window is removed, then one set
            // is added for each monitor in _monitorListDetails using its screen rectangle and
            // serial number.
            _deskTopPartitionHandler.RemovePartitionWindows(false);
            foreach (MonitorInfo retrieveMonitor in _monitorListDetails)
            {
                _deskTopPartitionHandler.AddPartitionWindows(retrieveMonitor.Rect, retrieveMonitor.SerialNumber);
            }
        }

        /// <summary>
        /// The SetStandardDesktopPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="partitionId">The partitionId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool SetStandardDesktopPartition(string serialNumber, int partitionId)
        {
            bool isSuccess = true;
            try
            {
                MonitorInfo retrievedMonitor = null;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
                {
                    // The layout is stored for the monitor's rectangle; the windows are then
                    // rebuilt for all monitors, even when the serial number was not found.
                    _deskTopPartitionHandler.SetPartition(retrievedMonitor.SerialNumber, partitionId, retrievedMonitor.Rect);
                }
                this.InitializeDesktopPartition();
            }
            catch (Exception ex)
            {
                // Exceptions from storing the layout or rebuilding the windows are logged and
                // reported as false, not thrown.
                isSuccess = false;
                _logger.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// The SetStandardDesktopPartitionCommon
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="partitionId">The partitionId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool SetStandardDesktopPartitionCommon(string serialNumber, int partitionId)
        {
            bool isSuccess = true;
            try
            {
                MonitorInfo retrievedMonitor = null;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
                {
                    // This uses the handler's common-partition call, then rebuilds the windows and
                    // handles errors the same way as SetStandardDesktopPartition.
                    _deskTopPartitionHandler.SetCommonPartition(retrievedMonitor.SerialNumber, partitionId, retrievedMonitor.Rect);
                }
                this.InitializeDesktopPartition();
            }
            catch (Exception ex)
            {
                isSuccess = false;
                _logger.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// The GetCurrentDesktopPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="isCustom">The isCustom<see cref="bool"/></param>
        /// <returns>The <see cref="List{IPartition}"/></returns>
        public List<IPartition> GetCurrentDesktopPartition(string serialNumber, out bool isCustom)
        {
            // Null is returned for an unknown serial number, so callers can tell it apart from a
            // monitor that has no partitions.
            List<IPartition> partition = null;
            MonitorInfo retrievedMonitor = null;
            isCustom = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                partition = new List<IPartition>();
                var partitions = _deskTopPartitionHandler.GetPartition(retrievedMonitor.SerialNumber, out isCustom);
                if (!isCustom)
                {
                    // Standard layouts are copied field by field into Partition objects, covering
                    // the grid position, spans and identifiers.
                    partitions.ForEach(p => partition.Add(new Partition()
                    {
                        Index = p.Index,
                        CategoryID = p.CategoryID,
                        ColSpan = p.ColSpan,
                        PartitionID = p.PartitionID,
                        Column = p.Column,
                        Rect = p.Rect,
                        Row = p.Row,
                        RowSpan = p.RowSpan,
                        TileID = p.TileID
                    }));
                }
                else
                {
                    // Custom layouts copy only Index and Rect; the other Partition fields keep
                    // their defaults.
                    partitions.ForEach(p => partition.Add(new Partition() { Index = p.Index, Rect = p.Rect }));
                }
            }
            return partition;
        }

        /// <summary>
        /// The GetCurrentDesktopPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="isCustom">The isCustom<see cref="bool"/></param>
        /// <param name="ID">The ID<see cref="ulong"/></param>
        /// <returns>The <see cref="List{IPartition}"/></returns>
        public List<IPartition> GetCurrentDesktopPartition(string serialNumber, out bool isCustom, out ulong ID)
        {
            // ID stays 0 for an unknown serial number; otherwise it comes from the handler along
            // with the layout.
            ID = 0;
            List<IPartition> partition = null;
            MonitorInfo retrievedMonitor = null;
            isCustom = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                partition = new List<IPartition>();
                var partitions = _deskTopPartitionHandler.GetPartition(retrievedMonitor.SerialNumber, out isCustom, out ID);
                if (!isCustom)
                {
                    partitions.ForEach(p => partition.Add(new Partition()
                    {
                        Index = p.Index,
                        CategoryID = p.CategoryID,
                        ColSpan = p.ColSpan,
                        PartitionID = p.PartitionID,
                        Column = p.Column,
                        Rect = p.Rect,
                        Row = p.Row,
                        RowSpan = p.RowSpan,
                        TileID = p.TileID
                    }));
                }
                else
                {
                    partitions.ForEach(p => partition.Add(new Partition() { Index = p.Index, Rect = p.Rect }));
                }
            }
            return partition;
        }

        /// <summary>
        /// The SetCustomDesktopPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="partitions">The partitions<see cref="List{IPartition}"/></param>
        /// <param name="actualHeight">The actualHeight<see cref="double"/></param>
        /// <param name="actualWidth">The actualWidth<see cref="double"/></param>
        public void SetCustomDesktopPartition(string serialNumber, List<IPartition> partitions, double actualHeight, double actualWidth)
        {
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                List<IXVEVO.DesktopPartition.Interfaces.IPartition> customPartitions = new List<IXVEVO.DesktopPartition.Interfaces.IPartition>();
                // Each caller partition is converted into the handler's partition type using only
                // its Index and Rect; a null list is passed on as an empty one.
                partitions?.ForEach(p => customPartitions.Add(new CustomPartition(p.Index, p.Rect)));
                _deskTopPartitionHandler.SetCustomPartition(retrievedMonitor.SerialNumber, retrievedMonitor.Rect, customPartitions, actualHeight, actualWidth);
            }
            // The windows are rebuilt for all monitors even when the serial number was not found.
            this.InitializeDesktopPartition();
        }

        /// <summary>
        /// The SetCustomDesktopPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="ID">The ID<see cref="ulong"/></param>
        public void SetCustomDesktopPartition(string serialNumber, ulong ID)
        {
            MonitorInfo retrievedMonitor = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out retrievedMonitor))
            {
                // The stored preset with this ID supplies the partitions, which are applied
                // together with the same ID.
                var presetPartition = this.GetCustomDesktopPartitions(serialNumber, ID);
                _deskTopPartitionHandler.SetCustomPartition(retrievedMonitor.SerialNumber, retrievedMonitor.Rect, presetPartition.Partitions, ID);
            }
            this.InitializeDesktopPartition();
        }

        /// <summary>
        /// The UpdateDesktopPartitionTheme
        /// </summary>
        /// <param name="IsLight">The IsLight<see cref="bool"/></param>
        public void UpdateDesktopPartitionTheme(bool IsLight)
        {
            // The theme flag is passed to the handler unchanged.
            _deskTopPartitionHandler.UpdateTheme(IsLight);
        }

        /// <summary>
        /// The DisablePartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        public void DisablePartition(string serialNumber)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo retrievedMonitor))
            {
                // The monitor's partition is disabled with no window rebuild afterwards.
                _deskTopPartitionHandler.DisablePartition(retrievedMonitor.SerialNumber);
            }
        }

        /// <summary>
        /// The GetSupportedStandardDesktopPartitions
        /// </summary>
        /// <returns>The <see cref="List{List{IPartition}}"/></returns>
        public List<List<IPartition>> GetSupportedStandardDesktopPartitions()
        {
            // Each standard layout from the handler is copied field by field into Partition
            // objects, keeping the outer and inner list order.
            List<List<IPartition>> supportedPartitions = new List<List<IPartition>>();
            _deskTopPartitionHandler.GetSupportedStandardDesktopPartitions().ForEach(p =>
            {
                List<IPartition> innerPartitions = new List<IPartition>();
                p.ForEach(innerListVal => innerPartitions.Add(new Partition()
                {
                    Index = innerListVal.Index,
                    CategoryID = innerListVal.CategoryID,
                    ColSpan = innerListVal.ColSpan,
                    PartitionID = innerListVal.PartitionID,
                    Column = innerListVal.Column,
                    Rect = innerListVal.Rect,
                    Row = innerListVal.Row,
                    RowSpan = innerListVal.RowSpan,
                    TileID = innerListVal.TileID
                }));
                supportedPartitions.Add(innerPartitions);
            });

            return supportedPartitions;
        }

        /// <summary>
        /// The DeleteCustomPartition
        /// </summary>
        /// <param name="serialNumber">The serialNumber<see cref="string"/></param>
        /// <param name="ID">The ID<see cref="ulong"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool DeleteCustomPartition(string serialNumber, ulong ID)
        {
            // False is returned for an unknown serial number; otherwise the handler's result is
            // returned, and no window rebuild follows.
            bool result = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo retrievedMonitor))
            {
                result = _deskTopPartitionHandler.DeleteCustomPartition(retrievedMonitor.SerialNumber, ID);
            }
            return result;
        }
    }
}
