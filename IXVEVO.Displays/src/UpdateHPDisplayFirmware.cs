/*
 * Updates the firmware of attached displays, either by flashing it now (silently or interactively)
 * or by staging a disconnected update that the display applies after losing its signal.
 * ProcessRecord lists every display with details, optionally narrows the list by serial number,
 * fills in VCP-based details for each remaining display, and then handles each display in turn.
 * The Stage switch picks the branch: the staged path checks support before calling
 * UpdateDisconnectedFirmware with a delay and a check interval. The other path calls
 * InitializeFWUpdateService for the display before the serial-less availability, mode and flash
 * calls on the same DisplayControls instance. Problems with one display are written as
 * non-terminating errors, and the loop moves on to the next display.
 */
using IXVEVO.ExternalDisplayControl;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace IXVEVO.Displays
{
    /// <summary>
    /// The two parameter sets keep the choices apart: ConnectedUpdates carries Experience, and
    /// DisconnectedUpdates carries Stage, StageDelay and SignalCheck.
    /// </summary>
    [Cmdlet(VerbsData.Update, "HPDisplayFirmware", HelpUri = "https://developers.example/client-management/doc/update-displayfirmware")]
    public class UpdateHPDisplayFirmware : PSCmdlet
    {
        /// <summary>
        /// Declared in both sets, so it combines with either mode; null or an empty array leaves
        /// every detected display in the list.
        /// </summary>
        [Parameter(Position = 0, Mandatory = false,
            HelpMessage = "Specifies the serial number(s) of the display(s) to update. If not specified, all connected displays will be updated.")]
        [Parameter(ParameterSetName = "ConnectedUpdates")]
        [Parameter(ParameterSetName = "DisconnectedUpdates")]
        public string[] SerialNumber { get; set; }

        /// <summary>
        /// ValidateSet ignores case, and ProcessRecord compares with OrdinalIgnoreCase as well, so
        /// "silent" behaves like "Silent"; the field default applies when the parameter is omitted.
        /// </summary>
        [Parameter(Position = 1, Mandatory = false, ParameterSetName = "ConnectedUpdates",
           HelpMessage = "Specifies whether update should run silently or interactively. If not specified, default is silent. If the display does not yet support silent install, an error will be thrown. Please note that this parameter cannot be used with the -Stage parameter.")]
        [ValidateSet("Silent", "Interactive", IgnoreCase = true)]
        public string Experience = "Silent";

        /// <summary>
        /// Mandatory only within DisconnectedUpdates, so passing StageDelay or SignalCheck selects
        /// that set and then requires -Stage as well.
        /// </summary>
        [Parameter(Position = 2, Mandatory = true, ParameterSetName = "DisconnectedUpdates",
           HelpMessage = "If specified, the command will try and apply disconnected updates if supported and available. This parameter cannot be used with the -Experience parameter.")]
        public SwitchParameter Stage { get; set; }

        /// <summary>
        /// -1 marks "not supplied" and is replaced by 10 in ProcessRecord, so an explicit -1 also
        /// yields 10; any other value, including other negatives, is passed through unchanged.
        /// </summary>
        [Parameter(Position = 3, Mandatory = false, ParameterSetName = "DisconnectedUpdates",
           HelpMessage = "Specifies how long in minutes after signal loss to intiate the disconnected firmware update. The default is 10 minutes.")]
        public int StageDelay { get; set; } = -1;

        /// <summary>
        /// Same -1 convention as StageDelay, but the fallback is 0.
        /// </summary>
        [Parameter(Position = 4, Mandatory = false, ParameterSetName = "DisconnectedUpdates",
            HelpMessage = "Specifies the interval in minutes for checking the signal status. The default is 0 minutes.")]
        public int SignalCheck { get; set; } = -1;

        protected override void ProcessRecord()
        {
            // A single instance serves the whole run, so the per-display service set up later is
            // held on this object.
            DisplayControls displayControls = new DisplayControls(null);

            List<ExternalDisplayControl.Model.MonitorInfo> displayList = displayControls.GetDisplaysWithDetails();

            // Checked before filtering so that having no displays at all gets its own message,
            // separate from an unmatched serial number.
            if (displayList.Count == 0)
            {
                WriteError(new ErrorRecord(new Exception("No displays are connected"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                return;
            }

            if (SerialNumber != null && SerialNumber.Length > 0)
            {
                var getHPDisplay = new GetHPDisplay();
                displayList = getHPDisplay.GetFilteredList(displayList, SerialNumber);
            }

            // Reached with an empty list only when filtering removed every display, meaning none
            // of the given serial numbers matched.
            if (displayList.Count == 0)
            {
                WriteError(new ErrorRecord(new Exception("No displays found with the specified serial number(s)"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                return;
            }

            // Runs for every display before the update loop, so both branches see displays whose
            // VCP-based details are already filled.
            displayList.ForEach(x => displayControls.FillVCPBasedDetails(x.SerialNumber));

            // Assigned fresh for each display before use; they are declared outside the loop only
            // for scope.
            int disconnectDelay;
            int signalCheck;
            List<FlashingModes> flashingOptions;
            foreach (var display in displayList)
            {
                if (Stage.IsPresent)
                {
                    // The return value tells whether the query itself worked; supportedStatus 0
                    // means unsupported, and any other value is treated as supported.
                    var result = displayControls.GetDisconnectedFirmwareUpdateStatus(display.SerialNumber, out int supportedStatus);
                    if (result)
                    {
                        if (supportedStatus == 0)
                        {
                            WriteError(new ErrorRecord(new Exception("Disconnected firmware updates are not supported for this display " + display.SerialNumber), "DisconnectedFirmwareUpdateNotSupported", ErrorCategory.InvalidOperation, Stage));
                            continue;
                        }
                        else
                        {
                            WriteVerbose("Disconnected firmware updates are supported.");
                            // Defaults, then overrides: for example, -Stage -StageDelay 5 without
                            // -SignalCheck calls UpdateDisconnectedFirmware(serial, 5, 0).
                            disconnectDelay = 10;
                            signalCheck = 0;
                            if (StageDelay != -1)
                            {
                                disconnectDelay = StageDelay;
                            }
                            if (SignalCheck != -1)
                            {
                                signalCheck = SignalCheck;
                            }
                            var updateResult = displayControls.UpdateDisconnectedFirmware(display.SerialNumber, disconnectDelay, signalCheck);
                            if (updateResult)
                            {
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                WriteObject("Disconnected firmware update was processed for display " + display.SerialNumber);
                                Console.ResetColor();
                            }
                            else
                            {
                                WriteError(new ErrorRecord(new Exception("Failed to process disconnected firmware update for display " + display.SerialNumber), "FailedToProcessDisconnectedFirmwareUpdate", ErrorCategory.InvalidOperation, Stage));
                            }
                        }
                    }
                    else
                    {
                        // A failed query is reported apart from the unsupported case above, and no
                        // update is attempted for this display.
                        WriteError(new ErrorRecord(new Exception("Failed to check disconnected firmware update status for display " + display.SerialNumber), "FailedToGetDisconnectedFirmwareUpdateStatus", ErrorCategory.InvalidOperation, Stage));
                    }
                }
                else
                {

                    WriteVerbose("Initializing firmware update service for display " + display.SerialNumber);
                    // Needed before the calls below, which take no serial number and act through
                    // this same instance.
                    displayControls.InitializeFWUpdateService(display.SerialNumber);

                    if (displayControls.CheckFirmwareUpdateAvailable())
                    {
                        // The modes the display offers decide whether the chosen Experience can
                        // run; a mismatch produces an error instead of a fallback to the other
                        // mode.
                        displayControls.GetFlashingModes(out flashingOptions);
                        FirmwareFlashStatus result;

                        if (Experience.Equals("Silent", StringComparison.OrdinalIgnoreCase))
                        {
                            if (flashingOptions.Contains(FlashingModes.Silent))
                            {
                                WriteVerbose("Silent Firmware update is available. Proceeding with updating display firmware");

                                result = displayControls.DownloadAndSilentFlash();

                                if (result == FirmwareFlashStatus.Success)
                                {
                                    Console.ForegroundColor = ConsoleColor.Cyan;
                                    WriteObject("Finished silent firmware update");
                                    Console.ResetColor();
                                }
                                else
                                {
                                    // Any status other than Success is reported
                                    // with its enum name, and the loop goes on to the next
                                    // display.
                                    WriteError(new ErrorRecord(new Exception("Silent firmware update failed with return code: " + result.ToString()), "FirmwareUpdateFailed", ErrorCategory.InvalidResult, null));
                                }
                            }
                            else
                            {
                                // This message names the display by DeviceName, while the other
                                // messages use SerialNumber.
                                WriteError(new ErrorRecord(new Exception(@$"The display {display.DeviceName} does not support silent firmware updates at this time."), "SilentNotSupported", ErrorCategory.InvalidOperation, null));
                            }

                        }
                        else if (Experience.Equals("Interactive", StringComparison.OrdinalIgnoreCase))
                        {
                            if (flashingOptions.Contains(FlashingModes.Interactive))
                            {
                                WriteVerbose("Interactive firmware update is available. Proceeding with updating display firmware");

                                // The interactive route calls DownloadAndFlash, whereas the silent
                                // route calls DownloadAndSilentFlash.
                                result = displayControls.DownloadAndFlash();

                                if (result == FirmwareFlashStatus.Success)
                                {
                                    Console.ForegroundColor = ConsoleColor.Cyan;
                                    WriteObject("Finished interactive firmware update");
                                    Console.ResetColor();
                                }
                                else
                                {
                                    // As in the silent branch, any status other than Success is
                                    // reported by its enum name.
                                    WriteError(new ErrorRecord(new Exception("Interactive firmware update failed with return code: " + result.ToString()), "FirmwareUpdateFailed", ErrorCategory.InvalidResult, null));
                                }
                            }
                            else
                            {
                                WriteError(new ErrorRecord(new Exception(@$"The display {display.DeviceName} does not support interactive firmware updates at this time."), "InteractiveNotSupported", ErrorCategory.InvalidOperation, null));
                            }
                        }
                    }
                    else
                    {
                        // No available update is written as normal output, not as an error, so it
                        // does not show in the error stream.
                        WriteObject("No firmware update available for display " + display.SerialNumber);
                    }
                }
            }
        }
    }
}
