/*
 * Updates the firmware of connected docks from a PowerShell cmdlet. The SoftPaq comes either from
 * a path the caller gives, or from a download into a fresh temp directory for each connected dock.
 * ProcessRecord requires administrator rights. Both routes validate the SoftPaq through DockCore
 * and pass it to ProcessDownloadedSoftPaq. That method either runs the local SoftPaq so it
 * extracts and starts the installer itself, or extracts it with Get-HPSoftpaq and starts the
 * installer directly. Installer switches come from Experience, UpdateNow and Force, and the last
 * return-code line of the installer log decides success.
 */
using System;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;

namespace IXVEVO.Docks
{
    /// <summary>
    /// Cmdlet that updates IXVEVO Dock firmware.
    /// </summary>
    [Cmdlet(VerbsData.Update, "HPDockFirmware", HelpUri = "https://docs.example/client-management/doc/update-dockfirmware")]
    public class UpdateHPDockFirmware : PSCmdlet
    {
        /// <summary>
        /// Built in the constructor with this cmdlet instance; supplies the administrator check,
        /// path resolution, SoftPaq validation, WMI provider install, dock query and download used
        /// by ProcessRecord.
        /// </summary>
        internal DockCore Core;
        /// <summary>
        /// Has no effect when File is set, because the File branch returns before the provider
        /// install is reached.
        /// </summary>
        [Parameter(Mandatory = false, Position = 0, HelpMessage = "If specified, run Install-HPDockWmiProvider first to ensure WMI Provider is installed. " +
            "The IXVEVO Dock WMI Provider is only needed to query for connected dock information to find the corresponding dock firmware SoftPaq. " +
            "Consequently, if File parameter is also specified, it will override this parameter as File parameter allows users to pass in a SoftPaq exe and is intended for offline and WAN protection scenarios. ")]
        public SwitchParameter AutoInstallWmiProvider { get; set; }

        /// <summary>
        /// Without this switch, non-interactive runs pass -stage to the installer; in Interactive
        /// mode it only produces a verbose message (see BuildOciInstallerArguments).
        /// </summary>
        [Parameter(Mandatory = false, Position = 1, HelpMessage = "If specified, the command updates the firmware immediately rather than staging the update onto the dock so that update occurs when dock is disconnected.")]
        public SwitchParameter UpdateNow { get; set; }

        /// <summary>
        /// Defaults to Silent; every read compares it case-insensitively, so "silent" behaves the
        /// same as "Silent".
        /// </summary>
        [Parameter(Mandatory = false, Position = 2, HelpMessage = "Specifies user interaction. Values are Silent, Interactive, Non-Interactive. If not specified, Silent mode is default.")]
        [ValidateSet("Silent", "Interactive", "NonInteractive", IgnoreCase = true)]
        public string Experience { get; set; } = "Silent";

        /// <summary>
        /// Adds -force to the installer arguments only when Experience is not Interactive.
        /// </summary>
        [Parameter(Mandatory = false, Position = 3, HelpMessage = "If specified, the command forces all firmware components to be updated regardless of the current version.")]
        public SwitchParameter Force { get; set; }

        /// <summary>
        /// When set, the dock query and download are skipped. The file name needs two leading
        /// characters before the number, because ProcessDownloadedSoftPaq strips the first two
        /// characters to get the SoftPaq number.
        /// </summary>
        [Parameter(Mandatory = false, Position = 4, HelpMessage = "Specifies the file path to a dock firmware update SoftPaq (sp#####.exe) to be used be used instead of querying and downloading the latest dock firmware update Softpaq. Must be a file path, not a directory. If a filename or relative path is provided, the current directory is assumed. The SoftPaq number is extracted from the filename for proper extraction.")]
        public string File { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHPDockFirmware"/> class.
        /// </summary>
        public UpdateHPDockFirmware()
        {
            // Created here so Core is ready before ProcessRecord runs.
            Core = new DockCore(this);
        }

        protected override void ProcessRecord()
        {
            // Checked before either branch, so neither the local-file route nor the download route
            // runs unelevated; the throw ends the cmdlet with a terminating error.
            if (!Core.IsAdministrator())
            {
                throw new PrivilegeNotHeldException("elevated administrator");
            }

            if (!string.IsNullOrEmpty(File))
            {
                // File specified - use it directly with Softpaq module
                using (var tempRunspace = RunspaceFactory.CreateRunspace())
                {
                    tempRunspace.Open();
                    // Moves the runspace to the caller's current directory, so relative paths used
                    // by commands inside it resolve the same way as in the calling session.
                    tempRunspace.SessionStateProxy.Path.SetLocation(SessionState.Path.CurrentFileSystemLocation.Path);

                    try
                    {
                        WriteVerbose($"Using specified file: {File}");
                        // Resolves File against the caller's current file-system location; on
                        // failure the error record from Core is written and nothing is run.
                        if (!Core.ResolveSoftPaqFilePath(File, SessionState.Path.CurrentFileSystemLocation.Path, out var resolvedSoftpaq, out var resolveError))
                        {
                            WriteError(resolveError);
                            return;
                        }

                        // Only affects logging; resolvedSoftpaq is used in either case.
                        if (!Core.IsPathRootedAndFullyQualified(File))
                        {
                            WriteVerbose($"File path not rooted, using current directory: {resolvedSoftpaq}");
                        }

                        string fileName = Path.GetFileName(resolvedSoftpaq);
                        WriteVerbose($"Using SoftPaq file: {fileName}");

                        // Validate SoftPaq contains dock firmware update
                        if (!Core.ValidateHPSoftPaqFile(resolvedSoftpaq, tempRunspace, out var validationError))
                        {
                            WriteError(validationError);
                            return;
                        }

                        // Create unique extraction directory directly under temp so it doesn't persist across sessions.
                        var extractDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                        // The GUID in "N" format (32 hex digits, no hyphens) gives a folder name
                        // that cannot clash with earlier runs; a failure to create it is reported
                        // as a non-terminating error.
                        try
                        {
                            Directory.CreateDirectory(extractDir);
                        }
                        catch (Exception ex)
                        {
                            WriteError(new ErrorRecord(ex, "SoftPaqCreateDirectoryFailed", ErrorCategory.WriteError, extractDir));
                            return;
                        }

                        // Passes extractDir as the directory to delete afterwards, and local mode
                        // so the SoftPaq runs with installer arguments instead of being extracted
                        // through Get-HPSoftpaq.
                        ProcessDownloadedSoftPaq(resolvedSoftpaq, tempRunspace, extractDir, useLocalFileExtraction: true);
                    }
                    finally
                    {
                        // Closing in finally shuts the runspace down even when resolution or
                        // validation returns early; the using block then disposes it.
                        tempRunspace.Close();
                    }
                }
                // Returning here keeps the File branch from also querying docks.
                return;
            }

            if (AutoInstallWmiProvider.IsPresent)
            {
                // Runs before GetHPDock, so the dock query below can use the provider if it was
                // just installed.
                Core.InstallDockWMIProvider(false, SessionState.Path.CurrentFileSystemLocation.Path);
            }

            WriteVerbose("Querying for connected IXVEVO docks...");
            // Each returned object is read for a ProductName property in the loop below.
            var docks = Core.GetHPDock(false);

            if (docks != null && docks.Count > 0)
            {
                var iss = InitialSessionState.CreateDefault();
                // Module paths are resolved against the caller's current directory, so the
                // IXVEVO.Private and IXVEVO.Softpaq folders are looked for there.
                string privateModulePath = Path.GetFullPath(Path.Combine(SessionState.Path.CurrentFileSystemLocation.Path, "IXVEVO.Private", "IXVEVO.Private.psd1"));
                string softpaqModulePath = Path.GetFullPath(Path.Combine(SessionState.Path.CurrentFileSystemLocation.Path, "IXVEVO.Softpaq", "IXVEVO.Softpaq.psd1"));

                WriteVerbose($"Importing Private module: {privateModulePath}");
                WriteVerbose($"Importing Softpaq module: {softpaqModulePath}");
                iss.ImportPSModule(new[]
                {
                        privateModulePath,
                        softpaqModulePath
                    });

                // One runspace serves every dock in the loop, so the modules load once; it is
                // closed after the loop.
                var runspace = RunspaceFactory.CreateRunspace(iss);
                runspace.Open();
                runspace.SessionStateProxy.Path.SetLocation(SessionState.Path.CurrentFileSystemLocation.Path);

                foreach (var dock in docks)
                {
                    // Spaces are removed before the name is used for the download; for example,
                    // "Example Dock 2" becomes "ExampleDock2".
                    string productName = dock.Properties["ProductName"].Value.ToString().Replace(" ", "");
                    WriteVerbose($"Found connected dock: {productName}");

                    // Reset for each dock so a value from the previous iteration is never reused.
                    string downloadedSoftpaq = null;
                    string downloadDirectory = null;

                    // download dock firmware update
                    try
                    {
                        // Each dock gets its own GUID-named temp directory, so the "sp*.exe"
                        // search below sees only this dock's download.
                        downloadDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

                        try
                        {
                            Directory.CreateDirectory(downloadDirectory);
                        }
                        catch (Exception ex)
                        {
                            WriteError(new ErrorRecord(ex, "SoftPaqCreateDirectoryFailed", ErrorCategory.WriteError, downloadDirectory));
                            // Moves on to the next dock, so one dock's failure does not stop the
                            // others.
                            continue;
                        }

                        WriteVerbose($"Downloading dock firmware update SoftPaq to: {downloadDirectory}");
                        // The downloaded file's name is not returned, so it is found afterwards by
                        // searching the directory.
                        Core.GetHPDockFirmwareUpdate(productName, false, true, downloadDirectory, SessionState.Path.CurrentFileSystemLocation);

                        // Exactly one match is required: zero means the download produced no
                        // SoftPaq, and more than one leaves it unclear which to install.
                        var downloadedFiles = Directory.GetFiles(downloadDirectory, "sp*.exe");

                        if (downloadedFiles.Length == 1)
                        {
                            downloadedSoftpaq = downloadedFiles[0];
                        }
                        else if (downloadedFiles.Length > 1)
                        {
                            WriteError(new ErrorRecord(new InvalidOperationException($"Multiple SoftPaq files found in {downloadDirectory}."), "SoftPaqNotUnique", ErrorCategory.InvalidOperation, downloadDirectory));
                            continue;
                        }
                        else
                        {
                            WriteError(new ErrorRecord(new FileNotFoundException($"No SoftPaq file (sp*.exe) found in {downloadDirectory} after download"), "SoftPaqNotFound", ErrorCategory.ObjectNotFound, downloadDirectory));
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the download is reported against the product name,
                        // and the loop continues with the next dock.
                        WriteError(new ErrorRecord(ex, "SoftPaqDownloadFailed", ErrorCategory.WriteError, productName));
                        continue;
                    }

                    string fileName = Path.GetFileName(downloadedSoftpaq);
                    WriteVerbose($"Using SoftPaq file: {fileName}");

                    // Validate SoftPaq contains dock firmware update
                    if (!Core.ValidateHPSoftPaqFile(downloadedSoftpaq, runspace, out var validationError))
                    {
                        // Here validation uses the module-loaded runspace, whereas the File branch
                        // uses a default one.
                        WriteError(validationError);
                        continue;
                    }

                    // The dock's download directory is handed over so it is removed once the
                    // update finishes or fails.
                    ProcessDownloadedSoftPaq(downloadedSoftpaq, runspace, downloadDirectory, useLocalFileExtraction: false);
                }

                runspace.Close();
            }
            else
            {
                // Written to the output pipeline as a string, so callers receive it as a result
                // object rather than a warning.
                WriteObject("No IXVEVO docks connected. Nothing to update.");
            }
        }

        /// <summary>
        /// Runs one SoftPaq to completion and returns true on success; each failure is written as a
        /// non-terminating error and returns false. The finally block removes downloadDirectory and
        /// the extraction folder whatever the outcome, logging but swallowing delete failures.
        /// </summary>
        private bool ProcessDownloadedSoftPaq(string downloadedSoftpaq, Runspace runspace, string downloadDirectory, bool useLocalFileExtraction)
        {
            string extractPath = null;

            try
            {
                // Extract SoftPaq number from filename (strip 'sp' prefix)
                string fileName = Path.GetFileName(downloadedSoftpaq);
                // For "sp123456.exe" the name without extension is "sp123456", and Substring(2)
                // gives "123456"; that number is later passed to Get-HPSoftpaq.
                string spNumber = Path.GetFileNameWithoutExtension(fileName).Substring(2);
                WriteVerbose($"Extracted SoftPaq number: {spNumber}");

                // Extract in current directory with SoftPaq number to match the SoftPaq EXE's default folder create on extraction
                extractPath = Path.Combine(SessionState.Path.CurrentFileSystemLocation.Path, $"{spNumber}-{Guid.NewGuid():N}");
                // extractPath lies under the caller's current directory as number plus GUID, e.g.
                // "123456-" followed by 32 hex digits, so repeated runs never share a folder.
                WriteVerbose($"Extracting SoftPaq {spNumber} to {extractPath}");

                // In local mode the SoftPaq extracts itself and runs the installer, so the
                // Get-HPSoftpaq extraction and installer search below are skipped; the log check
                // happens inside TryRunLocalSoftPaqWithInstallerArgs.
                if (useLocalFileExtraction)
                {
                    if (!TryRunLocalSoftPaqWithInstallerArgs(
                        downloadedSoftpaq,
                        extractPath,
                        runspace,
                        out var localError))
                    {
                        WriteError(new ErrorRecord(new InvalidOperationException($"Failed to run local SoftPaq. {localError}"), "LocalSoftPaqExecutionFailed", ErrorCategory.InvalidOperation, downloadedSoftpaq));
                        return false;
                    }

                    WriteVerbose("Local SoftPaq execution completed successfully.");
                    return true;
                }

                using (var ps = PowerShell.Create())
                {
                    // Get-HPSoftpaq has to be available in this runspace, which holds for the
                    // module-loaded runspace built in ProcessRecord.
                    ps.Runspace = runspace;
                    ps.AddCommand("Get-HPSoftpaq")
                      .AddParameter("Number", spNumber)
                      .AddParameter("Extract")
                      .AddParameter("DestinationPath", extractPath)
                      .Invoke();

                    // HadErrors also covers non-terminating errors; each one is re-emitted after a
                    // summary error.
                    if (ps.HadErrors)
                    {
                        WriteError(new ErrorRecord(new InvalidOperationException("Failed to extract SoftPaq using Get-HPSoftpaq"), "ExtractionFailed", ErrorCategory.InvalidOperation, null));
                        foreach (var error in ps.Streams.Error)
                        {
                            WriteError(new ErrorRecord(new Exception(error.ToString()), "SoftPaqExtractionError", ErrorCategory.InvalidOperation, null));
                        }
                        return false;
                    }
                }

                WriteVerbose("SoftPaq extracted successfully");
                // Searched recursively because the installer can sit in a subfolder of the
                // extraction; if several copies match, the first one returned is used.
                var files = Directory.GetFiles(extractPath, "HPFirmwareInstaller.exe", SearchOption.AllDirectories);

                if (files.Length == 0)
                {
                    WriteError(new ErrorRecord(
                        new FileNotFoundException("HPFirmwareInstaller.exe not found in extracted files. Please verify that the SoftPaq is a valid dock firmware update package."),
                        "InstallerNotFound",
                        ErrorCategory.ObjectNotFound,
                        null));
                    return false;
                }

                var exePath = files[0];
                WriteVerbose($"Found HPFirmwareInstaller.exe at: {exePath}");

                // Execute the installer EXE
                var info = new ProcessStartInfo
                {
                    FileName = exePath
                };

                // Uses the same switches as the local route, so Experience, UpdateNow and Force
                // behave the same on both routes.
                string arguments = BuildOciInstallerArguments();

                WriteVerbose($"Arguments for OCI exe are: {arguments}");
                info.Arguments = arguments;

                try
                {
                    using (var p = Process.Start(info))
                    {
                        // Blocks until the installer exits; the exit code here only decides
                        // whether to wait below, while failure is judged from the installer log.
                        p.WaitForExit();
                        WriteVerbose("Done installing. Exit code: " + p.ExitCode);

                        if (!TryValidateOciReturnCodeFromLog(out var returnCodeError))
                        {
                            WriteError(new ErrorRecord(new InvalidOperationException(returnCodeError), "OciInstallerLogIndicatesFailure", ErrorCategory.InvalidResult, exePath));
                            return false;
                        }

                        // Skips the three-minute wait in Interactive mode and when the installer
                        // exits non-zero.
                        if ((p.ExitCode == 0) && Experience.Equals("Interactive", StringComparison.OrdinalIgnoreCase) == false)
                        {
                            WriteVerbose("Waiting 3 minutes for post-install operations to complete...");
                            Thread.Sleep(TimeSpan.FromMinutes(3));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The whole exception is concatenated, so the message carries its type and
                    // stack trace, not just Message.
                    WriteError(new ErrorRecord(new Exception("Could not install firmware: " + ex), "RunDockFirmwareError", ErrorCategory.WriteError, null));
                    return false;
                }

                return true;
            }
            finally
            {
                WriteVerbose("Cleaning up temporary files");
                // Deletion is recursive, and the Exists checks skip directories that are already
                // gone.
                if (!string.IsNullOrWhiteSpace(downloadDirectory) && Directory.Exists(downloadDirectory))
                {
                    try
                    {
                        Directory.Delete(downloadDirectory, true);
                    }
                    catch (Exception ex)
                    {
                        WriteVerbose($"Failed to delete download directory {downloadDirectory}: {ex.Message}");
                    }
                }
                if (!string.IsNullOrWhiteSpace(extractPath) && Directory.Exists(extractPath))
                {
                    try
                    {
                        Directory.Delete(extractPath, true);
                    }
                    catch (Exception ex)
                    {
                        WriteVerbose($"Failed to delete extract path {extractPath}: {ex.Message}");
                    }
                }
                WriteVerbose("Temporary files cleaned up.");
            }
        }

        /// <summary>
        /// Builds the installer command line from the parameters. Silent without UpdateNow or Force
        /// gives "-silent -stage", and NonInteractive with UpdateNow gives "-noninteractive".
        /// Interactive gives an empty string and only logs which parameters were ignored.
        /// </summary>
        private string BuildOciInstallerArguments()
        {
            // Build installer arguments
            // Interactive: Launch UI interactively (parameters ignored)
            // Silent/NonInteractive: Configuration and progress UI are hidden
            // Silent mode additionally disables cancelability and reboot prompts, and installer automatically reboots if required
            string arguments = "";

            if (Experience.Equals("Silent", StringComparison.OrdinalIgnoreCase))
            {
                arguments += "-silent ";
            }
            else if (Experience.Equals("NonInteractive", StringComparison.OrdinalIgnoreCase))
            {
                arguments += "-noninteractive ";
            }

            // Staging and force are passed only outside Interactive mode, where the user sets them
            // in the installer UI instead.
            if (!Experience.Equals("Interactive", StringComparison.OrdinalIgnoreCase))
            {
                if (!UpdateNow.IsPresent)
                {
                    arguments += "-stage ";
                }

                if (Force.IsPresent)
                {
                    arguments += " -force";
                }
            }
            else
            {
                if (!UpdateNow.IsPresent)
                {
                    WriteVerbose("Experience=Interactive, so staging firmware as default will be ignored as user can modify configuration in the UI. ");
                }
                else
                {
                    WriteVerbose("Experience=Interactive, so specified UpdateNow parameter will be ignored as user can modify configuration in the UI.");
                }

                if (Force.IsPresent)
                {
                    WriteVerbose("Experience=Interactive, so specified Force parameter will be ignored as user can modify configuration in the UI.");
                }
            }

            // Trim removes the trailing space left by each appended switch.
            return arguments.Trim();
        }

        /// <summary>
        /// Runs the SoftPaq executable itself so that extraction and install happen in one process.
        /// It extracts into extractPath and then runs cmd.exe with the installer command. On false,
        /// errorMessage is "start failed", the exit code text, the log's return-code message or an
        /// exception message.
        /// </summary>
        private bool TryRunLocalSoftPaqWithInstallerArgs(string downloadedSoftPaq, string extractPath, Runspace runspace, out string errorMessage)
        {
            errorMessage = null;
            // GetDirectoryName returns null for a root path; the caller's current directory is
            // then used as the working directory.
            string softpaqDirectory = Path.GetDirectoryName(downloadedSoftPaq) ?? SessionState.Path.CurrentFileSystemLocation.Path;

            try
            {
                string installerArguments = BuildOciInstallerArguments();
                string commandToRun = string.IsNullOrWhiteSpace(installerArguments)
                    ? "HPFirmwareInstaller.exe"
                    : $"HPFirmwareInstaller.exe {installerArguments}";
                // The extraction folder is wrapped in quotes so paths with spaces stay one value,
                // and the /c element hands cmd the installer command with its switches, e.g. "/c
                // HPFirmwareInstaller.exe -silent -stage".
                string[] softPaqExecutableArguments = new[]
                {
                    "-s",
                    "-e cmd.exe",
                    $"/f \"{extractPath}\"",
                    "-a",
                    $"/c {commandToRun}"
                };

                // Start-Process runs with Wait, so the exit code read here is the SoftPaq's final
                // exit code.
                if (!TryRunProcess(runspace, downloadedSoftPaq, softpaqDirectory, softPaqExecutableArguments, out int exitCode))
                {
                    errorMessage = "start failed";
                    return false;
                }

                // Logged only after the process has started.
                WriteVerbose($"SoftPaq command: {downloadedSoftPaq}");
                WriteVerbose(string.Join(" ", softPaqExecutableArguments));
                WriteVerbose($"SoftPaq exit code: {exitCode}");

                // Any non-zero SoftPaq exit code fails the update before the log is consulted.
                if (exitCode != 0)
                {
                    errorMessage = $"exit code {exitCode}";
                    return false;
                }

                if (!TryValidateOciReturnCodeFromLog(out var returnCodeError))
                {
                    errorMessage = returnCodeError;
                    return false;
                }

                // Interactive mode skips the post-install wait.
                if (!Experience.Equals("Interactive", StringComparison.OrdinalIgnoreCase))
                {
                    WriteVerbose("Waiting 3 minutes for post-install operations to complete...");
                    Thread.Sleep(TimeSpan.FromMinutes(3));
                }

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the installer log in the temp directory and fails only when its last line holds
        /// "Return code:" followed by a non-zero integer. A missing log, a last line without the
        /// marker or an unparsable number counts as success with a verbose note. For example,
        /// "Return code: 3" yields false with "OCI installer return code 3".
        /// </summary>
        private bool TryValidateOciReturnCodeFromLog(out string errorMessage)
        {
            errorMessage = null;
            // The log is looked up by fixed name in the folder returned by Path.GetTempPath.
            string installerLogPath = Path.Combine(Path.GetTempPath(), "HPFirmwareInstaller.log");

            if (!System.IO.File.Exists(installerLogPath))
            {
                WriteVerbose("HPFirmwareInstaller.log not found in TEMP; skipping OCI log return code validation.");
                return true;
            }

            // Reads the whole file and keeps only the final line; an empty file yields null, which
            // the next check handles.
            string lastLine = System.IO.File.ReadAllLines(installerLogPath).LastOrDefault();
            WriteVerbose("Last line of HPFirmwareInstaller.log: " + lastLine);

            if (string.IsNullOrWhiteSpace(lastLine) || !lastLine.Contains("Return code:"))
            {
                WriteVerbose("Last line of log does not contain return code information.");
                return true;
            }

            // Takes the text after the first occurrence of the marker and trims it, e.g. "Step
            // done. Return code: 0 " becomes "0".
            string returnCodeText = lastLine.Substring(lastLine.IndexOf("Return code:") + "Return code:".Length).Trim();

            if (!int.TryParse(returnCodeText, out int installerReturnCode))
            {
                WriteVerbose("Failed to parse return code from log line: " + lastLine);
                return true;
            }

            WriteVerbose($"Parsed return code from log: {installerReturnCode}");

            if (installerReturnCode != 0)
            {
                errorMessage = $"OCI installer return code {installerReturnCode}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts a process through Start-Process in the given runspace and returns its exit code;
        /// exitCode stays -1 whenever false is returned. Command errors, no output or output that
        /// is not a Process all give false without a message; only exceptions are logged.
        /// </summary>
        private bool TryRunProcess(Runspace runspace, string fileName, string workingDirectory, string[] args, out int exitCode)
        {
            exitCode = -1;

            try
            {
                using (var powerShell = PowerShell.Create())
                {
                    powerShell.Runspace = runspace;
                    powerShell.AddCommand("Start-Process")
                        .AddParameter("FilePath", fileName)
                        .AddParameter("WorkingDirectory", workingDirectory)
                        .AddParameter("ArgumentList", args)
                        .AddParameter("Wait")
                        .AddParameter("PassThru");

                    // ArgumentList receives the array elements as separate arguments to the
                    // started process.
                    var output = powerShell.Invoke();

                    if (powerShell.HadErrors || output == null || output.Count == 0)
                    {
                        return false;
                    }

                    // With PassThru the first output object wraps the started Process; its
                    // ExitCode can be read because Wait has already let the process exit.
                    if (!(output[0].BaseObject is Process process))
                    {
                        return false;
                    }

                    exitCode = process.ExitCode;
                }

                return true;
            }
            catch (Exception ex)
            {
                WriteVerbose($"Failed to launch extraction process with args '{string.Join(" ", args)}': {ex.Message}");
                return false;
            }
        }
    }
}
