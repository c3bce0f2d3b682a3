/*
 * A PowerShell cmdlet that passes its parameters and the current location to
 * Core.GetHPDockFirmwareUpdate. The core handles the lookup, the version check and the download.
 * The cmdlet writes at most one result object. DockModel is limited by ValidateSet to a fixed list
 * of model names and belongs to both parameter sets. Check and Download each live in only one set,
 * which keeps the two from being combined.
 */
using System.Management.Automation;
using System.Security;
using System.Security.AccessControl;

namespace IXVEVO.Docks
{
    [Cmdlet(VerbsCommon.Get, "HPDockFirmwareUpdate", HelpUri = "https://docs.example/client-management/doc/get-hpdockfirmwareupdate")]
    [OutputType(typeof(PSObject))]
    public class GetHPDockFirmwareUpdate : PSCmdlet
    {
        /// <summary>
        /// Set in the constructor; default! only quiets the nullable warning.
        /// </summary>
        internal DockCore Core = default!;

        // Parameters
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "Specifies the dock model to retrieve dock firmware update for instead of the currently connected dock.")]
        [ValidateSet("HPThunderbolt4100WG6Dock", "HPThunderbolt4Ultra180WG6Dock", "HPThunderbolt4Ultra280WG6Dock", "HPThunderboltDockG4", "HPThunderboltDockG2", "HPUSB-CG5EssentialDock", "HPUSB-CDockG5", "HPUSB-C/AUniversalG2Dock", "HPUSB-C100WG6Dock")]
        [Parameter(ParameterSetName = "CheckSet")]
        [Parameter(ParameterSetName = "DownloadSet")]
        public string DockModel { get; set; }

        /// <summary>
        /// Only in CheckSet, so PowerShell rejects it alongside Download or SaveAs, which are
        /// DownloadSet-only.
        /// </summary>
        [Parameter(Position = 1, Mandatory = false, ParameterSetName = "CheckSet", HelpMessage = "If specified, the command will return $True if the currently installed firwmare version is the latest, and $False if not. Cannot be used wtih Download parameter. The command will error out if DockModel parameter specifies a dock that is not currently connected. ")]
        public SwitchParameter Check { get; set; }

        /// <summary>
        /// Mandatory only within DownloadSet, so giving SaveAs selects that set and PowerShell then
        /// requires Download.
        /// </summary>
        [Parameter(Position = 2, Mandatory = true, ParameterSetName = "DownloadSet", HelpMessage = "If specified, this command will download the dock firmware update SoftPaq to the current path specified by the -SaveAs parameter. Cannot be used with Check parameter. The command will overwrite the file if it already exists.")]
        public SwitchParameter Download { get; set; }

        /// <summary>
        /// Passed to the core unchanged; it stays null when omitted.
        /// </summary>
        [Parameter(Position = 3, Mandatory = false, ParameterSetName = "DownloadSet", HelpMessage = "Specifies the location and/or file name for the downloaded dock firmware update SoftPaq. Can be a file name (e.g., 'update.exe'), a directory path (e.g., 'C:\\Downloads\\'), or a full file path (e.g., 'C:\\Downloads\\update.exe'). If file name is not specified, the remote file name will be used in the current directory.")]
        public string SaveAs { get; set; }

        public GetHPDockFirmwareUpdate()
        {
            Core = new DockCore(this);
        }

        /// <summary>
        /// Unlike the other two cmdlets, this passes the location as a PathInfo object, not its
        /// Path string, and it makes no administrator check of its own.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Call the core method to get the dock firmware update information and handle check/download 
            PSObject? resultObject = Core.GetHPDockFirmwareUpdate(DockModel, Check.IsPresent, Download.IsPresent, SaveAs, SessionState.Path.CurrentFileSystemLocation);

            // When the core returns null, nothing is written to the pipeline.
            if (resultObject != null)
            {
                WriteObject(resultObject);
            }
        }
    }
}
