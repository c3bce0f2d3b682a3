/*
 * Fetches a driver package from a given URL into a fixed folder under the temporary path, unpacks
 * it next to the zip and launches a program from it with elevation. Callers run the three public
 * steps in order: DownloadDriverModules writes the zip, ExtractFiles unpacks it into a folder
 * named after the zip, and ExecuteCommand searches that folder. Each step reports failure through
 * its return value.
 */
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.DigitalSignature;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Model.FTPDownload;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// Result of running a step of the GL hub driver package.
    /// </summary>
    public enum ProcessReturnCodes
    {
        Success,
        Failure
    }

    /// <summary>
    /// Downloads the GL hub driver package (a zip) into the temporary folder, extracts it and runs
    /// its signed installer.
    /// </summary>
    public class GlDriverDownloadService
    {
        private readonly ILogger _logger;
        private readonly UriBuilder _driverUrl;
        /// <summary>
        /// Every instance uses this same path.
        /// </summary>
        private readonly string _downloadFolder = Path.Combine(Path.GetTempPath(), "HPDC", "GLHubDriver");

        public GlDriverDownloadService(ILogger logger, UriBuilder driverUrl)
        {
            _logger = logger;
            _driverUrl = driverUrl;
        }

        /// <summary>
        /// The file name comes from the URL path; for a URL ending in /drivers/hub.zip this is
        /// hub.zip in the download folder, and ExtractFolder below is hub.
        /// </summary>
        private string PackagePath => Path.Combine(_downloadFolder, Path.GetFileName(_driverUrl.Uri.LocalPath));

        private string ExtractFolder => Path.Combine(_downloadFolder, Path.GetFileNameWithoutExtension(PackagePath));

        public async Task<bool> DownloadDriverModules(CancellationToken token)
        {
            // Cancellation is checked here, before the download; the download call gets no token,
            // so a later cancel shows only in the return value.
            token.ThrowIfCancellationRequested();
            FirmwareFlashStatus status = await new FTPDownloadHandler().DownloadApplication(_downloadFolder, _driverUrl).ConfigureAwait(false);
            _logger?.WriteLog(EventLevel.Informational, $"GlDriverDownloadService : DownloadDriverModules : {status}");
            // A cancel during the download gives false even if the file arrived.
            return status == FirmwareFlashStatus.Success && !token.IsCancellationRequested;
        }

        public bool ExtractFiles()
        {
            try
            {
                // Overwrite set to true lets a repeated run replace files from an earlier
                // extraction instead of throwing.
                ZipFile.ExtractToDirectory(PackagePath, ExtractFolder, true);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
            {
                _logger?.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the named program of the extracted package, if its signature is trusted, and waits
        /// for it; exit code 0 is Success.
        /// </summary>
        public ProcessReturnCodes ExecuteCommand(string fileName, string arguments)
        {
            // Subfolders are searched too and the first match is taken; a missing extract folder
            // gives null rather than an exception.
            string path = Directory.Exists(ExtractFolder) ? Directory.GetFiles(ExtractFolder, fileName, SearchOption.AllDirectories).FirstOrDefault() : null;
            if (path == null || !new DigitalSignatureChecker(_logger).CheckSignature(path))
            {
                _logger?.WriteLog(EventLevel.Error, $"GlDriverDownloadService : ExecuteCommand : {fileName} missing or not trusted");
                return ProcessReturnCodes.Failure;
            }
            using Process process = Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = true, Verb = "runas", WorkingDirectory = Path.GetDirectoryName(path) });
            // The process was started through the shell with the runas verb, which requests
            // elevation; this blocks the calling thread until it exits.
            process.WaitForExit();
            _logger?.WriteLog(EventLevel.Informational, $"GlDriverDownloadService : ExecuteCommand : {fileName} exit code {process.ExitCode}");
            // Any non-zero exit code maps to Failure.
            return process.ExitCode == 0 ? ProcessReturnCodes.Success : ProcessReturnCodes.Failure;
        }
    }
}
