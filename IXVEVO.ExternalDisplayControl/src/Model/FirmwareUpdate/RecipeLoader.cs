/*
 * Parses a firmware recipe XML into Recipe and Module objects, compares its package version with
 * the display's, and runs each module's installer from the extracted package folder.
 * ParseRecipeXmlFromString has to succeed before the version, mode or module queries read the
 * parsed recipe. ValidateAndExecute passes each module to ValidateExecuteModule. That method keeps
 * the module folder and binary inside the package, requires each .exe and .dll to pass the
 * signature check and builds the mode's command line. ExecuteCommand then starts the program
 * elevated, waits, and maps its exit code to a FirmwareFlashStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics.Tracing;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalDisplayControl.DigitalSignature;
using System.Reflection;

namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    /// <summary>
    /// One Module element: Type is an attribute and the rest are child elements. A missing element
    /// deserializes as null, which GetFlashingModes uses to tell which modes a module supports.
    /// </summary>
    [XmlRoot(ElementName = "Module")]
    public class Module
    {
        [XmlElement(ElementName = "Folder")]
        public string Folder { get; set; }
        [XmlElement(ElementName = "Executable")]
        public string Executable { get; set; }
        [XmlElement(ElementName = "Firmware")]
        public string Firmware { get; set; }
        [XmlElement(ElementName = "Arguments")]
        public string Arguments { get; set; }
        [XmlAttribute(AttributeName = "Type")]
        public string Type { get; set; }
        [XmlElement(ElementName = "Silent")]
        public string Silent { get; set; }
    }

    [XmlRoot(ElementName = "Recipe")]
    public class Recipe
    {
        [XmlAttribute(AttributeName = "PackageVersion")]
        public string PackageVersion { get; set; }
        /// <summary>
        /// XmlElement on the list means Module elements sit directly under Recipe, with no wrapper
        /// element.
        /// </summary>
        [XmlElement(ElementName = "Module")]
        public List<Module> Module { get; set; }
    }

    public class RecipeLoader
    {
        /// <summary>
        /// Matches a name of the form sp&lt;digits&gt;.exe only at the very start of a Silent
        /// command; group 1 captures it, e.g. "sp123.exe -s" captures "sp123.exe".
        /// </summary>
        static readonly Regex _regex = new Regex("^(sp\\d+\\.exe)");

        private Recipe _rawRecipeCollection;
        private readonly StringReader _recipeFile;
        private readonly ILogger _logger;

        public RecipeLoader(ILogger logger, StringReader recipeStream)
        {
            _logger = logger;
            _recipeFile = recipeStream;
        }

        /// <summary>
        /// Returns false on any deserialization exception and leaves _rawRecipeCollection as it
        /// was, which is null on a fresh loader.
        /// </summary>
        internal bool ParseRecipeXmlFromString()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Recipe));
                _rawRecipeCollection = (Recipe)xmlSerializer.Deserialize(_recipeFile);
                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Parses both strings as System.Version, so each needs two to four numeric parts. A newer
        /// recipe gives UpdateFound, and an equal or older one gives UptoDateFirmware. For example,
        /// recipe 1.2.10 against display 1.2.9 compares 10 &gt; 9 numerically and gives
        /// UpdateFound, while 1.2 counts as older than 1.2.0 because its missing build part is -1.
        /// </summary>
        private FirmwareUpdateError CheckScalerFwVersion(string recipeVersion, string displayPackageVersion)
        {
            _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckScalerFwVersion : recipeVersion " + recipeVersion + " displayScalerFwVersion" + displayPackageVersion);

            try
            {
               
                Version recipeScalerFwVersion = new Version(recipeVersion);
                Version displayScalerFwVersion = new Version(displayPackageVersion);
                int val = recipeScalerFwVersion.CompareTo(displayScalerFwVersion);
                if (val > 0)
                {
                    _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckScalerFwVersion : recipe pkg Version is greater");
                    return FirmwareUpdateError.UpdateFound;
                }
                else if (val < 0)
                {
                    _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckScalerFwVersion : display pkg Version is greater");
                    return FirmwareUpdateError.UptoDateFirmware;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckScalerFwVersion : versions are equal");
                    return FirmwareUpdateError.UptoDateFirmware;
                }
            }
            catch (InvalidCastException inCastEx)
            {
                _logger.LogException(inCastEx);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            // A null or malformed version ends in one of the catches, so the result is
            // UpdateNotFound rather than an exception.
            return FirmwareUpdateError.UpdateNotFound;

        }

        /// <summary>
        /// Returns the comparison status together with the recipe's PackageVersion, whatever the
        /// status is. The out list is new on every call and holds all recipe modules only for
        /// UpdateFound. The return reads the parsed recipe outside the try, so an earlier
        /// successful parse is required.
        /// </summary>
        internal Tuple<FirmwareUpdateError,string> CheckFwVersion(string currentdisplayPackageVersion, out List<Module> recipeModuleCollection)
        {
            _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckFwVersion");
            FirmwareUpdateError status = FirmwareUpdateError.UpdateNotFound;
            recipeModuleCollection = new List<Module>();

            try
            {
                status = CheckScalerFwVersion(_rawRecipeCollection.PackageVersion, currentdisplayPackageVersion);

                if (status == FirmwareUpdateError.UpdateFound)
                {
                    _logger.WriteLog(EventLevel.Informational, "RecipeLoader : CheckFwVersion : Update Exist");
                    recipeModuleCollection.AddRange(_rawRecipeCollection.Module);
                }
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
            return Tuple.Create(status, _rawRecipeCollection.PackageVersion);
        }

        /// <summary>
        /// Interactive is offered when any module has an Executable element, and Silent when any
        /// has a Silent element. For example, one module with only Executable and another with
        /// Silent yield [Interactive, Silent]. Disconnected is never added here.
        /// </summary>
        internal bool GetFlashingModes(out List<FlashingModes> flashingModes)
        {
            _logger.WriteLog(EventLevel.Informational, "RecipeLoader : GetFlashingModes");
            flashingModes = new List<FlashingModes>();
            if (_rawRecipeCollection.Module.Any(x => x.Executable != null))
            {
                _logger.WriteLog(EventLevel.Informational, "RecipeLoader : GetFlashingModes : Interactive Installation supported");
                flashingModes.Add(FlashingModes.Interactive);
            }
            if (_rawRecipeCollection.Module.Any(x => x.Silent != null))
            {
                _logger.WriteLog(EventLevel.Informational, "RecipeLoader : GetFlashingModes : Silent Installation supported");
                flashingModes.Add(FlashingModes.Silent);
            }
            return (flashingModes.Count > 0);
        }

        public List<FirmwareFlashStatus> ValidateAndExecute(string recipePackageVersion, List<Module> recipeModuleCollection, FlashingModes mode, string[] arguments = null)
        {
            _logger.WriteLog(EventLevel.Informational, "RecipeLoader : ValidateAndExecute");
            // Every module runs in list order regardless of earlier failures; the result list
            // matches the module list one to one and is empty for an empty list.
            return recipeModuleCollection.Select(recipeModule => ValidateExecuteModule(recipePackageVersion, recipeModule, mode, arguments)).ToList();
        }

        /// <summary>
        /// Starts the program with shell execution and Verb runas, so Windows asks for elevation;
        /// declining makes Process.Start throw, which the catch turns into Failure. With
        /// extractAndExecute it runs two processes, otherwise one. The status comes from the last
        /// process's exit code: a value defined in FirmwareFlashStatus maps directly, any other
        /// becomes ExitByApplication, and a process that never starts leaves Failure.
        /// </summary>
        private FirmwareFlashStatus ExecuteCommand(string directoryPath, string exeName, string arguments, bool extractAndExecute = false)
        {
            FirmwareFlashStatus status = FirmwareFlashStatus.Failure;
            try
            {
                string path = StringOperator.CreatePath(directoryPath, exeName);
                if (string.IsNullOrEmpty(path) || !MonitorHelper.Instance.ValidateFilePath(directoryPath))
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ExecuteCommand - Error in path");
                    throw new FileNotFoundException("Executable path is null or empty or invalid");
                }

                if (extractAndExecute)
                {
                    int pos0 = 0;
                    string proc1Arguments = string.Empty;
                    string proc2Command = string.Empty;
                    string TargetStr1 = "cmd.exe /a /c ";
                    // Splits the command at the cmd.exe marker: "-s -e cmd.exe /a /c setup.exe /q"
                    // gives first-process arguments "-s -e " and the second command "setup.exe
                    // /q". When the marker is missing or at position 0, both parts stay empty.
                    pos0 = arguments.IndexOf(TargetStr1, pos0);

                    if (pos0 > 0)
                    {
                        proc1Arguments = arguments.Substring(0, pos0);
                        proc2Command = arguments.Substring(pos0 + TargetStr1.Length);
                    }
                    _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader : ExecuteCommand (ExtractAndExecute) : Process running path " + path);
                    var proc1 = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                    {
                        FileName = path,
                        Arguments = proc1Arguments,
                        UseShellExecute = true,
                        Verb = "runas"
                    });

                    if (proc1 != null)
                    {
                        // The first process's exit code is only logged and does not affect the
                        // returned status.
                        proc1.WaitForExit();
                        _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader:ExecuteCommand (ExtractAndExecute) - Exit code from application: { proc1.ExitCode}");
                        proc1.Close();
                    }

                    // The second process runs from <system drive root>SWSetup\<exe name up to its
                    // first dot>\, e.g. sp123.exe gives SWSetup\sp123\. A name without a dot makes
                    // Substring throw, and the result is Failure.
                    var proc2Path = Path.GetPathRoot(Environment.SystemDirectory) + "SWSetup\\" + exeName.Substring(0, exeName.IndexOf('.', 0)) + "\\";
                    
                    if (!MonitorHelper.Instance.ValidateFilePath(proc2Path))
                    {
                        _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ExecuteCommand (ExtractAndExecute) - Error in path");
                        throw new FileNotFoundException("Executable path is invalid");
                    }

                    // Splits at the first space into a file name and arguments, e.g. "setup.exe
                    // /q" into "setup.exe" and "/q"; with no space both stay empty.
                    pos0 = proc2Command.IndexOf(" ", 0);
                    string proc2FileName = string.Empty;
                    string proc2Arguments = string.Empty;
                    if (pos0 > 0)
                    {
                        proc2FileName = proc2Command.Substring(0, pos0);
                        proc2Arguments = proc2Command.Substring(pos0 + 1);
                    }

                    _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader : ExecuteCommand (ExtractAndExecute) : Process 2 running path " + proc2FileName);

                    var proc2 = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(proc2FileName, proc2Arguments)
                    {
                        WorkingDirectory = proc2Path,
                        CreateNoWindow = true,
                        UseShellExecute = true,
                        Verb = "runas",
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized
                    });

                    if (proc2 != null)
                    {
                        proc2.WaitForExit();
                        _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader:ExecuteCommand (ExtractAndExecute) - Exit code from application process installer: { proc2.ExitCode}");
                        status = (Enum.IsDefined(typeof(FirmwareFlashStatus), proc2.ExitCode)) ? (FirmwareFlashStatus)proc2.ExitCode : FirmwareFlashStatus.ExitByApplication;

                        proc2.Close();
                    }
                }
                else 
                {
                    // Runs the executable with the full argument string in one elevated, visible
                    // process and waits for it.
                    var processInfo = new System.Diagnostics.ProcessStartInfo(path, arguments);
                    _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader : ExecuteCommand : Process running path " + directoryPath);

                    processInfo.CreateNoWindow = false;
                    processInfo.UseShellExecute = true;
                    processInfo.Verb = "runas";
                    var proc = System.Diagnostics.Process.Start(processInfo);

                    if (proc != null)
                    {
                        proc.WaitForExit();
                        _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader:ExecuteCommand - Exit code from application: { proc.ExitCode}");
                        status = (Enum.IsDefined(typeof(FirmwareFlashStatus), proc.ExitCode)) ? (FirmwareFlashStatus)proc.ExitCode : FirmwareFlashStatus.ExitByApplication;

                        proc.Close();
                    }
                }
                _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader:ExecuteCommand - FirmwareFlashStatus: {status}");
                // A non-success status is only logged here; both paths return the same value.
                if (status != FirmwareFlashStatus.Success)
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ExecuteCommand - F/W flashing failed!");
                    return status;
                }
                return status;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ExecuteCommand - F/W flashing failed!");
                return status;
            }
        }

        /// <summary>
        /// Recursively checks every .exe, then every .dll, under the folder and stops at the first
        /// failing file. A folder with neither passes, and any exception, such as a missing folder,
        /// returns false.
        /// </summary>
        private bool CheckSign(string path)
        {
            _logger?.WriteLog(EventLevel.Informational, "RecipeLoader : CheckSign : Checking FW signature.");
            try
            {
                var signatureChecker = new DigitalSignatureChecker(_logger);

                foreach (var app in Directory.EnumerateFiles(path, "*.exe",
                    SearchOption.AllDirectories))
                {
                    //Check Binary Signature
                    if (!signatureChecker.CheckSignature(app))
                        return false;
                }

                foreach (var app in Directory.EnumerateFiles(path, "*.dll",
                    SearchOption.AllDirectories))
                {
                    //Check Binary Signature
                    if (!signatureChecker.CheckSignature(app))
                        return false;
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
        /// Resolves, checks and runs one module; every refusal or exception returns Failure, and
        /// only ExecuteCommand can produce any other status.
        /// </summary>
        private FirmwareFlashStatus ValidateExecuteModule(string recipePackageVersion, Module recipeModule, FlashingModes mode, string[] arguments)
        {
            _logger.WriteLog(EventLevel.Informational, "RecipeLoader : Inside ValidateExecuteModule");
            var binaryPath = string.Empty;
            var binaryArguments = string.Empty;
            FirmwareFlashStatus FwStatus = FirmwareFlashStatus.Failure;
            try
            {
                
                var extactToPath = Path.Combine(Path.GetTempPath(), "ExternalDisplayControl", recipePackageVersion);
                // The module folder is joined with a backslash; a Folder such as ..\other resolves
                // outside the package folder and is refused by the check below.
                var dir = extactToPath + "\\" + recipeModule.Folder;
                bool modifiedSilentCommnad = false;

                if (!IsWithinFolder(extactToPath, dir))
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ValidateExecuteModule - Module folder is outside the package folder " + dir);
                    return FwStatus;
                }

                // Signatures are checked across the whole module folder before anything in it is
                // started.
                if (!CheckSign(dir))
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ValidateExecuteModule - Firmware signature validation failed!");
                    return FwStatus;
                }
                _logger?.WriteLog(EventLevel.Informational, $"RecipeLoader:ValidateExecuteModule - Firmware signature validation is successful in the {dir} path.");

                if (mode == FlashingModes.Interactive)
                {
                    binaryPath = Path.Combine(extactToPath, recipeModule.Folder, recipeModule.Executable);
                    // For example, Arguments "-f" and Firmware "fw.bin" give " -f fw.bin"; a
                    // missing element adds an empty string.
                    binaryArguments = " " + recipeModule.Arguments +" "+recipeModule.Firmware;

                    _logger?.WriteLog(EventLevel.Informational, "RecipeLoader:ValidateExecuteModule - Interactive flashing mode, Binary info : " + binaryPath + " and arguments : " + binaryArguments);
                }
                else if (mode == FlashingModes.Disconnected)
                {
                    // A null Silent element makes Matches throw, which ends in Failure. When no
                    // sp<digits>.exe prefix matches, binaryPath stays empty and the File.Exists
                    // check below fails.
                    var files = _regex.Matches(recipeModule.Silent)
                                .Cast<Match>()
                                .Select(match => match.Groups[1].Value)
                                .ToList();
                    if (files.Count > 0)
                    {
                        binaryPath = Path.Combine(extactToPath, recipeModule.Folder, recipeModule.Executable);
                        // Needs arguments with at least two entries: index 0 feeds -sd and index 1
                        // feeds -su, and a null or empty entry leaves out its switch.
                        string sdSwitch = !string.IsNullOrEmpty(arguments[0]) ? " -sd=" + arguments[0] : string.Empty;
                        string suSwitch = !string.IsNullOrEmpty(arguments[1]) ? " -su=" + arguments[1] : string.Empty;
                        // Drops the matched name and the character after it, then appends t and
                        // the switches. For example, Silent "sp123.exe -s -e" with arguments X and
                        // Y gives "-s -et -sd=X -su=Y".
                        binaryArguments = recipeModule.Silent.Remove(0, files[0].Length +1) + "t"+ sdSwitch + suSwitch;
                        // Sends the command to ExecuteCommand's two-process branch.
                        modifiedSilentCommnad = true;
                    }
                    _logger?.WriteLog(EventLevel.Informational, $"RecipieLoader:ValidateExecuteModule - {mode} flashing mode , Binary : {binaryPath}, Args : {binaryArguments}");
                }
                else
                {
                    var files = _regex.Matches(recipeModule.Silent)
                                .Cast<Match>()
                                .Select(match => match.Groups[1].Value)
                                .ToList();
                    if (files.Count > 0)
                    {
                        binaryPath = Path.Combine(extactToPath, recipeModule.Folder, recipeModule.Executable);
                        // For example, "sp123.exe -s" becomes "-s"; the program started is still
                        // the module's Executable, not the matched name.
                        binaryArguments = recipeModule.Silent.Remove(0, files[0].Length + 1);
                        modifiedSilentCommnad = true;
                    }
                    else if (recipeModule.Silent.Contains(".bat"))
                    {
                        // A module whose Silent text mentions .bat runs its Executable with no
                        // arguments through the single-process branch.
                        binaryPath = Path.Combine(extactToPath, recipeModule.Folder, recipeModule.Executable);
                        binaryArguments = "";
                        modifiedSilentCommnad = false;
                    }
                    _logger?.WriteLog(EventLevel.Informational, "RecipeLoader:ValidateExecuteModule - Silent flashing mode, Binary info : " + binaryPath + " and arguments : " + binaryArguments);
                }

                // Blocks an Executable such as ..\x.exe that resolves outside the module folder;
                // the check is skipped when no binary was chosen.
                if (!string.IsNullOrEmpty(binaryPath) && !IsWithinFolder(dir, binaryPath))
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ValidateExecuteModule - Binary is outside the module folder " + binaryPath);
                    return FwStatus;
                }

                if (File.Exists(binaryPath))
                {
                    // ExecuteCommand rebuilds the path from the folder and the Executable name
                    // rather than reusing binaryPath.
                    return ExecuteCommand(dir, recipeModule.Executable, binaryArguments, modifiedSilentCommnad);
                }
                else
                {
                    _logger?.WriteLog(EventLevel.Error, "RecipeLoader:ValidateExecuteModule - File not exists in the path " + binaryPath);
                    return FwStatus;
                }
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                return FwStatus;
            }
        }
        /// <summary>
        /// Needs a successful ParseRecipeXmlFromString, since it reads the parsed recipe directly.
        /// </summary>
        internal string GetRecipieFwVersion()
        {
            return _rawRecipeCollection.PackageVersion;
        }

        /// <summary>
        /// Compares full, normalized paths case-insensitively with trailing separators removed. The
        /// candidate has to equal the base or start with the base plus a separator, so a base
        /// ending in \1.2 does not contain a path ending in \1.20\x.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string candidate)
        {
            var basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(candidate).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(fullPath, basePath, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
