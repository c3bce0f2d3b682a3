/*
 * Reads and manages docking stations through a local WMI provider, the vendor's firmware index and
 * per-dock XML files, and SoftPaq installers. GetHPDockFirmwareUpdate resolves a dock's PId from
 * fwIndex.xml, either from a given model name or from the first listed PId seen as a connected USB
 * hub. It hands that PId to CheckDockXML, which picks the highest listed firmware version and then
 * compares it with the connected dock, downloads its SoftPaq, or returns the version. GetHPDock
 * and GetHPDockBasic turn each WMI dock instance into a PSObject, and CheckDockXML's check mode
 * reads their ProductName and FirmwareVersion. InstallDockWMIProvider picks the newest provider in
 * a metadata XML, compares it with the installed DLL, fetches the SoftPaq in a PowerShell
 * runspace, validates it with ValidateHPSoftPaqFile and runs it. Messages go through WriteVerbose
 * and WriteError to whichever of the logger or cmdlet the constructor stored, and each URL this
 * class requests itself passes through SiteUrl first.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace IXVEVO.Docks
{
    /// <summary>
    /// Every public method is virtual, so a subclass can replace a single step, such as the WMI or
    /// USB query, while keeping the rest of a flow that calls it through this class.
    /// </summary>
    public class DockCore
    {
        /// <summary>
        /// Set only by the PSCmdlet constructor; when null, cmdlet output for verbose and error
        /// messages is skipped.
        /// </summary>
        private readonly Cmdlet? _caller;
        /// <summary>
        /// Set only by the logger constructor; each constructor fills at most one of the two sinks,
        /// so messages normally reach just one of them.
        /// </summary>
        private readonly ILogger<DockCore>? _logger;

        /// <summary>
        /// IXVEVO_DOCK_SITE, when set, takes the place of the dock firmware site's scheme and host
        /// in the URLs below (for example http://127.0.0.1:8080).
        /// </summary>
        internal static string SiteUrl(string url)
        {
            // An unset or empty variable leaves the URL untouched, so the vendor hosts are used by
            // default.
            string site = Environment.GetEnvironmentVariable("IXVEVO_DOCK_SITE");
            return string.IsNullOrEmpty(site) ? url : Regex.Replace(url, @"^https://ftp(\.ext)?\.dockvendor\.example", site.TrimEnd('/'));
        }

        /// <summary>
        /// With neither sink set, WriteVerbose and WriteError drop every message, so failures are
        /// seen only through return values.
        /// </summary>
        public DockCore()
        {

        }

        public DockCore(ILogger<DockCore>? logger)
        {
            _logger = logger;
        }

        public DockCore(PSCmdlet caller)
        {
            _caller = caller;
        }

        /// <summary>
        /// Verbose text is logged at Information level, so it shows up in a logger even though
        /// PowerShell hides it unless -Verbose is given.
        /// </summary>
        internal void WriteVerbose(string str)
        {
            _logger?.LogInformation("{Str}", str);
            _caller?.WriteVerbose(str);
        }

        /// <summary>
        /// Only the exception message reaches the logger; the cmdlet receives the full ErrorRecord
        /// with its ID, category and target.
        /// </summary>
        internal void WriteError(ErrorRecord errorRecord)
        {
            _logger?.LogError("{Str}", errorRecord?.Exception.Message);
            _caller?.WriteError(errorRecord);
        }

        public virtual bool IsAdministrator()
        {
            // Off Windows the same question is whether this process runs as root.
            if (!OperatingSystem.IsWindows())
                return Environment.IsPrivilegedProcess;
            // Checks the current process token for the built-in Administrators role.
            WindowsPrincipal CurrentUser = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return CurrentUser.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Polls WMI once per second: timeoutSeconds + 1 queries with a one-second sleep before
        /// every query but the first, so 0 means a single immediate query and 3 means up to four
        /// queries over about three seconds. A negative value skips the loop and returns false
        /// without querying.
        /// </summary>
        public virtual bool IsUSBDeviceConnected(string vid, string pid, int timeoutSeconds = 0)
        {
            // Backslashes and single quotes are escaped so the vid and pid values stay inside the
            // WQL string literals; the LIKE wildcards match the values anywhere in the PnP device
            // ID.
            string query = String.Format("SELECT * FROM Win32_USBHub where PnPDeviceId LIKE '%VID_{0}%' AND PnpDeviceId LIKE '%PID_{1}%' ", vid?.Replace("\\", "\\\\").Replace("'", "\\'"), pid?.Replace("\\", "\\\\").Replace("'", "\\'"));
            // The searcher is built once and reused; each Get call below re-runs the query, so a
            // hub that appears during the wait is picked up.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", query);

            for (int i = 0; i < timeoutSeconds + 1; i++)
            {
                if (i != 0)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                ManagementObjectCollection collection = searcher.Get();
                if (collection != null && collection.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool IsPathRootedAndFullyQualified(string? path)
        {
            // Strings of two characters or fewer, such as "C:" or "ab", are rejected before the
            // root is examined.
            if (2 >= path?.Length)
            {
                return false;
            }

            // A relative path such as "file.txt" has an empty root, which fails both tests below;
            // "C:\temp" gives "C:\" and "\\server\share\x" gives "\\server\share", both accepted.
            string fullyQualifiedPrefix = Path.GetPathRoot(path);

            // A root starting with two backslashes is a UNC or device path; a root ending in the
            // directory separator is a drive root such as "C:\" (or "/" off Windows). A
            // drive-relative root such as "C:" or a rooted path such as "\dir" matches neither test.
            return fullyQualifiedPrefix.StartsWith(@"\\", StringComparison.CurrentCulture) || fullyQualifiedPrefix.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Returns an empty string both for a null input and for a failed conversion, so callers
        /// cannot tell these apart from an empty secret.
        /// </summary>
        public virtual string SecureStringToString(SecureString? secureString)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                if (secureString != null)
                {
                    // The secret is copied to unmanaged memory as UTF-16; the finally block zeroes
                    // and frees that copy even after the return below has produced the managed
                    // string.
                    ptr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                    return Marshal.PtrToStringUni(ptr);
                }
            }
            catch (Exception ex)
            {
                // A conversion failure is reported only as verbose text, not as an error record.
                WriteVerbose("Error converting SecureString to string: " + ex.Message);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
            return string.Empty;
        }

        /// <summary>
        /// Flow: read the metadata XML and pick its newest entry, read the installed DLL version,
        /// decide whether to install, then download, validate and run the SoftPaq. The path
        /// argument serves as the download folder, the module root holding IXVEVO.Private and
        /// IXVEVO.Softpaq, and the installer's working directory.
        /// </summary>
        public virtual void InstallDockWMIProvider(bool force, string path)
        {
            // These stay empty and null until the metadata loop finds a usable entry; the later
            // version comparisons rely on the check that follows the loop.
            string softpaqUrl = "";
            Version latestVersion = null;
            Uri xmlUri = new Uri(SiteUrl("https://ftp.dockvendor.example/pub/dockfw/wmiprovider/wmiprovider.xml"));
            // Get the latest available version from the XML file
            try
            {
                WriteVerbose("Retrieving IXVEVO Dock WMI Provider metadata from: " + xmlUri);
                string xmlContent;
                // Passing true makes the HttpClient dispose the handler with itself, and both are
                // released before the XML is parsed.
                using (var handler = new CMSLHelper.HttpProxyMessageHandler())
                using (var httpClient = new System.Net.Http.HttpClient(handler, true))
                {
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "CMSL");
                    // Blocking on Result wraps failures in an AggregateException, which is why the
                    // catch below unwraps with GetBaseException.
                    var response = httpClient.GetAsync(xmlUri).Result;
                    // A non-success status throws here and lands in the catch below, which reports
                    // it and returns without installing.
                    response.EnsureSuccessStatusCode();
                    xmlContent = response.Content.ReadAsStringAsync().Result;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlContent);

                // The XPath requires a root element named DOCK with Rel children; any other layout
                // yields no nodes and ends the method with an error.
                XmlNodeList entries = xmlDoc.SelectNodes("/DOCK/Rel");
                if (entries == null || entries.Count == 0)
                {
                    WriteError(new ErrorRecord(new Exception($"Could not find any IXVEVO Dock WMI Provider entries in metadata XML."), "InvalidOrNotFound", ErrorCategory.WriteError, this));
                    return;
                }

                foreach (XmlNode entry in entries)
                {
                    string verStr = entry.Attributes?["Ver"]?.Value;
                    string urlStr = entry.Attributes?["Softpaq"]?.Value;
                    // Entries lacking either attribute are ignored instead of failing the whole
                    // metadata file.
                    if (string.IsNullOrWhiteSpace(verStr) || string.IsNullOrWhiteSpace(urlStr))
                    {
                        continue;
                    }

                    Version v;
                    try
                    {
                        // Version needs two to four numeric parts, so "1" or "1.x" throws and that
                        // entry is skipped.
                        v = new Version(verStr);
                    }
                    catch
                    {
                        // Skip any malformed version
                        continue;
                    }

                    // Versions compare numerically, so "1.2.10" beats "1.2.9"; on equal versions
                    // the first entry seen is kept.
                    if (latestVersion == null || v > latestVersion)
                    {
                        latestVersion = v;
                        softpaqUrl = urlStr;
                    }
                }

                // Reached when every entry was skipped, because a kept entry always sets both
                // values together.
                if (latestVersion == null || string.IsNullOrWhiteSpace(softpaqUrl))
                {
                    WriteError(new ErrorRecord(new Exception($"Could not determine latest IXVEVO Dock WMI Provider version and SoftPaq from metadata XML."), "InvalidOrNotFound", ErrorCategory.WriteError, this));
                    return;
                }

                WriteVerbose("Latest Version: " + latestVersion);
                WriteVerbose("Retrieving WMI provider from: " + softpaqUrl);
            }
            catch (Exception ex)
            {
                Exception baseException = ex.GetBaseException();
                // Network-type failures become a short "Internet is not available." message;
                // otherwise only the first line of the innermost exception message is reported.
                string error = baseException is System.Net.WebException || baseException.GetType().Name.Contains("InternetNotAvailable") || baseException.Message.Contains("Network not Available") ? "Internet is not available." : baseException.Message.Split('\n')[0].Trim();
                WriteError(new ErrorRecord(new Exception($"Could not load or parse IXVEVO Dock WMI Provider from dockvendor.example: " + error), "InvalidOrNotFound", ErrorCategory.WriteError, this));
                return;
            }

            // Get current version of installed dll if any
            Version installedVersion = null;
            try
            {
                // The installed provider is recognised only by this DLL under
                // CommonApplicationData; if the file is absent, installedVersion stays null and an
                // install follows.
                string installedDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IXVEVO", "HP_DockAccessory", "HPUSBDock64.dll");
                if (File.Exists(installedDllPath))
                {
                    FileVersionInfo dockManagerVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(installedDllPath);
                    if (dockManagerVersion.FileVersion != null)
                    {
                        // The version is rebuilt from the numeric file-version parts rather than
                        // parsed from the FileVersion string, so it compares like the metadata
                        // Version values.
                        installedVersion = new Version(dockManagerVersion.FileMajorPart, dockManagerVersion.FileMinorPart, dockManagerVersion.FileBuildPart, dockManagerVersion.FilePrivatePart);
                        WriteVerbose("Current Version: " + installedVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure reading the DLL is treated as "not installed", which leads to an
                // install.
                WriteVerbose("Assuming IXVEVO Dock WMI Provider is not installed: " + ex);
            }

            // Compare and install if needed
            bool installNeeded = false;
            // Branch order matters: force wins over everything, then a missing DLL, then an older
            // version. An installed version newer than the metadata's matches no branch, so
            // nothing is installed and no message is written.
            if (force)
            {
                WriteVerbose("Forcing IXVEVO Dock WMI Provider update to latest version " + latestVersion + ". Installing.");
                installNeeded = true;
            }
            else if (installedVersion == null)
            {
                WriteVerbose("IXVEVO Dock WMI Provider is not installed on the system. Installing.");
                installNeeded = true;
            }
            else if (installedVersion < latestVersion)
            {
                WriteVerbose("Latest version of IXVEVO Dock WMI Provider is " + latestVersion + ". Current version is " + installedVersion + ". Installing.");
                installNeeded = true;
            }
            else if (installedVersion == latestVersion)
            {
                WriteVerbose("IXVEVO Dock WMI Provider is installed and up to date.");
            }

            if (installNeeded)
            {
                // Download the WMI provider
                string softpaqNumber = Path.GetFileNameWithoutExtension(softpaqUrl);
                if (softpaqNumber != null && softpaqNumber.StartsWith("sp"))
                {
                    // This is where the file is later validated and run; the runspace location is
                    // set to path before Get-HPSoftpaq runs, and a file missing here makes
                    // validation throw into the catch below.
                    string softpaqPath = Path.GetFullPath(Path.Combine(path, softpaqNumber + ".exe"));
                    bool isValidSoftpaq = false;
                    try
                    {
                        InitialSessionState initial = InitialSessionState.CreateDefault();
                        string privateModule = Path.GetFullPath(Path.Combine(path, "IXVEVO.Private", "IXVEVO.Private.psd1"));
                        string softpaqModule = Path.GetFullPath(Path.Combine(path, "IXVEVO.Softpaq", "IXVEVO.Softpaq.psd1"));
                        WriteVerbose("Importing Private module: " + privateModule);
                        WriteVerbose("Importing Softpaq module: " + softpaqModule);
                        // The runspace loads both modules from under path, so path must be the
                        // module root that contains the IXVEVO.Private and IXVEVO.Softpaq
                        // folders.
                        initial.ImportPSModule(new string[] { privateModule, softpaqModule });
                        WriteVerbose("Creating runspace.");
                        // The runspace must be opened before its location can be set.
                        Runspace runspace = RunspaceFactory.CreateRunspace(initial);
                        runspace.Open();
                        runspace.SessionStateProxy.Path.SetLocation(path);
                        WriteVerbose("Creating PowerShell object.");
                        // The PowerShell object is bound to the prepared runspace so Get-HPSoftpaq
                        // resolves from the imported modules.
                        PowerShell ps = PowerShell.Create();
                        ps.Runspace = runspace;
                        // The command's output is discarded; whether the download worked is
                        // decided by the file checks in ValidateHPSoftPaqFile, not by HadErrors.
                        ps.AddCommand("Get-HPSoftpaq").AddParameter("number", softpaqNumber).Invoke();
                        if (!ps.HadErrors)
                        {
                            WriteVerbose("No errors executing Get-HPSoftpaq.");
                        }
                        // Only this PowerShell instance is disposed; the runspace stays open
                        // because ValidateHPSoftPaqFile runs Get-AuthenticodeSignature in it.
                        ps.Dispose();
                        if (ValidateHPSoftPaqFile(softpaqPath, runspace, out ErrorRecord validationError))
                        {
                            isValidSoftpaq = true;
                        }
                        else
                        {
                            WriteError(validationError);
                        }
                        runspace.Close();
                    }
                    catch (Exception ex)
                    {
                        WriteError(new ErrorRecord(new Exception("Could not download IXVEVO Dock WMI Provider via Get-HPSoftpaq: " + ex), "InstallError", ErrorCategory.InvalidOperation, null));
                    }
                    // A failed validation or any exception while downloading stops here, so an
                    // unvalidated file is not run.
                    if (!isValidSoftpaq)
                    {
                        return;
                    }
                    // Install the WMI provider
                    try
                    {
                        // The SoftPaq is launched through the shell with the "/s" argument and
                        // path as working directory.
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = softpaqPath,
                            UseShellExecute = true,
                            WorkingDirectory = path,
                            Arguments = $"/s"
                        };
                        Process process = System.Diagnostics.Process.Start(startInfo);
                        // Waits in 20-second slices until the process exits, with no overall
                        // limit, so a hung installer blocks this call.
                        do
                        {

                        } while (!process.WaitForExit(20000));
                        
                        // HasExited is true once the loop ends, so the outcome rests on the exit
                        // code; a nonzero code is reported only as verbose text, not as an error
                        // record.
                        if (process.ExitCode == 0 && process.HasExited)
                        {
                            WriteVerbose("Installed successfully. Return code: " + process.ExitCode);
                        }
                        else
                        {
                            WriteVerbose("Not Installed. Return code: " + process.ExitCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteError(new ErrorRecord(new Exception("Could not install IXVEVO Dock WMI Provider: " + ex), "InstallError", ErrorCategory.InvalidOperation, null));
                    }
                }
                else
                {
                    // Reached when the SoftPaq URL's file name does not start with "sp".
                    WriteError(new ErrorRecord(new Exception($"Could not determine SoftPaq number from WMI Provider XML."), "InvalidOrNotFound", ErrorCategory.WriteError, this));
                }
            }
        }

        public virtual bool ValidateHPSoftPaqFile(string softpaqPath, Runspace runspace, out ErrorRecord validationError)
        {
            validationError = null;
            string fileName = Path.GetFileName(softpaqPath);

            // Check if file has IXVEVO copyright in LegalCopyright version info
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(softpaqPath);
            if (versionInfo.LegalCopyright == null || !versionInfo.LegalCopyright.Contains("IXVEVO Development Company, L.P."))
            {
                validationError = new ErrorRecord(
                    new InvalidOperationException($"The file {fileName} does not appear to be a valid IXVEVO SoftPaq (copyright check failed)"),
                    "InvalidSoftPaqCopyright",
                    ErrorCategory.InvalidData,
                    fileName);
                return false;
            }

            // Verify FileName is "HPSoftPaqWrapper.exe"
            if (versionInfo.OriginalFilename == null || !versionInfo.OriginalFilename.Equals("hpsoftpaqwrapper.exe", StringComparison.OrdinalIgnoreCase))
            {
                validationError = new ErrorRecord(
                    new InvalidOperationException($"The file {fileName} does not appear to be a valid IXVEVO SoftPaq (original filename check failed)"),
                    "InvalidSoftPaqFilename",
                    ErrorCategory.InvalidData,
                    fileName);
                return false;
            }

            try
            {
                using (PowerShell ps = PowerShell.Create())
                {
                    // The runspace passed in must already be open; this instance is disposed at
                    // the end of the using block, but the runspace is left for the caller to
                    // close.
                    ps.Runspace = runspace;
                    ps.AddCommand("Get-AuthenticodeSignature").AddParameter("FilePath", softpaqPath);
                    var results = ps.Invoke();

                    // Any cmdlet error or an empty result counts as a failed signature check
                    // rather than a pass.
                    if (ps.HadErrors || results == null || results.Count == 0)
                    {
                        validationError = new ErrorRecord(
                            new InvalidOperationException($"Unable to validate digital signature for {fileName}"),
                            "SignatureVerificationFailed",
                            ErrorCategory.SecurityError,
                            fileName);
                        return false;
                    }

                    // Only the first result is inspected, because a single file path was passed.
                    PSObject sig = results[0];
                    PSPropertyInfo statusProp = sig.Properties["Status"];
                    // The Status enum is compared as text, so only the "Valid" member passes; a
                    // missing property yields an empty string and fails.
                    string status = statusProp?.Value?.ToString() ?? string.Empty;
                    PSPropertyInfo signerProp = sig.Properties["SignerCertificate"];
                    // A signer that is absent or not an X509Certificate2 gives an empty subject,
                    // which fails the signer test below.
                    X509Certificate2 signerCert = signerProp?.Value as X509Certificate2;
                    string signerSubject = signerCert?.Subject ?? string.Empty;

                    bool isValidStatus = status.Equals("Valid", StringComparison.OrdinalIgnoreCase);
                    // The signer test is a case-insensitive substring search in the subject, so a
                    // subject containing either CN text anywhere passes.
                    bool isHpSigner = signerSubject.IndexOf("CN=IXVEVO Inc", StringComparison.OrdinalIgnoreCase) >= 0 || signerSubject.IndexOf("CN=IXVEVO Development Company", StringComparison.OrdinalIgnoreCase) >= 0;

                    if (!isValidStatus || !isHpSigner)
                    {
                        WriteVerbose("Signature status: " + status + ", signer subject: " + signerSubject);
                        validationError = new ErrorRecord(
                            new InvalidOperationException($"The file {fileName} does not have a valid IXVEVO Inc. digital signature"),
                            "InvalidDigitalSignature",
                            ErrorCategory.SecurityError,
                            fileName);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from running the cmdlet are wrapped as a security error instead of
                // being thrown.
                validationError = new ErrorRecord(ex, "SignatureVerificationFailed", ErrorCategory.SecurityError, fileName);
                return false;
            }

            WriteVerbose("Validated that the file is a valid IXVEVO SoftPaq.");
            return true;
        }

        /// <summary>
        /// Returns true with resolvedSoftpaqPath set to an existing file. A relative name is joined
        /// to currentDirectory, so "sp1.exe" with "C:\work" becomes "C:\work\sp1.exe". When the
        /// file is missing, resolvedSoftpaqPath still holds the combined path, which is also the
        /// error's target.
        /// </summary>
        public virtual bool ResolveSoftPaqFilePath(string fileParameter, string currentDirectory, out string resolvedSoftpaqPath, out ErrorRecord validationError)
        {
            resolvedSoftpaqPath = null;
            validationError = null;

            // Check File Name is not a Directory
            if (Directory.Exists(fileParameter))
            {
                validationError = new ErrorRecord(new ArgumentException($"File parameter must be a file path, not a directory: {fileParameter}"), "InvalidFileParameter", ErrorCategory.InvalidArgument, fileParameter);
                return false;
            }

            resolvedSoftpaqPath = IsPathRootedAndFullyQualified(fileParameter)? fileParameter : Path.Combine(currentDirectory, fileParameter);
            if (!File.Exists(resolvedSoftpaqPath))
            {
                validationError = new ErrorRecord(new FileNotFoundException($"Specified file does not exist: {resolvedSoftpaqPath}"), "FileNotFound", ErrorCategory.ObjectNotFound, resolvedSoftpaqPath);
                return false;
            }

            return true;
        }



        // 'root/IXVEVO/InstrumentedServices/v1' is the namespace of the dock accessory
        public const string ns = "root/IXVEVO/InstrumentedServices/v1";
        // 'hp_dockaccessory' is the name of the WMI class that represents the dock accessory
        public const string className = "hp_dockaccessory";

        /// <summary>
        /// Works in two phases: fetch and parse fwIndex.xml, then enumerate WMI dock instances and
        /// enrich each from the matching index entries. Returns an empty list when no dock instance
        /// exists and null when the WMI phase fails; a phase-one failure either rethrows or, with
        /// fallbackToBasic, returns GetHPDockBasic's result.
        /// </summary>
        public virtual List<PSObject>? GetHPDock(bool fallbackToBasic = false)
        {
            List<PSObject> psobjectlist = new List<PSObject>();
            IEnumerable<XElement> entries;

            // 1. Fetch the remote XML. Any error here (HttpClient timeout, DNS failure, connection refused,
            //    non-success status code) should either fall back to basic dock info or propagate to the caller.
            try
            {
                // SiteUrl is evaluated separately here and for the request, so the logged URL and
                // the requested URL are the same rewritten address.
                WriteVerbose("Retrieving dock firmware index from: " + SiteUrl("https://ftp.ext.dockvendor.example/pub/dockfw/CMSL/fwIndex.xml"));
                string xmlContent;
                using (var handler = new CMSLHelper.HttpProxyMessageHandler())
                using (var httpClient = new System.Net.Http.HttpClient(handler, true))
                {
                    // The client timeout and the Wait below both use ten seconds, so a slow server
                    // ends this phase after about that long either way.
                    httpClient.Timeout = TimeSpan.FromSeconds(10);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "CMSL");
                    var getTask = httpClient.GetAsync(SiteUrl("https://ftp.ext.dockvendor.example/pub/dockfw/CMSL/fwIndex.xml"));
                    // This continuation reads the exception of a task that faults after the wait
                    // has given up, so the fault is observed and not left to the unobserved-task
                    // handler.
                    getTask.ContinueWith(t => { _ = t.Exception; }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
                    // Wait returns false only on timeout; a task that faulted in time makes Wait
                    // throw instead, and both paths reach the catch below.
                    if (!getTask.Wait(TimeSpan.FromSeconds(10)))
                    {
                        throw new TimeoutException("Timed out retrieving fwIndex.xml.");
                    }
                    var response = getTask.GetAwaiter().GetResult();
                    response.EnsureSuccessStatusCode();
                    xmlContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
                // Descendants is lazy, so the Rel elements are re-enumerated for each dock in
                // phase two; an entry missing an attribute read there throws inside that phase.
                entries = XDocument.Parse(xmlContent).Descendants("Rel");
            }
            catch (Exception ex)
            {
                if (!fallbackToBasic)
                {
                    // Preserve original method behavior for callers not opting into fallback.
                    throw;
                }
                WriteVerbose("Could not load fwIndex.xml, returning basic dock information only: " + ex.Message);
                // GetHPDockBasic returns null if its own WMI query fails, so this path can also
                // yield null.
                return GetHPDockBasic();
            }

            // 2. Enumerate locally connected, CMSL-compatible IXVEVO docks
            try
            {
                ManagementScope scope = new ManagementScope(ns);
                ObjectQuery query = new ObjectQuery("SELECT * FROM " + className);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject obj in searcher.Get())
                {
                    // A null value for any of these properties makes ToString throw, which sends
                    // the whole enumeration to the catch, so no dock is returned at all.
                    string serialNumber = obj.GetPropertyValue("SerialNumber").ToString();
                    string productName = obj.GetPropertyValue("ProductName").ToString();
                    string macAddress = obj.GetPropertyValue("MACAddress").ToString();
                    string publisher = obj.GetPropertyValue("Publisher").ToString();
                    // A firmware version that does not parse becomes null here instead of failing
                    // the dock.
                    Version firmwareVersion = ParseFirmwareVersion(obj.GetPropertyValue("FirmwarePackageVersion"));
                    string wlanCapability = obj.GetPropertyValue("WlanCapability").ToString();
                    string routerSSID = obj.GetPropertyValue("RouterSSID").ToString();
                    string bluetoothEnable = obj.GetPropertyValue("BluetoothEnable").ToString();
                    string instaDockEnable = obj.GetPropertyValue("InstaDockEnable").ToString();
                    string instaDockDistance = obj.GetPropertyValue("InstaDockDistance").ToString();
                    string ledBaseEnable = obj.GetPropertyValue("LEDBaseEnable").ToString();
                    string ledPowerEnable = obj.GetPropertyValue("LEDPowerEnable").ToString();
                    // Get additional properties from the XML

                    foreach (XElement entry in entries)
                    {
                        string pid = entry.Attribute("PId").Value;
                        string modelName = entry.Attribute("Modelname").Value;
                        string wmiSetCred = entry.Attribute("WmiSetCred").Value;
                        // Exact product name match, plus the two G6 dock variants, which share one
                        // combined 180W/280W index entry. The loop does not stop at a match, and a
                        // dock with no matching entry keeps the raw WMI strings.
                        if (productName.Equals(modelName) ||
                            (productName.Equals("HP Thunderbolt 4 Ultra 280W G6 Dock") && modelName.Equals("HP Thunderbolt 4 Ultra 180W/280W G6 Dock")) ||
                            (productName.Equals("HP Thunderbolt 4 Ultra 180W G6 Dock") && modelName.Equals("HP Thunderbolt 4 Ultra 180W/280W G6 Dock")))
                        {
                            WriteVerbose("Found matching entry in XML: " + modelName + ", " + pid + ", " + wmiSetCred);
                            // Any WmiSetCred value other than "0" takes the normalisation branch.
                            if (wmiSetCred.Equals("0"))
                            {
                                // If WmiSetCred is 0, it means the dock does not support WMI Set. Only the basic information from the dock WMI is available.
                                WriteVerbose("This dock does not support extended properties. These properties will be shown as N/A.");
                                wlanCapability = "N/A";
                                routerSSID = "N/A";
                                bluetoothEnable = "N/A";
                                instaDockEnable = "N/A";
                                instaDockDistance = "N/A";
                                ledBaseEnable = "N/A";
                                ledPowerEnable = "N/A";
                            }
                            else
                            {
                                // WLANCapability should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(wlanCapability))
                                {
                                    WriteVerbose("WLANCapability should be supported but retrieved null or empty value. Please try updating to the latest dock firmware and to latest IXVEVO Dock WMI Provider.");
                                }
                                else if (wlanCapability.Contains("Enable_All"))
                                {
                                    wlanCapability = "EnableAll";
                                }
                                else if (wlanCapability.Contains("WiFi_Only"))
                                {
                                    wlanCapability = "WiFiOnly";
                                }
                                else if (wlanCapability.Contains("Disable_All"))
                                {
                                    wlanCapability = "DisableAll";
                                }
                                else
                                {
                                    WriteVerbose("WLANCapability retrieved unexpected value: " + wlanCapability + ". Please try updating to the latest dock firmware and to latest IXVEVO Dock WMI Provider.");
                                    wlanCapability = "N/A";
                                }

                                // BluetoothEnable should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(bluetoothEnable))
                                {
                                    WriteVerbose("Bluetooth should be supported but retrieved null or empty value. Please try updating to the latest dock firmware.");
                                }
                                else if (bluetoothEnable.Equals("true", StringComparison.Ordinal))
                                {
                                    bluetoothEnable = "Enabled";
                                }
                                else
                                {
                                    bluetoothEnable = "Disabled";
                                }

                                // InstaDockEnable should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(instaDockEnable))
                                {
                                    WriteVerbose("InstaDockEnable should be supported but retrieved null or empty value. Please try updating to the latest dock firmware.");
                                }
                                else if (instaDockEnable.Equals("true", StringComparison.Ordinal))
                                {
                                    instaDockEnable = "Enabled";
                                }
                                else
                                {
                                    instaDockEnable = "Disabled";
                                }

                                // InstaDockDistance should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(instaDockDistance))
                                {
                                    WriteVerbose("InstaDockDistance should be supported but retrieved null or empty value. Please try updating to the latest dock firmware.");
                                }
                                else if (instaDockDistance.Contains("near"))
                                {
                                    instaDockDistance = "Near";
                                }
                                else
                                {
                                    instaDockDistance = "Far";
                                }

                                // LEDBaseEnable should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(ledBaseEnable))
                                {
                                    WriteVerbose("LEDBaseEnable should be supported but retrieved null or empty value. Please try updating to the latest dock firmware. Please try updating to the latest dock firmware.");
                                }
                                else if (ledBaseEnable.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    ledBaseEnable = "Enabled";
                                }
                                else
                                {
                                    ledBaseEnable = "Disabled";
                                }

                                // LEDPowerEnable should always be returned, but just in case it is not, we should return meaningful information
                                if (string.IsNullOrEmpty(ledPowerEnable))
                                {
                                    WriteVerbose("LEDPowerEnable should be supported but retrieved null or empty value. Please try updating to the latest dock firmware.");
                                }
                                else if (ledPowerEnable.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    ledPowerEnable = "Enabled";
                                }
                                else
                                {
                                    ledPowerEnable = "Disabled";
                                }
                            }
                        }
                    }

                    // Create a custom PSObject and add it to the list
                    PSObject hpDockInfo = new PSObject(new
                    {
                        SerialNumber = serialNumber,
                        ProductName = productName,
                        MACAddress = macAddress,
                        Publisher = publisher,
                        FirmwareVersion = firmwareVersion,
                        WlanCapability = wlanCapability,
                        RouterSSID = routerSSID,
                        BluetoothEnable = bluetoothEnable,
                        InstaDockEnable = instaDockEnable,
                        InstaDockDistance = instaDockDistance,
                        LEDBaseEnable = ledBaseEnable,
                        LEDPowerEnable = ledPowerEnable,
                    });
                    psobjectlist.Add(hpDockInfo);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the enumeration, including a bad index entry, discards docks
                // already collected and returns null.
                WriteDockQueryError(ex);
                return null;
            }
            return psobjectlist;
        }

        /// <summary>
        /// Invalid-class, invalid-namespace and not-found WMI errors are reported as a missing
        /// provider with install guidance; any other error carries the full exception text.
        /// </summary>
        private void WriteDockQueryError(Exception ex)
        {
            if (ex is ManagementException mgmtEx
                && (mgmtEx.ErrorCode == ManagementStatus.InvalidClass
                    || mgmtEx.ErrorCode == ManagementStatus.InvalidNamespace
                    || mgmtEx.ErrorCode == ManagementStatus.NotFound))
            {
                WriteError(new ErrorRecord(new Exception("Could not get dock information. The IXVEVO Dock WMI Provider is not installed. Run Get-HPDock -AutoInstallWmiProvider or Install-HPDockWmiProvider (both require Internet access) to install it."), "GetDockError", ErrorCategory.InvalidOperation, null));
            }
            else
            {
                WriteError(new ErrorRecord(new Exception("Could not get dock information. Please make sure IXVEVO Dock WMI provider is installed: " + ex), "GetDockError", ErrorCategory.InvalidOperation, null));
            }
        }

        private Version? ParseFirmwareVersion(object? value)
        {
            string? versionText = value?.ToString();
            if (Version.TryParse(versionText, out Version parsedVersion))
            {
                return parsedVersion;
            }

            WriteVerbose("Could not parse dock FirmwarePackageVersion: '" + versionText + "'. FirmwareVersion will be empty.");
            return null;
        }

        /// <summary>
        /// Returns basic dock information (SerialNumber, ProductName, MACAddress, Publisher, FirmwareVersion) from the local
        /// WMI provider without requiring fwIndex.xml.
        /// </summary>
        public virtual List<PSObject>? GetHPDockBasic()
        {
            List<PSObject> psobjectlist = new List<PSObject>();
            try
            {
                ManagementScope scope = new ManagementScope(ns);
                ObjectQuery query = new ObjectQuery("SELECT * FROM " + className);
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                // Same query and error handling as GetHPDock, but with no index lookup, so it
                // works without network access.
                foreach (ManagementObject obj in searcher.Get())
                {
                    string serialNumber = obj.GetPropertyValue("SerialNumber").ToString();
                    string productName = obj.GetPropertyValue("ProductName").ToString();
                    string macAddress = obj.GetPropertyValue("MACAddress").ToString();
                    string publisher = obj.GetPropertyValue("Publisher").ToString();
                    Version firmwareVersion = ParseFirmwareVersion(obj.GetPropertyValue("FirmwarePackageVersion"));

                    // Only the five base properties are set; the extended dock settings are
                    // absent, not "N/A".
                    PSObject hpDockInfo = new PSObject(new
                    {
                        SerialNumber = serialNumber,
                        ProductName = productName,
                        MACAddress = macAddress,
                        Publisher = publisher,
                        FirmwareVersion = firmwareVersion
                    });
                    psobjectlist.Add(hpDockInfo);
                }
            }
            catch (Exception ex)
            {
                WriteDockQueryError(ex);
                return null;
            }
            return psobjectlist;
        }

    /// <summary>
    /// Loads the per-PId XML, picks the highest version, then acts in one of three modes with check
    /// taking precedence over download. Check returns a boolean PSObject, true when the connected
    /// firmware is current and false when an update exists; download always returns null; otherwise
    /// the latest Version is returned. Any failure writes an error and returns null.
    /// </summary>
    public virtual PSObject? CheckDockXML(string pid, string modelName, bool check, bool download, string saveAs, PathInfo currentPath)
        {
            WriteVerbose("Loading dock XML: " + pid + ", " + modelName);
            try
            {
                IEnumerable<XElement> entries;
                // Load remote XML file
                entries = XDocument.Load(SiteUrl("https://ftp.ext.dockvendor.example/pub/dockfw/CMSL/" + pid + "/" + pid + ".xml")).Descendants("Rel");

                Version specifiedVersion = null;
                XElement specifiedEntry = null;
                foreach (XElement entry in entries)
                {
                    WriteVerbose(string.Format("Parsing entry: {0}", entry));
                    // A missing or malformed Ver throws and ends the whole call through the outer
                    // catch, unlike the metadata loop in InstallDockWMIProvider, which skips such
                    // entries.
                    Version version = new Version(entry.Attribute("Ver").Value);

                    // Numeric comparison again: "2.0.10" beats "2.0.9"; on equal versions the
                    // first entry is kept.
                    if (specifiedVersion == null || version > specifiedVersion)
                    {
                        specifiedVersion = version;
                        specifiedEntry = entry;
                        WriteVerbose(string.Format("Found newer version: {0}", specifiedVersion));
                    }
                }
                if (specifiedVersion == null || specifiedEntry == null)
                {
                    WriteVerbose("No valid entries found in XML");
                    return null;
                }

                WriteVerbose(string.Format("Latest version determined: {0}", specifiedVersion));

                if (check)
                {
                    WriteVerbose("Checking currently connected docks");
                    // GetHPDock runs without fallback, so an index failure throws and a null
                    // result makes Count throw; both end in the outer catch as an XML error.
                    List<PSObject> dockInfo = GetHPDock();
                    if (dockInfo.Count == 0)
                    {
                        WriteVerbose("No docks currently connected. Cannot check current version of " + modelName);
                        return null;
                    }

                    foreach (var dock in dockInfo)
                    {
                        // Docks are matched in WMI enumeration order and the first match decides
                        // the result; if none match, the loop ends and the method returns null.
                        string productName = dock.Properties["ProductName"].Value.ToString();
                        WriteVerbose(productName);
                        if (modelName.Equals(productName) ||
                            (productName.Equals("HP Thunderbolt 4 Ultra 280W G6 Dock") && modelName.Equals("HP Thunderbolt 4 Ultra 180W/280W G6 Dock")) ||
                            (productName.Equals("HP Thunderbolt 4 Ultra 180W G6 Dock") && modelName.Equals("HP Thunderbolt 4 Ultra 180W/280W G6 Dock"))
                            )
                        {
                            // A dock whose firmware version did not parse has a null
                            // FirmwareVersion, which throws here and ends in the outer catch.
                            Version currentVersion = new Version(dock.Properties["FirmwareVersion"].Value.ToString());
                            WriteVerbose(string.Format("Current Version: {0}", currentVersion));
                            if (currentVersion < specifiedVersion)
                            {
                                return new PSObject(false); // An update is available
                            }
                            else
                            {
                                return new PSObject(true); // No update needed
                            }
                        }
                    }
                }
                else if (download)
                {
                    // The Softpaq attribute is rewritten by SiteUrl too, so a local site also
                    // serves the download.
                    string url = SiteUrl(specifiedEntry.Attribute("Softpaq").Value);
                    // split the url by "/" and take the last part as the file name
                    string[] urlParts = url.Split('/');
                    // The last path segment becomes the default file name, so ".../sp123.exe"
                    // gives "sp123.exe".
                    string fileName = urlParts[urlParts.Length - 1];
                    WriteVerbose(fileName);

                    // Determine the saveAs path, relative paths are relative to the path of the current directory 
                    // If saveAs is not specified, use the current directory and file name
                    // If saveAs is a directory path, a filename will be appended to it


                    string saveAsPath = saveAs;
                    // A target is treated as a directory when its last segment has no extension,
                    // so "C:\out" receives "C:\out\sp123.exe" while "C:\out\dock.exe" is used as
                    // given. A relative "fw" becomes the current location's "fw\sp123.exe".
                    if (saveAsPath != null)
                    {
                        if (IsPathRootedAndFullyQualified(saveAsPath))
                        {
                            // It's a directory path, so we need to create the directory if it doesn't exist
                            if (string.IsNullOrEmpty(Path.GetExtension(Path.GetFileName(saveAsPath))))
                            {
                                // It's just a directory path, no file name
                                WriteVerbose("Directory path detected. File name will be " + fileName);
                                if (!Directory.Exists(saveAsPath))
                                {
                                    WriteVerbose("Directory does not exist. Creating it.");
                                    Directory.CreateDirectory(saveAsPath);
                                }
                                saveAsPath = Path.Combine(saveAsPath, fileName);
                            }
                            else
                            {
                                // It's a file path, so we need to ensure the directory exists
                                WriteVerbose("File name: " + saveAsPath);
                                // Ensure the parent directory exists
                                string parentDir = Path.GetDirectoryName(saveAsPath);
                                if (!string.IsNullOrEmpty(parentDir) && !Directory.Exists(parentDir))
                                {
                                    WriteVerbose("Parent directory does not exist. Creating it: " + parentDir);
                                    Directory.CreateDirectory(parentDir);
                                }
                            }
                        }
                        else
                        {
                            // Relative path or file name, combine with current directory
                            WriteVerbose("Relative path or file name detected: " + saveAsPath);
                            // currentPath is the PowerShell location, not the process working
                            // directory, so relative targets follow the session's current folder.
                            saveAsPath = Path.Combine(currentPath.Path, saveAsPath);
                            if (string.IsNullOrEmpty(Path.GetExtension(Path.GetFileName(saveAsPath))))
                            {
                                // It's just a directory path, no file name
                                WriteVerbose("Directory path detected. File name will be " + fileName);
                                saveAsPath = Path.Combine(saveAsPath, fileName);
                            }
                            // Ensure the parent directory exists
                            string parentDir = Path.GetDirectoryName(saveAsPath);
                            if (!string.IsNullOrEmpty(parentDir) && !Directory.Exists(parentDir))
                            {
                                WriteVerbose("Parent directory does not exist. Creating it: " + parentDir);
                                Directory.CreateDirectory(parentDir);
                            }
                        }
                    }
                    else
                    {
                        // No saveAs specified, use current directory and file name
                        saveAsPath = Path.Combine(currentPath.Path, fileName);
                    }
                    WriteVerbose("Downloading from " + url + " to " + saveAsPath);
                    // The using declaration keeps the client and its handler alive until the end
                    // of this block, covering the download below.
                    using var httpClient = new System.Net.Http.HttpClient(new CMSLHelper.HttpProxyMessageHandler(), true);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "CMSL");
                    try
                    {
                        // FileMode.Create overwrites any existing file at the target, and the file
                        // is held exclusively while it is written.
                        using (var stream = httpClient.GetStreamAsync(url).GetAwaiter().GetResult())
                        using (var fileStream = new FileStream(saveAsPath, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            stream.CopyToAsync(fileStream).GetAwaiter().GetResult();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returning here skips the existence check, so a partly written file may
                        // remain on disk.
                        WriteError(new ErrorRecord(new Exception($"Error downloading: {ex}"), "DownloadError", ErrorCategory.InvalidOperation, null));
                        return null;
                    }
                    if (!File.Exists(saveAsPath))
                    {
                        WriteError(new ErrorRecord(new Exception("Download failed: File does not exist after download."), "DownloadError", ErrorCategory.InvalidOperation, null));
                        return null;
                    }
                    else
                    {
                        WriteVerbose("File downloaded successfully to: " + saveAsPath);
                    }
                    // Download mode returns null even on success; the only sign of success is the
                    // verbose message.
                    return null;
                }
                else
                {
                    return new PSObject(specifiedVersion);
                }
            }
            catch (Exception ex)
            {
                // Only the message reaches the error record, so the exception type and stack are
                // lost.
                WriteError(new ErrorRecord(new Exception("Error checking dock XML: " + ex.Message), "LoadXMLError", ErrorCategory.InvalidOperation, null));
            }
            return null;
        }

        /// <summary>
        /// Loads fwIndex.xml with no try, so network and parse failures throw to the caller. With a
        /// model name, the first index entry whose space-stripped name matches is used; without
        /// one, the first entry whose PId is a connected USB hub is used. Both paths return
        /// CheckDockXML's result.
        /// </summary>
        public virtual PSObject? GetHPDockFirmwareUpdate(string dockModel, bool check, bool download, string saveAs, PathInfo currentPath)
        {
            IEnumerable<XElement> entries;
            // Load remote XML file
            entries = XDocument.Load(SiteUrl("https://ftp.ext.dockvendor.example/pub/dockfw/CMSL/fwIndex.xml")).Descendants("Rel");

            int connectedDockCount = 0;
            bool doesDockModelMatch = false;

            // -DockModel specified
            if (dockModel != null)
            {
                // use TRIMS model name "HPUSB-C/AUniversalG2Dock" for comparison
                if (dockModel.Equals("HPUSB-C/AUniversalDockG2", StringComparison.OrdinalIgnoreCase))
                {
                    // The G2 alias is rewritten to the form the index entry takes once its spaces
                    // are removed.
                    dockModel = "HPUSB-C/AUniversalG2Dock";
                }
                foreach (XElement entry in entries) 
                {
                    string modelName = entry.Attribute("Modelname").Value;
                    // Removing spaces turns "HP Thunderbolt 4 Ultra 180W/280W G6 Dock" into
                    // "HPThunderbolt4Ultra180W/280WG6Dock"; the comparison is otherwise exact and
                    // case-sensitive.
                    string modelNameTrims = modelName.Replace(" ", ""); // used for comparison
                    if (modelNameTrims.Equals(dockModel) ||
                        (dockModel.Equals("HPThunderbolt4Ultra280WG6Dock") && modelNameTrims.Equals("HPThunderbolt4Ultra180W/280WG6Dock")) ||
                        (dockModel.Equals("HPThunderbolt4Ultra180WG6Dock") && modelNameTrims.Equals("HPThunderbolt4Ultra180W/280WG6Dock")))
                    {
                        string pid = entry.Attribute("PId").Value;
                        WriteVerbose("Found specified dock with PID: " + pid);
                        doesDockModelMatch = true;

                        // Check mode needs the named dock to be present: one immediate USB query
                        // with the fixed vendor ID string and the entry's PId, with no waiting.
                        if (check && !IsUSBDeviceConnected("03F0", pid))
                        {
                            WriteError(new ErrorRecord(new Exception("Cannot specify Check parameter and DockModel parameter together if specified dock is not connected."), "CheckAndDockModel", ErrorCategory.InvalidOperation, null));
                            return null;
                        }
                        return CheckDockXML(pid, modelName, check, download, saveAs, currentPath);
                    }
                }
                // Reached only when no entry matched, because a match returns from inside the
                // loop.
                if (!doesDockModelMatch)
                {
                    WriteError(new ErrorRecord(new Exception("Specified DockModel " + dockModel + " not found in fwIndex.xml."), "DockModelNotFound", ErrorCategory.InvalidArgument, null));
                    return null;
                }
            }
            else // Dock model not specified, check/download on connected dock
            {
                foreach (XElement entry in entries)
                {
                    string pid = entry.Attribute("PId").Value;
                    string modelName = entry.Attribute("Modelname").Value;
                    // Each entry triggers a separate WMI query, and the first connected PId in
                    // index order wins; other connected docks are ignored.
                    if (IsUSBDeviceConnected("03F0", pid))
                    {
                        WriteVerbose("Found connected dock: " + pid);
                        connectedDockCount++;
                        return CheckDockXML(pid, modelName, check, download, saveAs, currentPath);
                    }
                }
            }

            // Reached when no listed PId is connected and no model name was given.
            if (connectedDockCount == 0 && dockModel == null)
            {
                WriteError(new ErrorRecord(new Exception("No dock connected and DockModel parameter is not specified. Please connect a dock or specify a dock model with DockModel parameter."), "GetDockError", ErrorCategory.InvalidOperation, null));
                return null;
            }
            return null;
        }
    }
}
