using IXVEVO.DesktopPartition;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Helpers;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Interfaces.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Installer;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.Calibration;
using IXVEVO.ExternalDisplayControl.Model.Camera;
using IXVEVO.ExternalDisplayControl.Model.EnhanceLight;
using IXVEVO.ExternalDisplayControl.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Model.Installer;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace IXVEVO.ExternalDisplayControl
{
    /// <summary>
    /// External display control, communicates with monitors and controls features like Brightness, Contrast, VCP commands
    /// </summary>
    public partial class DisplayControls : Interfaces.IDisplayControls
    {
        #region Private Fields

        protected string AppLocalDataPath;
        private readonly object _lockObject = new object();
        private ILogger _logger;

        private IFWUpdateService _fwUpdateService;

        internal List<MonitorInfo> _monitorListDetails;

        private ResolutionOrientationHelper _resolutionOrientationHelper;

        private RealtekHIDHandler _realtekHIDHandler;

        private DesktopPartitionHandler _deskTopPartitionHandler;
        private DisplayEnumerator _displayEnumerator;

        /// <summary>
        /// Based on this CTS value, we can control the execution start, execution complete and execution cancellation
        /// While executing a continuous function if the other function is being triggered, sending the cancel token will stop 
        /// executing the task which was triggered before.
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        /// <summary>
        /// This display model name is utilized to store a model name from a dictionary.
        /// The stored model name is used in the IT admin function "setting source back to Laptop".
        /// Whenever this function is called, the system instantly sets the input source back to the laptop.
        /// </summary>
        private string _displayModelName;

        /// <summary>
        /// These are matched as substrings of VCPSubFunction member names, so renaming the enum
        /// members changes how inputs are filtered by window.
        /// </summary>
        protected const string secondary = "Secondary";
        protected const string third = "Third";

        /// <summary>
        /// Written just before each enumeration, while the reset event is held.
        /// </summary>
        private bool includeIntegratedDisplay { get; set; }

        #endregion

        #region Protected Field Methods

        protected Dictionary<VCPSubFunction, int> SharpnessMegaDriveValues
        {
            get
            {
                return _sharpnessMegaDriveValues;
            }
        }

        protected Dictionary<VCPSubFunction, int> SharpnessNormalValues
        {
            get
            {
                return _sharpnessNormalValues;
            }
        }

        #endregion

        #region Public Field Methods

        public IColorPresetHandler ColorPreset { get; set; }

        public ITheftHandler Theft { get; set; }

        public IOSDAutoSyncHandler OSDAutoSync { get; set; }

        public IPowerSchedulerHandler PowerSchedulerHandler { get; set; }

        public EventWindowHandler WindowHandler { get; set; }

        public IEnhanceLightHandler EnhanceLightHandler { get; set; }

        public IColorFilterHandler ColorFilter { get; set; }

        public CalibrationHandler Calibration { get; set; }

        public ICameraHandler CameraHandler { get; set; }

        public IFTPDownloadHandler FTPDownloadHandler { get; set; }

        public IInstallerHandler InstallerHandler { get; set; }

        public IDownloadAndInstall DownloadAndInstall { get; set; }

        public IITAdminHandler ITAdminHandler { get; set; }
        public IMonitorHelper MonitorHelperInstance { get; set; }
        public IAudioHandler AudioHandler { get; set; }

        #endregion

        #region Public Delegates

        public event Interops.EventHooks.DragDropEventDelegate OnWindowDropped;

        #endregion

        #region Private Field Methods

        /// <summary>
        /// The 0 to 8 table, used when SharpnessNegTwo is not supported. Its values must stay
        /// unique for the same reverse lookup.
        /// </summary>
        private Dictionary<VCPSubFunction, int> _sharpnessNormalValues = new Dictionary<VCPSubFunction, int>()
        {
            { VCPSubFunction.SharpnessSoft, 0 },
            { VCPSubFunction.SharpnessLevelOne, 1 },
            { VCPSubFunction.SharpnessLevelTwo, 2 },
            { VCPSubFunction.SharpnessLevelThree, 3 },
            { VCPSubFunction.SharpnessLevelFour, 4 },
            { VCPSubFunction.SharpnessLevelFive, 5 },
            { VCPSubFunction.SharpnessLevelSix, 6 },
            { VCPSubFunction.SharpnessLevelSeven, 7 },
            { VCPSubFunction.SharpnessSharp, 8 }
        };

        /// <summary>
        /// The signed table is used when a monitor supports SharpnessNegTwo. Keys must stay unique,
        /// and the values must stay unique too, because SetSharpness looks up the key from the
        /// value.
        /// </summary>
        private Dictionary<VCPSubFunction, int> _sharpnessMegaDriveValues = new Dictionary<VCPSubFunction, int>()
        {
            { VCPSubFunction.SharpnessThree, 3 },
            { VCPSubFunction.SharpnessTwo, 2 },
            { VCPSubFunction.SharpnessOne, 1 },
            { VCPSubFunction.SharpnessZero, 0 },
            { VCPSubFunction.SharpnessNegOne, -1 },
            { VCPSubFunction.SharpnessNegTwo, -2 },
            { VCPSubFunction.SharpnessSharp, -3 }
        };

        /// <summary>
        /// Starts signalled so the first enumeration call passes at once. Each later call blocks
        /// until the previous one calls Set, so only one enumeration runs at a time.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(true);
        #endregion

        #region Private Property Methods

        private protected ILogger Logger
        {
            get { return _logger; }
        }

        private protected DisplayEnumerator DisplayEnumerator
        {
            get { return _displayEnumerator; }
        }

        private protected RealtekHIDHandler RealtekHIDHandler
        {
            get { return _realtekHIDHandler; }
        }
        #endregion

        /// <summary>
        /// Constructor initializes the logger used in this class library
        /// </summary>
        /// <param name="logger"></param>

        public DisplayControls(ILogger logger = null)
        {
            // The factory is initialized only when a logger is supplied. Without one, the logger
            // already held by the factory is used.
            if (logger != null)
            {
                Factory.CreatorFactory.Initialize(logger);
            }
            _logger = Factory.CreatorFactory.loggerInstance;
            _displayEnumerator = new DisplayEnumerator(_logger, this);
            _resolutionOrientationHelper = new ResolutionOrientationHelper();
            _realtekHIDHandler = new RealtekHIDHandler(_logger);
            ColorPreset = new ColorPresetHandler(_logger, _displayEnumerator);
            Theft = new TheftHandler(_logger);
            OSDAutoSync = new OSDAutoSyncHandler(_logger);
            WindowHandler = EventWindowHandler.Instance;
            PowerSchedulerHandler = new PowerSchedulerHandler(_logger, _displayEnumerator);
            EnhanceLightHandler = new EnhanceLightHandler(_logger, this, _displayEnumerator);
            ColorFilter = new ColorFilterHandler();
            _deskTopPartitionHandler = new DesktopPartitionHandler(_logger);
            Calibration = new CalibrationHandler(_logger, _displayEnumerator);
            CameraHandler = new CameraHandler();
            MonitorHelperInstance = MonitorHelper.Instance;
            // Runs before the download and installer handlers are created below.
            MonitorHelperInstance.SetBaseFtpUrlPath();
            FTPDownloadHandler = new FTPDownloadHandler();
            InstallerHandler = new InstallerHandler();
            DownloadAndInstall = new DownloadAndInstall();
            // Created in the constructor, so it exists before any method could try to cancel it.
            _cancellationToken = new CancellationTokenSource();
            ITAdminHandler = new ITAdministrationFunctions.ITAdminHandler(_logger, _displayEnumerator);
            AudioHandler=new AudioHandler();
            // The partition handler's event args are converted to the Interops type before being
            // raised to subscribers.
            _deskTopPartitionHandler.OnWindowDropped +=_deskTopPartitionHandler_OnWindowDropped;

            string version = Version; // Placed this in a separate variable to avoid prefast error.
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Skyline version is " + version);
        }

        /// <summary>
        /// Both null-conditionals fall back to "Unknown", so logging the version never throws
        /// because the attribute is missing.
        /// </summary>
        private string Version => Assembly.GetExecutingAssembly()?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? "Unknown";
        
        private void _deskTopPartitionHandler_OnWindowDropped(IXVEVO.DesktopPartition.Interop.DragDropEventArgs e)
        {
            Interops.DragDropEventArgs eArgs = new Interops.DragDropEventArgs(e.HWND,e.Pt.x,e.Pt.y);
            OnWindowDropped?.Invoke(eArgs);
        }

        public void Initialize(string appLocalDataPath = "")
        {
            // An empty path keeps any existing AppLocalDataPath. The raw argument, even when
            // empty, is still passed on to CopySchedulerExe.
            if (!appLocalDataPath.Equals(""))
            {
                this.AppLocalDataPath = appLocalDataPath;
            }
            PowerSchedulerHandler.CopySchedulerExe(appLocalDataPath);
            // The receiver is constructed for its side effects and is not kept in a field.
            EventWindowReceiver connector = new EventWindowReceiver();
        }

        public List<MonitorInfo> GetDisplaysWithDetails()
        {
            _autoResetEvent.WaitOne();
            try
            {
                // This flag is shared state, set just before enumerating. GetAllDisplays sets it
                // to true under the same event, so the two calls never see each other's value
                // mid-run.
                includeIntegratedDisplay = false;
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetDisplayDetails");
                // Replaces the cached list entirely with a new result.
                _monitorListDetails = _displayEnumerator.EnumerateDisplays(includeIntegratedDisplay);
                // MonitorHelper looks monitors up by serial number from this list, so it must be
                // republished after every enumeration.
                MonitorHelper.Instance.MonitorListDetails = _monitorListDetails;
                 _deskTopPartitionHandler.CurrentDPI = DisplayUtil.CurrentDPI;
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : Leaving GetDisplayDetails");
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            // Reached after both success and a logged exception, so the event is released either
            // way and later callers are not blocked.
            _autoResetEvent.Set();
            // Returns whatever list is stored after the attempt. If enumeration throws, the
            // exception is only logged, and the caller gets the previous list, or null if nothing
            // was ever enumerated.
            return _monitorListDetails;
        }

        public List<MonitorInfo> GetAllDisplays()
        {
            _autoResetEvent.WaitOne();
            try
            {
                // Same flow as GetDisplaysWithDetails, except the enumeration also includes the
                // integrated panel.
                includeIntegratedDisplay = true;
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetAllDisplays");
                _monitorListDetails = _displayEnumerator.EnumerateDisplays(includeIntegratedDisplay);
                MonitorHelper.Instance.MonitorListDetails = _monitorListDetails;
                 _deskTopPartitionHandler.CurrentDPI = DisplayUtil.CurrentDPI;
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : Leaving GetAllDisplays");
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            _autoResetEvent.Set();
            return _monitorListDetails;
        }

        /// <summary>
        /// This method will be used to update the details of the monitor info based on the serialnumber passed
        /// this is an on-demand load function - not being executed at startup/enumerate display.
        /// </summary>
        /// <param name="serialNumber">The serial number for which the monitor info needs to be updated</param>
        /// <returns>List of Monitorinfo</returns>
        public List<MonitorInfo> FillVCPBasedDetails(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside FillVCPBasedDetails");

            // Works only for a monitor already known to MonitorHelper. An unknown serial number
            // skips the fill and returns the cached list unchanged.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // The details are filled into the looked-up MonitorInfo on demand, instead of
                // during enumeration.
                _displayEnumerator.FillVCPBasedDetails(ref monitorInfo);
                MonitorHelper.Instance.MonitorListDetails = _monitorListDetails;
            }

            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Leaving FillVCPBasedDetails");
            // Can be null if neither GetDisplaysWithDetails nor GetAllDisplays has run yet.
            return _monitorListDetails;
        }

        /// <summary>
        /// Gets Supported Features of the given monitor
        /// </summary>
        /// <param name="serialNumber">The serial number of the monitor for which supported features needs to be fetched</param>
        /// <returns>List of VCP Master feature supported by the given monitor</returns>
        public List<VCPMasterFeature> GetSupportedFeatures(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "Start DisplayControls : GetSupportedFeatures with Device id: " + serialNumber);
            List<VCPMasterFeature> vcpMasterFeatures = new List<VCPMasterFeature>();

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo currentMonitor))
            {
                // Makes sure the VCP feature list is populated before it is read below.
                CheckVCPFeaturesExists(currentMonitor, null);
                vcpMasterFeatures = currentMonitor.VCPMasterFeatures;
            }

            _logger.WriteLog(EventLevel.Informational, "End DisplayControls : GetSupportedFeatures");
            return vcpMasterFeatures;
        }

        /// <summary>
        /// Checks if a certain feature is supported by the monitor
        /// </summary>
        /// <param name="serialNumber">The serial number for the monitor</param>
        /// <param name="masterFunction">The vcp feature to check against</param>
        /// <returns>boolean value, true if the feature is supported by the monitor, false if not.</returns>
        public bool IsFeatureSupported(string serialNumber, VCPMasterFunction masterFunction)
        {
            _logger.WriteLog(EventLevel.Informational, string.Format("Start DisplayControls:IsFeatureSupported with Device id: {0} and master function: {1}", serialNumber, masterFunction));
            bool isSupported = false;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo currentMonitor))
            {
                CheckVCPFeaturesExists(currentMonitor, null);
                // If the feature list is still null, the null-conditional gives null, so the
                // result is false rather than an exception.
                var exists = currentMonitor.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == masterFunction);
                isSupported = exists != null;
                _logger.WriteLog(EventLevel.Informational, string.Format("DisplayControls:IsFeatureSupported:: {0} is exists {1}.", masterFunction, isSupported));
            }

            return isSupported;
        }


        /// <summary>
        /// Get Brightness Value of Monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="value">Out Parameter to get monitors brightness value</param>
        /// <returns>True Or False</returns>
        public bool GetBrightness(string serialNumber, out int value)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.Brightness, out value);
        }

        /// <summary>
        /// The maximum comes back with the value, and the setters use it as their upper bound.
        /// </summary>
        public bool GetBrightness(string serialNumber, out int value, out int maxValue)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.Brightness, out value, out maxValue);
        }

        /// <summary>
        /// Set Brightness value of Monitor
        /// </summary>
        /// <param name="serialNumber">DeviceInstance of ACPI</param>
        /// <param name="value">Values can be passed based on the min and max value of the monitor</param>
        /// <returns>True or False</returns>
        public bool SetBrightness(string serialNumber, int value)
        {
            bool isSuccess = false;

            // The value is checked against the monitor's own maximum, read fresh through an extra
            // VCP call before the write. For example, with a maximum of 100, a value of 101 or -1
            // is rejected without writing anything. A failed read also rejects the value.
            if ((value >= 0) && GetBrightness(serialNumber, out int currentValue, out int totalValue) && (value <= totalValue))
            {
                isSuccess = MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.Brightness, serialNumber, value);
            }

            return isSuccess;
        }

        /// <summary>
        /// Gets value of Contrast
        /// </summary>
        /// <param name="serialNumber">DeviceInstance of ACPI</param>
        /// <param name="value">Values can be passed based on the min and max value of monitor</param>
        public bool GetContrast(string serialNumber, out int value)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.Contrast, out value);
        }

        public bool GetContrast(string serialNumber, out int value, out int maxValue)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.Contrast, out value, out maxValue);
        }

        /// <summary>
        /// Set Contrast value of Monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="value">Values can be passed based on the min and max value of the monitor</param>
        public bool SetContrast(string serialNumber, int value)
        {
            bool isSuccess = false;
            // Same range check as SetBrightness: 0 through the monitor-reported maximum,
            // inclusive.
            if (value >= 0 && GetContrast(serialNumber, out int currentValue, out int totalValue) && value <= totalValue)
            {
                isSuccess = MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.Contrast, serialNumber, value);
            }

            return isSuccess;
        }

        /// <summary>
        /// Gets the back Light Usage time from the device of ACPI
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="value">retruns the usage of back light of monitor</param>
        public bool GetBackLightHours(string serialNumber, out int value)
        {
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.DisplayUsageTime, out value);
        }


        /// <summary>
        /// Gets the Sharpness feature of the monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="value">Based on the monitor this property can be between 0 to 3</param>
        /// <returns>True or false on sucessfully executing the method</returns>
        public bool GetSharpness(string serialNumber, out int value)
        {
            // -1 is the result whenever false is returned, because it is not used as a sharpness
            // value in either table.
            value = -1;

            // Passing null for the MonitorInfo makes the check resolve the monitor by its serial
            // number.
            CheckVCPFeaturesExists(null, serialNumber);

            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.Sharpness, out List<VCPSubFunction> vcpSubFunctionlist))
            {
                if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.Sharpness, out VCPSubFunction vcpSubFunction))
                {
                    // A supported list that contains SharpnessNegTwo selects the signed table,
                    // which runs from -3 to 3. Otherwise the 0 to 8 table is used. SharpnessSharp
                    // appears in both tables, mapping to -3 in one and 8 in the other, so the
                    // table choice decides what a caller sees.
                    if (vcpSubFunctionlist.Contains(VCPSubFunction.SharpnessNegTwo))
                    {
                        // The dictionary indexer throws if the monitor reports a sub function that
                        // is not a key in the chosen table.
                        value = _sharpnessMegaDriveValues[vcpSubFunction];
                    }
                    else
                    {
                        value = _sharpnessNormalValues[vcpSubFunction];
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Set sharpness on Monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="value">Based on the monitor this property can be between 0 to 4</param>
        /// <returns>True or false on sucessfully executing the method</returns>
        public bool SetSharpness(string serialNumber, int value)
        {
            // Stays Default if the monitor reports no supported sharpness sub functions, and that
            // value is still sent below.
            VCPSubFunction sharpnessValues = VCPSubFunction.Default;

            CheckVCPFeaturesExists(null, serialNumber);

            if (MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.Sharpness, out List<VCPSubFunction> vcpSubFunctionlist))
            {
                if (vcpSubFunctionlist.Contains(VCPSubFunction.SharpnessNegTwo))
                {
                    // The reverse lookup uses the same table choice as GetSharpness. A value that
                    // is not in the table gives the default KeyValuePair, so its Key is the enum's
                    // zero value, and that is what gets written. For example, 5 on a signed-table
                    // monitor matches nothing.
                    sharpnessValues = _sharpnessMegaDriveValues.FirstOrDefault(x => x.Value == value).Key;
                }
                else
                {
                    sharpnessValues = _sharpnessNormalValues.FirstOrDefault(x => x.Value == value).Key;
                }
            }

            // Written even when no supported list was found, in which case the value sent is
            // Default.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.Sharpness, serialNumber, sharpnessValues);
        }


        /// <summary>
        /// Gets the value of BlackStretch
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to blackstrech are "On", "Off"</param>
        /// <returns>On or Off based on the monitors response</returns>
        public bool GetBlackStretch(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.GrayScaleExpansion, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the value of GSE
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to grayscale are "On", "Off"</param>
        /// <returns>On or Off based on the monitors response</returns>
        public bool SetBlackStretch(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.GrayScaleExpansion, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets selected input source of the monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to Input Select are "DP1"/"DP2", "HDMI",""</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool GetInputSelect(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.InputSelect, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the InputSelect value of the monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to Input Select are "DP1"/"DP2", "HDMI",""</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool SetInputSelect(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.InputSelect, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the value of InputAutoSwitch feature
        /// </summary>
        /// <param name="serialNumber">Seial number for the Monitor that is selected</param>
        /// <returns>True if success or false if fails</returns>
        public bool GetInputAutoSwitch(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.InputAutoSwitch, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the value of InputAutoSwitch feature
        /// </summary>
        /// <param name="serialNumber">Seial number for the Monitor that is selected</param>
        /// <returns>True if success or false if fails</returns>
        public bool SetInputAutoSwitch(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            bool status = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.InputAutoSwitch, serialNumber, vcpSubFunction);
            // Hold on a sec before response
            System.Threading.Thread.Sleep(Constants.OneSec);
            return status;
        }

        /// <summary>
        /// Gets the value of the USB hotplugging
        /// </summary>
        /// <param name="serialNumber">Seial number for the Monitor that is selected</param>
        /// <returns>True if success or false if fails</returns>
        public bool GetHotPlugDetection(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.HotPlugDetection, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the value for the USB hotplugging
        /// </summary>
        /// <param name="serialNumber">Seial number for the Monitor that is selected</param>
        /// <returns>True if success or false if fails</returns>
        public bool SetHotPlugDetection(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.HotPlugDetection, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the supported split screen modes of monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="splitScreenModes">list of supported split screen modes</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool GetSupportedSplitScreenModes(string serialNumber, out List<VCPSubFunction> splitScreenModes)
        {
            CheckVCPFeaturesExists(null, serialNumber);
            // Uses the instance property rather than MonitorHelper.Instance. The constructor
            // assigns that same singleton to it.
            return MonitorHelperInstance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.SplitScreen, out splitScreenModes);
        }

        /// <summary>
        /// Gets the value of current split screen mode
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">return parameter that returns the values which monitor currently supports</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool GetCurrentSplitScreenMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.SplitScreen, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the Split Screen say of the device listed in the device instance of ACPI
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vCPSubFunction">Possible values Full Screen Mode "{Off}", "{PIP}", "{PIP/3}",Dual(50-50) "{LANDSCAPE},{BOTTOMTOP}" , Triple(33-33-33)"{TRIPLE-LANDSCAPE}","{TRIPLE-PORTRAIT}","{TRIPLE-TWO-ONE-PORTRAIT}"  "{TRIPLE-ONE-TWO-PORTRAIT}" , Quad(25-25-25-25) "{QUAD}" </param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool SetSplitScreenMode(string serialNumber, VCPSubFunction vCPSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.SplitScreen, serialNumber, vCPSubFunction);
        }

        /// <summary>
        /// Gets the value of DeviceBridge file state i.e "Enabled" or "Disabled"
        /// enabled - usb recognized as file transfer and Display Manager can be launched from System Tray
        /// Disabled - usb recognized as standalone, needed for bringit
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">retruns corresponding value from the monitor</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool GetDeviceBridgeFileTransfer(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.DeviceBridgeFileTransfer, out vcpSubFunction);
        }


        /// <summary>
        /// Sets the value of DeviceBridge file state i.e "Enabled" or "Disabled"
        /// enabled - usb recognized as file transfer and Display Manager can be launched from System Tray
        /// Disabled - usb recognized as standalone, needed for bringit
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">Can takes "Disable" or "Enable" from the enum VCPMasterFunction</param>
        /// <returns>If success returns true or else the method will return false</returns>
        public bool SetDeviceBridgeFileTransfer(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DeviceBridgeFileTransfer, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Alert Me Display feature (Lightsensor Security feature) - Gets VCP status of ambient light sensor 
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to lightsensor are "Enabled", "Disabled"</param>
        /// <returns>Enabled or Disabled based on the monitors response</returns>
        public bool GetAmbientLightSensorStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AmbientLightSensor, out vcpSubFunction);
        }

        /// <summary>
        /// Alert Me Display feature (Lightsensor Security feature) - Sets or Unsets VCP status of ambient light sensor 
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to lightsensor are "Enabled", "Disabled"</param>
        /// <returns>Enabled or Disabled based on the monitors response</returns>
        public bool SetAmbientLightSensorStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AmbientLightSensor, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the dynamic contrast value for the selected monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to DynamicContrast are "CustomMode","EntertainmentMode","AutoMode","Off"</param>
        /// <returns>Based on the monitors response returns true in case of a no exception, returns set values if monitor supports or error </returns>
        public bool GetDynamicContrast(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.DynamicContrast, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the dynamic contrast value for the selected monitor
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">vcpSubFunction values related to DynamicContrast are "CustomMode","EntertainmentMode","AutoMode","Off"</param>
        /// <returns>Based on the monitors response returns true in case of a no exception, returns set values if monitor supports or error </returns>
        public bool SetDynamicContrast(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DynamicContrast, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the USBCConfiguration Status
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">Can be either MonitorHid or WindowsHid</param>
        /// <returns>Based on the monitors response returns true in case of a no exception, returns set values if monitor supports or error </returns>
        public bool GetUSBCConfiguration(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.USBCConfigurationStatus, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the USBCConfiguration Status
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">Can be either MonitorHid or WindowsHid</param>
        /// <returns>Based on the monitors response returns true in case of a no exception, returns set values if monitor supports or error </returns>
        public bool SetUSBCConfiguration(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.USBCConfigurationStatus, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the supported input sources values
        /// </summary>
        /// <param name="serialNumber">Device Instance of ACPI</param>
        /// <param name="vcpSubFunction">The sub functions of input sources</param>
        /// <returns>Based on the monitors response returns true in case of a no exception</returns>
        public bool GetSupportedInputSourceValues(string serialNumber, out List<VCPSubFunction> vcpSubFunction)
        {
            // Overwritten by the out argument below. The assignment only satisfies the out rule if
            // the code above ever changes.
            vcpSubFunction = null;
            CheckVCPFeaturesExists(null, serialNumber);
            return MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.InputSelect, out vcpSubFunction);
        }

        /// <summary>
        /// Get Supported InputSourceValues and  sorting based on the monitor
        /// </summary>
        /// <param name="serialNumber">selected serialnumber</param>
        /// <param name="selectedWindow">selected attached window > 0</param>
        public bool GetSupportedInputSourceValues(string serialNumber, int selectedWindow, out List<VCPSubFunction> vcpSubFunction)
        {
            // Starts empty, so a failed lookup returns false with an empty list rather than null.
            vcpSubFunction = new List<VCPSubFunction>();
            CheckVCPFeaturesExists(null, serialNumber);
            bool status;
            // The full list of supported inputs is split by window, using the enum member names.
            status = MonitorHelper.Instance.GetSupportedVCPSubFunction(serialNumber, VCPMasterFunction.InputSelect, out List<VCPSubFunction> vcpSubFunctionTemp);
            if (status)
            {
                // Window 0 is the primary one. It keeps only the inputs whose names contain
                // neither "Secondary" nor "Third".
                if (selectedWindow == 0)
                {
                    foreach (var ipValue in vcpSubFunctionTemp)
                    {
                        bool isInputSouceValueExistInPrimary = (!ipValue.ToString().Contains(secondary)) && (!ipValue.ToString().Contains(third));
                        if (isInputSouceValueExistInPrimary)
                        {
                            vcpSubFunction.Add(ipValue);
                        }
                    }
                }
                else if (selectedWindow == 1)
                {
                    foreach (var ipValue in vcpSubFunctionTemp)
                    {
                        bool isInputSouceValueExist = ipValue.ToString().Contains(secondary);
                        if (isInputSouceValueExist)
                        {
                            vcpSubFunction.Add(ipValue);
                        }
                    }
                }
                else
                {
                    foreach (var ipValue in vcpSubFunctionTemp)
                    {
                        bool isInputSouceValueExist = ipValue.ToString().Contains(third);
                        if (isInputSouceValueExist)
                        {
                            vcpSubFunction.Add(ipValue);
                        }
                    }
                }
            }
            return status;
        }
    }
}
