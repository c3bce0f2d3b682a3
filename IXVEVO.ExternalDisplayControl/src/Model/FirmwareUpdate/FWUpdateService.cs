/*
 * Checks an FTP location for newer display firmware and, when one is found, downloads, unpacks and
 * runs it. CheckRecipeXml fetches and parses recipe.xml through a RecipeLoader, compares its
 * package version with the display's, and keeps the loader, the module list and the server version
 * in fields. GetFlashingModes needs a recipe parsed by an earlier check, and DownloadFirmware
 * needs a check that reported UpdateFound. DownloadFirmware fetches FW.zip into a per-version temp
 * folder, and ExtractAndFlash unpacks it, has the loader verify and run each module, then deletes
 * the temp root.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Interfaces.FirmwareUpdate;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.ExternalDisplayControl.Model.FTPDownload;

namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    public class FWUpdateService : IFWUpdateService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Static, so it is created by the first instance built with the four-argument constructor
        /// and then reused by every later instance, which keeps that first instance's FTP URL.
        /// </summary>
        private static FWDownLoader _fwDownloader;
        private RecipeLoader _recipeLoader;
        /// <summary>
        /// Reassigned by DownloadFirmware to the per-version folder and by ClearTempFolder to the
        /// temp root.
        /// </summary>
        private string _downloadFolderName;
        private string _displayTypeUrl;
        private UriBuilder _ftpUrl;
        /// <summary>
        /// Set by CheckRecipeXml: all recipe modules when an update is found, otherwise an empty
        /// list.
        /// </summary>
        private List<Module> _recipeFwModuleCollection;
        private readonly string _displayPackageVersion;
        /// <summary>
        /// Set only when CheckRecipeXml finds an update; DownloadFirmware refuses to run while it
        /// is blank.
        /// </summary>
        private string _recipeServerPackageVersion;

        public FWUpdateService(ILogger loggerInstance, string packageVersion, string displayUrl, UriBuilder ftpUriPath)
        {
            _logger = loggerInstance;
            _displayTypeUrl = displayUrl;
            _displayPackageVersion = packageVersion;
            _logger.WriteLog(EventLevel.Informational, "FWUpdateService : Inside FWUpdateService Constructor with value initialization");
            // The UriBuilder's text and the display type path are joined as they are, with no
            // separator added between them.
            _ftpUrl = new UriBuilder(string.Format("{0}{1}", ftpUriPath, _displayTypeUrl));
            if (_fwDownloader == null)
            {
                _fwDownloader = new FWDownLoader(loggerInstance, _ftpUrl);
            }
        }

        /// <summary>
        /// Sets only the logger; the FTP URL, package version and recipe fields stay unset, and no
        /// downloader is created.
        /// </summary>
        public FWUpdateService(ILogger loggerInstance)
        {
            _logger = loggerInstance;
            _logger.WriteLog(EventLevel.Informational, "FWUpdateService : Inside FWUpdateService Constructor");
        }

        /// <summary>
        /// Downloads and parses recipe.xml and returns its PackageVersion without comparing it to
        /// the display's; cancellation before the download, no response, a parse failure or any
        /// exception give an empty string.
        /// </summary>
        public async Task<string> GetRecipePackageVersion(CancellationToken token)
        {
            try
            {
                string packageVersion = string.Empty;
                
                UriBuilder recipeFilePath = new UriBuilder($"{_ftpUrl}{Path.DirectorySeparatorChar}{"recipe.xml"}");

                _logger.WriteLog(EventLevel.Informational, $"FWUpdateService : CheckRecipeXml : Check Recipe in :{recipeFilePath}");

                if (token.IsCancellationRequested)
                    return packageVersion;

                StringReader recipeXmlFile = await _fwDownloader.GetRecipeXmlResponse(recipeFilePath);

                if (recipeXmlFile != null)
                {
                    // Replacing the loader here also replaces the parsed recipe that
                    // GetFlashingModes later reads.
                    _recipeLoader = new RecipeLoader(_logger, recipeXmlFile);

                    if (_recipeLoader.ParseRecipeXmlFromString())
                    {
                        _logger.WriteLog(EventLevel.Informational, "GetRecipePackageVersion : CheckRecipeXml : Successfully parsed recipe.xml");
                        packageVersion = _recipeLoader.GetRecipieFwVersion();
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Error, "GetRecipePackageVersion : CheckRecipeXml : Failed to parse recipe.xml");
                    }
                }
                return packageVersion;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Unlike GetRecipePackageVersion, exceptions from the download or the loader are not
        /// caught here. The result starts as ConnectionFailed, which is what cancellation or a null
        /// recipe response returns.
        /// </summary>
        public async Task<FirmwareUpdateError> CheckRecipeXml(CancellationToken token)
        {
            FirmwareUpdateError firmwareUpdateStatus = FirmwareUpdateError.ConnectionFailed;

            UriBuilder recipeFilePath = new UriBuilder($"{_ftpUrl}{Path.DirectorySeparatorChar}{"recipe.xml"}");

            _logger.WriteLog(EventLevel.Informational, $"FWUpdateService : CheckRecipeXml : Check Recipe in :{recipeFilePath}");


            if (token.IsCancellationRequested)
                return FirmwareUpdateError.ConnectionFailed;

            // Task.Run unwraps the downloader's task, so the await yields the StringReader itself;
            // with ConfigureAwait(false) the rest may continue on a thread-pool thread.
            StringReader recipeXmlFile = await Task.Run(() =>
            {
                return _fwDownloader.GetRecipeXmlResponse(recipeFilePath);
            }).ConfigureAwait(false);

            if (recipeXmlFile != null)
            {
                _recipeLoader = new RecipeLoader(_logger, recipeXmlFile);

                if (_recipeLoader.ParseRecipeXmlFromString())
                {
                    _logger.WriteLog(EventLevel.Informational, "FWUpdateService : CheckRecipeXml : Successfully parsed recipe.xml");

                    // Besides the status, this fills _recipeFwModuleCollection through the out
                    // parameter and returns the recipe's package version, which is kept only on
                    // UpdateFound.
                    var retFwVersionCheck = _recipeLoader.CheckFwVersion(_displayPackageVersion, out _recipeFwModuleCollection);

                    if (retFwVersionCheck.Item1 == FirmwareUpdateError.UpdateFound)
                    {
                        _logger.WriteLog(EventLevel.Informational, "FWUpdateService : CheckRecipeXml : Latest FW update is available in FTP.");
                        firmwareUpdateStatus = FirmwareUpdateError.UpdateFound;
                        _recipeServerPackageVersion = retFwVersionCheck.Item2;
                    }
                    else if (retFwVersionCheck.Item1 == FirmwareUpdateError.UptoDateFirmware)
                    {
                        _logger.WriteLog(EventLevel.Informational, "FWUpdateService : CheckRecipeXml : FW update is up to date!");
                        firmwareUpdateStatus = FirmwareUpdateError.UptoDateFirmware;
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Informational, "FWUpdateService : CheckRecipeXml : No FW update available!");
                        firmwareUpdateStatus = FirmwareUpdateError.UpdateNotFound;
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Error, "FWUpdateService : CheckRecipeXml : Failed to parse recipe.xml");
                    firmwareUpdateStatus = FirmwareUpdateError.RecipeInvalid;
                }
            }

            return firmwareUpdateStatus;
        }

        /// <summary>
        /// Needs _recipeLoader from an earlier successful recipe parse; true when the recipe offers
        /// at least one of the Interactive or Silent modes.
        /// </summary>
        public bool GetFlashingModes(out List<FlashingModes> flashingModes)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside FWUpdateService : GetFlashingModes");
            _recipeLoader.GetFlashingModes(out flashingModes);
            return (flashingModes.Count > 0);
        }

        public FirmwareFlashStatus DownloadFirmware(FlashingModes mode, string[] arguments = null)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "Inside FWUpdateService : DownloadFirmwareAsync");

                // Blank unless the last CheckRecipeXml reported UpdateFound, so this also stops
                // downloads tried before or without a found update.
                if (string.IsNullOrWhiteSpace(_recipeServerPackageVersion) == true)
                {
                    _logger.WriteLog(EventLevel.Informational, "FWUpdateService:: DownloadFirmwareAsync : _recipeServerPackageVersion is empty");
                    return FirmwareFlashStatus.EmptyRecipePackageVersion;
                }
                // For example, version 2.1.0 gives <temp>\ExternalDisplayControl\2.1.0, the same
                // folder that ExtractAndFlash and RecipeLoader use.
                _downloadFolderName = Path.Combine(Path.GetTempPath(), "ExternalDisplayControl", _recipeServerPackageVersion);

                string downloadPath = $"{_ftpUrl}{Path.DirectorySeparatorChar}{_recipeServerPackageVersion}{Path.DirectorySeparatorChar}{"FW.zip"}";

                FTPDownloadHandler _ftpDownloadHandler = new FTPDownloadHandler();
                // Blocks the caller until the download finishes; a fault comes out of .Result as
                // an AggregateException, which the catch turns into Failure.
                var taskResult = Task.Run(() =>
                {
                    return _ftpDownloadHandler.DownloadApplication(_downloadFolderName, new UriBuilder(downloadPath));

                }).Result;

                if (taskResult == FirmwareFlashStatus.Success)
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside FWUpdateService : DownloadFirmwareAsync : FW Downloaded Successfully");
                    return ExtractAndFlash(mode, arguments);
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside FWUpdateService : DownloadFirmwareAsync : FW Downloading Failed");
                    return taskResult;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return FirmwareFlashStatus.Failure;
            }
        }

        private FirmwareFlashStatus ExtractAndFlash(FlashingModes mode, string[] arguments)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside FWUpdateService : ExtractAndFlash");

            FirmwareFlashStatus FwUpdateStatus = FirmwareFlashStatus.Failure;
            var downloadedFolderPath = Path.Combine(Path.GetTempPath(), "ExternalDisplayControl", _recipeServerPackageVersion, "FW.zip");
            var extractTo = Path.Combine(Path.GetTempPath(), "ExternalDisplayControl", _recipeServerPackageVersion);

            // Unpacks next to FW.zip in the version folder, which is the folder RecipeLoader
            // resolves module folders against. An extraction exception skips the cleanup below,
            // and DownloadFirmware then returns Failure.
            ZipFile.ExtractToDirectory(downloadedFolderPath, extractTo);
            var extractStatus = ValidateAndExecuteFWModules(mode, arguments);
            // Runs after all modules have finished and deletes the whole ExternalDisplayControl
            // temp root, not only this version's folder.
            ClearTempFolder();
            // The first failing module's status is returned, otherwise the last module's; every
            // result is logged, and an empty module list gives Failure.
            foreach (var fw in extractStatus)
            {
                _logger.WriteLog(EventLevel.Informational, $"FW update result : {fw}");
                FwUpdateStatus = fw;
            }
            // For [Success, Failure, ExitByApplication] this yields Failure; for [Success,
            // Success] it yields the loop's last value, Success.
            return extractStatus.FirstOrDefault(fw => fw != FirmwareFlashStatus.Success, FwUpdateStatus);
        }

        /// <summary>
        /// Uses the module list and version from the last CheckRecipeXml; modules run from the
        /// extracted version folder, so extraction has to come first.
        /// </summary>
        public List<FirmwareFlashStatus> ValidateAndExecuteFWModules(FlashingModes mode, string[] arguments = null)
        {
            _logger.WriteLog(EventLevel.Informational, "FWUpdateService : Inside ValidateAndExecuteFWModules");
            return _recipeLoader.ValidateAndExecute(_recipeServerPackageVersion, _recipeFwModuleCollection, mode, arguments);
        }

        /// <summary>
        /// Recursively deletes &lt;temp&gt;\ExternalDisplayControl and everything under it; any
        /// failure is logged and swallowed.
        /// </summary>
        public void ClearTempFolder()
        {
            try
            {
                _downloadFolderName = Path.Combine(Path.GetTempPath(), "ExternalDisplayControl");
                if (Directory.Exists(_downloadFolderName)){
                    _logger.WriteLog(EventLevel.Informational, "FWUpdateService : CheckRecipeXml : ClearTempFolder :" + _downloadFolderName);
                    Directory.Delete(_downloadFolderName, true);
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
        }

    }
}
