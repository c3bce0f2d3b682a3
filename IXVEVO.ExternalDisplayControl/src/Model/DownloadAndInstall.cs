/*
 * Checks for, downloads and installs a newer device bridge package. UpdateDBCheck compares the
 * version stored in the local machine registry with a version text read over FTP. InstallBegin and
 * InstallBeginWithStatus build the package URL and reject URLs outside the configured FTP site.
 * They then download the zip into a folder, after which DownloadCompleted extracts it there and
 * PerformInstall runs the setup silently from that same folder. The folder is passed between these
 * steps through _downloadFolder, and each step blocks the caller on a Task result, with exceptions
 * logged and turned into a false or Failure result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using IXVEVO.DesktopPartition.Helper;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Model.Installer;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// Class DownloadAndInstall to handle Deivce bridge installation and FTP download
    /// </summary>
    /// <seealso cref="IXVEVO.ExternalDisplayControl.Interfaces.IDownloadAndInstall" />
    public class DownloadAndInstall  : IDownloadAndInstall
    {
        #region Private Member
        private readonly ILogger _logger;
        private IFTPDownloadHandler _ftpDownloadHandler;
        private InstallerHandler _installerHandler;

        private string _baseURL;
        private const string _hpdc = "HPDC";
        private const string _dbZipName = "DB.zip";
        private const string _deviceBridge = "devicebridge";
        private const string _windows = "windows";
        private const string _versionText = "version.txt";

        private string _deviceBridgeRegPath;
        private string _hpDeviceBridge;

        /// <summary>
        /// Folder shared by the install entry points, DownloadCompleted and PerformInstall; it
        /// stays null until an entry point's URL check passes, and the later steps fall back to the
        /// default temp folder when it is null.
        /// </summary>
        private string _downloadFolder;
        private IRegistryWatcher _registryWatcher = new RegistryWatcher();
        #endregion

        #region Constructor
        /// <summary>
        /// The logger comes from CreatorFactory.loggerInstance, so that instance must exist before
        /// this object is built, or the WriteLog call below throws.
        /// </summary>
        public DownloadAndInstall()
        {
            _logger = CreatorFactory.loggerInstance;
            _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : Constructor");
            _ftpDownloadHandler = new FTPDownloadHandler();
            _installerHandler = new InstallerHandler();
        }
        #endregion
        /// <summary>
        /// Returns whatever CheckFTPVersion reports for the installed version against the published
        /// one, and any argument left null uses the built-in default. It returns false without
        /// touching the network when the registry value is missing, and false when reading or
        /// comparing throws.
        /// </summary>
        public bool UpdateDBCheck(string url = null, string registryPath = null, string keyName = null)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : UpdateDBCheck");
            bool result = false;
            // _baseURL, _deviceBridgeRegPath and _hpDeviceBridge are overwritten on every call, so
            // an override lasts only for that call.
            _baseURL = url ?? $"{MonitorHelper.Instance.BaseFtpUrl}{_deviceBridge}{Path.DirectorySeparatorChar}{_windows}{Path.DirectorySeparatorChar}{_versionText }";
            _deviceBridgeRegPath = registryPath ?? @"SOFTWARE\WOW6432Node\IXVEVO DeviceBridge";
            _hpDeviceBridge = keyName ?? "HPDeviceBridge";
            try
            {
                var currVersion = _registryWatcher.ReadLocalMachineReg(_deviceBridgeRegPath, _hpDeviceBridge);
                if (currVersion != null)
                {
                    var baseURLpath = new UriBuilder(_baseURL);
                    // .Result blocks until the FTP read ends; a failure inside the task surfaces
                    // as an AggregateException, which the catch below logs.
                    var latestVersion = Task.Run(() => _ftpDownloadHandler.ReadFromFTP(baseURLpath)).Result;
                    result = _ftpDownloadHandler.CheckFTPVersion(currVersion, latestVersion);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return result;
            }
            return result;
        }
        /// <summary>
        /// Returns true only when the download, the extraction and the silent install all succeed;
        /// a URL rejected by IsDeviceBridgePackageUrl returns false before anything is downloaded
        /// or _downloadFolder is changed.
        /// </summary>
        public bool InstallBegin(string url = null, string tempFolder = null)
        {
            bool result = false; 
            try
            {
                _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBegin");
                string baseURLpath = url ?? $"{MonitorHelper.Instance.BaseFtpUrl}{_deviceBridge}{Path.DirectorySeparatorChar}{_windows}{Path.DirectorySeparatorChar}{_dbZipName}";
                string downloadFolder = tempFolder ?? Path.Combine(Path.GetTempPath(), _hpdc, _deviceBridge);

                if (!IsDeviceBridgePackageUrl(baseURLpath))
                {
                    return result;
                }

                // Stored only after the URL passes, because DownloadCompleted and PerformInstall
                // read the folder from this field rather than taking it as an argument.
                _downloadFolder = downloadFolder;
                var varSucess = StartDownloadThread(baseURLpath, downloadFolder);
                if (varSucess == FirmwareFlashStatus.Success)
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBegin : Download Successful");
                    result = DownloadCompleted();
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBegin : Download Failed");
                }
                return result;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return result;
            }
        }
        /// <summary>
        /// Install Begin
        /// </summary>
        /// <returns></returns>
        public FirmwareFlashStatus InstallBeginWithStatus(string url = null, string tempFolder = null)
        {
            FirmwareFlashStatus firmwareFlashStatus = FirmwareFlashStatus.Failure;
            try
            {
                _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBeginWithStatus");
                string baseURLpath = url ?? $"{MonitorHelper.Instance.BaseFtpUrl}{_deviceBridge}{Path.DirectorySeparatorChar}{_windows}{Path.DirectorySeparatorChar}{_dbZipName}";
                string downloadFolder = tempFolder ?? Path.Combine(Path.GetTempPath(), _hpdc, _deviceBridge);

                // The folder is checked before the URL, so a bad folder reports InvalidParameters
                // even when the URL would also be rejected.
                if (!MonitorHelper.Instance.ValidateFilePath(downloadFolder))
                    return FirmwareFlashStatus.InvalidParameters;

                if (!IsDeviceBridgePackageUrl(baseURLpath))
                {
                    return FirmwareFlashStatus.InvalidParameters;
                }

                _downloadFolder = downloadFolder;
                firmwareFlashStatus = StartDownloadThread(baseURLpath, downloadFolder);
                if (firmwareFlashStatus == FirmwareFlashStatus.Success)
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBeginWithStatus : Download Successful");
                    if (DownloadCompleted() == false)
                        firmwareFlashStatus = FirmwareFlashStatus.Failure;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : InstallBeginWithStatus : Download Failed");
                }
                return firmwareFlashStatus;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return firmwareFlashStatus;
            }
        }
        /// <summary>
        /// Starts the download thread.
        /// </summary>
        /// <returns>FirmwareFlashStatus</returns>
        /// <summary>
        /// The device bridge package is taken only from the firmware site's host and path.
        /// </summary>
        private bool IsDeviceBridgePackageUrl(string url)
        {
            return url.Contains(MonitorHelper.Instance.BaseFtpUrl.Host)
                && url.Contains(MonitorHelper.Instance.BaseFtpUrl.Path)
                && url.Contains(_windows)
                && url.Contains(_dbZipName)
                && Uri.TryCreate(url, UriKind.Absolute, out _);
        }

        /// <summary>
        /// Blocks on the download task and returns its FirmwareFlashStatus; the UriBuilder is made
        /// inside the task, so a malformed URL throws there and reaches the caller's catch wrapped
        /// in an AggregateException.
        /// </summary>
        private FirmwareFlashStatus StartDownloadThread(string downloadURL, string downloadFolder)
        {
            _logger.WriteLog(EventLevel.Informational, "DeviceBridgeViewModel : StartDownloadThread");
            return Task.Run(() => _ftpDownloadHandler.DownloadApplication(downloadFolder, new UriBuilder(downloadURL))).Result;
        }
        /// <summary>
        /// Downloads the completed.
        /// </summary>
        private bool DownloadCompleted()
        {
            bool result = false;
            _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : DownloadCompleted");
            try
            {
                // Falls back to the default temp folder when no entry point has set the field.
                _downloadFolder = _downloadFolder ?? Path.Combine(Path.GetTempPath(), _hpdc, _deviceBridge);
                string dbFullPath = Path.Combine(_downloadFolder, _dbZipName);
                if (_installerHandler.FolderExtractor(dbFullPath, _downloadFolder))
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : DownloadCompleted: Extraction Completed");
                    result = PerformInstall();
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside DownloadAndInstall : DownloadCompleted: Extraction Failed");
                }
                return result;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return result;
            }
        }
        /// <summary>
        /// Installs Now
        /// </summary>
        private bool PerformInstall()
        {
            // Runs the extracted setup executable silently with the install.iss response file from
            // the download folder, and returns whether the install thread reports success.
            string arguments = null;
            _logger.WriteLog(EventLevel.Warning, "DownloadAndInstall : PerformInstall : Application setup Download Failed!!");

            string issFilePath = Path.Combine(_downloadFolder, "install.iss");
            string logFile = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData) + @"\IXVEVO\IXVEVO External Control", "Dbsetup.log");

            // The /f2 switch with the log file path is added only when the registry watcher
            // reports the LogLevel entry. The doubled quotes in the verbatim strings emit literal
            // quote marks, so paths containing spaces stay one argument each.
            if (_registryWatcher.CheckKeyNameExistence("HPx", "LogLevel", @"SOFTWARE\IXVEVO"))
            {
                arguments = @"/s /f1""" + issFilePath + @""" /f2""" + logFile + @"""";
            }
            else
            {
                arguments = @"/s /f1""" + issFilePath + @"""";
            }
            _downloadFolder = _downloadFolder ?? Path.Combine(Path.GetTempPath(), _hpdc, _deviceBridge);
            // Blocks until the installer task finishes, and any exception goes up to the catch in
            // DownloadCompleted, which returns false.
            var isSuccessful = Task.Run(() => _installerHandler.StartInstallThread(_downloadFolder, "HPDeviceBridge_ForWin.exe", arguments)).Result;


            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            return isSuccessful;
        }
    }
}
