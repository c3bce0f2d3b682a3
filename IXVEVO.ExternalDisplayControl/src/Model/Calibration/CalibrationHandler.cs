/*
 * Connects the UI to the color-calibration library. It reads monitor and preset state and runs
 * several long jobs on BackgroundWorkers: calibration, HDR recalibration, validation, preset
 * reads, driver installation and colorimeter button checks. Each worker stores a Status or bool in
 * e.Result, and a matching completion handler turns that into success or failure events. Settings
 * live in the static CalibrationData and CalibrationOptions objects, so the usual order is
 * ReadMonitorData, then the Set* calls, then a start method, then optionally CreateIccProfile or
 * ValidateCalibration. A passing calibration is saved as XML per serial number for later
 * validation and feeds the reminder file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using System.Management;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using System.IO;
using System.Globalization;
using System.Linq;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalControl.Log;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Media;
using IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using System.Text.RegularExpressions;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationReminder;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Calibration;
using CalibrationStatus = IXVEVO.ExternalDisplayControl.Enumerations.CalibrationStatus;
using DownloadStatus = IXVEVO.ExternalDisplayControl.Enumerations.DownloadStatus;
using MonitorScalarTypes = IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums.MonitorScalarTypes;
using ColoriMeterTypes = IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums.ColoriMeterTypes;
using Constants = IXVEVO.ExternalDisplayControl.ColorCalibration.Helper.Constants;
using ValidationData = IXVEVO.ExternalDisplayControl.CalibrationSupport.ValidationData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using IXVEVO.ExternalDisplayControl.CalibrationSupport;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// This class acts as interface between UI and calibration interface.
    /// </summary>
    public class CalibrationHandler : ICalibrationHandler
    {
        #region Private members

        /// <summary>
        /// These are compared against the uint CalibrationOptions.CalibrationMode, which
        /// ReadMonitorData sets from the CalibrationMode enum. The two create modes get the
        /// duplicate-preset-name check, and the third constant sends StartCalibration to the HDR
        /// recalibration worker.
        /// </summary>
        private const uint CreateCalibrationMode = 1;
        private const uint Create5TCalibrationMode = 2;
        private const uint HDRRecalibrateCalibrationMode = 5;

        /// <summary>
        /// Used only to fill in missing VCP feature details of a MonitorInfo before the support and
        /// preset-report checks.
        /// </summary>
        private readonly DisplayEnumerator _displayEnumerator;
        private ILogger _logger;
        /// <summary>
        /// Carries the serial number from FetchUserCalibrationPresets to its worker thread, because
        /// the DoWork handler takes no argument.
        /// </summary>
        private string seletedMonitorSerialNum;
        /// <summary>
        /// Mode of the latest ReadMonitorData call. InitializeMonitor and InitializeComplete branch
        /// on it for HDR recalibration and Create handling.
        /// </summary>
        private CalibrationMode _currentCalibrationMode;
        /// <summary>
        /// Token source for the driver download. Each new download cancels and replaces any earlier
        /// one.
        /// </summary>
        private CancellationTokenSource cts;
        private GlDriverDownloadService _glDriverDownloadService;

        /// <summary>
        /// There is one worker per long-running operation, and StopReadingData cancels and disposes
        /// all of them. The start methods replace these fields with fresh workers, so each field
        /// refers to the latest run of its operation.
        /// </summary>
        private BackgroundWorker _presetReadBgworker = new BackgroundWorker();
        private BackgroundWorker _fetchingDataBgworker = new BackgroundWorker();
        private BackgroundWorker _readDataBgworker = new BackgroundWorker();
        private BackgroundWorker _calibrationBgworker = new BackgroundWorker();
        private BackgroundWorker _xritei1ProBgworker = new BackgroundWorker();
        /// <summary>
        /// Created only by InstallGLHubDriver, so it stays null until then. StopReadingData
        /// null-checks it.
        /// </summary>
        private BackgroundWorker _glDriverBgWorker;
        private BackgroundWorker _validateBgworker = new BackgroundWorker();

        /// <summary>
        /// Created in ReadMonitorData with the simulation folder path.
        /// StartDownloadSimulatedDeviceFile and the download-status handler both depend on it.
        /// </summary>
        private SimDeviceDownloadHandler downloadHandler;
        /// <summary>
        /// Passes the serial number from InstallGLHubDriver to the driver worker.
        /// </summary>
        private string currentSerialNumber = string.Empty;
        /// <summary>
        /// Written by the driver worker and read afterwards by DownloadCompleteThread. Only a
        /// successful extract followed by a Success return code from the installer sets it true.
        /// </summary>
        private bool installSuccess = false;

        /// <summary>
        /// Panel white and black levels produced by the generic calibration path. CreateIccProfile
        /// reuses them after the worker has finished.
        /// </summary>
        private double panelWhite = 0;
        private double panelBlack = 0;
        /// <summary>
        /// True when calibrating without a measuring instrument. StartInstrumentLessCalibration,
        /// the meter detection callbacks and the button check set or clear it. When true,
        /// RunCalibration skips validation and CalibrationComplete reports success with an empty
        /// list.
        /// </summary>
        private bool isPuckLess = false;
        /// <summary>
        /// Calibration object of the latest run, kept so CreateIccProfile can call it after the
        /// worker has completed.
        /// </summary>
        private ColorCalibration.Calibrations.Calibration _calibration;
        /// <summary>
        /// Filled by the calibration and validation workers and converted by IsValidationDataValid
        /// in the completion handlers. It holds whatever the most recent run wrote.
        /// </summary>
        private ColorCalibration.Calibrations.ValidationData[] validationResult;
        private Device selectedDevice;
        /// <summary>
        /// Saved calibration record that LoadCalibratedData loads for RunValidation. It is null
        /// when no file exists for the target serial.
        /// </summary>
        private CalibrationValidationData _calibrationValidationData;

        /// <summary>
        /// Carries Started, Succeeded or Failed for the driver download phase and the install
        /// phase.
        /// </summary>
        public delegate void EventStatusEventHandler(ExecutionStatus status);

        /// <summary>
        /// Raised through the UI dispatcher: Started before the download, then Succeeded or Failed
        /// once it ends.
        /// </summary>
        public event EventStatusEventHandler GLHubDriverDownloadStatusChanged;

        public event EventStatusEventHandler GLHubDriverInstallationStatusChanged;

        /// <summary>
        /// Raised synchronously by FetchUserCalibrationPresets before its worker starts. The
        /// Completed event follows from the worker's completion handler.
        /// </summary>
        public event System.EventHandler UserCalibrationDataFetchingStarted;

        public event System.EventHandler UserCalibrationDataFetchingCompleted;

        /// <summary>
        /// Raised by ReadMonitorData just before the initialization worker starts. One of the two
        /// events below follows when the worker finishes.
        /// </summary>
        public event EventHandler CalibrationInitializationStarted;

        /// <summary>
        /// Raised by PresetReadComplete with the value 1 when the preset read succeeds.
        /// </summary>
        public event CalibrationMeterMessageEventHandler CalibrationPresetReadCompleted;

        /// <summary>
        /// Carries the current monitor preset names and ColorPrimaries.PresetsCount after a passing
        /// initialization.
        /// </summary>
        public event CalibrationPresetMessageEventHandler CalibrationInitializationCompleted;

        /// <summary>
        /// Carries a CalibrationError value cast to int, or 0 for statuses that InitializeComplete
        /// does not map.
        /// </summary>
        public event CalibrationErrorMessageEventHandler CalibrationInitializationErrorOccurred;

        /// <summary>
        /// Event listener to Calibration changed
        /// </summary>
        public event CalibrationStatusEventHandler CalibrationStatusChanged;

        /// <summary>
        /// Event listener to DetectionFailed
        /// </summary>
        public event CalibrationMeterMessageEventHandler MeterDetectionFailed;

        /// <summary>
        /// Event listener to DetectionSucceeded
        /// </summary>
        public event CalibrationMeterMessageEventHandler MeterDetectionSucceeded;

        /// <summary>
        /// Event listener to Calibration changed
        /// </summary>
        public event CalibrationMeterMessageEventHandler Xritei1ProMeterCheckStatusChanged;

        /// <summary>
        /// Receives the converted validation points. The list is empty for an instrument-less
        /// calibration.
        /// </summary>
        public event CalibrationValidationEventHandler CalibrationSucceeded;

        public delegate void CalibrationValidationEventHandler(List<ValidationData> validationDatas);

        /// <summary>
        /// Event listener to Calibration failed
        /// </summary>
        public event EventHandler CalibrationFailed;

        /// <summary>
        /// Raised by ValidateCalibrationComplete only when the run passed and produced at least one
        /// validation point.
        /// </summary>
        public event CalibrationValidationEventHandler ValidationSucceeded;

        /// <summary>
        /// ValidationFailed receives the raw Status of the validation run. That status can still be
        /// PASS when no validation points were produced.
        /// </summary>
        public delegate void ValidationErrorEventHandler(Status status);
        public event ValidationErrorEventHandler ValidationFailed;

        public delegate void CalibrationPresetMessageEventHandler(string[] monitorPresetNames, int presetCount);

        public delegate void CalibrationErrorMessageEventHandler(int errorCode);

        public delegate void CalibrationMeterMessageEventHandler(int meterCode);

        public delegate void CalibrationStatusEventHandler(CalibrationStatus calibrationStatus);

        /// <summary>
        /// Forwards the notifier's download status through the UI dispatcher, after a successful
        /// download has been stored.
        /// </summary>
        public event SimDeviceDownloadStatusHandler SimDeviceDownloadHandlerStatusChanged;

        public delegate void SimDeviceDownloadStatusHandler(DownloadStatus status);
        #endregion


        #region Properties

        /// <summary>
        /// Device list from the local XML store or from the latest successful download.
        /// SetSelectedSimulateDevice searches it.
        /// </summary>
        public SimulatedDevice SimulatedDevice { get; set; }

        /// <summary>
        /// Chosen simulated device whose targets SetCalibrationSimDataFinalValues copies into
        /// CalibrationData. It is null until a name matches.
        /// </summary>
        public Device SelectedDevice
        {
            get => selectedDevice;
            set => selectedDevice = value;
        }
        /// <summary>
        /// Holds the reminder handler, which reads saved reminder data and re-enables reminders
        /// after a calibration passes.
        /// </summary>
        public CalibrationReminder CalibrationReminder { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Class for handle user calibration
        /// </summary>
        public CalibrationHandler(ILogger logger, DisplayEnumerator displayEnumerator)
        {
            // The logger is also installed on the CalibrationLogger singleton, so the calibration
            // library's logging goes through the same logger.
            _logger = logger;
            CalibrationLogger.Instance.Logger = logger;
            _displayEnumerator = displayEnumerator;
            this.CalibrationReminder = new CalibrationReminder();

            // Subscribes to static notifiers that outlive this instance. Every constructed handler
            // adds its own subscriptions, so each instance keeps receiving these callbacks.
            CalibrationStatusNotifier.Instance.CalibrationStatusChanged += ColorCalibrationStatusChanged;
            CalibrationStatusNotifier.Instance.SimDeviceDownloadHandlerStatusChanged += Instance_SimDeviceDownloadHandlerStatusChanged;
            ColorCalibration.Helper.Utilities.MeterDetectionFailed += Utilities_MeterDetectionFailed;
            ColorCalibration.Helper.Utilities.MeterDetectionSucceeded += Utilities_MeterDetectionSucceeded;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// To check HDR enabled state
        /// </summary>
        public bool IsHDREnabled(string serialNumber)
        {
            // Returns true only when the monitor is found and the native HDR check reports HDR on.
            // An unknown serial or any exception gives false.
            try
            {
                MonitorInfo monitorInfo;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo) && monitorInfo != null)
                {
                    if (NativeHDRCheckerApi.IsHDRModeEnabled(monitorInfo.MonitorHandle))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// To get color preset count of the monitor
        /// </summary>
        public int GetPresetCount()
        {
            // Returns the size of the refreshed preset list, so 3 names gives 3. An empty list
            // falls back to 4.
            if (ColorPrimaries.monitorPresetNamesUpdated.Count > 0)
            {
                return ColorPrimaries.monitorPresetNamesUpdated.Count;
            }

            int defaultPresetCount = 4;
            return defaultPresetCount;
        }

        /// <summary>
        /// To get color preset names of the monitor
        /// </summary>
        public List<string> GetPresetNames()
        {
            // Returns the shared ColorPrimaries list itself, not a copy, so a caller that modifies
            // it changes the shared state. A null list yields a new empty list.
            List<string> presetNames = new List<string>();
            if (ColorPrimaries.monitorPresetNamesUpdated != null)
            {
                presetNames = ColorPrimaries.monitorPresetNamesUpdated;
            }

            return presetNames;
        }

        /// <summary>
        /// To get the maximum number of calibration presets of the monitor
        /// </summary>
        public int GetMaximumPresetCount(string serialNumber)
        {
            // Starts at 6 and rises to 7 in any of these cases: the friendly name equals either of
            // two model names, it matches the model pattern, or the scaler manufacturer text
            // matches. A missing monitor or an exception keeps 6.
            int maxPresetCount = 6;
            string modelPattern = @"\bOMEN\s32\sOLED\b";
            try
            {
                Regex modelRegex = new Regex(modelPattern, RegexOptions.IgnoreCase);
                MonitorInfo monitorInfo;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo) && monitorInfo != null)
                {
                    if (monitorInfo.UserFriendlyName.Equals("IXVEVO Z25xs G3") || monitorInfo.UserFriendlyName.Equals("IXVEVO Z27xs G3") ||
                        modelRegex.IsMatch(monitorInfo.UserFriendlyName) || monitorInfo.FirmwareInfo.ScalarManufacture.Equals("RealTek"))
                    {
                        maxPresetCount = 7;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            _logger?.WriteLog(EventLevel.Informational, $"Max calib preset count {maxPresetCount}");
            return maxPresetCount;
        }

        /// <summary>
        /// To detect colorimeter device
        /// </summary>
        public void DetectColoriMeter()
        {
            // Results arrive through the static MeterDetectionSucceeded and MeterDetectionFailed
            // events. The Utilities_MeterDetection handlers below receive them and also set
            // isPuckLess.
            ColorCalibration.Helper.Utilities.MeterDetection();
        }

        /// <summary>
        /// To get supported instruments list
        /// </summary>
        public List<string> GetSupportedInstrumentList()
        {
            // A fixed list of nine instrument names, built anew on each call. No code here checks
            // a detected meter against it.
            List<string> colorimeters = new List<string>
            {
                "Calibrite Display Plus HL",
                "Calibrite Display Pro HL",
                "UPRtek MD100N Spectroradiometer",
                "UPRtek MK550T Spectroradiometer",
                "X-Rite i1 Display Pro",
                "X-Rite i1 Pro 3",
                "Colorimetry Research CR-100 Colorimeter",
                "Colorimetry Research CR-250 Spectroradiometer",
                "Klein K10-A Colorimeter"
            };
            return colorimeters;
        }

        /// <summary>
        /// Sets isPuckLess before starting, so RunCalibration skips validation and the completion
        /// reports success with an empty list. The flag stays set until a meter callback or the
        /// button check clears it.
        /// </summary>
        public ErrorCode StartInstrumentLessCalibration(string serialNumber)
        {
            isPuckLess = true;
            return StartCalibration(serialNumber, true);
        }

        /// <summary>
        /// Returns as soon as the worker is started. The outcome arrives later through
        /// CalibrationSucceeded or CalibrationFailed from CalibrationComplete.
        /// </summary>
        public ErrorCode StartCalibration(string serialNumber, bool preventSleep = true)
        {
            _logger.WriteLog(EventLevel.Informational, "Calibration handler: StartCalibration");

            // When ReadMonitorData stored the HDR recalibration mode, this path starts
            // RunHDRReCalibration. It skips both the preset-name check and the requirement that
            // preset names exist.
            if (CalibrationOptions.CalibrationMode == HDRRecalibrateCalibrationMode)
            {
                CalibrationData.TargetSerialNo = serialNumber;

                // A fresh worker is made for each run. The lambdas capture preventSleep so that
                // the worker and the completion handler agree on whether sleep was blocked.
                _calibrationBgworker = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true
                };
                _calibrationBgworker.DoWork += (sender, e) => RunHDRReCalibration(sender, e, preventSleep);
                _calibrationBgworker.RunWorkerAsync();
                _calibrationBgworker.RunWorkerCompleted += (sender, e) => CalibrationComplete(sender, e, preventSleep);
                return ErrorCode.Success;
            }

            // monitorPresetNames comes from InitializeMonitor's settings read. If it is null or
            // empty, the calibration is refused with Failure.
            if (ColorPrimaries.monitorPresetNames != null && ColorPrimaries.monitorPresetNames.Any())
            {
                _logger.WriteLog(EventLevel.Informational, $"Calibration handler: StartCalibration monitorPresetNames count {ColorPrimaries.monitorPresetNames.Length}");

                if (CalibrationOptions.CalibrationMode == CreateCalibrationMode ||
                    CalibrationOptions.CalibrationMode == Create5TCalibrationMode)
                {
                    var colorPrimaries = new ColorPrimaries();
                    colorPrimaries.SetCurentPrimariesStandard();

                    // Rejects a new preset name that already exists on the monitor, unless it
                    // equals the name chosen through SetCalibrationPreset. Example: with names {A,
                    // B}, PresetName B and an empty ModifiedPresetNameOnSelection, the method
                    // returns SamePresetNameExists. If ModifiedPresetNameOnSelection is B,
                    // calibration goes ahead.
                    if (!string.Equals(CalibrationData.ModifiedPresetNameOnSelection, CalibrationData.PresetName) &&
                        Array.IndexOf(ColorPrimaries.monitorPresetNames, CalibrationData.PresetName) >= 0)
                    {
                        return ErrorCode.SamePresetNameExists;
                    }
                }

                // The worker reads the target serial from CalibrationData, so it must be set
                // before RunWorkerAsync.
                CalibrationData.TargetSerialNo = serialNumber;

                _calibrationBgworker = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true
                };
                _calibrationBgworker.DoWork += (sender, e) => RunCalibration(sender, e, preventSleep);
                _calibrationBgworker.RunWorkerAsync();
                _calibrationBgworker.RunWorkerCompleted += (sender, e) => CalibrationComplete(sender, e, preventSleep);
                return ErrorCode.Success;
            }

            _logger.WriteLog(EventLevel.Warning, "Monitor preset names empty!");
            return ErrorCode.Failure;
        }

        /// <summary>
        /// Unlike StartCalibration, this starts the HDR worker whatever the stored mode is. It
        /// checks preset names only when the refreshed preset list is non-empty.
        /// </summary>
        public ErrorCode StartHDRReCalibration(string serialNumber, bool preventSleep = true)
        {
            if (ColorPrimaries.monitorPresetNamesUpdated != null)
            {
                if (ColorPrimaries.monitorPresetNamesUpdated.Count > 0)
                {
                    // In the plain create mode any existing name is rejected. In the second create
                    // mode, a name equal to ModifiedPresetNameOnSelection is exempt. Other modes
                    // skip the check.
                    if (CalibrationOptions.CalibrationMode == CreateCalibrationMode ||
                        (CalibrationOptions.CalibrationMode == Create5TCalibrationMode &&
                         !string.Equals(CalibrationData.ModifiedPresetNameOnSelection, CalibrationData.PresetName)))
                    {
                        if (Array.IndexOf(ColorPrimaries.monitorPresetNames, CalibrationData.PresetName) >= 0)
                        {
                            return ErrorCode.SamePresetNameExists;
                        }
                    }
                }
            }


            CalibrationData.TargetSerialNo = serialNumber;

            _calibrationBgworker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _calibrationBgworker.DoWork += (sender, e) => RunHDRReCalibration(sender, e, preventSleep);
            _calibrationBgworker.RunWorkerAsync();
            _calibrationBgworker.RunWorkerCompleted += (sender, e) => CalibrationComplete(sender, e, preventSleep);
            return ErrorCode.Success;
        }

        /// <summary>
        /// Validation reloads the XML saved by a passing calibration for this serial. The result
        /// comes back through ValidationSucceeded or ValidationFailed.
        /// </summary>
        public void ValidateCalibration(string serialNumber)
        {
            CalibrationData.TargetSerialNo = serialNumber;
            _validateBgworker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _validateBgworker.DoWork += RunValidation;
            _validateBgworker.RunWorkerAsync();
            _validateBgworker.RunWorkerCompleted += ValidateCalibrationComplete;
        }

        /// <summary>
        /// Closes the display and colorimeter handles first, then cancels and disposes every
        /// worker. CancelAsync only sets CancellationPending, and among the DoWork methods here
        /// only the colorimeter button wait polls it. Any other running worker goes on until its
        /// calls return.
        /// </summary>
        public void StopReadingData()
        {
            try
            {
                CalibrationOptions.displayHandler?.Close();
                CalibrationOptions.colorimeterHandler?.CloseDevice();

                if (_fetchingDataBgworker != null)
                {
                    if (_fetchingDataBgworker.WorkerSupportsCancellation)
                    {
                        _fetchingDataBgworker.CancelAsync();
                    }

                    // Dispose does not stop a worker that is still running. The next start method
                    // replaces the field with a new worker.
                    _fetchingDataBgworker.Dispose();
                }

                if (_presetReadBgworker != null)
                {
                    if (_presetReadBgworker.WorkerSupportsCancellation)
                    {
                        _presetReadBgworker.CancelAsync();
                    }

                    _presetReadBgworker.Dispose();
                }

                if (_readDataBgworker != null)
                {
                    if (_readDataBgworker.WorkerSupportsCancellation)
                    {
                        _readDataBgworker.CancelAsync();
                    }

                    _readDataBgworker.Dispose();
                }

                if (_calibrationBgworker != null)
                {
                    if (_calibrationBgworker.WorkerSupportsCancellation)
                    {
                        _calibrationBgworker.CancelAsync();
                    }

                    _calibrationBgworker.Dispose();
                }

                if (_xritei1ProBgworker != null)
                {
                    if (_xritei1ProBgworker.WorkerSupportsCancellation)
                    {
                        _xritei1ProBgworker.CancelAsync();
                    }

                    _xritei1ProBgworker.Dispose();
                }

                if (_glDriverBgWorker != null)
                {
                    if (_glDriverBgWorker.WorkerSupportsCancellation)
                    {
                        _glDriverBgWorker.CancelAsync();
                    }

                    _glDriverBgWorker.Dispose();
                }

                if (_validateBgworker != null)
                {
                    if (_validateBgworker.WorkerSupportsCancellation)
                    {
                        _validateBgworker.CancelAsync();
                    }

                    _validateBgworker.Dispose();
                }
            }
            catch (Exception ex)
            {
                _logger.LogException("Exception occurred from " + System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Only the two named models need the hub service connection. Other monitors, and serials
        /// the helper cannot find, return true without connecting.
        /// </summary>
        public bool CheckWindowsServiceConnection(string serialNumber)
        {
            MonitorInfo monitorInfo;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo))
            {
                if (monitorInfo.UserFriendlyName.Equals("IXVEVO Z25xs G3") || monitorInfo.UserFriendlyName.Equals("IXVEVO Z27xs G3"))
                {
                    return HubServices.Connect2HubService();
                }
            }

            return true;
        }

        #endregion

        #region Private methods

        #region User Calibration Presets

        /// <summary>
        /// To execute Preset Read On ReCalibrate
        /// </summary>
        public void ExecutePresetReadOnReCalibrate()
        {
            // Reads the parameters of CalibrationOptions.PresetNum, so the preset number must be
            // set first, for example by SetCalibrationPreset or InitializeComplete.
            try
            {
                _presetReadBgworker = new BackgroundWorker { WorkerSupportsCancellation = true };

                _presetReadBgworker.DoWork += StartPresetRead;
                _presetReadBgworker.RunWorkerCompleted += PresetReadComplete;
                _presetReadBgworker.RunWorkerAsync();
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException(ex);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Stores 1 on success and -1 on failure, the two values PresetReadComplete tests for.
        /// </summary>
        private void StartPresetRead(object sender, DoWorkEventArgs e)
        {
            // The scaler-specific branch succeeds when the stored parameters for the chosen preset
            // can be read from the display.
            if (CalibrationOptions.ScalerType == MonitorScalarTypes.REALTEK_SCALAR)
            {
                RtkCalibParameters calibParameters = new RtkCalibParameters();

                if (ColorPrimaries.GetCalibParamsRtk(CalibrationOptions.PresetNum, out calibParameters))
                {
                    e.Result = 1;
                }
                else
                {
                    e.Result = -1;
                    _logger?.WriteLog(EventLevel.Error, "StartPresetRead from Reaktek scalar Failed");
                }
            }
            else
            {
                // The generic branch reads the preset from the monitor and then applies it through
                // RecalibrateCurrentSettings before reporting success.
                if (ColorPrimaries.ReadParamsForPresetFromMonitor(_logger, CalibrationOptions.PresetNum))
                {
                    ColorPrimaries.RecalibrateCurrentSettings();
                    e.Result = 1;
                }
                else
                {
                    e.Result = -1;
                }
            }
        }

        /// <summary>
        /// Turns the worker's 1 or -1 into CalibrationPresetReadCompleted or CalibrationFailed. The
        /// field is cleared so that StopReadingData no longer touches this finished worker.
        /// </summary>
        private void PresetReadComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (_presetReadBgworker?.WorkerSupportsCancellation ?? false)
                {
                    _presetReadBgworker?.CancelAsync();
                    _presetReadBgworker = null;
                }

                if ((int)e.Result == 1)
                {
                    CalibrationPresetReadCompleted?.Invoke((int)e.Result);
                }
                else
                {
                    _logger?.WriteLog(EventLevel.Error, "PresetReadComplete Preset info read failed");
                    CalibrationFailed?.Invoke(this, e);

                    _presetReadBgworker?.Dispose();
                }
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException(ex);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Starts a wait for the user to press the colorimeter button. StopReadingData can cancel
        /// the wait.
        /// </summary>
        public void ExecuteXritei1Pro()
        {
            _xritei1ProBgworker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _xritei1ProBgworker.DoWork += ExecureXritei1ProButtonClick;
            _xritei1ProBgworker.RunWorkerCompleted += MeterCheckComplete;
            _xritei1ProBgworker.RunWorkerAsync();
        }

        /// <summary>
        /// To do meter check 
        /// </summary>
        private void ExecureXritei1ProButtonClick(object sender, DoWorkEventArgs e)
        {
            // Works only when the current colorimeter handler is the button-driven type tested
            // below. Any other handler gives the result false at once.
            _logger.WriteLog(EventLevel.Informational, "Entering RunButtonPressAsync");

            if (CalibrationOptions.colorimeterHandler is Xritei1ProColorimeter xritei1ProColorimeter)
            {
                //Flush any stale data
                xritei1ProColorimeter.IsButtonPressed();

                // Polls every 200 ms until a press is seen. Between polls it checks
                // CancellationPending, so StopReadingData can end the wait with e.Cancel set.
                _logger.WriteLog(EventLevel.Informational, "Waiting for colorimeter button press");

                while (!xritei1ProColorimeter.IsButtonPressed())
                {
                    if (_xritei1ProBgworker != null)
                    {
                        if (_xritei1ProBgworker.CancellationPending)
                        {
                            e.Cancel = true;
                            e.Result = false;
                            return;
                        }
                    }

                    Thread.Sleep(200);
                }

                // The colorimeter's own Calibrate result becomes the worker result, which
                // MeterCheckComplete casts to bool.
                e.Result = xritei1ProColorimeter.Calibrate();

                _logger.WriteLog(EventLevel.Informational, $"Button pressed on the colorimeter. Result {e.Result}");
            }
            else
            {
                e.Result = false;
            }
        }

        /// <summary>
        /// Reports the check through Xritei1ProMeterCheckStatusChanged. A successful meter
        /// calibration sends 0 and clears isPuckLess; any other result sends 1 and sets it. A
        /// cancelled wait raises nothing and leaves isPuckLess unchanged.
        /// </summary>
        private void MeterCheckComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            _logger.WriteLog(EventLevel.Informational, $"Entering MeterCheckComplete. Canceled = {e.Cancelled}, Result = {e.Result}");

            // Clearing the field keeps StopReadingData from cancelling a worker that has already
            // finished.
            if (_xritei1ProBgworker != null)
            {
                if (_xritei1ProBgworker.WorkerSupportsCancellation)
                {
                    _xritei1ProBgworker.CancelAsync();
                    _xritei1ProBgworker = null;
                }
            }

            if (e.Cancelled)
            {
                _logger.WriteLog(EventLevel.Informational, "Canceled");
                return;
            }

            if ((bool)e.Result)
            {
                isPuckLess = false;

                _logger.WriteLog(EventLevel.Informational, "Xritei1Pro MeterCheck Completed");

                Xritei1ProMeterCheckStatusChanged?.Invoke(0);
            }
            else
            {
                isPuckLess = true;

                _logger.WriteLog(EventLevel.Error, "Xritei1Pro MeterCheck Failed");
                Xritei1ProMeterCheckStatusChanged?.Invoke(1);
            }
        }

        /// <summary>
        /// The method to download and install GL driver
        /// </summary>
        public void InstallGLHubDriver(string serialNumber)
        {
            // The serial is stored in a field because the DoWork handler takes no argument. Phase
            // events are raised from the worker through the dispatcher, and the final install
            // result comes from DownloadCompleteThread.
            currentSerialNumber = serialNumber;
            _glDriverBgWorker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _glDriverBgWorker.DoWork += StartDriverDownloadAndInstallation;
            _glDriverBgWorker.RunWorkerAsync();
            _glDriverBgWorker.RunWorkerCompleted += DownloadCompleteThread;
        }

        /// <summary>
        /// To start driver dowload and installation
        /// </summary>
        private void StartDriverDownloadAndInstallation(object sender, DoWorkEventArgs e)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside DriverDownloadThread");
            DownloadAndInstallGLDriver(currentSerialNumber);
        }

        /// <summary>
        /// The method to download and install GL driver
        /// </summary>
        private void DownloadAndInstallGLDriver(string serialNumber)
        {
            // Runs in two guarded stages. The download outcome lands in status; the
            // extract-and-install outcome lands in installSuccess. An exception in either stage is
            // logged and counts as failure.
            bool status = false;
            installSuccess = false;
            try
            {
                _logger.WriteLog(EventLevel.Informational, $"---------------Starting Driver Download and Flash Operation--------------");
                // Any earlier download is cancelled before a new token source is made, so only the
                // latest request holds a live token.
                if (cts != null)
                {
                    cts.Cancel();
                    cts.Dispose();
                    cts = new CancellationTokenSource();
                }
                // The URL joins the helper's base URI, the monitor's display name and the fixed
                // driver archive name.
                string driverUrl = $"{MonitorHelper.Instance.BaseFtpUrl.Uri}{MonitorHelper.Instance.GetDisplayName(serialNumber)}/{"GLHubDriver_Win10.zip"}";
                _logger.WriteLog(EventLevel.Informational, $"Download path : {driverUrl}");

                cts = new CancellationTokenSource();
                var ftpServerUrl = new UriBuilder(driverUrl);
                _glDriverDownloadService = new GlDriverDownloadService(this._logger, ftpServerUrl);
                // Status events go through the WPF dispatcher because this code runs on the worker
                // thread. Invoke blocks until the UI handlers return, and with no current
                // Application the events are skipped.
                Application.Current?.Dispatcher.Invoke((Action)(() =>
                {
                    GLHubDriverDownloadStatusChanged?.Invoke(ExecutionStatus.Started);
                }));
                Task<bool> downloadTask = _glDriverDownloadService.DownloadDriverModules(cts.Token);
                // Blocks the worker thread until the async download finishes. A failure in the
                // task surfaces as an AggregateException, which the catch below logs.
                status = downloadTask.Result;
            }
            catch (Exception ex)
            {
                status = false;
                _logger.LogException(ex);
            }


            try
            {
                // A successful download raises download Succeeded and install Started together.
                // The install result is reported later by DownloadCompleteThread.
                if (status)
                {
                    Application.Current?.Dispatcher.Invoke((Action)(() =>
                    {
                        GLHubDriverDownloadStatusChanged?.Invoke(ExecutionStatus.Succeeded);
                        GLHubDriverInstallationStatusChanged?.Invoke(ExecutionStatus.Started);
                    }));
                    if (_glDriverDownloadService.ExtractFiles())
                    {
                        // Only a Success return code from the installer counts. Any other code
                        // leaves installSuccess false from the reset at the top of the method.
                        ProcessReturnCodes returnOfDriverInstallProcess = _glDriverDownloadService.ExecuteCommand("InstallGLHubDriver.exe", string.Empty);
                        if (returnOfDriverInstallProcess == ProcessReturnCodes.Success)
                        {
                            installSuccess = true;
                        }
                    }
                    else
                    {
                        installSuccess = false;
                    }
                }
                else
                {
                    Application.Current?.Dispatcher.Invoke((Action)(() =>
                    {
                        GLHubDriverDownloadStatusChanged?.Invoke(ExecutionStatus.Failed);
                    }));
                }
            }
            catch (Exception ex)
            {
                installSuccess = false;
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Reports installSuccess as the final install event. A failed download also ends here with
        /// install Failed, after the download Failed event.
        /// </summary>
        private void DownloadCompleteThread(object sender, RunWorkerCompletedEventArgs e)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside DownloadCompleteThread");

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (installSuccess)
                {
                    GLHubDriverInstallationStatusChanged?.Invoke(ExecutionStatus.Succeeded);
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "Color Calibration Driver installation failed!!!");
                    GLHubDriverInstallationStatusChanged?.Invoke(ExecutionStatus.Failed);
                }
            }));
        }

        /// <summary>
        /// To fetch User calibration presets
        /// </summary>
        public void FetchUserCalibrationPresets(string serialNumber)
        {
            // An empty serial only produces a log line, so neither the Started nor the Completed
            // event fires. Otherwise the handler is reset and a worker reads the preset names for
            // the stored serial.
            _logger.WriteLog(EventLevel.Informational, " *** Inside FetchUserCalibrationPresets*** ");

            try
            {
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    _logger.WriteLog(EventLevel.Informational, " *** Reading userCalib preset name*** ");
                    seletedMonitorSerialNum = serialNumber;
                    UserCalibrationDataFetchingStarted?.Invoke(this, EventArgs.Empty);

                    GLCommandHelperInstance.ResetHandler();
                    _fetchingDataBgworker = new BackgroundWorker
                    {
                        WorkerSupportsCancellation = true
                    };
                    _fetchingDataBgworker.DoWork += FetchUserCalibPresets;
                    _fetchingDataBgworker.RunWorkerAsync();
                    _fetchingDataBgworker.RunWorkerCompleted += FetchUserCalibPresetComplete;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Error, "Error in read userCalib preset.invalid data");
                }
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException(ex);
            }
            catch (CalibrationException ex)
            {
                _logger.LogException(ex);
            }
        }


        /// <summary>
        /// To read monitor data
        /// </summary>
        public void ReadMonitorData(string serialNumber, CalibrationMode calibrationMode)
        {
            // Must run before a calibration. It clears the shared CalibrationData and
            // CalibrationOptions state, refills it from the monitor, creates the simulation
            // download handler and starts the initialization worker. For an unknown serial,
            // GetCalibrationInfo returns null and nothing happens, with no events.
            try
            {
                _currentCalibrationMode = calibrationMode;
                CalibrationInfo calibInfo = GetCalibrationInfo((uint)calibrationMode, serialNumber);

                if (calibInfo != null)
                {
                    _logger.WriteLog(EventLevel.Informational, $"Starting color calibration. CalibrationMode= {calibInfo.CalibrationMode}, " +
                        $"SerialNumber= {calibInfo.SerialNumber}");

                    CalibrationData.ResetCalibrationValues();
                    CalibrationData.ModPresetName = string.Empty;
                    // Both handlers are cleared so the initialization worker opens them for this
                    // monitor. Colorimeter calls such as GetProfiles need a handler to be set
                    // again before use.
                    CalibrationOptions.displayHandler = null;
                    CalibrationOptions.colorimeterHandler = null;
                    CalibrationOptions.CalibrationMode = calibInfo.CalibrationMode;
                    CalibrationOptions.SimulationBasePath = calibInfo.SimulationBasePath;
                    CalibrationData.TargetSerialNo = calibInfo.SerialNumber;
                    CalibrationOptions.MonitorRect = calibInfo.MonitorRect;
                    CalibrationOptions.ProductCode = calibInfo.ProductCode;
                    UserColorPresetHandler.SetModelName(calibInfo.UserFriendlyName);
                    // Simulation files go under a simulation folder of the base path built in
                    // GetCalibrationInfo.
                    downloadHandler = new SimDeviceDownloadHandler
                    {
                        Path = CalibrationOptions.SimulationBasePath + "/simulation/"
                    };

                    CalibrationInitializationStarted?.Invoke(this, EventArgs.Empty);

                    _readDataBgworker = new BackgroundWorker
                    {
                        WorkerSupportsCancellation = true
                    };
                    _readDataBgworker.DoWork += InitializeMonitor;
                    _readDataBgworker.RunWorkerAsync();
                    _readDataBgworker.RunWorkerCompleted += InitializeComplete;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// CreateIccProfile
        /// </summary>
        public bool CreateIccProfile()
        {
            // Called after a passing calibration. The scaler-specific path builds a new
            // calibration object from the stored panel levels and ends the session, and a failed
            // end call turns the result false. The generic path needs _calibration from an earlier
            // calibration run.
            bool result;
            if (CalibrationOptions.ScalerType == MonitorScalarTypes.REALTEK_SCALAR)
            {
                RealtekScalarCalibration calibrationRtk = new RealtekScalarCalibration();
                result = calibrationRtk.CreateIccProfile((float)panelWhite, (float)panelBlack);
                if (calibrationRtk.Monitor.EndCalibration() != Status.PASS)
                {
                    result = false;
                }
                return result;
            }
            else
            {
                result = _calibration.CreateIccProfile(panelWhite, panelBlack, isPuckLess);
            }

            return result;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Leaves e.Result null on success. Failures become SERIAL_NUMBER_MISMATCH,
        /// CALIBRATION_INCOMPLETE or RUNTIME_ERROR, which subscribers can read from the completed
        /// event arguments.
        /// </summary>
        private void FetchUserCalibPresets(object sender, DoWorkEventArgs e)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "FetchUserCalibPresets: reading color names");

                MonitorScalarTypes scalarType = MonitorScalarTypes.DEFAULT;
                // The model name and scaler type come from the monitor info. An unknown serial
                // falls back to the DEFAULT scaler type.
                if (MonitorHelper.Instance.GetMonitorInfo(seletedMonitorSerialNum, out var monitorInfo))
                {
                    UserColorPresetHandler.SetModelName(monitorInfo.UserFriendlyName);
                    scalarType = GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                }

                // When the read fails, a false out flag is logged as a serial mismatch and a true
                // flag as an incomplete calibration.
                if (!UserColorPresetHandler.GetUserCalibPresetNames(seletedMonitorSerialNum, scalarType, out bool monitorMismatch))
                {
                    if (!monitorMismatch)
                    {
                        _logger.WriteLog(EventLevel.Error, "Serial Number Mismatch : FetchUserCalibPresets");
                        e.Result = Status.SERIAL_NUMBER_MISMATCH;
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Error, "Error in read userCalib preset: FetchUserCalibPresets");
                        e.Result = Status.CALIBRATION_INCOMPLETE;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                e.Result = Status.RUNTIME_ERROR;
                _logger.LogException(ex);
            }
            catch (CalibrationException ex)
            {
                e.Result = Status.RUNTIME_ERROR;
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Passes the worker's completed arguments on as the EventArgs, so subscribers get e.Result
        /// and e.Error from the fetch.
        /// </summary>
        private void FetchUserCalibPresetComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "FetchUserCalibPresetComplete: finished reading  color names");

                if (_fetchingDataBgworker.WorkerSupportsCancellation)
                {
                    _fetchingDataBgworker.CancelAsync();
                }

                UserCalibrationDataFetchingCompleted?.Invoke(this, e);
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException(ex);
            }
            catch (CalibrationException ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the display handler for the target serial. Except in HDR recalibration, it then
        /// reads the monitor's current color settings and preset names. The resulting Status drives
        /// InitializeComplete.
        /// </summary>
        private void InitializeMonitor(object sender, DoWorkEventArgs e)
        {
            try
            {
                MonitorScalarTypes scalarType = MonitorScalarTypes.DEFAULT;
                if (MonitorHelper.Instance.GetMonitorInfo(CalibrationData.TargetSerialNo, out var monitorInfo))
                {
                    scalarType = GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                }

                var isHDR = _currentCalibrationMode == CalibrationMode.HDRRecalibrate;
                e.Result = UserColorPresetHandler.InitializeDisplayHandler(CalibrationData.TargetSerialNo, scalarType, isHDR);

                // A failed open clears TargetSerialNo, so later steps do not use a monitor that
                // did not initialize.
                if ((Status)e.Result != Status.PASS)
                {
                    CalibrationData.TargetSerialNo = string.Empty;
                    return;
                }

                // HDR recalibration skips the SDR settings read. A failed read turns a passing
                // open into RUNTIME_ERROR.
                if (_currentCalibrationMode != CalibrationMode.HDRRecalibrate)
                {
                    if (!ColorPrimaries.GetCurrentSettings(_logger, scalarType))
                    {
                        e.Result = Status.RUNTIME_ERROR;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                e.Result = Status.RUNTIME_ERROR;
                _logger.LogException(ex);
            }
            catch (Exception ex)
            {
                e.Result = Status.RUNTIME_ERROR;
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Maps the initialization status to CalibrationInitializationCompleted or
        /// CalibrationInitializationErrorOccurred.
        /// </summary>
        private void InitializeComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (_readDataBgworker.WorkerSupportsCancellation)
                {
                    _readDataBgworker.CancelAsync();
                }

                Status result = (Status)e.Result;

                if (result == Status.PASS)
                {
                    // Create mode needs a free preset slot. A NewPresetNumber above 0 becomes
                    // CalibrationOptions.PresetNum, so 3 stores byte 3; 0 or less reports
                    // MaximumPresetsCreated. Other modes keep the preset chosen elsewhere.
                    if (_currentCalibrationMode == CalibrationMode.Create)
                    {
                        int newColorPrsetIndex = ColorPrimaries.NewPresetNumber();
                        if (newColorPrsetIndex > 0)
                        {
                            CalibrationOptions.PresetNum = (byte)newColorPrsetIndex;
                            CalibrationInitializationCompleted?.Invoke(ColorPrimaries.monitorPresetNames, ColorPrimaries.PresetsCount);
                        }
                        else
                        {
                            CalibrationInitializationErrorOccurred?.Invoke((int)CalibrationError.MaximumPresetsCreated);
                        }

                    }
                    else
                    {
                        CalibrationInitializationCompleted?.Invoke(ColorPrimaries.monitorPresetNames, ColorPrimaries.PresetsCount);
                    }
                }
                else
                {
                    // Statuses not listed leave errorCode at 0. Examples: LICENSE_NOT_FOUND sends
                    // CalibrationError.LicenseNotFound, and SERIAL_NUMBER_MISMATCH is reported as
                    // plain Failed.
                    int errorCode = 0;
                    switch (result)
                    {
                        case Status.FAIL:
                        case Status.SERIAL_NUMBER_MISMATCH:
                            errorCode = (int)CalibrationError.Failed;
                            break;

                        case Status.RUNTIME_ERROR:
                            errorCode = (int)CalibrationError.RuntimeError;
                            break;

                        case Status.COLOR_PRESET_NAME_MISSING:
                        case Status.CUST_DATA_DOES_NOT_EXIST:
                        case Status.CALIBRATION_INCOMPLETE:
                        case Status.CUST_DATA_OUT_OF_RANGE:
                            errorCode = (int)CalibrationError.PresetsEmpty;
                            break;

                        case Status.RESIZE_NOT_ALLOWED:
                        case Status.MONITOR_ASSIGN_FAILED:
                            errorCode = (int)CalibrationError.NoRelatedMonitor;
                            break;

                        case Status.LICENSE_NOT_FOUND:
                            errorCode = (int)CalibrationError.LicenseNotFound;
                            break;

                        case Status.NOT_SUPPORTED:
                            errorCode = (int)CalibrationError.ScalarNotSupported;
                            break;
                    }

                    CalibrationInitializationErrorOccurred?.Invoke(errorCode);
                }
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException(ex);
            }
            catch (CalibrationException ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Packs the monitor's serial, handle, rectangle, name and product code together with the
        /// simulation path. Returns null when the helper has no monitor for deviceId.
        /// </summary>
        private CalibrationInfo GetCalibrationInfo(uint calibrationMode, string deviceId)
        {
            CalibrationInfo calibrationInfo = null;
            // The simulation path is the base URL text followed directly by the display name.
            string simulationPath = $"{MonitorHelper.Instance.BaseFtpUrl}{MonitorHelper.Instance.GetDisplayName(deviceId)}";
            _logger.WriteLog(EventLevel.Informational, $"Simulation path : {simulationPath}");

            if (MonitorHelper.Instance.GetMonitorInfo(deviceId, out var monitor))
            {
                calibrationInfo = new CalibrationInfo(simulationPath, calibrationMode, monitor.SerialNumber, monitor.MonitorHandle, monitor.Rect, monitor.UserFriendlyName, monitor.ProductCode);
            }

            return calibrationInfo;
        }
        #endregion
        /// <summary>
        /// To check this monitor supports color calibration, or HDR calibration when isHDR is set.
        /// The calibration feature of the monitor having the matching subfeature value indicates support.
        /// </summary>
        /// <param name="serialNumber"> serial no of monitor </param>
        /// <param name="isHDR"> check HDR calibration support </param>
        /// <returns></returns>
        public bool IsCalibrationSupported(string serialNumber, bool isHDR = false)
        {
            // VCP features are filled only when needed: if the cached list is missing or empty,
            // the enumerator fills it before the lookup. Support means the chosen master feature
            // exists and lists the chosen subfeature. Any exception gives false.
            bool isDeviceHardwareOperationSupport = false;
            try
            {
                MonitorInfo monitorInfo;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo))
                {
                    if (monitorInfo?.VCPMasterFeatures == null || monitorInfo?.VCPMasterFeatures.Count == 0)
                    {
                        _displayEnumerator?.FillVCPBasedDetails(ref monitorInfo);
                    }

                    // isHDR selects the HDR calibration status feature together with its enable
                    // subfeature; otherwise the user calibration pair is used.
                    VCPMasterFunction masterFunction = isHDR ? VCPMasterFunction.HdrCalibrationStatus : VCPMasterFunction.UserCalibrationStatus;
                    VCPSubFunction subFunction = isHDR ? VCPSubFunction.HDRCalibEnable : VCPSubFunction.UserCalibEnabled;

                    VCPMasterFeature calibrationFeature = monitorInfo?.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == masterFunction);
                    if (calibrationFeature?.SubFeatures != null)
                    {
                        isDeviceHardwareOperationSupport = calibrationFeature.SubFeatures.Contains(subFunction);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return isDeviceHardwareOperationSupport;
        }

        /// <summary>
        /// To get user calibration preset names
        /// </summary>
        /// <param name="serialNumber"> serial no of monitor </param>
        public bool GetUserCalibrationPresetNames(string serialNumber)
        {
            // Synchronous counterpart of the fetch worker. It returns only the success flag, drops
            // the mismatch detail, and gives false on any exception.
            bool status = false;
            try
            {
                MonitorScalarTypes scalarType = MonitorScalarTypes.DEFAULT;
                MonitorInfo monitorInfo;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out monitorInfo))
                {
                    UserColorPresetHandler.SetModelName(monitorInfo.UserFriendlyName);
                    scalarType = GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                }

                status = UserColorPresetHandler.GetUserCalibPresetNames(serialNumber, scalarType, out bool monitorMismatch);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return status;
        }

        /// <summary>
        /// To reset calibration values
        /// </summary>
        public void ResetCalibrationValues()
        {
            // Also clears ModPresetName, matching the reset that ReadMonitorData performs.
            CalibrationData.ResetCalibrationValues();
            CalibrationData.ModPresetName = string.Empty;
        }

        /// <summary>
        /// This and the setters below only store UI choices in the shared CalibrationData. The
        /// calibration worker reads them when it runs, so they must be called before
        /// StartCalibration.
        /// </summary>
        public void SetCalibrationType(string calibrationType)
        {
            CalibrationData.CalibrationType = calibrationType;
        }

        public void SetCalibrationPresetName(string presetName)
        {
            CalibrationData.PresetName = presetName;
        }

        public void GetCalibrationPresetName(out string presetName)
        {
            presetName = CalibrationData.PresetName;
        }

        /// <summary>
        /// To set calibration preset, only in duplicate mode
        /// </summary>
        public void SetCalibrationPreset(string modPresetName, int presetNum)
        {
            // Also sets ModifiedPresetNameOnSelection, which exempts this name from the
            // duplicate-name check in the start methods until CalibrationComplete clears it.
            // Convert.ToByte throws OverflowException for numbers outside 0 to 255.
            CalibrationData.ModPresetName = modPresetName;
            CalibrationOptions.PresetNum = Convert.ToByte(presetNum);
            CalibrationData.ModifiedPresetNameOnSelection = modPresetName;
        }

        public void SetGamutType(string gamutType)
        {
            CalibrationData.GamutType = gamutType;
        }

        public void SetCustomGamutValues(string redX, string redY, string greenX, string greenY, string blueX, string blueY)
        {
            // Blank or whitespace text stores 0. Other text is parsed with the invariant culture:
            // 0.64 gives 0.64, 0,64 reads the comma as a group separator and gives 64, and
            // non-numeric text throws FormatException. A null argument throws at Trim.
            CalibrationData.GamutRedXValue = redX.Trim().Length > 0 ? Convert.ToDouble(redX, CultureInfo.InvariantCulture) : 0;
            CalibrationData.GamutRedYValue = redY.Trim().Length > 0 ? Convert.ToDouble(redY, CultureInfo.InvariantCulture) : 0;
            CalibrationData.GamutGreenXValue = greenX.Trim().Length > 0 ? Convert.ToDouble(greenX, CultureInfo.InvariantCulture) : 0;
            CalibrationData.GamutGreenYValue = greenY.Trim().Length > 0 ? Convert.ToDouble(greenY, CultureInfo.InvariantCulture) : 0;
            CalibrationData.GamutBlueXValue = blueX.Trim().Length > 0 ? Convert.ToDouble(blueX, CultureInfo.InvariantCulture) : 0;
            CalibrationData.GamutBlueYValue = blueY.Trim().Length > 0 ? Convert.ToDouble(blueY, CultureInfo.InvariantCulture) : 0;
        }

        public void SetWhitePoint(string whitePoint)
        {
            CalibrationData.WhitePointType = whitePoint;
        }

        public void SetCustomWhitePointValues(string whiteX, string whiteY)
        {
            // Same parsing rule as the gamut values: whitespace gives 0, and any other text is
            // parsed with the invariant culture.
            CalibrationData.WhitePointXValue = whiteX.Trim().Length > 0 ? Convert.ToDouble(whiteX, CultureInfo.InvariantCulture) : 0;
            CalibrationData.WhitePointYValue = whiteY.Trim().Length > 0 ? Convert.ToDouble(whiteY, CultureInfo.InvariantCulture) : 0;
        }

        public void SetGammaValue(string gammaValue)
        {
            CalibrationData.GammaValue = gammaValue;
        }

        public void SetGammaType(string gammaType)
        {
            CalibrationData.GammaType = gammaType;
        }

        public void SetBrightnessValue(int brightnessValue)
        {
            // Stored as text formatted with the current culture, so 120 becomes "120".
            CalibrationData.BrightnessValue = brightnessValue.ToString(CultureInfo.CurrentCulture);
        }

        public void SetWorkTypeValue(string workTypeValue)
        {
            CalibrationData.WorkTypeValue = workTypeValue;
        }

        public void SetLightBrightTypeValue(string lightBrightType)
        {
            CalibrationData.LightBrightType = lightBrightType;
        }

        public void SetLightBrightValue(string lightBrightValue)
        {
            CalibrationData.LightBrightValue = lightBrightValue;
        }

        public List<string> GetSimulatedDevices()
        {
            // Reloads the device list from the XML store on each call and returns the names in
            // sorted order. Returns null when there is no list or no devices.
            SimulatedDevice = SimDeviceXmlFileHandler.Instance.GetSimulatedDevices();
            return SimulatedDevice?.Devices?.OrderBy(p => p.Name)?.Select(x => x.Name)?.ToList();
        }

        public void SetSelectedSimulateDevice(string deviceName)
        {
            // Exact ordinal match on the name. No match, or no list, leaves SelectedDevice null.
            SelectedDevice = SimulatedDevice?.Devices?.FirstOrDefault(x => x.Name.Equals(deviceName, StringComparison.Ordinal));
        }

        public void SetCalibrationSimDataFinalValues()
        {
            CalibrationData.GamutType = "GamutCustom";
            CalibrationData.GamutRedXValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Rx, CultureInfo.InvariantCulture);
            CalibrationData.GamutRedYValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Ry, CultureInfo.InvariantCulture);
            CalibrationData.GamutGreenXValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Gx, CultureInfo.InvariantCulture);
            CalibrationData.GamutGreenYValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Gy, CultureInfo.InvariantCulture);
            CalibrationData.GamutBlueXValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Bx, CultureInfo.InvariantCulture);
            CalibrationData.GamutBlueYValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.By, CultureInfo.InvariantCulture);
            CalibrationData.WhitePointType = "WhitePointCustom";
            CalibrationData.WhitePointXValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Wx, CultureInfo.InvariantCulture);
            CalibrationData.WhitePointYValue = Convert.ToDouble(SelectedDevice?.SimulationInfo?.TargetPrimaries?.Wy, CultureInfo.InvariantCulture);
            CalibrationData.GammaType = SelectedDevice?.SimulationInfo?.Gamma?.GetGammaType();
            CalibrationData.GammaValue = SelectedDevice?.SimulationInfo?.Gamma?.GetGammaValue();

            //Edid is expecting this format of gamma value. Hence converting the simulation gamma value to from .json to edid format.
            switch (CalibrationData.GammaValue)
            {
                // Example: simulation gamma 2.4 becomes GammaValue "2.4 gamma" and GammaType
                // "Gamma24". sRGB and BT1886 map to their EOTF names. Any other value keeps both
                // the value and the type from GetGammaType.
                case "2.2":
                    CalibrationData.GammaValue = "2.2 gamma";
                    CalibrationData.GammaType = "Gamma22";
                    break;
                case "2.3":
                    CalibrationData.GammaValue = "2.3 gamma";
                    CalibrationData.GammaType = "Gamma23";
                    break;
                case "2.4":
                    CalibrationData.GammaValue = "2.4 gamma";
                    CalibrationData.GammaType = "Gamma24";
                    break;
                case "2.6":
                    CalibrationData.GammaValue = "2.6 gamma";
                    CalibrationData.GammaType = "Gamma26";
                    break;

                case "sRGB":
                    CalibrationData.GammaValue = "sRGB EOTF";
                    CalibrationData.GammaType = "sRGBEOTF";
                    break;
                case "BT1886":
                    CalibrationData.GammaValue = "BT.1886 EOTF";
                    CalibrationData.GammaType = "BTEOTF";
                    break;
                default:
                    CalibrationData.GammaValue = CalibrationData.GammaValue;
                    break;
            }

            // The brightness is the white luminance target taken as is. It stays null when no
            // device is selected.
            CalibrationData.BrightnessValue = SelectedDevice?.SimulationInfo?.TargetPrimaries?.Wv;
        }

        /// <summary>
        /// Clears the selection because a finished download replaces SimulatedDevice.
        /// ReadMonitorData must already have created downloadHandler.
        /// </summary>
        public void StartDownloadSimulatedDeviceFile()
        {
            _logger.WriteLog(EventLevel.Informational, "ExecuteHyperLinkCommand - Starting async method");
            
            SelectedDevice = null;
            downloadHandler.StartDownloadSimulatedDeviceFile();
            
            _logger.WriteLog(EventLevel.Informational, "ExecuteHyperLinkCommand - Started async method");
        }

        /// <summary>
        /// To check validation data of a previous calibration exists
        /// </summary>
        public bool CanExecuteValidation(string serialNumber)
        {
            // Validation is offered only after SaveCalibrationDataForValidation has written the
            // file for this serial.
            return File.Exists(GetCalibrationCompletionDataFilePath(serialNumber));
        }

        /// <summary>
        /// A meterCode of 0 is treated as having no instrument. Any other code clears isPuckLess
        /// before the event is forwarded.
        /// </summary>
        private void Utilities_MeterDetectionSucceeded(int meterCode)
        {
            isPuckLess = meterCode == 0;
            MeterDetectionSucceeded(meterCode);
        }

        private void Utilities_MeterDetectionFailed(int meterCode)
        {
            // A failed detection always falls back to instrument-less calibration.
            isPuckLess = true;
            MeterDetectionFailed(meterCode);
        }

        /// <summary>
        /// Passes the calibration library's status to the UI thread synchronously. With no current
        /// Application the update is dropped.
        /// </summary>
        private void ColorCalibrationStatusChanged(CalibrationStatus calibrationStatus)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                this.CalibrationStatusChanged?.Invoke(calibrationStatus);
            });
        }

        /// <summary>
        /// On success the downloaded device list replaces SimulatedDevice and is saved to the XML
        /// store before subscribers are told. A subscriber calling GetSimulatedDevices therefore
        /// sees the new list.
        /// </summary>
        private void Instance_SimDeviceDownloadHandlerStatusChanged(DownloadStatus status)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                _logger.WriteLog(EventLevel.Informational, $"SimDeviceDownloadHandlerStatusChanged - DownloadStatus = {status}");

                if (status == DownloadStatus.SUCCESS)
                {
                    SimulatedDevice = downloadHandler.SimulatedDevice;
                    SimDeviceXmlFileHandler.Instance.SaveSimulatedDevices(this.SimulatedDevice);
                }

                this.SimDeviceDownloadHandlerStatusChanged?.Invoke(status);
            });
        }

        /// <summary>
        /// Runs on the context that started the worker. PASS saves reminder data and re-arms
        /// reminders. An instrument calibration then succeeds only with at least one validation
        /// point; an instrument-less one succeeds with an empty list. Any other status raises
        /// CalibrationFailed, and ModifiedPresetNameOnSelection is cleared in every case.
        /// </summary>
        private void CalibrationComplete(object sender, RunWorkerCompletedEventArgs e, bool preventSleep = true)
        {
            if (_calibrationBgworker?.WorkerSupportsCancellation ?? false)
            {
                _calibrationBgworker?.CancelAsync();
            }
            // Both calibration workers set e.Result in their finally blocks, so it holds a Status
            // here.
            Status status = (Status)e.Result;
            if (status == Status.PASS)
            {
                SaveCalibrationReminderData(CalibrationData.TargetSerialNo, DateTime.Now);
                CheckandExecuteCalibrationReminder(CalibrationData.TargetSerialNo); // to start next run calibration reminder 
                if (!isPuckLess)
                {
                    if (IsValidationDataValid(status, out List<ValidationData> validationDatas))
                    {
                        CalibrationSucceeded?.Invoke(validationDatas);
                    }
                    else
                    {
                        CalibrationFailed?.Invoke(this, e);
                    }
                }
                else
                {
                    CalibrationSucceeded?.Invoke(new List<ValidationData>());
                }
            }
            else
            {
                CalibrationFailed?.Invoke(this, e);
            }
            CalibrationData.ModifiedPresetNameOnSelection = string.Empty;
        }

        /// <summary>
        /// Updates or inserts this serial's reminder record. Existing records for the serial get
        /// the new time and backlight hours; otherwise one record is appended. The whole list is
        /// then rewritten as XML.
        /// </summary>
        internal void SaveCalibrationReminderData(string targetSerialNo, DateTime CalibrationDateTime)
        {
            bool isExist;
            int value;
            try
            {
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside CalibrationHandler : SaveCalibrationReminderData");
                    isExist = false;
                    List<CalibrationReminderData> CalibReminderDatas = new List<CalibrationReminderData>();
                    string path = Path.Combine(Constants.localAppPath, Constants.calibrationFile);
                    if (MonitorHelper.Instance.ValidateFilePath(path))
                    {
                        FileStream fileStream;
                        if (File.Exists(path))
                        {
                            // The saved list is read before FileMode.Create truncates the file.
                            // Reversing these two steps would lose every other monitor's entries.
                            CalibReminderDatas = CalibrationReminder.CalibrationReminderHandler.ReadSavedData();
                            fileStream = new FileStream(path, FileMode.Create);
                        }
                        else
                        {
                            fileStream = new FileStream(path, FileMode.Create);
                        }

                        // Backlight hours come from the display usage time VCP value and are
                        // written into every record for this serial.
                        MonitorHelper.Instance.GetContinuousVCPFeatureValue(targetSerialNo, VCPMasterFunction.DisplayUsageTime, out value);
                        CalibReminderDatas?.ForEach((x) =>
                        {
                            if (x.SerialNumber.Equals(targetSerialNo))
                            {
                                x.CalibrationDateTime = CalibrationDateTime;
                                x.BackLightHours = value; isExist = true;
                            }
                        });

                        if (!isExist)
                        {
                            CalibrationReminderData calibrationReminderData = new CalibrationReminderData
                            {
                                SerialNumber = targetSerialNo,
                                CalibrationDateTime = CalibrationDateTime,
                                BackLightHours = value
                            };
                            CalibReminderDatas?.Add(calibrationReminderData);
                        }

                        if (CalibReminderDatas != null)
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<CalibrationReminderData>));
                            xmlSerializer.Serialize(fileStream, CalibReminderDatas);
                        }

                        fileStream.Close();

                    }
                }
            }
            catch (Exception exception)
            {
                _logger.LogException(exception);
            }
        }

        /// <summary>
        /// Reloads the reminder file just written and re-enables the reminder of every entry that
        /// has it enabled, across all monitors in the file.
        /// </summary>
        private void CheckandExecuteCalibrationReminder(string targetSerialNo)
        {
            try
            {
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<CalibrationReminderData>));
                    FileStream fileStream;
                    List<CalibrationReminderData> CalibReminderDatas = new List<CalibrationReminderData>();
                    string path = Path.Combine(Constants.localAppPath, Constants.calibrationFile);
                    if (MonitorHelper.Instance.ValidateFilePath(path) && File.Exists(path))
                    {
                        fileStream = new FileStream(path, FileMode.Open);
                        CalibReminderDatas = (List<CalibrationReminderData>)serializer.Deserialize(fileStream);
                        fileStream.Close();
                    }
                    CalibReminderDatas?.ForEach((x) =>
                        {
                            if (x.IsReminderEnabled == true)
                                CalibrationReminder.CalibrationReminderHandler.EnableCalibrationReminder(x.SerialNumber, x.ReminderBasedOn, x.OccurrenceValue, x.NotificationType, x.DayOfWeek);
                        });
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Worker body for SDR calibration. Sleep is blocked while it runs and allowed again in
        /// finally. The finally block writes status to e.Result, so an exception ends as FAIL.
        /// </summary>
        private void RunCalibration(object sender, DoWorkEventArgs e, bool preventSleep = true)
        {
            Status status = Status.FAIL;
            try
            {
                if (preventSleep)
                {
                    PowerManagement.PreventSleep();
                }

                if (CalibrationOptions.ScalerType == MonitorScalarTypes.REALTEK_SCALAR)
                {
                    RealtekScalarCalibration calibrationRtk = new RealtekScalarCalibration();
                    PresetConfig presetConfig = default;
                    // The scaler-specific Calibrate returns black first and white second, while
                    // CreateIccProfile takes white first. On this branch e.Result reflects only
                    // Calibrate: a failed Validate skips the save and the name refresh but leaves
                    // status PASS.
                    status = calibrationRtk.Calibrate(out float blackLevel, out float whiteLevel, false);
                    if (status == Status.PASS)
                    {
                        calibrationRtk.CreateIccProfile(whiteLevel, blackLevel);
                        if (calibrationRtk.Validate(ref validationResult, ref presetConfig, false) == Status.PASS)
                        {
                            SaveCalibrationDataForValidation(whiteLevel, blackLevel, presetConfig);
                            if (!UserColorPresetHandler.GetPresetNamesAfterCalib())
                            {
                                _logger.WriteLog(EventLevel.Error, "UserColorPresetHandler:GetPreset Names After Calibration Failed");
                            }
                        }
                    }
                }
                else
                {
                    // The generic calibration object is kept in _calibration and the panel levels
                    // in fields, so CreateIccProfile can use them afterwards.
                    _calibration = new ColorCalibration.Calibrations.Calibration();
                    status = _calibration.Calibrate(out panelWhite, out panelBlack, isPuckLess);
                    if (status == Status.PASS)
                    {
                        // Instrument-less runs have nothing to measure, so validation and the
                        // saved validation file are skipped. With an instrument, a failed
                        // validation turns the whole run into a failure.
                        if (!isPuckLess)
                        {
                            PresetConfig presetConfig = new PresetConfig();
                            status = _calibration.Validate(panelWhite, panelBlack, out validationResult, out presetConfig);

                            if (status == Status.PASS)
                            {
                                SaveCalibrationDataForValidation(panelWhite, panelBlack, presetConfig);
                            }
                        }
                        UserColorPresetHandler.GetPresetNamesAfterCalib();
                    }
                }
                e.Result = status;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                status = Status.FAIL;
            }
            finally
            {
                if (preventSleep)
                {
                    PowerManagement.AllowSleep();
                }
                e.Result = status;
                _logger.WriteLog(
                    EventLevel.Informational,
                    $"Leaving RunCalibration. Result = {e.Result}");
            }

        }

        /// <summary>
        /// Same sleep and result handling as RunCalibration, but using an HDR calibration core.
        /// Validation runs only after a passing calibration, and its status becomes the result.
        /// Nothing is saved for later validation.
        /// </summary>
        private void RunHDRReCalibration(object sender, DoWorkEventArgs e, bool preventSleep = true)
        {
            Status status = Status.FAIL;
            try
            {
                if (preventSleep)
                {
                    PowerManagement.PreventSleep();
                }

                _calibration = new HDRCalibration(new HDRCalibrationCore());
                var hDRCalibration = _calibration as HDRCalibration;

                status = hDRCalibration.Calibrate();
                if (status == Status.PASS)
                {
                    status = hDRCalibration.Validate(out validationResult);
                }
                e.Result = status;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                status = Status.FAIL;
            }
            finally
            {
                if (preventSleep)
                {
                    PowerManagement.AllowSleep();
                }
                e.Result = status;
                _logger.WriteLog(
                    EventLevel.Informational,
                    $"Leaving RunHDRReCalibration. Result = {e.Result}");
            }

        }

        /// <summary>
        /// Writes the levels and preset configuration of the passing run to the per-serial XML that
        /// LoadCalibratedData reads back. Any earlier file for that serial is replaced.
        /// </summary>
        private void SaveCalibrationDataForValidation(double panelWhite, double panelBlack, PresetConfig presetConfig)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "Saving last calibration data with panel white,panel black,color space data.");
                String path = Path.Combine(System.Environment.GetEnvironmentVariable("LocalAppData"), "IXVEVO", "IXVEVO External Control");
                if (MonitorHelper.Instance.ValidateFilePath(path) && (!Directory.Exists(path)))
                {
                    Directory.CreateDirectory(path);
                }
                // The timestamp round-trips through the current culture's text form, which drops
                // fractions of a second, so 10:15:30.742 becomes 10:15:30.
                CalibrationValidationData calibrationValidationData = new CalibrationValidationData
                {
                    SerialNumber = CalibrationData.TargetSerialNo,
                    Timestamp = DateTime.Parse(DateTime.Now.ToString(), CultureInfo.CurrentCulture),
                    panelWhite = panelWhite,
                    panelBlack = panelBlack,
                    presetConfig = presetConfig
                };

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CalibrationValidationData));
                string calibrationCompletionDataPath = GetCalibrationCompletionDataFilePath(CalibrationData.TargetSerialNo);
                if (MonitorHelper.Instance.ValidateFilePath(calibrationCompletionDataPath))
                {
                    using (TextWriter writer = new StreamWriter(calibrationCompletionDataPath))
                    {
                        xmlSerializer.Serialize(writer, calibrationValidationData);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Re-measures a previously calibrated preset using the saved file. Without that file the
        /// result is FAIL.
        /// </summary>
        private void RunValidation(object sender, DoWorkEventArgs e)
        {
            _logger.WriteLog(EventLevel.Informational, "Entering RunValidation");

            LoadCalibratedData();

            if (_calibrationValidationData == null)
            {
                e.Result = Status.FAIL;
                return;
            }

            if (CalibrationOptions.ScalerType == MonitorScalarTypes.REALTEK_SCALAR)
            {
                var calibrationRtk = new RealtekScalarCalibration();
                PresetConfig presetConfig = default;

                // The scaler-specific path restores the calibration targets from the saved preset
                // before measuring. PrimaryColors must hold at least four entries, read in order
                // as red, green, blue and white point.
                CalibrationData.ResetCalibrationValues();
                CalibrationData.PresetName = _calibrationValidationData?.presetConfig.PresetName;
                CalibrationData.GammaValue = _calibrationValidationData.presetConfig.GammaName;
                CalibrationData.GamutType = _calibrationValidationData.presetConfig.ColorGamut;
                CalibrationData.WhitePointType = _calibrationValidationData.presetConfig.WhitePoint;
                var luminance = _calibrationValidationData.presetConfig.Luminance;
                CalibrationData.BrightnessValue = luminance.ToString();
                CalibrationOptions.PresetNum = (byte)_calibrationValidationData.presetConfig.PresetNumber;
                var primaryColors = _calibrationValidationData.presetConfig.PrimaryColors.ToArray();
                CalibrationData.GamutRedXValue = primaryColors[0].x;
                CalibrationData.GamutRedYValue = primaryColors[0].y;
                CalibrationData.GamutGreenXValue = primaryColors[1].x;
                CalibrationData.GamutGreenYValue = primaryColors[1].y;
                CalibrationData.GamutBlueXValue = primaryColors[2].x;
                CalibrationData.GamutBlueYValue = primaryColors[2].y;
                CalibrationData.WhitePointXValue = primaryColors[3].x;
                CalibrationData.WhitePointYValue = primaryColors[3].y;

                // The true flag runs Calibrate and Validate in validation mode. A failed Calibrate
                // returns its own status as the result.
                Status status = calibrationRtk.Calibrate(out var whitePanelLevel, out var blackPanelLevel, true);
                if (status == Status.PASS)
                {
                    e.Result = calibrationRtk.Validate(ref validationResult, ref presetConfig, true);
                }
                else
                {
                    e.Result = status;
                }
            }
            else
            {
                // The generic path sets only the preset name and hands the whole saved record to
                // ValidateCalibration.
                var calibration = new ColorCalibration.Calibrations.Calibration();
                CalibrationData.PresetName = _calibrationValidationData.presetConfig.PresetName;
                var status = calibration.ValidateCalibration(_calibrationValidationData, out validationResult);
                e.Result = status;
                _logger.WriteLog(
                    EventLevel.Informational,
                    $"Leaving RunValidation Result = {e.Result}");
            }

        }

        /// <summary>
        /// Reads the XML for CalibrationData.TargetSerialNo, which is why ValidateCalibration sets
        /// that serial first. A missing file sets the field to null; a parse exception is logged
        /// and leaves the field as it was.
        /// </summary>
        private void LoadCalibratedData()
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "LoadCalibratedData from validation config file");
                string calibrationCompletionDataPath = GetCalibrationCompletionDataFilePath(CalibrationData.TargetSerialNo);
                if (MonitorHelper.Instance.ValidateFilePath(calibrationCompletionDataPath) && File.Exists(calibrationCompletionDataPath))
                {
                    var completeData = File.ReadAllText(calibrationCompletionDataPath);
                    var serializer = new XmlSerializer(typeof(CalibrationValidationData));
                    using (var reader = System.Xml.XmlReader.Create(new StringReader(completeData)))
                    {
                        _calibrationValidationData = (CalibrationValidationData)serializer.Deserialize(reader);
                    }

                }
                else
                {
                    _calibrationValidationData = null;
                    _logger.WriteLog(EventLevel.Informational, "This monitor is not calibrated,do calibration to validate");
                }
            }
            catch (InvalidOperationException ex)
            {
                _logger.LogException("Invalid Operation Exception occurred from " + System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            catch (ArgumentException ex)
            {
                _logger.LogException("Argument Exception occurred from " + System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex);
            }
            catch (CalibrationException ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Succeeds only for PASS with at least one validation point. Otherwise ValidationFailed
        /// receives the raw status.
        /// </summary>
        private void ValidateCalibrationComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_validateBgworker?.WorkerSupportsCancellation ?? false)
            {
                _validateBgworker?.CancelAsync();
            }
            Status result = (Status)e.Result;
            if (IsValidationDataValid(result, out List<ValidationData> validationDatas))
            {
                ValidationSucceeded?.Invoke(validationDatas);
            }
            else
            {
                ValidationFailed?.Invoke(result);
            }
        }

        /// <summary>
        /// Copies each library validation point into the UI-facing type, field by field and in the
        /// same order. Returns true only for PASS with a non-empty validationResult; otherwise the
        /// out list is empty.
        /// </summary>
        private bool IsValidationDataValid(Status result, out List<ValidationData> validationDatas)
        {
            validationDatas = new List<ValidationData>();
            if (result == Status.PASS && validationDatas != null)
            {
                if (validationResult?.ToList()?.Count > 0)
                {
                    for (int percentage = 0; percentage < validationResult.Length; percentage++)
                    {
                        var validation = validationResult[percentage];
                        validationDatas.Add(new ValidationData()
                        {
                            IsHDR = validation.IsHDR,
                            Actual = new CalibrationSupport.Primary { x = validation.Actual.x, y = validation.Actual.y },
                            Color = new CalibrationSupport.RGB
                            {
                                R = validation.Color.R,
                                G = validation.Color.G,
                                B = validation.Color.B
                            },
                            HDRColor = new ColorCalibration.Calibrations.RGBHDR { R = validation.HDRColor.R, G = validation.HDRColor.G, B = validation.HDRColor.B },
                            DeltaE = validation.DeltaE,
                            DeltaEItp = validation.DeltaEItp,
                            Name = validation.Name,
                            Target = new CalibrationSupport.Primary { x = validation.Target.x, y = validation.Target.y }
                        });
                    }
                    return true;
                }
            }
            return false;
        }

        private string GetCalibrationCompletionDataFilePath(string serialNumber)
        {
            // For example, serial ABC gives ABC_CalibrationCompletionDataForValidation.xml in the
            // application's folder under LocalAppData.
            return Path.Combine(Environment.GetEnvironmentVariable("LocalAppData"), "IXVEVO", "IXVEVO External Control", serialNumber + "_CalibrationCompletionDataForValidation.xml");
        }

        internal MonitorScalarTypes GetMonitorScalar(string scalarManuFacture)
        {
            // The manufacturer text is matched without regard to case, so a lowercase spelling
            // still matches. Null or unknown text gives DEFAULT.
            if (string.Equals(scalarManuFacture, "RealTek", StringComparison.OrdinalIgnoreCase))
            {
                return MonitorScalarTypes.REALTEK_SCALAR;
            }
            if (string.Equals(scalarManuFacture, "MediaTek", StringComparison.OrdinalIgnoreCase))
            {
                return MonitorScalarTypes.MEDIATEK_SCALAR;
            }

            return MonitorScalarTypes.DEFAULT;
        }

        /// <summary>
        /// Only the scaler-specific type supports the preset report; other scalers get an empty
        /// dictionary and false. The display handler is closed in finally, on the early return as
        /// well.
        /// </summary>
        public bool GetColorPresetInformation(string serialNumber, out Dictionary<int, string> result)
        {
            bool response = false;
            try
            {
                MonitorScalarTypes scalarType = MonitorScalarTypes.DEFAULT;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitorInfo))
                {
                    _displayEnumerator?.FillVCPBasedDetails(ref monitorInfo);
                    scalarType = GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                }

                if (scalarType != MonitorScalarTypes.REALTEK_SCALAR)
                {
                    result = new Dictionary<int, string>();

                    return response;
                }

                UserColorPresetHandler.SetModelName(monitorInfo.UserFriendlyName);
                UserColorPresetHandler.InitializeDisplayHandler(serialNumber, scalarType, false);
                response = (CalibrationOptions.displayHandler as ColorCalibration.Interfaces.ICalibrationHandlerCalibReport).GetCalibrationPresetData(out result) == Status.PASS;
            }
            finally
            {
                CalibrationOptions.displayHandler?.Close();
            }
            return response;
        }

        /// <summary>
        /// Other scalers get an empty CalibrationReportData and false. The handler opened here is
        /// closed in finally, even when the read throws.
        /// </summary>
        public bool GetCalibrationReportData(string serialNumber, byte presetIndex, out ColorCalibration.Interfaces.ICalibrationReportData result)
        {
            bool response = false;
            try
            {
                MonitorScalarTypes scalarType = MonitorScalarTypes.DEFAULT;
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out var monitorInfo))
                {
                    UserColorPresetHandler.SetModelName(monitorInfo.UserFriendlyName);
                    scalarType = GetMonitorScalar(monitorInfo.FirmwareInfo.ScalarManufacture);
                }

                if (scalarType != MonitorScalarTypes.REALTEK_SCALAR)
                {
                    result = new CalibrationReportData();
                    return response;
                }

                UserColorPresetHandler.InitializeDisplayHandler(serialNumber, scalarType, false);
                response = (CalibrationOptions.displayHandler as ColorCalibration.Interfaces.ICalibrationHandlerCalibReport).GetCalibrationReportData(presetIndex, out result) == Status.PASS;
            }
            finally
            {
                CalibrationOptions.displayHandler?.Close();
            }
            return response;
        }

        /// <summary>
        /// These forward to the colorimeter handler held in CalibrationOptions, which
        /// ReadMonitorData clears to null. A handler must be open before any of them is called.
        /// </summary>
        public Dictionary<string, string> GetProfiles(ColoriMeterTypes meter)
        {
            return CalibrationOptions.colorimeterHandler.ReadProfiles();
        }

        public bool SetProfile(ColoriMeterTypes meter, string profileId)
        {
            return CalibrationOptions.colorimeterHandler.SetProfile(profileId);
        }

        public Dictionary<int, string> ReadChannels(ColoriMeterTypes meter)
        {
            return CalibrationOptions.colorimeterHandler.ReadChannels();
        }

        public int GetCurrentChannel(ColoriMeterTypes meter)
        {
            return CalibrationOptions.colorimeterHandler.GetCurrentChannel();
        }

        public void SetChannel(ColoriMeterTypes meter, int channelId)
        {
            CalibrationOptions.colorimeterHandler.SetChannel(channelId);
        }
        #endregion
    }
}
