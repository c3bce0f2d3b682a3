/*
 * Provides desktop partition, firmware update, settings export/import and per-display VCP feature
 * operations for DisplayControls. Most methods find a display by serial number through
 * MonitorHelper.Instance, then hand off to the desktop partition handler, the firmware update
 * service or the helper's VCP get/set calls. The firmware methods share _fwUpdateService, which
 * InitializeFWUpdateService builds and which must exist before they run. The check and download
 * methods also share _cancellationToken, cancelling and replacing it before new work starts.
 * Settings go out as CSV under a fixed four-column header and come back in only after
 * CheckValidFile accepts that header.
 */
using IXVEVO.DesktopPartition;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Helpers;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Interfaces.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.Calibration;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        #region Public Methods

        /// <summary>
        /// Wraps the handler's partitions in this library's CustomPartition model. Returns null
        /// when the serial number matches no known display. Returns an empty list when the handler
        /// yields null for that display.
        /// </summary>
        public List<ICustomPartition> GetCustomDesktopPartitions(string serialNumber)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
            {
                var desktopPartitionList = new List<ICustomPartition>();
                // The null-conditional ForEach means a display with no stored partitions gives an
                // empty list, not null.
                _deskTopPartitionHandler.GetCustomDesktopPartitions(serialNumber)?.ForEach(p =>
                {
                    // Copies only ID and Partitions, so the caller's model stays separate from the
                    // handler's type.
                    var desktopPartitionConnector = new Model.DesktopPartition.CustomPartition()
                    {
                        ID = p.ID,
                        Partitions = p.Partitions
                    };

                    desktopPartitionList.Add(desktopPartitionConnector);
                });

                return desktopPartitionList;
            }

            return null;
        }

        /// <summary>
        /// Looks up a single stored partition by ID for the given display. Returns null when the
        /// display is unknown or when no partition has that ID.
        /// </summary>
        private ICustomPartition GetCustomDesktopPartitions(string serialNumber, ulong ID)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
            {
                ICustomPartition desktopPartitionConnector = null;

                // With duplicate IDs, FirstOrDefault takes the first match in the order the
                // handler returns them.
                var desktopPartition = _deskTopPartitionHandler.GetCustomDesktopPartitions(serialNumber).Where(x => x.ID == ID).FirstOrDefault();

                if (desktopPartition != null)
                {
                    desktopPartitionConnector = new Model.DesktopPartition.CustomPartition() { ID = desktopPartition.ID, Partitions = desktopPartition.Partitions };
                }

                return desktopPartitionConnector;
            }

            return null;
        }

        public bool IsShiftKeyEnabled()
        {
            return _deskTopPartitionHandler.IsShiftKeyEnabled();
        }

        public void SetShiftKeyStatus(bool onOffStatus)
        {
            _deskTopPartitionHandler.SetShiftKeyStatus(onOffStatus);
        }

        /// <summary>
        /// Removes the window from its partition using the current DPI. It passes back the window
        /// title and partition id through out parameters, plus the partition rectangle converted
        /// into this library's rectangle model.
        /// </summary>
        public Model.DesktopPartition.PartitionRectModel RemovePartitionWindows(IntPtr hwnd, out StringBuilder windowtitle, out string partitionUniqueId)
        {
            var desPartitonRectModel = new Model.DesktopPartition.PartitionRectModel();
            IXVEVO.DesktopPartition.Model.PartitionRectModel rec = _deskTopPartitionHandler.RemovePartitionWindows(hwnd, DisplayUtil.CurrentDPI, out windowtitle, out partitionUniqueId);

            // Copies the four edges one by one, because the handler's rectangle type and the
            // public rectangle type are different classes.
            desPartitonRectModel.Top = rec.Top;
            desPartitonRectModel.Bottom = rec.Bottom;
            desPartitonRectModel.Left = rec.Left;
            desPartitonRectModel.Right = rec.Right;

            return desPartitonRectModel;

        }

        public string CheckandGetMonitorSerialNo(int x, int y)
        {
            return _deskTopPartitionHandler.CheckandGetMonitorSerialNo(x, y);
        }

        public void GetDesktopWindowHandlesAndTitles()
        {
            _deskTopPartitionHandler.GetDesktopWindowHandlesAndTitles();
        }

        /// <summary>
        /// Converts the public rectangle into the handler's rectangle type and asks the handler to
        /// move the named app into it. Scaling uses the current DPI, and the handler's result is
        /// returned.
        /// </summary>
        public bool MoveAppToPartition(string appName, Model.DesktopPartition.PartitionRectModel rect)
        {
            IXVEVO.DesktopPartition.Model.PartitionRectModel rec = new IXVEVO.DesktopPartition.Model.PartitionRectModel();

            rec.Top = rect.Top;
            rec.Bottom = rect.Bottom;
            rec.Left = rect.Left;
            rec.Right = rect.Right;

            return _deskTopPartitionHandler.MoveAppToPartition(appName, rec, DisplayUtil.CurrentDPI);
        }

        /// <summary>
        /// Shows a preview over the display's screen rectangle. An unknown serial number does
        /// nothing.
        /// </summary>
        public void ShowMonitorPreview(string serialNumber)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
            {
                _deskTopPartitionHandler.ShowMonitorPreview(selectedMonitor.Rect);
            }
        }

        /// <summary>
        /// Fucntion to check if Direct DBUX is supported by a display
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool IsDBSupported(string serialNumber)
        {
            bool supportStatus = false;



            // Support is judged only from the cached VCPMasterFeatures list. The display is not
            // queried here.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
            {
                var fileTransferProperty = selectedMonitor?.VCPMasterFeatures?.Find(x => x.MasterFeature.Equals(VCPMasterFunction.DeviceBridgeFileTransfer));

                if (fileTransferProperty != null)
                {
                    supportStatus = true;
                }
            }
            return supportStatus;
        }

        #region Firmware Update Related
        /// <summary>
        /// Must run before CheckFirmwareUpdateAvailable, GetFlashingModes or the download methods,
        /// because they all use _fwUpdateService. If the serial number is unknown, any earlier
        /// service is left in place.
        /// </summary>
        public void InitializeFWUpdateService(string serialNumber)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside CheckFirmwareUpdateAvailable");

                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
                {
                    // Makes sure the display's VCP feature lists are filled before its model and
                    // firmware info are read.
                    CheckVCPFeaturesExists(selectedMonitor, null);
                    var modelName = selectedMonitor.ModelName;

                    // Strips all spaces from the model name, so "Model X 24" becomes "ModelX24". A
                    // null ModelName throws at Trim, and the catch below logs it.
                    modelName = modelName.Trim().Replace(" ", string.Empty);

                    // An empty model name leaves _displayModelName at its earlier value.
                    if (!string.IsNullOrEmpty(modelName))
                    {
                        _displayModelName = modelName.StartsWith("IXVEVO") ? modelName.Substring(2, modelName.Length - 2) : modelName;
                    }

                    // The remote folder is the model name and the hardware revision joined by a
                    // backslash. The service looks for the update recipe there under the base FTP
                    // URL.
                    string remotePath = _displayModelName + "\\" + selectedMonitor?.FirmwareInfo?.HWRevision;
                    var currPackageRevision = selectedMonitor?.FirmwareInfo?.PackageRevision;

                    // A new service replaces the old one on every successful call, holding the
                    // current package revision so it can be compared with the remote one.
                    _fwUpdateService = new FWUpdateService(_logger, currPackageRevision, remotePath, MonitorHelper.Instance.BaseFtpUrl);
                }
            }
#pragma warning disable
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Synchronous form of the update check. It blocks on CheckRecipeXml and turns the error
        /// code into a yes/no answer through CheckFwUpdateFolderError.
        /// </summary>
        public bool CheckFirmwareUpdateAvailable()
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : CheckFirmwareUpdateAvailable : Starting FirmwareUpdate Module");
            bool isUpdateAvailable = false;

            // Cancels any operation still running on the old token before it starts a new one. The
            // work below runs only when a token source already existed; otherwise the method
            // returns false.
            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
                _cancellationToken = null;
                _cancellationToken = new CancellationTokenSource();
            }
            if (_cancellationToken != null)
            {
                // Result blocks the calling thread until the recipe check finishes.
                var error = _fwUpdateService.CheckRecipeXml(_cancellationToken.Token).Result;
                return CheckFwUpdateFolderError(error);
            }
            return isUpdateAvailable;
        }

        /// <summary>
        /// Returns the package version from the remote recipe. When no token source exists, it
        /// returns an empty string and does not contact the service.
        /// </summary>
        public async Task<string> GetRecipieFirmwareVersion()
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : CheckFirmwareUpdateAvailable : Starting FirmwareUpdate Module");

            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
                _cancellationToken = null;
                _cancellationToken = new CancellationTokenSource();
                return await _fwUpdateService.GetRecipePackageVersion(_cancellationToken.Token);
            }
            return string.Empty;
        }

        /// <summary>
        /// Async form of the update check that returns the raw FirmwareUpdateError. DownloadFailed
        /// is returned only when no token source exists.
        /// </summary>
        public async Task<FirmwareUpdateError> CheckFirmwareUpdateAvailableWithStatus()
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : CheckFirmwareUpdateAvailableWithStatus : Starting FirmwareUpdate Module");
            FirmwareUpdateError error = FirmwareUpdateError.DownloadFailed;

            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
                _cancellationToken = null;
                _cancellationToken = new CancellationTokenSource();
            }
            if (_cancellationToken != null)
            {
                return await _fwUpdateService.CheckRecipeXml(_cancellationToken.Token);
            }
            return error;
        }

        /// <summary>
        /// Fills the out list from the service and returns true when at least one flashing mode is
        /// offered. It assumes the service sets a non-null list.
        /// </summary>
        public bool GetFlashingModes(out List<FlashingModes> supportingFlashingModes)
        {
            _fwUpdateService.GetFlashingModes(out supportingFlashingModes);
            return supportingFlashingModes.Count > 0;
        }

        /// <summary>
        /// Downloads and flashes in Interactive mode. Any exception is logged and turned into
        /// Failure, so callers only see the returned status.
        /// </summary>
        public FirmwareFlashStatus DownloadAndFlash()
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : DownloadAndFlash : Starting Firmware Download and Flash Operation");
            FirmwareFlashStatus flashStatus = FirmwareFlashStatus.Failure;
            try
            {
                // Replaces the token source as the check methods do, so a check still running is
                // cancelled before the download starts.
                if (_cancellationToken != null)
                {
                    _cancellationToken.Cancel();
                    _cancellationToken.Dispose();
                    _cancellationToken = null;
                    _cancellationToken = new CancellationTokenSource();
                }
                flashStatus = _fwUpdateService.DownloadFirmware(FlashingModes.Interactive, null);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : DownloadAndFlash : End of Firmware Download and Flash Module");
            }
#pragma warning disable
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return flashStatus;
        }

        /// <summary>
        /// Same flow as DownloadAndFlash, but passes FlashingModes.Silent to the service.
        /// </summary>
        public FirmwareFlashStatus DownloadAndSilentFlash()
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : DownloadAndSilentFlash : Starting Firmware Download and Flash Operation");
            FirmwareFlashStatus flashStatus = FirmwareFlashStatus.Failure;
            try
            {
                if (_cancellationToken != null)
                {
                    _cancellationToken.Cancel();
                    _cancellationToken.Dispose();
                    _cancellationToken = null;
                    _cancellationToken = new CancellationTokenSource();
                }
                flashStatus = _fwUpdateService.DownloadFirmware(FlashingModes.Silent, null);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls : DownloadAndSilentFlash : End of Firmware Download and Flash Module");
            }
#pragma warning disable
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return flashStatus;
        }
        #endregion

        /// <summary>
        /// Shutdown sequence. Enhance Light data is saved first, before the partition handler,
        /// calibration reading and device notifications are torn down.
        /// </summary>
        public void DeInitialize()
        {
            EnhanceLightHandler.SaveXmlSerializedData();
            _deskTopPartitionHandler.DeInitialize();
            Calibration.StopReadingData();
            DeviceNotification.UnRegisterUSBDeviceNotification();
            DeviceNotification.UnRegisterMonitorDeviceNotification();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Maps a recipe check result to a boolean. Only UpdateFound gives true. Any value not
        /// listed, DownloadFailed for example, falls through to false without a log line.
        /// </summary>
        private bool CheckFwUpdateFolderError(FirmwareUpdateError error)
        {
            switch (error)
            {
                case FirmwareUpdateError.UpdateFound:
                    {
                        _logger.WriteLog(EventLevel.Informational, "DisplayControls : CheckFwUpdateFolderError : Latest Update is there in FTP!");
                        return true;
                    }
                case FirmwareUpdateError.ConnectionFailed:
                    {
                        _logger.WriteLog(EventLevel.Error, "DisplayControls : CheckFwUpdateFolderError : Connection Failed");
                        return false;
                    }
                case FirmwareUpdateError.UptoDateFirmware:
                    {
                        _logger.WriteLog(EventLevel.Error, "DisplayControls : CheckFwUpdateFolderError : Up to date");
                        return false;
                    }
                case FirmwareUpdateError.RecipeInvalid:
                case FirmwareUpdateError.UpdateNotFound:
                    {
                        _logger.WriteLog(EventLevel.Error, "DisplayControls : CheckFwUpdateFolderError : Firmware not found/Invalid format(i.e. no recipe.xml found)");
                        return false;
                    }
            }
            return false;
        }

        /// <summary>
        /// Runs after a display mode change. It rebuilds the monitor list, shares it with
        /// MonitorHelper, reloads VCP details and pushes each display's new rectangle to the
        /// partition handler. Any exception is logged and not rethrown.
        /// </summary>
        private void WindowHandler_DisplayModeChanged()
        {
            try
            {
                // Assigns the same list to both the helper and the local field, so both see one
                // set of monitors.
                MonitorHelper.Instance.MonitorListDetails = _monitorListDetails = _displayEnumerator.EnumerateDisplays(includeIntegratedDisplay);

                _monitorListDetails?.ForEach(x => _displayEnumerator.FillVCPBasedDetails(ref x));

                foreach (var i in _monitorListDetails)
                {
                    _deskTopPartitionHandler.SetPartitionRect(i.Rect, i.SerialNumber);
                }

                // Every display's Enhance Light is disabled before ShowELOnAppInitialization gets
                // the new list, so each one starts from off.
                _monitorListDetails?.ForEach(x => EnhanceLightHandler.DisableEnhanceLight(x.SerialNumber));

                EnhanceLightHandler.ShowELOnAppInitialization(_monitorListDetails);
            }
#pragma warning disable
            catch (Exception e)
            {
                _logger.LogException(e);
            }
        }

        /// <summary>
        /// Function to check if the given feature is supported by a display
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="feature"></param>
        /// <returns></returns>
        public bool CheckForVCPFeatureSupport<T>(string serialNumber, T feature) where T : Enum
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo selectedMonitor))
            {
                CheckVCPFeaturesExists(selectedMonitor, serialNumber);

                // Enum.TryParse also accepts numeric text, so an enum value with no name, whose
                // ToString is a number, is read as the master function with that number.
                if (Enum.TryParse(feature.ToString(), out VCPMasterFunction vcpMasterFunction))
                {
                    // A null feature list counts as unsupported through the null-coalescing false.
                    if (selectedMonitor.VCPMasterFeatures?.Exists(x => x.MasterFeature.Equals(vcpMasterFunction)) ?? false)
                    {
                        return true;
                    }
                }
                else if (Enum.TryParse(feature.ToString(), out VCPSubFunction vcpSubFunction))
                {
                    if (selectedMonitor.VCPSubFeatures?.Exists(x => x.SubFeature.Equals(vcpSubFunction)) ?? false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Function to save all the settings in a file (.csv by default)
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vCPMasterFunctions"></param>
        /// <returns></returns>
        public bool SaveSettings(string serialNumber, List<VCPMasterFunction> vCPMasterFunctions)
        {
            bool flag = false;

            try
            {
                #region Validation
                if (vCPMasterFunctions.Count <= 0)
                    return flag;
                #endregion

                _logger.WriteLog(EventLevel.Informational, "inside DisplayCOntrols : SaveSettings");

                string _fileName = string.Empty;

                string strSeperator = ",";
                StringBuilder csv = new StringBuilder();

                //Based on serialnumber check if this is a valid display
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitor))
                {
                    // FolderBrowserDialog is a WinForms modal dialog, so this method must be
                    // called on an STA thread.
                    FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

                    if (folderBrowser.ShowDialog().ToString() == "OK")
                    {
                        _fileName = folderBrowser.SelectedPath + "\\export.csv";

                        // The header must match the names CheckValidFile accepts, or
                        // RestoreSettings will reject the exported file.
                        csv.AppendLine("Feature_enum,Feature_Name,Feature_value,Feature_Type");

                        vCPMasterFunctions.ForEach(feature =>
                        {
                            var Sfeature = monitor.VCPMasterFeatures.Find(x => x.MasterFeature.Equals(feature));

                            // Read VCP Info
                            int val = -1;
                            // A value still at -1 after the read is treated as a failed read, and
                            // the read is retried once.
                            MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, feature, out val);
                            if (val == -1) { MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, feature, out val); }
                            // Each row is the numeric enum value, feature name, value and feature
                            // type. For example, enum 16 with value 50 gives
                            // "16,<name>,50,<type>".
                            csv.AppendLine(string.Join(strSeperator, ((int)Sfeature.MasterFeature).ToString(), Sfeature.FeatureName, val, Sfeature.FeatureType));
                        });
                    }

                    File.WriteAllText(_fileName, csv.ToString());
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return flag;
        }

        /// <summary>
        /// Function to Restore settings from a file
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool RestoreSettings(string serialNumber)
        {
            bool flag = false;

            try
            {
                string filePath = string.Empty;

                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

                if (openFileDialog.ShowDialog().ToString() == "OK")
                {
                    filePath = openFileDialog.FileName;

                    if (CheckValidFile(filePath))
                    {
                        // The import runs on a thread-pool task while this thread blocks on
                        // Result. The dialog has already closed by then.
                        flag = Task.Run(() => ImportandSetSettings(serialNumber, filePath)).Result;
                    }
                }
                return flag;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return flag;
            }
        }

        /// <summary>
        /// Applies each data row of the CSV to the display, skipping the header. Continuous
        /// features are set with their numeric value. All others cast the value to VCPSubFunction
        /// and set it as a non-continuous feature.
        /// </summary>
        private bool ImportandSetSettings(string serialNumber, string filepath)
        {
            bool flag = false;

            try
            {
                // The rows are all parsed before any is applied. An exception in any row stops the
                // rest and returns false, but rows already applied stay applied.
                File.ReadAllLines(filepath)
           .Skip(1)
           .Select(v => ImportValues.FromCSV(v))
           .ToList()
           .ForEach(x =>
           {
               // The type is compared as text with the Continuous enum name, so the Feature_Type
               // column must carry that exact name.
               if (x.FeatureType.Equals(FeatureType.Continuous.ToString()))
               {
                   MonitorHelper.Instance.SetContinuousVCPFeatureValue(x.FeatureName, serialNumber, x.FeatureValue);
               }
               else
               {
                   MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(x.FeatureName, serialNumber, (VCPSubFunction)(x.FeatureValue));
               }
           });

                flag = true;
                return flag;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return flag;
            }
        }

        /// <summary>
        /// Accepts a file when every comma-separated header column is one of the four export names.
        /// Column order and count are not checked.
        /// </summary>
        private protected bool CheckValidFile(string path)
        {
            string[] parameters = { "Feature_enum", "Feature_Name", "Feature_value", "Feature_Type" };

            #region Validation
            if (MonitorHelper.Instance.ValidateFilePath(path))
            {
                var header = File.ReadAllLines(path)[0];
                foreach (var column in header.Split(','))
                {
                    if (!parameters.Contains(column))
                    {
                        return false;
                    }
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Clear Settings while uninstalling
        /// </summary>
        public void ClearSettingsOnUnInstalling()
        {
            RegistryKey prorgamKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\IXVEVO", true);

            // Deletes only the ExternalDisplayControl subtree, so other subkeys under the parent
            // key stay.
            if (prorgamKey != null && prorgamKey.GetSubKeyNames().Contains("ExternalDisplayControl"))
            {
                prorgamKey?.DeleteSubKeyTree("ExternalDisplayControl");
            }
            prorgamKey?.Close();

            List<string> path = new List<string>();

            var imgpath = Path.Combine(Path.GetTempPath(), @"IXVEVO\IXVEVO External Control");

            if (MonitorHelper.Instance.ValidateFilePath(imgpath))
            {
                path.Add(imgpath);
            }

            imgpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\IXVEVO\IXVEVO External Control";
            if (MonitorHelper.Instance.ValidateFilePath(imgpath))
            {
                path.Add(imgpath);
            }

            imgpath = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), @"IXVEVO\IXVEVO External Control\Scheduler");
            if (MonitorHelper.Instance.ValidateFilePath(imgpath))
            {
                path.Add(imgpath);
            }

            // A folder is deleted only if it passed ValidateFilePath and still exists. Deleting
            // with true removes all of its contents.
            path.ForEach(x =>
            {
                if (Directory.Exists(x))
                {
                    DirectoryInfo di = new DirectoryInfo(x);
                    di.Delete(true);
                }
            });
        }

        /// <summary>
        /// Function to check if Light Sensor is present
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool IsLightSensorPresent(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside IsLightSensorPresent");
            return IsFeatureSupported(serialNumber, VCPMasterFunction.AmbientLightSensor);
        }

        public bool IsMicrophoneDNNPresent(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls Inside IsMicrophoneDNNPresent");
            return IsFeatureSupported(serialNumber, VCPMasterFunction.MicrophoneNoiseCancellation);
        }

        /// <summary>
        /// Reads the auto sleep mode setting as a sub-function value, returning the VCP error code
        /// from MonitorHelper.
        /// </summary>
        public VCPErrorCode GetAutoSleepModeStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetAutoSleepModeStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AutoSleepMode, out vcpSubFunction);
        }

        /// <summary>
        /// Writes the auto sleep mode sub-function and returns the VCP error code from
        /// MonitorHelper.
        /// </summary>
        public VCPErrorCode SetAutoSleepModeStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetAutoSleepModeStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AutoSleepMode, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Reads the on-screen display language as a sub-function value.
        /// </summary>
        public VCPErrorCode GetOSDLanguage(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetOSDLanguage");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.OSDLanguage, out vcpSubFunction);
        }

        public VCPErrorCode SetOSDLanguage(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetOSDLanguage");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.OSDLanguage, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Reads the KVM control setting status. SetKVMControlStatus writes the same VCP feature.
        /// </summary>
        public VCPErrorCode GetKVMControlStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetCurrentKVMStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.KVMControlSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetKVMControlStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetCurrentKVMStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.KVMControlSettingStatus, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// KVM support is decided by whether KVMControlSettingStatus appears among the display's
        /// supported master features.
        /// </summary>
        public bool IsKVMPresent(string serialNumber)
        {
            return IsFeatureSupported(serialNumber, VCPMasterFunction.KVMControlSettingStatus);
        }

        public bool IsAINoiseCancellationPresent(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls Inside IsAINoiseCancellationPresent");
            return IsFeatureSupported(serialNumber, VCPMasterFunction.AINoiseCancellation);
        }

        public bool IsSpeakerPresent(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside IsSpeakerPresent");
            return IsFeatureSupported(serialNumber, VCPMasterFunction.AudioSpeakerVolume);
        }

        /// <summary>
        /// Reads and writes the response time setting through MonitorHelperInstance, not
        /// MonitorHelper.Instance.
        /// </summary>
        public VCPErrorCode GetResponseTime(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetResponseTime");
            return MonitorHelperInstance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ResponseTimeCurrentSettingStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetResponseTime(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetResponseTime");
            return MonitorHelperInstance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ResponseTimeCurrentSettingStatus, serialNumber, vcpSubFunction);
        }
        #endregion
    }
}
