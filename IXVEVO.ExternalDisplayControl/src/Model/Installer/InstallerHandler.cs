using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.DigitalSignature;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Installer;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace IXVEVO.ExternalDisplayControl.Model.Installer
{
    /// <summary>
    /// Is to define, install and remove Display Control client application.
    /// </summary>
    public class InstallerHandler : IInstallerHandler
    {
        #region Members

        private ILogger _logger;
        private bool _installationStatus;

        private const string _dbZipName = "DB.zip";
        private const string _msiExtension = ".msi";
        private const string _msiCommand = "msiexec";

        #endregion

        public InstallerHandler()
        {
            _logger = CreatorFactory.loggerInstance;
        }

        /// <summary>
        /// Is responsible for unboxing the downloaded zip file from FTP
        /// </summary>
        /// <param name="zipFilePath"> defines zip file path </param>
        /// <param name="downloadFolder"> defines extracted folder path </param>
        /// <returns> returns status of unzip folder </returns>
        internal bool FolderExtractor(string zipFilePath, string downloadFolder)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "InstallHandler : FolderExtractor");
                ZipFile.ExtractToDirectory(zipFilePath, downloadFolder);
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }
       
        /// <summary>
        /// Is responsible to start the install process of the Display control client application 
        /// </summary>
        /// <param name="downloadFolder"> defines folder path </param>
        /// <param name="exeName"> defines installer exe file name </param>
        /// <param name="arguments"> defines arguments to install</param>
        /// <returns> returns installation status </returns>
        public async Task<bool> StartInstallThread(string downloadFolder, string exeName, string arguments = "")
        {
            try
            {
                string dbZipPath = Path.Combine(downloadFolder, _dbZipName);
                FolderExtractor(dbZipPath, downloadFolder);

                _installationStatus = false;
                _logger.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : Application installation started");

                if (!CheckSign(downloadFolder))
                {
                    _logger?.WriteLog(EventLevel.Error, "InstallHandler : StartInstallThread : Application signature validation failed!");
                }
                else if (File.Exists(Path.Combine(downloadFolder, exeName)))
                {
                    _logger?.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : Installation Args " + arguments);

                    if (exeName.Contains(_msiExtension))
                    {
                        if (DigitalSignatureCheck(Path.Combine(downloadFolder, exeName)))
                        {
                            _installationStatus = await Task.Run(() => ExecuteCommand(_msiCommand, arguments));
                        }
                        else
                        {
                            _logger?.WriteLog(EventLevel.Error, "InstallHandler : StartInstallThread : Installer package signature validation failed!");
                        }
                    }
                    else
                    {
                        _installationStatus = await Task.Run(() => ExecuteCommand(downloadFolder, exeName, arguments));
                    }

                    DeleteTempDirectory(downloadFolder);
                }
                else
                {
                    _logger?.WriteLog(EventLevel.Error, "InstallHandler : StartInstallThread : Installer not found in Path");
                }

                return _installationStatus;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                return _installationStatus;
            }
        }

        /// <summary>
        /// Is responsible to start the install process of the QC files
        /// </summary>
        /// <param name="downloadFolder"> defines folder path </param>
        /// <param name="exeName"> defines installer exe file name </param>
        /// <param name="fileName"> defines zip file name </param>
        /// <param name="arguments"> defines arguments to install</param>
        /// <returns> returns installation status </returns>
        public async Task<bool> StartInstallThread(string downloadFolder, string exeName, string fileName, string arguments = "")
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : File - " + fileName);

                _installationStatus = false;
                string dbZipPath = Path.Combine(downloadFolder, fileName);
                if (MonitorHelper.Instance.ValidateFilePath(dbZipPath))
                {
                    FolderExtractor(dbZipPath, downloadFolder);

                    _logger.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : Application installation started");

                    if (!CheckSign(downloadFolder))
                    {
                        _logger?.WriteLog(EventLevel.Error, "InstallHandler : StartInstallThread : Application signature validation failed!");
                    }
                    else if (File.Exists(Path.Combine(downloadFolder, exeName)))
                    {
                        _logger?.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : Installation Args " + arguments);
                        _installationStatus = await Task.Run(() => ExecuteCommand(downloadFolder, exeName, arguments));
                        DeleteTempDirectory(downloadFolder);
                    }
                    else
                    {
                        _logger?.WriteLog(EventLevel.Error, "InstallHandler : StartInstallThread : Installer not found in Path");
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "InstallHandler : StartInstallThread : Invalid File - " + fileName);
                }

                return _installationStatus;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                return _installationStatus;
            }
        }

        /// <summary>
        /// Is responsible for verifying the downloaded Display Control client signature.
        /// </summary>
        /// <param name="path"> defines Display Control Unpack directory path </param>
        /// <returns> returns true if all exe and dll files are validly signed </returns>
        private bool CheckSign(string path)
        {
            _logger?.WriteLog(EventLevel.Informational, "InstallHandler : CheckSign : Checking FW signature.");

            try
            {
                DigitalSignatureChecker digiSign = new DigitalSignatureChecker(_logger);
                foreach (string exeFile in Directory.EnumerateFiles(path, "*.exe", SearchOption.AllDirectories))
                {
                    if (!digiSign.CheckSignature(exeFile))
                    {
                        return false;
                    }
                }

                foreach (string dllFile in Directory.EnumerateFiles(path, "*.dll", SearchOption.AllDirectories))
                {
                    if (!digiSign.CheckSignature(dllFile))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Executes exe with Arguments
        /// </summary>
        /// <param name="directoryPath"> defines extracted installer path </param>
        /// <param name="exeName"> defines installer exe name </param>
        /// <param name="arguments"> defines arguments to install </param>
        /// <returns> returns true if install and false if fails </returns>
        private bool ExecuteCommand(string directoryPath, string exeName, string arguments)
        {
            int exitCode = -1;
            bool result = false;
            try
            {
                string explorerPath = StringOperator.CreatePath(directoryPath, exeName);

                if(string.IsNullOrEmpty(explorerPath))
                {
                    _logger?.WriteLog(EventLevel.Error, "InstallHandler : ExecuteCommand : Error in path");
                    return false;
                }

                ProcessStartInfo processStartInfo = new ProcessStartInfo(explorerPath, arguments)
                {
                    CreateNoWindow = false,
                    UseShellExecute = true,
                    Verb = "runas"
                };

                Process process = Process.Start(processStartInfo);

                if (process != null)
                {
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                    process.Close();
                }

                if (exitCode != 0)
                {
                    result = false;
                    _logger?.WriteLog(EventLevel.Error, string.Format("InstallHandler : ExecuteCommand : Application installation failed! ExitCode: {0}", exitCode));
                }
                else
                {
                    result = true;
                    _logger?.WriteLog(EventLevel.Informational, "InstallHandler : ExecuteCommand : Application installation Success!");
                }
            }
            catch (Exception ex)
            {
                result = false;
                _logger?.LogException(ex);
            }
            return result;
        }

        /// <summary>
        /// Executes Command with Arguments
        /// </summary>
        /// <param name="command"> defines command to run </param>
        /// <param name="arguments"> defines arguments to install </param>
        /// <returns> returns true if install and false if fails </returns>
        private bool ExecuteCommand(string command, string arguments)
        {
            _logger?.WriteLog(EventLevel.Error, "InstallHandler : Inside ExecuteCommand");
            int exitCode = -1;
            bool result = false;
           
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo(command, arguments)
                {
                    CreateNoWindow = false,
                    UseShellExecute = true,
                    Verb = "runas"
                };

                Process process = Process.Start(processStartInfo);

                if (process != null)
                {
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                    process.Close();
                }

                if (exitCode != 0)
                {
                    result = false;
                    _logger?.WriteLog(EventLevel.Error, string.Format("InstallHandler : ExecuteCommand : Application installation failed! ExitCode: {0}", exitCode));
                }
                else
                {
                    result = true;
                    _logger?.WriteLog(EventLevel.Informational, "InstallHandler : ExecuteCommand : Application installation Success!");
                }
            }
            catch (Exception ex)
            {
                result = false;
                _logger?.LogException(ex);
            }

            return result;
        }

        /// <summary>
        /// Is responsible for deleting created temporary folder from directory
        /// </summary>
        /// <param name="downloadFolderName"> defines program file name </param>
        internal void DeleteTempDirectory(string downloadFolderName)
        {
            try
            {
                if (Directory.Exists(downloadFolderName))
                {
                    _logger.WriteLog(EventLevel.Informational, "InstallerHandler : DeleteTempDirectory : ClearTempFolder");
                    Directory.Delete(downloadFolderName, true);
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "InstallerHandler : DeleteTempDirectory : Download folder path not found");
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

		public bool DigitalSignatureCheck(string filePath)
		{
			DigitalSignatureChecker digiSign = new DigitalSignatureChecker(_logger);
			return digiSign.CheckSignature(filePath);
		}
	}
}
