/*
 * Writes a calibration report to an HTML file for each connected display, optionally narrowed to
 * given serial numbers, and can open each saved file. ProcessRecord lists displays through
 * DisplayControls and filters them with GetHPDisplay. It then fills VCP-based details for every
 * remaining display and asks for one report per display with the chosen preset. The report text
 * comes back through an out argument and is saved under a path built from SaveAs, or under
 * PowerShell's current file-system location when SaveAs is empty. IsPathRootedAndFullyQualified
 * checks SaveAs before any folder is created or any file is written.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Model;
using System;
using System.Management.Automation;
using System.IO;
using System.Dynamic;
using System.Diagnostics;

namespace IXVEVO.Displays
{ 
    [Cmdlet(VerbsCommon.Get, "HPDisplayCalibrationReport", HelpUri = "https://developers.example/client-management/doc/get-displaycalibrationreport")]
    public class GetHPDisplayCalibrationReport : PSCmdlet
    {
        /// <summary>
        /// Null or empty means every connected display is processed; when serials are given and
        /// filtering leaves nothing, that is reported as an error instead of silently doing
        /// nothing.
        /// </summary>
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "Specifies the serial number of the display(s) to generate a report for. If multiple serial number(s) are given and multiple displays are connected, only reports for Displays associated with specified serial number(s) will be generated. If not specified, reports for all connected displays will be generated.")]
        public string[] SerialNumber { get; set; }

        /// <summary>
        /// PowerShell rejects any other name before ProcessRecord runs and matches these without
        /// regard to case; the later Enum.TryParse also ignores case, so the default file name uses
        /// the spelling Presets declares rather than what was typed.
        /// </summary>
        [Parameter(Position = 1, Mandatory = true, HelpMessage = "Specifies the calibration preset to generate a report for. Valid values are: sRGBD65, BT709D65, AdobeRGBD65, BT601, P3D65, BT2020, EPD, sRGBD50, AdobeRGBD50, DICOM, DesignforwebsRGBD65, DesignforprintsRGBD50, PhotographyP3D65, HDvideoBT709, DisplayP3, sRGB, AdobeRGB, BT709, ITURBT2100, PQ2084HDR10, HLG")]
        [ValidateSet("sRGBD65", "BT709D65", "AdobeRGBD65", "BT601", "P3D65", "BT2020", "EPD", "sRGBD50", "AdobeRGBD50", "DICOM", "DesignforwebsRGBD65", "DesignforprintsRGBD50", "PhotographyP3D65", "HDvideoBT709", "DisplayP3", "sRGB", "AdobeRGB", "BT709", "ITURBT2100", "PQ2084HDR10", "HLG")]
        public string CalibrationPreset { get; set; }


        /// <summary>
        /// Three cases are handled per display: a name ending in .html is used as is, a path with
        /// no extension is treated as a folder that is created if missing and gets the default file
        /// name, and any other extension is rejected for that display.
        /// </summary>
        [Parameter(Position = 2, Mandatory = false, HelpMessage = "Specifies a rooted and fully qualified file path to save an HTML report to. You can specify the path with or without a file name. If file name is specified, file name must end in .html. If file name is not specified, the file name will follow the format: <SerialNumber>_<CalibrationPreset>_CalibrationReport.html")]
        public string SaveAs { get; set; }

        /// <summary>
        /// Nullable so that leaving it out can be told apart; only an explicit true opens the
        /// report.
        /// </summary>
        [Parameter(Position = 3, Mandatory = false, HelpMessage = "If set to true, the command will open the report that was generated. Default is false.")]
        [ValidateSet("True", "False", IgnoreCase = true)]
        public bool? LaunchReport { get; set; }

        protected override void ProcessRecord()
        {
            WriteVerbose("Getting display details");

            ILogger logger = null;
            DisplayControls displayControls = new DisplayControls(logger);
            // All connected displays are listed before any serial filter, so an empty list can be
            // reported differently depending on whether serials were asked for.
            var res = displayControls.GetDisplaysWithDetails();
            if (res.Count == 0)
            {
                // With serials given and nothing connected this is an error; with none given it is
                // only verbose output, so running with no display attached does not fail.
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
                // res is replaced by the filtered list, and an empty result is caught just below
                // as no displays found.
                res = get.GetFilteredList(res, SerialNumber);
            }

            if (res.Count == 0)
            {
                WriteError(new ErrorRecord(new Exception("No displays found with the specified serial number(s)"), "NoDisplaysFound", ErrorCategory.ObjectNotFound, null));
                return;
            }

            // VCP-based details are filled for every selected display up front, before the first
            // report request.
            res.ForEach(x => displayControls.FillVCPBasedDetails(x.SerialNumber));

            foreach (var monitor in res)
            {
                // If parsing fails the whole command stops here, not just this display.
                if (!Enum.TryParse(CalibrationPreset, true, out Presets preset))
                {
                    WriteError(new ErrorRecord(new Exception("Invalid Calibration Preset value " + CalibrationPreset), "InvalidCalibrationPreset", ErrorCategory.InvalidArgument, CalibrationPreset));
                    return;
                }

                string path = string.Empty;
                WriteVerbose(string.Format("Generating calibration report for {0} with preset {1}", monitor.SerialNumber, preset));

                // The out value holds the report contents, which are later written as the file's
                // text; it is not a file location.
                if (displayControls.GetCalibrationReport(monitor.SerialNumber, preset, out path))
                {
                    if (string.IsNullOrEmpty(path))
                    {
                        WriteVerbose("No report was generated despite GetCalibrationReport() returning true");
                    }
                    else
                    {
                        WriteVerbose("Report generated");

                        // Figure out where we need to write the report to
                        string currentFilePath = SessionState.Path.CurrentFileSystemLocation.Path;

                        string reportLocation = string.Empty;
                        // For serial ABC123 and preset BT709 this yields
                        // ABC123_BT709_CalibrationReport.html.
                        string defaultFileName = monitor.SerialNumber.ToString() + "_" + preset.ToString() + "_CalibrationReport.html";

                        // Use the provided file path
                        if (!string.IsNullOrEmpty(SaveAs))
                        {
                            // Checked per display, so an invalid SaveAs gives one error for each
                            // display and writes no file; continue moves to the next display.
                            if (IsPathRootedAndFullyQualified(SaveAs) == false)
                            {
                                WriteError(new ErrorRecord(new Exception("Invalid file path with or without a file name provided: " + SaveAs), "InvalidSaveAsValue", ErrorCategory.InvalidArgument, SaveAs));
                                continue;
                            }

                            string fileName = Path.GetFileName(SaveAs);
                            // The match is case-sensitive: Report.HTML fails it, has a non-empty
                            // extension, and falls through to the error branch.
                            if (fileName.EndsWith(".html"))
                            {
                                WriteVerbose("File name with .html extension found");
                                reportLocation = SaveAs;
                            }
                            else if (String.IsNullOrEmpty(Path.GetExtension(fileName)))
                            {
                                WriteVerbose("File path without a file name detected. File name will be " + defaultFileName);
                                // For SaveAs C:\Reports this gives
                                // C:\Reports\ABC123_BT709_CalibrationReport.html.
                                reportLocation = SaveAs + "\\" + defaultFileName;
                                if (!Directory.Exists(SaveAs))
                                {
                                    WriteVerbose("Directory does not exist. Creating it.");
                                    // The folder is created only in this branch; with an .html
                                    // file name a missing folder makes the write below throw, and
                                    // that is caught there.
                                    Directory.CreateDirectory(SaveAs);
                                }
                            }
                            else
                            {
                                WriteError(new ErrorRecord(new Exception("File name must end in .html if specified in the file path. " + SaveAs), "InvalidSaveAsValue", ErrorCategory.InvalidArgument, SaveAs));
                                continue;
                            }
                        }
                        else
                        {
                            // Without SaveAs the default name is placed in the current PowerShell
                            // location and no folder is created.
                            reportLocation = currentFilePath + "\\" + defaultFileName;
                        }
                        
                        try
                        {        
                            WriteVerbose("Writing to " + reportLocation);                      
                            // Any existing file at this path is overwritten.
                            File.WriteAllText(reportLocation, path);
                        }
                        catch (Exception e)
                        {
                            // A write failure is reported for this display only; continue skips
                            // the success message and the launch.
                            WriteError(new ErrorRecord(new Exception("Failed to write report to " + reportLocation + ": " + e.Message), "WriteReportError", ErrorCategory.WriteError, null));
                            continue;
                        }

                        Console.ForegroundColor = ConsoleColor.Cyan;
                        // One success string is emitted as pipeline output for each saved report.
                        WriteObject("Calibration report generated for display with serial number " + monitor.SerialNumber.ToString() + " at " + reportLocation);
                        Console.ResetColor();

                        // Launch HTML report
                        if (LaunchReport != null && LaunchReport == true)
                        {
                            try
                            {
                                WriteVerbose("Launching " + reportLocation);
                                // Opens the file by its path; a failure to start becomes a
                                // non-terminating error, so later displays are still processed.
                                Process.Start(reportLocation);
                            }
                            catch (Exception e)
                            {
                                WriteError(new ErrorRecord(new Exception("Failed to open report at " + reportLocation + ": " + e.Message), "LaunchReportError", ErrorCategory.OpenError, null));
                            }
                        }
                    }
                }
                else
                {
                    // A false result from GetCalibrationReport is reported, and the loop goes on
                    // with the next display.
                    WriteError(new ErrorRecord(new Exception("Failed to generate calibration report for " + monitor.SerialNumber), "ReportGenerationError", ErrorCategory.InvalidResult, CalibrationPreset));
                }
            }
        }

        /// <summary>
        /// Determines whether or not a given path is rooted and fully qualified (drive letter root or UNC path)
        /// </summary>
        public static bool IsPathRootedAndFullyQualified(string path)
        {
            // Anything shorter than three characters, the length of a root like C:\, is rejected
            // at once.
            if (path?.Length < 3)
            {
                return false;
            }

            string pathRoot = Path.GetPathRoot(path);
            // C:\Reports has root C:\, which ends in a backslash, and \\server\share\x has root
            // \\server\share, which starts with two, so both pass; C:Reports has root C: and
            // fails.
            return pathRoot.StartsWith(@"\\", StringComparison.CurrentCulture) || pathRoot.EndsWith(@"\", StringComparison.CurrentCulture);
        }

    }
}
