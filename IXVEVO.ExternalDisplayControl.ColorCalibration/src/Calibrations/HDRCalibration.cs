/*
 * Runs an HDR calibration of an external monitor and a later validation pass, with the monitor
 * state, colorimeter readings and lookup-table uploads routed through the inherited monitor and
 * core objects. Calibrate builds a target colour space, measures the panel, has the core compute
 * lookup tables, and uploads the gamma table. It then measures black and white luminance, sends
 * that with scaled xy primaries as panel info, saves, and after a demo-mode toggle measures,
 * uploads and saves once more. Validate reuses the target stored in a static field by the last
 * Calibrate, so calibration must come first. Both methods put the monitor back into its non-HDR
 * state in finally blocks, whatever the outcome.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;
using System;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Text;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// HDR calibration built on the shared Calibration base, from which it uses the logger, monitor
    /// and core members. Monitor calls go through an HDRGLHubHandler cast, so the monitor must be
    /// of that type.
    /// </summary>
    public class HDRCalibration : Calibration
    {
        #region Public Constants
        /// <summary>
        /// Internal pattern level passed both when the pattern is enabled and when it is disabled,
        /// so the same pattern is switched on and off.
        /// </summary>
        private readonly Byte ThreePercentage = 3;
        /// <summary>
        /// Number of entries set up by InitilizeHDRColorSpaceData, matching the indexes RED through
        /// WHITE (0 to 3).
        /// </summary>
        private const int PrimaryCount = 4;
        /// <summary>
        /// Fixed indexes into the primary and measurement arrays: red, green and blue, then white
        /// at 3.
        /// </summary>
        public const int RED = 0;
        public const int GREEN = 1;
        public const int BLUE = 2;
        public const int WHITE = 3;
        #endregion

        /// <summary>
        /// Target colour space written by Calibrate and read later by Validate; because it is
        /// static, Validate uses whatever the most recent Calibrate stored, on any instance.
        /// </summary>
        internal static ColorspaceData currentPresetSettings;
        /// <summary>
        /// Multiplier that turns fractional chromaticity and luminance values into the
        /// finer-grained units sent as panel info, e.g. x 0.3127 becomes 3127 and 0.05 cd/m²
        /// becomes 500.
        /// </summary>
        internal const int scaleValue = 10000;

        public HDRCalibration(HDRCalibrationCore core)
            : base(core)
        {
        }

        /// <summary>
        /// Writes the first three channels of a jagged lookup table to LUT_Dump.txt under local
        /// application data. Each line is a one-based index and its value. postLuts needs at least
        /// three rows.
        /// </summary>
        private static void DumpLUTToFile(ushort[][] postLuts)
        {
            try
            {

                // The folder is created on demand, and FileMode.Create truncates any earlier dump,
                // so each call keeps only the latest table.
                string data_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IXVEVO\\IXVEVO Display Center");

                if (!Directory.Exists(data_path))
                {
                    Directory.CreateDirectory(data_path);
                }
                using (FileStream fs = new FileStream(Path.Combine(data_path, "LUT_Dump.txt"), FileMode.Create))
                using (StreamWriter w = new StreamWriter(fs))
                {
                    w.WriteLine("Dump PostLut ");
                    for (int i = 0; i < 3; i++)
                    {
                        w.WriteLine($"Channel {i + 1} ");
                        for (int j = 0; j < postLuts[i].GetLength(0); j++)
                        {
                            w.WriteLine($"{j + 1} : {postLuts[i][j]} ");
                        }
                    }
                }
            }
            catch (Exception)
            {

                // I/O failures are not handled here and reach the caller unchanged.
                throw;
            }

        }


        /// <summary>
        /// HDR Calibration flow
        /// </summary>
        /// <returns>Status</returns>
        public Common.Status Calibrate()
        {
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration: Calibrate Start");
            // Starts as Failure, so an exception caught below leaves Failure as the result.
            IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status status = IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status.Failure;
            try
            {
                //Assume Instance of HDRCalibrationCore
                HDRCalibrationCore hdrCore = core as HDRCalibrationCore;
                // The core passed to the constructor is cast to HDRCalibrationCore, and the later
                // calls through hdrCore rely on that cast succeeding.
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalibrationInitializing);
                currentPresetSettings = InitilizeHDRColorSpaceData();

                //Step1: Measurement flow
                HDRMeasurements hdrmeas;
                // Passed by ref because the measurement flow stores the measured peak luminance
                // into the target's Luminance before the core calculation reads it.
                status = RegularMeasurementFlow(ref currentPresetSettings, out hdrmeas);
                if (status != IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status.Success)
                {
                    logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration: Calibrate: Error in RegularMeasurementFlow ");
                    return status;
                }            

                // Logs the raw readings before any calculation, so they are on record even if the
                // calculation step fails.
                DumpMeasurements(hdrmeas);
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CreateHDRGammaTable);
                //Step2: Gamma Calculation

                ushort[,] postLUT;
                ushort[] preLUT;
                ushort[][] uploadLut;

                // The core receives the target primaries, gamma and luminance plus the
                // measurements and produces three tables; only uploadLut is sent to the monitor
                // below.
                status = hdrCore.CalibrationCalculation(currentPresetSettings.Primaries, currentPresetSettings.Gamma, currentPresetSettings.Luminance, hdrmeas, out postLUT, out preLUT, out uploadLut);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration: Calibrate: Error in CalibrationCalculation ");
                    return status;
                }

                //Step3: Upload Calibrated data
                logger.WriteLog(EventLevel.Informational, "HDRCalibration: upload Gamma table ");
                status = UploadCalibData(uploadLut);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration: Calibrate: Error in Upload gamma table ");
                    return status;
                }

                //Step4: Update Panel Info to monitor
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CreateHDRPanelInfo);

                double minLum;
                // Black and white are measured after the gamma upload, so the panel info reflects
                // the corrected panel rather than the native one.
                status = GetMinLuminance(out minLum);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: GetMinLuminance failed ");
                    return status;
                }

                double maxLum;
                status = GetMaxLuminance(out maxLum);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: GetMaxLuminance failed ");
                    return status;
                }
                logger.WriteLog(EventLevel.Informational, $"HDRCalibration: upload panel info 1: Max luminance {maxLum} Min Luminance {minLum} ");
                Primary[] panelinfoPrimaries;
                // Converted once from the measured colours and reused unchanged for the second
                // panel-info upload later on.
                panelinfoPrimaries = GetScaledPanelInfo(hdrmeas.ColorMeas);

                //Scale up the luminance values by the same amount to take care of finer granularity
                minLum = minLum * scaleValue;
                // Scaled the same way as the primaries; e.g. a 600 cd/m² peak becomes 6,000,000
                // and 0.05 cd/m² black becomes 500.
                maxLum = maxLum * scaleValue;

                // Argument order is maximum then minimum luminance, the reverse of how they were
                // read.
                status = UploadPanelInfo(panelinfoPrimaries, maxLum, minLum);
                if(status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: Calibrate: Error in UploadPanelInfo 1 ");
                    return status;
                }

                //Save Adjustment
                status = SaveHDRAdjustment();
                // This first save persists the gamma table and first panel info before the
                // demo-mode toggle below.
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: Calibrate: Error in SaveHDRAdjustment");
                    return status;
                }
                //Need to disable HDR Demo mode as setting Panel Info in this mode doesnt take into effect 
                //we need the updated panel info to display at desired brightness. THis is a requirement for HDR
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"HDRCalibration:Calibrate: Exit HDR demo mode");
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ExitHDRMode);
                monitor.DisableHDRDemoMode();

                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"HDRCalibration: Enter HDR demo mode");
                monitor.EnableHDRDemoMode();
                // Re-enabling demo mode does not restore the 3% pattern, so it is switched on
                // again before the second luminance reading.
                monitor.EnableInternalpattern(ThreePercentage);

                //Step4: Update Panel Info to monitor 2
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CreateHDRPanelInfo);

                // Second reading, taken after the panel info has taken effect, overwrites the
                // earlier values; minLum and maxLum are reread, not rescaled twice.
                status = GetMinLuminance(out minLum);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: GetMinLuminance failed ");
                    return status;
                }

                status = GetMaxLuminance(out maxLum);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: GetMaxLuminance failed ");
                    return status;
                }
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"HDRCalibration: upload panel info 2: Max luminance {maxLum} Min Luminance {minLum} ");
                //Scale up the luminance values by the same amount to take care of finer granularity
                minLum = minLum * scaleValue;
                // Same scaling as before the first upload; e.g. 612.5 cd/m² becomes 6,125,000.
                maxLum = maxLum * scaleValue;

                // The primaries from the first pass are sent again; only the luminance values are
                // refreshed.
                status = UploadPanelInfo(panelinfoPrimaries, maxLum, minLum);
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: Calibrate: Error in UploadPanelInfo2 ");
                    return status;
                }

                //Save Adjustment
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.SaveHDRAdjustment);
                // The second save persists the refreshed panel info and produces the status
                // Calibrate returns on success.
                status = SaveHDRAdjustment();
                if (status != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration: Calibrate: Error in SaveHDRAdjustment ");
                    return status;
                }

            }
            catch (InvalidOperationException e)
            {
                // All three handlers log the exception and turn it into Failure, so exceptions
                // never leave Calibrate; the finally block still runs first.
                logger.LogException(e);
                status = Common.Status.Failure;
            }
            catch (ArgumentNullException e)
            {
                logger.LogException(e);
                status = Common.Status.Failure;
            }
            catch (Exception e)
            {
                logger.LogException(e);
                status = Common.Status.Failure;
            }
            finally
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration: Calibrate: HDR calibration Completed exiting HDR ");
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ExitHDRMode);
                // Runs after every early return as well as on success or exception, so the
                // pattern, demo mode, maximum backlight and HDR run state are always switched off.
                // The results of these calls are ignored.
                monitor.DisableInternalPattern(ThreePercentage);
                monitor.DisableHDRDemoMode();
                monitor.DisableMaxHDRBackLight();
                monitor.DisableHDRRun();
            }

            return status;
        }

        /// <summary>
        /// Turns the first four measured XYZ values into xy chromaticities scaled by scaleValue,
        /// e.g. red at (0.6800, 0.3100) becomes (6800, 3100). The input array needs at least four
        /// entries.
        /// </summary>
        private static Primary[] GetScaledPanelInfo(XYZ[] primaries)
        {
            Primary red = ColorUtils.Xyz2xy(primaries[RED]);
            Primary green = ColorUtils.Xyz2xy(primaries[GREEN]);
            Primary blue = ColorUtils.Xyz2xy(primaries[BLUE]);
            Primary white = ColorUtils.Xyz2xy(primaries[WHITE]);

            Primary[] panelinfoPrimaries = { red, green, blue, white };

            //Scale up the panel color info by the 10000 to acommodate panel info granularity
            panelinfoPrimaries[RED].x = panelinfoPrimaries[RED].x * scaleValue;
            panelinfoPrimaries[RED].y = panelinfoPrimaries[RED].y * scaleValue;

            panelinfoPrimaries[GREEN].x = panelinfoPrimaries[GREEN].x * scaleValue;
            panelinfoPrimaries[GREEN].y = panelinfoPrimaries[GREEN].y * scaleValue;

            panelinfoPrimaries[BLUE].x = panelinfoPrimaries[BLUE].x * scaleValue;
            panelinfoPrimaries[BLUE].y = panelinfoPrimaries[BLUE].y * scaleValue;

            //White point is fixed since nature of HDR display is engineered for
            //  D65 White
            panelinfoPrimaries[WHITE].x = 0.3127 * scaleValue;
            // The measured white is converted above but then replaced by the fixed D65 point
            // scaled to (3127, 3290), so panel info white never follows the measurement.
            panelinfoPrimaries[WHITE].y = 0.3290 * scaleValue;
            return panelinfoPrimaries;
        }

        /// <summary>
        /// Validation method for HDR Calibration
        /// </summary>
        /// <param name="HdrValidationResult"></param>
        /// <returns></returns>
        public Common.Status Validate(out ValidationData[] HdrValidationResult)
        {
            // Assigned first so the out parameter has a value on the early error return and when
            // an exception is caught.
            HdrValidationResult = null;
            IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status status = IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status.Failure;
            try
            {
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ValidatingCalibratedData);
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration: Validate");
                // Same setup sequence as the measurement flow. The || chain stops at the first
                // failing call, so later steps are not attempted, and any failure is reported as
                // ErrorMonitorComm.
                if (monitor.EnableHDRRun() != IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Status.Success ||
                       monitor.DisableHDRDemoMode() != Common.Status.Success ||
                       monitor.EnableHDRDemoMode() != Common.Status.Success ||
                       monitor.SetColorBypass() != Common.Status.Success ||
                       monitor.EnableInternalpattern(ThreePercentage) != Common.Status.Success ||
                       monitor.EnableMaxHDRBackLight() != Common.Status.Success
                       )
                {
                    logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration:Validate: initializing Failed!");
                    return Common.Status.ErrorMonitorComm;
                }

                HDRValidation hdrValidation = new HDRValidation();
                // Validates against the target stored by the last Calibrate call, not one built
                // fresh here.
                status = hdrValidation.PerformValidate(currentPresetSettings, out HdrValidationResult);

            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
                return Common.Status.Failure;
            }
            catch (ArgumentNullException e)
            {
                logger.LogException(e);
                return Common.Status.Failure;
            }

            catch (Exception e)
            {
                // Unlike Calibrate, unexpected exceptions are logged and then rethrown to the
                // caller after the finally block has cleaned up.
                logger.LogException(e);
                throw;
            }
            finally
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration: Validate: HDR calibration Validation Completed exiting HDR ");
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ExitHDRMode);
                monitor.DisableInternalPattern(ThreePercentage);
                monitor.DisableHDRDemoMode();
                monitor.DisableMaxHDRBackLight();
                // Validation teardown also recalls colour settings, a step Calibrate's teardown
                // does not take.
                monitor.RecallColorSettings();
                monitor.DisableHDRRun();
            }
            return status;
        }

        /// <summary>
        /// Save HDR adjustments
        /// </summary>
        /// <returns>Status</returns>
        private Common.Status SaveHDRAdjustment()
        {
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration:SaveHDRAdjustment");
            // The as cast yields null if monitor is not an HDRGLHubHandler, and the call then
            // throws NullReferenceException, which Calibrate's general handler turns into Failure.
            return (monitor as HDRGLHubHandler).SaveHDRAdjustment();
        }


        /// <summary>
        /// Upload panel info to monitor
        /// </summary>
        /// <param name="hDRcolorPrimaries">Panel info primaries</param>
        /// <returns></returns>
        private Common.Status UploadPanelInfo(Primary[] hDRcolorPrimaries, double maxLum, double minLum)
        {
            // Any failure from the monitor is reported as ErrorMonitorComm, whatever status the
            // handler returned.
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration:UploadPanelInfo");
            //Step 5: Populate panel info
            Common.Status status = (monitor as HDRGLHubHandler).UploadPanelInfo(maxLum,
                                                                                minLum,
                                                                                hDRcolorPrimaries);

            if (status != Common.Status.Success)
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration:UploadPanelInfo failed");
                return Common.Status.ErrorMonitorComm;
            }
            return status;
        }

        /// <summary>
        /// Gets deiced Max luminance
        /// </summary>
        /// <param name="maxLum"></param>
        /// <returns></returns>
        private static Common.Status GetMaxLuminance(out double maxLum)
        {
            // Shows the HDR white patch and takes one reading; its Y component is the luminance.
            // readXYZ.Y is copied even when the status is not Success, so callers must check the
            // status before using the value.
            maxLum = 0;
            XYZ readXYZ;
            Common.Status status = HDRCalibrationCore.HDRDisplayAndMeasure(ColorUtils.WhiteRgbHDR, out readXYZ, 1);

            maxLum = readXYZ.Y;
            return status;
        }

        /// <summary>
        /// Read Minimum Luminance for the panel
        /// </summary>
        /// <param name="minLum">Minimum Luminance of display</param>
        /// <returns></returns>
        private static Common.Status GetMinLuminance(out double minLum)
        {

            // Same as GetMaxLuminance but with the HDR black patch, so the result is the panel's
            // black level.
            minLum = 0;
            XYZ readXYZ;
            Common.Status status = HDRCalibrationCore.HDRDisplayAndMeasure(ColorUtils.BlackRgbHDR, out readXYZ, 1);

            minLum = readXYZ.Y;
            return status;
        }

        /// <summary>
        /// Upload HDR calibrated data to monitor
        /// </summary>
        /// <param name="Luts"></param>
        /// <returns></returns>
        private Common.Status UploadCalibData(ushort[][] Luts)
        {
            // Monitor-side failure becomes ErrorMonitorComm, and InvalidOperationException or
            // ArgumentNullException become Failure. Other exceptions propagate to Calibrate, which
            // logs them and returns Failure.
            try
            {
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.UploadHDRPanelGamma);
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration:UploadCalibData");

                if (SendPanelGamma(Luts) != Common.Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRCalibration:UploadCalibData Failed");
                    return Common.Status.ErrorMonitorComm;
                }

                return Common.Status.Success;              
            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
                return Common.Status.Failure;
            }
            catch (ArgumentNullException e)
            {
                logger.LogException(e);
                return Common.Status.Failure;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Send panel Gamma to monitor
        /// </summary>
        /// <param name="panelGamma">Panel gamma</param>
        /// <returns>Status</returns>
        private Common.Status SendPanelGamma(ushort[][] panelGamma)
        {
            //Send Data to monitor
            Common.Status status = (monitor as HDRGLHubHandler).UploadPanelGamma(panelGamma);

            // Like UploadPanelInfo, any non-success result is collapsed into ErrorMonitorComm.
            if (status != Common.Status.Success)
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration:SendPanelGamma failed");
                return Common.Status.ErrorMonitorComm;
            }
            return status;
        }
        /// <summary>
        /// Logs the measurement set for diagnostics: one row per grey level, then the measured
        /// colours, then their xy chromaticities.
        /// </summary>
        private void DumpMeasurements(HDRMeasurements meas)
        {
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDR Measurements Dump");
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "---------------------------------");
            var primaries = meas.ColorMeas;
            for (int i = 0; i < meas.NumMeas; i++)
            {
                // The level is printed three times as R,G,B columns, each right-aligned to width
                // 4, followed by X, Y and Z to three decimals in width 12. For example level 512
                // with Y 123.4567 gives " 512, 512, 512, … ,     123.457, …".
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"{meas.HDRLevels[i],4},{meas.HDRLevels[i],4},{meas.HDRLevels[i],4},{meas.Meas[i].X,12:0.000},{meas.Meas[i].Y,12:0.000},{meas.Meas[i].Z,12:0.000}");
            }
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"R,{primaries[RED].X,12:0.000},{primaries[RED].Y,12:0.000},{primaries[RED].Z,12:0.000}");
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"G,{primaries[GREEN].X,12:0.000},{primaries[GREEN].Y,12:0.000},{primaries[GREEN].Z,12:0.000}");
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"B,{primaries[BLUE].X,12:0.000},{primaries[BLUE].Y,12:0.000},{primaries[BLUE].Z,12:0.000}");
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"W,{primaries[WHITE].X,12:0.000},{primaries[WHITE].Y,12:0.000},{primaries[WHITE].Z,12:0.000}");
            // Reads index 4 as well, so ColorMeas needs at least five entries, or this line throws
            // IndexOutOfRangeException.
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"B,{primaries[4].X,12:0.000},{primaries[4].Y,12:0.000},{primaries[4].Z,12:0.000}");


            // Print measured primaries
            Primary r = ColorUtils.Xyz2xy(primaries[RED]);
            Primary g = ColorUtils.Xyz2xy(primaries[GREEN]);
            Primary b = ColorUtils.Xyz2xy(primaries[BLUE]);
            Primary w = ColorUtils.Xyz2xy(primaries[WHITE]);

            StringBuilder primariesBuf = new StringBuilder();
            primariesBuf.Append($"Panel native : R({r.x:0.0000},{r.y:0.0000}) ");
            primariesBuf.Append($"G({g.x:0.0000},{g.y:0.0000}) ");
            primariesBuf.Append($"B({b.x:0.0000},{b.y:0.0000}) ");
            primariesBuf.Append($"W({w.x:0.0000},{w.y:0.0000})");
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, primariesBuf.ToString());
            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "-----------------Measurements Dump Complete-----------------");
        }
        /// <summary>
        /// Measurements performed here
        /// </summary>
        /// <param name="hDRcolorSpaceData">desired primaries to calculate filters</param>
        /// <param name="measurements">Primaries actually measured</param>
        /// <returns></returns>
        private Common.Status RegularMeasurementFlow(ref ColorspaceData hDRcolorSpaceData, out HDRMeasurements measurements)
        {
            // Created up front so the out parameter is assigned before any early error return.
            measurements = new HDRMeasurements();
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalibrationInitializing);

            logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "HDRCalibration: RegularMeasurementFlow");
            //Step 1: Initializing Calibration, while doing initializing, make sure reading 3% pattern successfully, 
            //               if failed to read or no response from monitor, exit HDR run with error status
            if (monitor.EnableHDRRun() != Common.Status.Success ||
               monitor.DisableHDRDemoMode() != Common.Status.Success ||
               monitor.EnableHDRDemoMode() != Common.Status.Success ||
               monitor.SetColorBypass() != Common.Status.Success ||
               monitor.EnableInternalpattern(ThreePercentage) != Common.Status.Success ||
               monitor.EnableMaxHDRBackLight() != Common.Status.Success
               )
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration: Calibration initializing Failed!");
                return Common.Status.ErrorMonitorComm;
            }

            //Step 3. Fetch Factory Measurements
            byte correctionLevel = 1;
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.FetchFactoryMeasurements);

            Common.Status status;
            double maxLum;
            status = GetMaxLuminance(out maxLum);
            if (status != Common.Status.Success)
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "HDRCalibration: RegularMeasurementFlow: Error in reading max luminance ");
                return status;
            }
            // Cast truncates the measured peak, e.g. 612.8 cd/m² becomes 612, and this integer
            // becomes the target luminance used by the core calculation.
            hDRcolorSpaceData.Luminance = (int)maxLum;
            HDRCalibrationCore hdr_core = core as HDRCalibrationCore;
            // First measurement pass at correction level 1.
            status = hdr_core.CalibrationMeasurementsHDR(measurements, correctionLevel);
            if (status != Common.Status.Success)
            {
                logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, $"CalibrationMeasurementsHDR failed {status}");
                return status;
            }

            //Step 4: Measure save calibration
          
            measurements = new HDRMeasurements();

            // A new object replaces the first pass's results, so only this second pass at
            // correction level 2 reaches the caller. A failure here returns without its own log
            // entry.
            status = hdr_core.CalibrationMeasurementsHDR(measurements, correctionLevel+1);
            if (status != Common.Status.Success)
            {
                return status;
            }
            return Common.Status.Success;
        }

        /// <summary>
        /// Method to initialize ColorspaceData 
        /// </summary>
        /// <returns></returns>
        private static ColorspaceData InitilizeHDRColorSpaceData()
        {
            // Builds the calibration target: the primaries are set up first, then gamma and the xy
            // targets are filled in. Luminance is left for RegularMeasurementFlow to set from the
            // measured peak.
            ColorspaceData hDRcolorSpaceData;
            hDRcolorSpaceData = new ColorspaceData();
            hDRcolorSpaceData.InitializePrimaries();
            // Sets up indexes 0 to 3 so the RED through WHITE writes below have entries to fill.
            for (int i = 0; i < PrimaryCount; i++)
                hDRcolorSpaceData.SetPrimaries(i);
            var primaries = hDRcolorSpaceData.Primaries;

            /*Set Gamma value*/
            hDRcolorSpaceData.Gamma = 2.2;

            /* Set panel defined Chromaticities */
            primaries[RED].x = 0.7080;
            primaries[RED].y = 0.2920;

            primaries[GREEN].x = 0.1700;
            primaries[GREEN].y = 0.7970;

            primaries[BLUE].x = 0.1310;
            primaries[BLUE].y = 0.0460;

            // The white target is the same D65 point that GetScaledPanelInfo forces into the panel
            // info.
            primaries[WHITE].x = 0.3127;
            primaries[WHITE].y = 0.3290;
            return hDRcolorSpaceData;
        }
    }
}
