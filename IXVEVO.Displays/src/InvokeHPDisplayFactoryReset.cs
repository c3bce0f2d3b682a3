/*
 * Resets connected displays to factory settings, either all of them or only those matching the
 * given serial numbers. ProcessRecord lists displays through DisplayControls, narrows them with
 * GetHPDisplay and fills VCP-based details for each one. It then requests a reset per display and
 * emits one success string or one error for each.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl;
using IXVEVO.ExternalDisplayControl.Model;
using System;
using System.Management.Automation;

namespace IXVEVO.Displays
{ 
    [Cmdlet(VerbsLifecycle.Invoke, "HPDisplayFactoryReset", HelpUri = "https://developers.example/client-management/doc/invoke-displayfactoryreset")]
    public class InvokeHPDisplayFactoryReset : PSCmdlet
    {
        /// <summary>
        /// Null or empty resets every connected display, so leaving it out affects all of them.
        /// </summary>
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "Specifies the serial number of the display(s) to reset. If multiple serial number(s) are given and multiple displays are connected, only displays associated with specified serial number(s) will be reset to factory settings. If not specified, all connected displays will be reset.")]
        public string[] SerialNumber { get; set; }

        protected override void ProcessRecord()
        {
            WriteVerbose("Getting display details");

            ILogger logger = null;
            DisplayControls displayControls = new DisplayControls(logger);
            var res = displayControls.GetDisplaysWithDetails();
            // An empty list is an error only when serials were requested; otherwise the command
            // just ends with verbose output.
            if (res.Count == 0)
            {
                if (SerialNumber != null && SerialNumber.Length > 0)
                {
                    WriteError(new ErrorRecord(new Exception("Cannot find display(s) with specified serial number(s) because no displays are connected"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                    return;
                }
                else
                {
                    WriteVerbose("No displays are connected");
                    return;
                }
            }

            if (SerialNumber != null && SerialNumber.Length > 0)
            {
                GetHPDisplay get = new GetHPDisplay();
                res = get.GetFilteredList(res, SerialNumber);
            }

            // Catches serials that matched none of the connected displays, so no reset is
            // attempted.
            if (res.Count == 0)
            {
                WriteError(new ErrorRecord(new Exception("No displays found with the specified serial number(s)"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                return;
            }

            // Details are filled for every selected display before any reset is requested.
            res.ForEach(x => displayControls.FillVCPBasedDetails(x.SerialNumber));

            foreach (var monitor in res)
            {
                // Each display is reset on its own; a false result is reported as a device error,
                // and the loop continues with the next display.
                if (displayControls.ExecuteFactoryReset(monitor.SerialNumber, null))
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    WriteObject("Display with serial number " + monitor.SerialNumber + " was succcessfully reset. Reset progress can be viewed on the display.");
                    Console.ResetColor();
                }
                else
                {
                    WriteError(new ErrorRecord(new Exception("Could not invoke factory reset for " + monitor.SerialNumber), "ResetError", ErrorCategory.DeviceError, null));
                }
            }
        }
    }
}
