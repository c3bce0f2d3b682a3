/*
 * Drives a monitor colour calibration from start to finish, and then lets the result be validated
 * and turned into an ICC profile. Calibrate runs DoMonitorCalibration, which loads the selected
 * preset and gets grey and primary measurements in one of two ways: live with a puck through
 * RegularMeasurementFlow, or from the monitor's stored values through GetStoredMeasurements. It
 * hands them to the shared CalibrationCore for the LUT and matrix calculation, uploads the
 * results, sets luminance and saves to NVRAM. Every monitor call goes through the
 * ICalibrationHandler captured at construction. Most helpers return a Status, and anything other
 * than Success stops the caller. The pattern generator is switched on for measuring or validating
 * and switched off again before uploading, saving and returning.
 */
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    using System;
    using System.Diagnostics.Tracing;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using Common;
    using ColorPrimary;
    using global::IXVEVO.ExternalControl.Log;
    using Helper;
    using Model;
    using Monitor;
    using CalibrationsData;
    using Interfaces;
    using global::IXVEVO.ExternalDisplayControl.Enumerations;

    public class Calibration
    {
        /// <summary>
        /// Taken from the CalibrationLogger singleton, so all instances write through the same
        /// logger.
        /// </summary>
        public readonly ILogger logger;

        /// <summary>
        /// Runs the measurement passes and the LUT and matrix calculation, and carries the
        /// IsPuckLess flag that DoMonitorCalibration sets for each run.
        /// </summary>
        internal readonly CalibrationCore core;
        /// <summary>
        /// Copied from the static CalibrationOptions.displayHandler when the object is built, so
        /// that handler must be set before construction; ApproximateLuminance is the one place that
        /// reads the static handler directly instead.
        /// </summary>
        public readonly ICalibrationHandler monitor;

        /// <summary>
        /// Curve used by ApproximateLuminance when the model reports MonitorModel.Z25xs; it is
        /// searched from the start and the index of an entry is what gets returned as the panel
        /// setting.
        /// </summary>
        private readonly ushort[] LumCurveZ25xs =
        {
            47, 48, 50, 50, 52, 54, 56, 58, 59, 59, 61, 63, 65, 67, 67, 68, 70, 72, 74, 74, 75, 77, 79, 81, 83, 83, 84, 86,
            88, 90, 90, 92, 93, 95, 97, 99, 99, 100, 102, 104, 106, 106, 107, 109, 111, 113, 113, 115, 116, 118, 120, 122,
            122, 123, 125, 127, 129, 129, 130, 132, 134, 135, 137, 137, 139, 141, 142, 144, 144, 146, 148, 149, 151, 153,
            153, 155, 156, 158, 160, 160, 161, 163, 165, 167, 167, 168, 170, 172, 174, 175, 175, 177, 179, 180, 182, 182,
            184, 185, 187, 189, 191, 191, 192, 194, 196, 198, 198, 199, 201, 203, 204, 206, 206, 208, 209, 211, 213, 213,
            214, 216, 218, 219, 221, 221, 223, 225, 226, 228, 228, 230, 231, 233, 235, 236, 236, 238, 240, 241, 243, 243,
            245, 246, 248, 250, 251, 251, 253, 255, 256, 258, 260, 260, 261, 263, 265, 266, 266, 268, 270, 271, 273, 275,
            275, 276, 278, 280, 281, 283, 283, 285, 286, 288, 290, 290, 291, 293, 294, 296, 298, 298, 299, 301, 303, 304,
            306, 306, 308, 309, 311, 312, 312, 314, 316, 317, 319, 320, 320, 322, 324, 325, 327, 327, 329, 330, 332, 333,
            335, 335, 337, 338, 340, 341, 343, 343, 345, 346, 348, 349, 349, 351, 353, 354, 356, 357, 357, 359, 361, 362,
            364, 365, 365, 367, 369, 370, 372, 372, 373, 375, 376, 378, 380, 380, 381, 383, 384, 386, 388, 388, 389, 391,
            392, 394, 394, 395, 397, 398
        };

        /// <summary>
        /// Curve used by ApproximateLuminance for every model other than Z25xs, searched the same
        /// way as LumCurveZ25xs.
        /// </summary>
        private readonly ushort[] LumCurveZ27xs =
        {
            63, 66, 66, 69, 69, 71, 74, 74, 77, 79, 79, 82, 82, 85, 88, 88, 90, 93, 93, 95, 95, 98, 101, 101, 103, 103, 106,
            108, 108, 111, 114, 114, 116, 116, 119, 122, 122, 124, 127, 127, 130, 130, 132, 135, 135, 138, 138, 140, 143, 143,
            145, 148, 148, 150, 150, 153, 156, 156, 158, 161, 161, 164, 164, 166, 169, 169, 171, 171, 174, 177, 177, 179, 182,
            182, 184, 184, 187, 189, 189, 192, 194, 194, 197, 197, 199, 202, 202, 204, 207, 207, 210, 210, 212, 215, 215, 217,
            217, 220, 222, 222, 225, 227, 227, 230, 230, 232, 235, 235, 237, 240, 240, 242, 242, 245, 247, 247, 250, 250, 252,
            255, 255, 257, 260, 260, 262, 262, 264, 267, 267, 269, 272, 272, 274, 274, 277, 279, 279, 282, 284, 284, 286, 286,
            289, 292, 292, 294, 296, 296, 299, 299, 301, 304, 304, 306, 308, 308, 311, 313, 313, 316, 316, 318, 320, 320, 323,
            325, 325, 328, 328, 330, 333, 333, 335, 337, 337, 340, 340, 342, 345, 345, 347, 349, 349, 352, 352, 354, 357, 357,
            359, 361, 361, 364, 364, 366, 369, 369, 371, 373, 373, 376, 376, 378, 380, 380, 383, 385, 385, 387, 390, 390, 392,
            392, 394, 397, 397, 399, 401, 401, 404, 404, 406, 408, 408, 411, 413, 413, 415, 415, 418, 420, 420, 422, 425, 425,
            427, 427, 429, 431, 431, 434, 436, 436, 438, 438, 441, 443, 443, 445, 448, 448, 450, 450, 452, 455, 454, 457
        };

        /// <summary>
        /// Builds its own CalibrationCore; the calling thread's UI culture is set to the culture
        /// named by CurrentCulture so resource lookups follow the formatting culture.
        /// </summary>
        public Calibration()
        {
            core = new CalibrationCore();
            logger = CalibrationLogger.Instance.Logger;
            monitor = CalibrationOptions.displayHandler;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
        }

        /// <summary>
        /// Lets the caller supply the CalibrationCore; otherwise the setup is the same as the
        /// parameterless constructor.
        /// </summary>
        public Calibration(CalibrationCore core)
        {
            this.core = core;
            logger = CalibrationLogger.Instance.Logger;
            monitor = CalibrationOptions.displayHandler;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
        }

        /// <summary>
        /// Public entry point. Exceptions that reach here are logged and become Failure with both
        /// outputs zeroed. panelWhite and panelBlack are the measured Y of the white and black
        /// patches, and they stay zero unless the whole run succeeded.
        /// </summary>
        public Status Calibrate(out double panelWhite, out double panelBlack, bool isPuckLess = false)
        {
            try
            {
                var status = DoMonitorCalibration(out panelWhite, out panelBlack, isPuckLess);
                // Restores the thread UI culture after the run, matching what the constructors
                // set.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
                // Runs on every normal return, failures included, so an early exit inside
                // DoMonitorCalibration does not leave the internal pattern showing.
                DisablePatternGenerator();

                if (status == Status.Success)
                    logger.WriteLog(EventLevel.Informational, "Calibration success");
                else
                    logger.WriteLog(EventLevel.Critical, string.Format("Calibration failed {0}", status));

                return status;
            }
            catch (ArgumentException argEx)
            {
                panelWhite = 0;
                panelBlack = 0;
                logger.LogException(argEx);
                return Status.Failure;
            }
            catch (InvalidOperationException invEx)
            {
                panelWhite = 0;
                panelBlack = 0;
                logger.LogException(invEx);
                return Status.Failure;
            }
            catch (Exception ex)
            {
                panelWhite = 0;
                panelBlack = 0;
                logger.LogException(ex);
                return Status.Failure;
            }
        }

        /// <summary>
        ///     Do Monitor Factory Calibration
        /// </summary>
        private Status DoMonitorCalibration(out double panelWhite, out double panelBlack, bool isPuckLess)
        {
            // Steps run in a fixed order and stop at the first Status that is not Success:
            // validate preset, measure, calculate, upload, set luminance, finalize. Both outputs
            // start at zero, so every early return leaves them there.
            logger.WriteLog(EventLevel.Informational, "Entering DoMonitorCalibration()");
            panelWhite = 0;
            panelBlack = 0;

            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
                // Stored on the shared core before any measuring or calculation call is made
                // through it.
                core.IsPuckLess = isPuckLess;
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalibrationInitializing);
                var csData = ColorPrimaries.GetSelectedCalibrationData();
                // LogColorSpaceData and ValidateCsParams both index Primaries[0] to [3]; a shorter
                // array throws here and ends as Failure through the generic catch below.
                LogColorSpaceData(csData);
                // An invalid preset fails the run with ErrorInvalidParam before any monitor
                // setting has been changed.
                if (!ValidateCsParams(csData))
                {
                    logger.WriteLog(EventLevel.Critical, "Invalid preset configuration");
                    return Status.ErrorInvalidParam;
                }

                Status status;
                Measurements measurements;
                if (!isPuckLess)
                {
                    status = RegularMeasurementFlow(csData, out measurements);
                }
                else
                {
                    // Puck-less runs skip live measuring and read the measurements kept in the
                    // monitor.
                    CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus
                        .FetchFactoryMeasurements);
                    status = GetStoredMeasurements(out measurements);
                }

                // A failing measurement status is returned unchanged, so the caller sees
                // ErrorMonitorComm or the core's own status rather than Failure.
                if (status != Status.Success) return status;
                DumpMeasurements(measurements);

                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus
                    .CalculatingLUTs);
                // Turns the preset targets and the measurements into a matrix, a pre-LUT array and
                // a jagged post-LUT array, which UploadCalibData then sends.
                status = core.CalibrationCalculation(csData.Primaries, csData.Gamma, csData.Luminance, measurements,
                    out var matrix, out var preLuts, out var postLuts);
                if (status != Status.Success) return status;

                status = UploadCalibData(preLuts, postLuts, matrix, csData.PresetNumber, csData.Primaries,
                    csData.Gamma, csData.Luminance, csData.PresetName, csData.NeedPresetUpdate);
                if (status != Status.Success) return status;
                // With a puck, the luminance setting is found by measuring; without one it is
                // looked up from a model curve. In the puck-less case, failures are only logged,
                // so the run still reaches Finalize.
                if (!isPuckLess)
                {
                    status = ManageLuminance(csData.Luminance);
                    if (status != Status.Success) return status;
                }
                else
                {
                    // Maps the target nits to a panel setting from the curve, with no measurement.
                    var mLum = ApproximateLuminance(csData.Luminance);
                    if (SetCalibratedLuminance(mLum) != Status.Success)
                        logger.WriteLog(EventLevel.Error, string.Format("SetCalibratedLuminance failed {0}", status));

                    if (SetPanelLuminance(mLum) != Status.Success)
                        logger.WriteLog(EventLevel.Error, string.Format("SetPanelLuminance failed {0}", status));
                }

                status = Finalize(csData.PresetNumber);
                if (status != Status.Success) return status;

                // Index 3 is the white patch and index 4 the black one, which DumpMeasurements
                // labels W and B; puck-less runs copy them from the last and first grey levels.
                panelWhite = measurements.ColorMeas[3].Y;
                panelBlack = measurements.ColorMeas[4].Y;

                return status;
            }
            catch (ArgumentNullException nullEx)
            {
                logger.LogException(nullEx);
                return Status.Failure;
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                return Status.Failure;
            }
        }

        /// <summary>
        /// Get the Calibration Measurements data from NVRAM
        /// </summary>
        private Status GetStoredMeasurements(out Measurements measurements)
        {
            // Reads one measurement per fixed grey level, then the red, green and blue patches.
            // Any negative return from GetMeasurement stops with Failure and leaves the object
            // partly filled.
            measurements = new Measurements();
            for (var i = 0; i < measurements.FixedGsPatterns.Length; i++)
            {
                var pattern = measurements.FixedGsPatterns[i];
                // Converts an 8-bit level to the 0 to 32 range passed to GetMeasurement: 128
                // becomes 16 and 248 becomes 31. 255 is mapped to 32 directly, because 255 >> 3
                // would give 31 and collide with 248.
                pattern = pattern != 255 ? (byte)(pattern >> 3) : (byte)32;
                // The second argument is 3 for every grey level here, and 0, 1 and 2 for the
                // colour patches below, which are all read at level 32.
                if (monitor.GetMeasurement(ref measurements.Meas[i], 3, pattern) < 0)
                    return Status.Failure;

                // Levels keeps the unshifted 8-bit value, which is what DumpMeasurements prints.
                measurements.Levels[i] = measurements.FixedGsPatterns[i];
            }

            // Fetch Color Measurements
            if (monitor.GetMeasurement(ref measurements.ColorMeas[0], 0, 32) < 0)
                return Status.Failure;

            if (monitor.GetMeasurement(ref measurements.ColorMeas[1], 1, 32) < 0)
                return Status.Failure;

            if (monitor.GetMeasurement(ref measurements.ColorMeas[2], 2, 32) < 0)
                return Status.Failure;

            // Black and white are not read separately; they reuse the first and last grey-level
            // entries.
            measurements.ColorMeas[4] = measurements.Meas[0];
            measurements.ColorMeas[3] = measurements.Meas[measurements.FixedGsPatterns.Length - 1];

            // NumMeas bounds the per-level loop in DumpMeasurements.
            measurements.NumMeas = measurements.FixedGsPatterns.Length;

            return Status.Success;
        }

        /// <summary>
        /// Regular Measurement flow with puck
        /// </summary>
        private Status RegularMeasurementFlow(ColorspaceData presetConfig, out Measurements measurements)
        {
            // 1. Translate to factory
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalibrationInitializing);
            // A failure in switching to native mode, maximum brightness, full-range RGB or the
            // internal pattern stops the flow with ErrorMonitorComm; the || chain makes no further
            // calls after the first failure.
            measurements = new Measurements();
            if (SetNativePerformance() != Status.Success ||
                SetMaxLuminance() != Status.Success ||
                SetFullRangeRgb() != Status.Success ||
                EnablePatternGenerator() != Status.Success)
            {
                return Status.ErrorMonitorComm;
            }

            // 2. Measure 255
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ReadingMeasurements);
            // The first pass aims above the preset, for example 250 / 0.90 = 277.78 nits for a
            // 250-nit target; a failed luminance search is only logged.
            var clum = presetConfig.Luminance / 0.90;
            var status = CalibrateLuminance(clum, ColorUtils.WhiteRgb);
            if (status != Status.Success)
                logger.WriteLog(EventLevel.Error, string.Format("CalibrateLuminance failed {0}", status));

            // Perform Pre Calibration flow
            status = core.CalibrationMeasurements(measurements, 1);
            // A failed first measurement pass ends the flow with that pass's status.
            if (status != Status.Success)
                return status;

            // The first pass yields a corrected white RGB, and luminance is then tuned to the
            // exact preset target while that white is shown.
            var newWhite = core.PreCalibrationCalculation(presetConfig.Primaries, presetConfig.Luminance, measurements);
            status = CalibrateLuminance(presetConfig.Luminance, newWhite);
            if (status != Status.Success)
                logger.WriteLog(EventLevel.Error, string.Format("CalibrateLuminance failed {0}", status));

            // Perform Main Calibration flow
            measurements = new Measurements();
            // The main pass measures into a fresh object, so the caller only ever receives the
            // second pass's data.
            status = core.CalibrationMeasurements(measurements, 2);

            if (status != Status.Success)
                return status;

            return Status.Success;
        }

        /// <summary>
        /// Validation
        /// </summary>
        public Status Validate(double panelWhite, double panelBlack, out ValidationData[] valResult, out PresetConfig presetConfig)
        {
            // Uses the currently selected preset. The return values of the RGB and
            // pattern-generator calls are ignored, so only PerformValidation's status comes back.
            SetFullRangeRgb();
            EnablePatternGenerator();
            var presetData = ColorPrimaries.GetSelectedCalibrationData();
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ValidatingCalibratedData);
            var factoryValidation = new Validation();
            // Validates against the preset targets plus the panel white and black that Calibrate
            // reported; both validation methods pass false for the flag.
            var status = factoryValidation.PerformValidation(presetData.Primaries, presetData.Luminance,
        presetData.Gamma, panelWhite, panelBlack, false, out valResult);
            DisablePatternGenerator();

           
            // The returned PresetConfig takes luminance and gamma from presetData, but takes its
            // name from CalibrationData.PresetName.
            presetConfig = new PresetConfig() {
                Luminance = presetData.Luminance,
                Gamma = presetData.Gamma,
                PresetName=CalibrationData.PresetName
            };
            
            // Only x and y of each entry are copied, in Primaries order, which lets
            // ValidateCalibration rebuild a Primary array from this list.
            var primaryColors = new System.Collections.Generic.List<PrimaryColors>();
            foreach(var item in presetData.Primaries)
            {
                var primaryColor = new PrimaryColors();
                primaryColor.x = item.x;
                primaryColor.y = item.y;
                primaryColors.Add(primaryColor);
            }
            presetConfig.PrimaryColors = primaryColors;
            return status;
        }

        /// <summary>
        /// Validation
        /// </summary>
        public Status ValidateCalibration(CalibrationValidationData calibrationValidationData, out ValidationData[] valResult)
        {
            try
            {
                // Same sequence as Validate, but with targets from a PresetConfig passed in, such
                // as the one Validate returns. Only CalibrationException and ArgumentException are
                // caught here; other exceptions reach the caller.
                SetFullRangeRgb();
                EnablePatternGenerator();
                var factoryValidation = new Validation();
                // A null argument gives Failure with an empty result array.
                if (calibrationValidationData == null)
                {
                    logger.WriteLog(EventLevel.Error, "Calibration validation data  is null");
                    valResult = System.Array.Empty<ValidationData>();
                    return Status.Failure;
                }
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ValidatingCalibratedData);
                // The Primary array is sized from the list and filled element by element with x
                // and y, keeping the list order.
                var primaries = new Primary[calibrationValidationData.presetConfig.PrimaryColors.Count];

                for (int i = 0; i < calibrationValidationData.presetConfig.PrimaryColors.Count; i++)
                {
                    primaries[i].x = calibrationValidationData.presetConfig.PrimaryColors[i].x;
                    primaries[i].y = calibrationValidationData.presetConfig.PrimaryColors[i].y;
                }
            
                var status = factoryValidation.PerformValidation(primaries, calibrationValidationData.presetConfig.Luminance,
                calibrationValidationData.presetConfig.Gamma, calibrationValidationData.panelWhite, calibrationValidationData.panelBlack, false, out valResult);
                DisablePatternGenerator();

            
                return status;

            }
            catch (CalibrationException cEx)
            {
                valResult = System.Array.Empty<ValidationData>();

                logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, cEx);
                return Status.Failure;
            }
            catch (ArgumentException aEx)
            {
                valResult = System.Array.Empty<ValidationData>();
                calibrationValidationData = new CalibrationValidationData();
                logger.LogException("Argument Exception occurred from " + MethodBase.GetCurrentMethod().Name, aEx);
                return Status.Failure;
            }
        }
        /// <summary>
        ///     Create ICC Profile for the monitor
        /// </summary>
        /// <param name="panelWhite">Panel white</param>
        /// <param name="panelBlack">Panel Black</param>
        /// <param name="isPuckLess">If the monitor is puck less monitor/ not</param>
        public bool CreateIccProfile(double panelWhite, double panelBlack, bool isPuckLess)
        {
            // Returns false without touching the monitor when CheckForIccProfile reports false;
            // otherwise it returns CreateICCProfile's result. The pattern generator is toggled
            // only for puck calibration, matching the isPuckLess flag given to the creator.
            var creator = new ICCProfileCreator();
            var isSuccess = false;
            if (creator.CheckForIccProfile())
            {
                if (!isPuckLess)
                    EnablePatternGenerator();

                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CreatingICCProfile);
                isSuccess = creator.CreateICCProfile(panelWhite, panelBlack, isPuckLess);
                if (!isPuckLess)
                    DisablePatternGenerator();
            }

            return isSuccess;
        }

        private Status Finalize(byte preset)
        {
            // Saves and activates the calibration: pattern generator off, 2 s wait, SaveToNVRAM,
            // 17 s wait, then switch to the preset and wait 3 s. The call therefore blocks the
            // thread for at least 22 s, and each failing step maps to ErrorMonitorComm.
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.SavingCalibrationData);
            StatusUpdate.StatusUpdateState = StatusUpdate.State.SaveNV;
            logger.WriteLog(EventLevel.Informational, "Entering Finalize");
            if (DisablePatternGenerator() != Status.Success)
                return Status.ErrorMonitorComm;

            Thread.Sleep(2000);
            if (monitor.SaveToNVRAM() != Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "Save failed");
                return Status.ErrorMonitorComm;
            }

            Thread.Sleep(17000);

            // Selected only after the save succeeded, using the same preset number the data was
            // uploaded to.
            if (SwitchColorSpace(preset) != Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "SwitchColorSpace failed");
                return Status.ErrorMonitorComm;
            }

            Thread.Sleep(3000);
            return Status.Success;
        }

        /// <summary>
        ///     Send calibrated data to the factory program.
        /// </summary>
        private Status SendLutsAndMatrix(ushort[] preLuts, ushort[][] postLuts, ushort[,] matrix)
        {
            try
            {
                // LUTs are sent first; if their upload fails, the matrix is never sent.
                var status = monitor.UploadLuts(preLuts, postLuts);
                if (status != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "SendLutsAndMatrix failed");
                    return Status.ErrorMonitorComm;
                }

                // The matrix is flattened row by row: for a 3x3 matrix, m[0..2] is row 0, m[3..5]
                // is row 1 and m[6..8] is row 2. matrix.Length counts every element, so m has
                // exactly one slot per entry.
                var m = new ushort[matrix.Length];
                var k = 0;

                for (var i = 0; i < matrix.GetLength(0); i++)
                for (var j = 0; j < matrix.GetLength(1); j++)
                    m[k++] = matrix[i, j];

                // UploadMatrix reports a bool rather than a Status, and false maps to
                // ErrorMonitorComm.
                if (!monitor.UploadMatrix(m))
                    return Status.ErrorMonitorComm;


                return Status.Success;
            }
            catch (InvalidOperationException objectEx)
            {
                logger.LogException(objectEx);
                return Status.Failure;
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                logger.LogException(argEx);
                return Status.Failure;
            }
            catch (IndexOutOfRangeException indexEx)
            {
                logger.LogException(indexEx);
                return Status.Failure;
            }
            catch (Exception e)
            {
                logger.LogException(e);
                return Status.Failure;
            }
        }

        private Status CalibrateLuminance(double target, RGB white)
        {
            var cal0 = 0.0;
            // Runs the search but discards the setting it found; the panel keeps whatever level
            // the search last wrote through MeasureLuminance.
            return CalibrateLuminance(target, white, ref cal0);
        }

        private Status CalibrateLuminance(double target, RGB white, ref double calLum)
        {
            // Finds the panel setting whose measured Y is closest to target nits and returns it
            // through calLum, whose incoming value is overwritten. The search starts at half the
            // target and rescales the setting by target over measured Y, clamped to the monitor's
            // min and max. It stops at an error under 0.5 nit, an unchanged setting, or after 16
            // measurements, then tries one step below and one step above.
            var max = monitor.GetMaxLuminance();
            var min = monitor.GetMinLuminance();
            var deltaMin = 0.0;
            var count = 0;
            // For a 200-nit target, the search starts at setting 100.
            calLum = Math.Truncate(target * 0.5);
            var outXYZ = new XYZ();
            while (true)
            {
                if (count > 15)
                {
                    logger.WriteLog(EventLevel.Informational,
                        string.Format("Count exceeded c={0} {1:0.##}", calLum, outXYZ.Y));
                    break;
                }

                var status = MeasureLuminance((ushort)calLum, white, out outXYZ);
                if (status != Status.Success)
                    return status;

                logger.WriteLog(EventLevel.Informational, string.Format("For {0} got {1:0.##} nits", calLum, outXYZ.Y));
                deltaMin = Math.Abs(outXYZ.Y - target);
                if (deltaMin < .5)
                {
                    logger.WriteLog(EventLevel.Informational,
                        string.Format("Low Delta. Val={0} Y={1:0.##}, Delta={2:0.###}", calLum, outXYZ.Y, deltaMin));
                    break;
                }

                var cLum = calLum;
                // Example: setting 100 measured at 80 nits for a 200-nit target gives trunc(100 *
                // 200 / 80) = 250, which treats measured nits as proportional to the setting.
                calLum = Math.Truncate(calLum * target / outXYZ.Y);
                calLum = calLum < min ? min : calLum;
                calLum = calLum > max ? max : calLum;
                // Truncation or clamping can give the same setting again; measuring it would give
                // no new information, so the loop ends.
                if (calLum == cLum)
                {
                    logger.WriteLog(EventLevel.Informational,
                        string.Format("Same value. Val={0} Y={1:0.##}, Delta={2:0.###}", calLum, outXYZ.Y, deltaMin));
                    break;
                }

                count += 1;
            }

            // Neighbours are checked because truncation can leave the best setting one step away.
            // cLower is only measured when calLum is at least 1, and cHigher only when it stays
            // below max.
            var cLower = (ushort)(calLum - 1);
            var cHigher = (ushort)(calLum + 1);

            if (calLum >= 1 && MeasureLuminance(cLower, white, out outXYZ) == Status.Success)
            {
                var deltaLower = Math.Abs(outXYZ.Y - target);
                if (deltaLower < deltaMin)
                {
                    logger.WriteLog(EventLevel.Informational,
                        string.Format("Use lower. Val={0} Y={1:0.##} Delta={2:0.###}", cLower, outXYZ.Y, deltaLower));
                    calLum = cLower;
                    // deltaMin is updated so the higher neighbour must also beat the lower one to
                    // be chosen.
                    deltaMin = deltaLower;
                }
            }

            if (cHigher < max && MeasureLuminance(cHigher, white, out outXYZ) == Status.Success)
            {
                var deltaHigher = Math.Abs(outXYZ.Y - target);
                if (deltaHigher < deltaMin)
                {
                    logger.WriteLog(EventLevel.Informational,
                        string.Format("Use higher. Val={0} Y={1:0.##} Delta={2:0.###}", cHigher, outXYZ.Y,
                            deltaHigher));
                    calLum = cHigher;
                }
            }

            // Returns Success even when the 16-measurement limit ended the loop or a neighbour
            // measurement failed; only a failed measurement inside the loop returns another
            // status.
            return Status.Success;
        }

        private Status MeasureLuminance(ushort luminance, RGB white, out XYZ measurement)
        {
            // Writes the setting to the panel, then shows the given RGB and measures it through
            // the static CalibrationCore.DisplayAndMeasure; a failed write gives ErrorMonitorComm
            // with an empty XYZ.
            var status = SetPanelLuminance(luminance);
            if (status != Status.Success)
            {
                measurement = new XYZ();
                return Status.ErrorMonitorComm;
            }

            return CalibrationCore.DisplayAndMeasure(white, out measurement, 1);
        }

        private Status SetCalibratedLuminance(int lum)
        {
            return monitor.SetCalibratedLuminance(lum);
        }

        private Status UploadCalibData(ushort[] preLuts, ushort[][] postLuts, ushort[,] matrix, int preset,
            Primary[] primaries, double gamma, int luminance, string presetName, bool updateCsData)
        {
            try
            {
                // Writes into the target preset in this order: pattern generator off, 1 s wait,
                // select the preset, optionally rewrite its colour-space definition, native mode,
                // SetMStarCalFlow, and finally the LUTs and matrix. Any failing step returns
                // ErrorMonitorComm, and exceptions become Failure.
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.UploadingCalibrationData);
                logger.WriteLog(EventLevel.Informational, "Entering UploadCalibData");
                if (DisablePatternGenerator() != Status.Success)
                    return Status.ErrorMonitorComm;

                Thread.Sleep(1000);

                if (SwitchColorSpace(preset) != Status.Success)
                    return Status.ErrorMonitorComm;

                // The colour-space definition is rewritten only when the preset data asks for it.
                // Indices 0 to 2 are sent as the red, green and blue primaries and index 3 as the
                // white point.
                if (updateCsData)
                {
                    if (monitor.SetXYPrimaries(primaries[0].x, primaries[0].y, primaries[1].x, primaries[1].y,
                            primaries[2].x, primaries[2].y) != Status.Success)
                        return Status.ErrorMonitorComm;

                    if (monitor.SetWhitePointXY(primaries[3].x, primaries[3].y) != Status.Success)
                        return Status.ErrorMonitorComm;

                    if (monitor.SetGammaValue(gamma) != Status.Success)
                        return Status.ErrorMonitorComm;

                    if (monitor.SetTargetLuminance(luminance) != Status.Success)
                        return Status.ErrorMonitorComm;

                    // A null or empty preset name ends the upload with ErrorMonitorComm before the
                    // name is sent; by then the primaries, white point, gamma and target luminance
                    // have already been written.
                    if (string.IsNullOrEmpty(presetName))
                        return Status.ErrorMonitorComm;

                    if (!monitor.SetColorSpaceName(presetName))
                        return Status.ErrorMonitorComm;
                }

                if (SetNativePerformance() != Status.Success)
                    return Status.ErrorMonitorComm;

                if (SetMStarCalFlow() != Status.Success)
                    return Status.ErrorMonitorComm;

                if (SendLutsAndMatrix(preLuts, postLuts, matrix) != Status.Success)
                    return Status.ErrorMonitorComm;

                return Status.Success;
            }
            catch (InvalidOperationException ope)
            {
                logger.LogException(ope);
                return Status.Failure;
            }
            catch (ArgumentNullException nullEx)
            {
                logger.LogException(nullEx);
                return Status.Failure;
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                return Status.Failure;
            }
        }

        /// <summary>
        ///     Enable pattern
        /// </summary>
        public Status EnablePatternGenerator()
        {
            // Argument 1 switches the internal pattern on; DisablePatternGenerator passes 0.
            return monitor.EnableInternalPattern(1);
        }

        /// <summary>
        ///     Disable pattern generator
        /// </summary>
        public Status DisablePatternGenerator()
        {
            return monitor.EnableInternalPattern(0);
        }

        public Status SetPanelLuminance(ushort luminance)
        {
            return monitor.SetPanelLuminance(luminance);
        }

        private Status SwitchColorSpace(int presetNumber)
        {
            return monitor.SetColorSpacePresetNumber(presetNumber);
        }

        private Status SetNativePerformance()
        {
            return monitor.SetNativePerformance();
        }

        private Status SetMStarCalFlow()
        {
            return monitor.SetMStarCalFlow();
        }

        private Status SetMaxLuminance()
        {
            return monitor.SetMaxBrightness();
        }

        private Status SetFullRangeRgb()
        {
            return monitor.SetFullRangeRgb();
        }

        /// <summary>
        ///     Calibrate luminance
        /// </summary>
        private Status ManageLuminance(int target)
        {
            // Tunes luminance to the target with a white pattern, then stores the found setting
            // both as the calibrated luminance and as the current panel luminance. Failures in
            // these steps are only logged, so the method returns Success unless enabling the
            // pattern generator fails.
            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.LuminanceCalibration);
            logger.WriteLog(EventLevel.Informational, "Entering ManageLuminance");
            if (EnablePatternGenerator() != Status.Success)
                return Status.ErrorMonitorComm;

            var calLum = (double)target;
            // calLum starts at the target, but CalibrateLuminance replaces it before using it.
            var status = CalibrateLuminance(target, ColorUtils.WhiteRgb, ref calLum);
            if (status != Status.Success)
                logger.WriteLog(EventLevel.Error, string.Format("CalibrateLuminance failed {0}", status));

            if (SetCalibratedLuminance((int)calLum) != Status.Success)
                logger.WriteLog(EventLevel.Error, string.Format("SetCalibratedLuminance failed {0}", status));

            // Written again explicitly because the neighbour checks at the end of
            // CalibrateLuminance may have left the panel one step away from calLum.
            if (SetPanelLuminance((ushort)calLum) != Status.Success)
                logger.WriteLog(EventLevel.Error, string.Format("SetPanelLuminance failed {0}", status));

            return Status.Success;
        }

        private static bool ValidateCsParams(ColorspaceData colorspace)
        {
            // Stops at the first invalid value, checking in order the red, green, blue and grey
            // chromaticities (index 3 is the white point), then gamma and luminance.
            return ColorUtils.IsValidRed(colorspace.Primaries[0]) && ColorUtils.IsValidGreen(colorspace.Primaries[1]) &&
                   ColorUtils.IsValidBlue(colorspace.Primaries[2]) && ColorUtils.IsValidGrey(colorspace.Primaries[3]) &&
                   ColorUtils.IsValidGamma(colorspace.Gamma) && ColorUtils.IsValidLuminance(colorspace.Luminance);
        }

        private ushort ApproximateLuminance(int target)
        {
            // Reads the model through the static CalibrationOptions.displayHandler rather than
            // through the monitor field.
            var model = CalibrationOptions.displayHandler.GetModel();
            var curve = model == MonitorModel.Z25xs ? LumCurveZ25xs : LumCurveZ27xs;
            // Returns the index just before the first entry above the target. With LumCurveZ25xs,
            // a target of 50 stops at index 4 (value 52) and returns 3. A target below the first
            // entry returns 0, and a target at or above every entry returns the last index.
            ushort i = 0;
            for (; i < curve.Length; i++)
                if (curve[i] > target)
                    break;

            return i > 0 ? (ushort)(i - 1) : i;
        }

        private void LogColorSpaceData(ColorspaceData colorspace)
        {
            // Logs the three primaries on one line, then the white point, gamma, luminance and
            // preset number on separate lines.
            var sb = new StringBuilder();
            sb.Append(string.Format("Gamut ({0:0.0000},{1:0.0000}) ", colorspace.Primaries[0].x,
                colorspace.Primaries[0].y));
            sb.Append(string.Format("({0:0.0000},{1:0.0000}) ", colorspace.Primaries[1].x, colorspace.Primaries[1].y));
            sb.Append(string.Format("({0:0.0000},{1:0.0000})", colorspace.Primaries[2].x, colorspace.Primaries[2].y));
            logger.WriteLog(EventLevel.Informational, sb.ToString());
            logger.WriteLog(EventLevel.Informational,
                string.Format("WP ({0:0.0000},{1:0.0000)}", colorspace.Primaries[3].x, colorspace.Primaries[3].y));
            logger.WriteLog(EventLevel.Informational, string.Format("Gamma {0}", colorspace.Gamma));
            logger.WriteLog(EventLevel.Informational, string.Format("Luminance {0}", colorspace.Luminance));
            logger.WriteLog(EventLevel.Informational, string.Format("Preset {0}", colorspace.PresetNumber));
        }

        private void DumpMeasurements(Measurements meas)
        {
            // Logs one row per grey level (the level three times, then X, Y and Z), then the XYZ
            // of the five colour patches in index order, then their xy chromaticities from
            // ColorUtils.Xyz2xy. ColorMeas must hold at least five entries.
            logger.WriteLog(EventLevel.Informational, "Measurements Dump");
            logger.WriteLog(EventLevel.Informational, "---------------------------------");
            var colorMeas = meas.ColorMeas;
            for (var i = 0; i < meas.NumMeas; i++)
                logger.WriteLog(EventLevel.Informational, string.Format("{0,3},{1,3},{2,3},{3,7:0.000},{4,7:0.000},{5,7:0.000}",
                    meas.Levels[i], meas.Levels[i], meas.Levels[i], meas.Meas[i].X, meas.Meas[i].Y, meas.Meas[i].Z));

            logger.WriteLog(EventLevel.Informational,
                string.Format("R,{0,7:0.000},{1,7:0.000},{2,7:0.000}", colorMeas[0].X, colorMeas[0].Y, colorMeas[0].Z));
            logger.WriteLog(EventLevel.Informational,
                string.Format("G,{0,7:0.000},{1,7:0.000},{2,7:0.000}", colorMeas[1].X, colorMeas[1].Y, colorMeas[1].Z));
            logger.WriteLog(EventLevel.Informational,
                string.Format("B,{0,7:0.000},{1,7:0.000},{2,7:0.000}", colorMeas[2].X, colorMeas[2].Y, colorMeas[2].Z));
            logger.WriteLog(EventLevel.Informational,
                string.Format("W,{0,7:0.000},{1,7:0.000},{2,7:0.000}", colorMeas[3].X, colorMeas[3].Y, colorMeas[3].Z));
            logger.WriteLog(EventLevel.Informational,
                string.Format("B,{0,7:0.000},{1,7:0.000},{2,7:0.000}", colorMeas[4].X, colorMeas[4].Y, colorMeas[4].Z));
            var r = ColorUtils.Xyz2xy(colorMeas[0]);
            var g = ColorUtils.Xyz2xy(colorMeas[1]);
            var b = ColorUtils.Xyz2xy(colorMeas[2]);
            var w = ColorUtils.Xyz2xy(colorMeas[3]);
            var sb = new StringBuilder();
            sb.Append(string.Format("Panel native : R({0:0.0000},{1:0.0000}) ", r.x, r.y));
            sb.Append(string.Format("G({0:0.0000},{1:0.0000}) ", g.x, g.y));
            sb.Append(string.Format("B({0:0.0000},{1:0.0000}) ", b.x, b.y));
            sb.Append(string.Format("W({0:0.0000},{1:0.0000})", w.x, w.y));
            sb.Append(string.Format("Panel native : R({0:0.0000},{1:0.0000}) ", r.x, r.y));
            logger.WriteLog(EventLevel.Informational, sb.ToString());
            logger.WriteLog(EventLevel.Informational, "-----------------Measurements Dump Complete-----------------");
        }
    }
}
