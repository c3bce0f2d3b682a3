/*
 * Runs the HDR measurement and calculation steps of a display calibration.
 * CalibrationMeasurementsHDR shows red, green, blue, white and black plus a fixed ladder of grey
 * levels, and stores each XYZ reading in an HDRMeasurements object. The two calculation methods
 * turn those readings into a normalized calibration matrix and per-channel 1024-entry lookup
 * tables: they build a grey ramp through PanelMatrix and invert it with a Catmull-Rom search. The
 * HDRMeasurements object is shared, mutable state: AddGreyscaleMeasurement inserts extra grey
 * readings and grows NumMeas, so the measurement pass must run before either calculation. Every
 * pattern is shown through CalibrationOptions.displayHandler and read with
 * CalibrationCore.MeasureColor, so the calculations also drive the display.
 */
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    using System;
    using System.Diagnostics.Tracing;
    using Common;
    using Helper;
    using Interfaces;

    /// <summary>
    /// This core class provides implementation of interfaces to perform HDR calibration.
    /// </summary>
    public class HDRCalibrationCore : CalibrationCore
    {
        /// <summary>
        /// Max value for HDR level 10 bit
        /// </summary>
        private const ushort maxLevel = 1023;

        /// <summary>
        /// Initializes a new instance of the <see cref="HDRCalibrationCore"/> class.
        /// </summary>
        public HDRCalibrationCore()
        {
        }

        /// <summary>
        /// Implementation to perform measurement patterns require for HDR calibration.
        /// </summary>
        /// <param name="measurements">HDR measurement class object.</param>
        /// <param name="numAvg">Number of color reading to average.</param>
        /// <returns>Returns the <see cref="Common.Status"/> of the operation.</returns>
        public Status CalibrationMeasurementsHDR(HDRMeasurements measurements, int numAvg)
        {
            logger.WriteLog(EventLevel.Informational, "CalibrationCore:CalibrationMeasurementsHDR:");
            // Stays Failure when measurements is null, so a null argument returns Failure without
            // showing anything.
            Status status = Status.Failure;
            try
            {
                if (measurements != null)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Indexes 0 to 4 follow the HDRBasicPatterns order built by
                        // HDRMeasurements: red, green, blue, white, black. Each reading averages
                        // numAvg measurements and is written straight into ColorMeas.
                        status = HDRDisplayAndMeasure(measurements.HDRBasicPatterns[i], out measurements.ColorMeas[i], numAvg);
                        if (status != Status.Success)
                        {
                            logger.WriteLog(EventLevel.Error, string.Format("Color read failed for {0}", measurements.HDRBasicPatterns[i].R) +
                                string.Format("{0} {1}", measurements.HDRBasicPatterns[i].G, measurements.HDRBasicPatterns[i].B));
                            // Stops at the first failed pattern; ColorMeas entries after it keep
                            // whatever they held before.
                            DumpInvalidColor(measurements.ColorMeas);

                            return status;
                        }
                    }

                    // Only the first four readings are range-checked, and a failure here only logs
                    // a warning; the run continues with the suspect readings.
                    if (!ColorUtils.IsValidRed(measurements.ColorMeas[0])
                        || !ColorUtils.IsValidGreen(measurements.ColorMeas[1])
                        || !ColorUtils.IsValidBlue(measurements.ColorMeas[2])
                        || !ColorUtils.IsValidGrey(measurements.ColorMeas[3]))
                    {
                        logger.WriteLog(EventLevel.Warning, "Invalid basic color");
                        DumpInvalidColor(measurements.ColorMeas);
                    }

                    // Skips the first and last ladder entries (0 and 1023); those slots are filled
                    // below from the black and white basic readings instead of being measured
                    // again. Each grey is read once, not averaged over numAvg.
                    for (int i = 1; i < measurements.HDRFixedGsPatterns.Length - 1; i++)
                    {
                        ushort level = measurements.HDRFixedGsPatterns[i];
                        // HDRLevels and Meas are kept index-aligned and in ascending level order,
                        // which the insert search in AddGreyscaleMeasurement and the table walk in
                        // InverseInterpolate rely on.
                        measurements.HDRLevels[i] = level;
                        status = DisplayAndMeasure(level, level, level, out measurements.Meas[i], 1);
                        if (status != Status.Success)
                        {
                            return status;
                        }

                        if (!ColorUtils.IsValidGrey(measurements.Meas[i]))
                        {
                            logger.WriteLog(EventLevel.Warning, $"HDRCalibrationCore: CalibrationMeasurementsHDR: Invalid Grey scale for {level},{level}, {level} ");
                        }
                    }

                    // add black and white level measured above
                    measurements.HDRLevels[0] = measurements.HDRFixedGsPatterns[0];
                    measurements.HDRLevels[measurements.HDRFixedGsPatterns.Length - 1] = measurements.HDRFixedGsPatterns[measurements.HDRFixedGsPatterns.Length - 1];
                    // ColorMeas[4] is the black reading and ColorMeas[3] the white one, following
                    // the HDRBasicPatterns order.
                    measurements.Meas[0] = measurements.ColorMeas[4];
                    measurements.Meas[measurements.HDRFixedGsPatterns.Length - 1] = measurements.ColorMeas[3];

                    // With the 38 fixed ladder levels this sets NumMeas to 38, leaving 6 of the 44
                    // allocated slots free for AddGreyscaleMeasurement.
                    measurements.NumMeas = measurements.HDRFixedGsPatterns.Length;
                    status = Status.Success;
                }
            }
            catch (InvalidOperationException e)
            {
                // InvalidOperationException and ArgumentNullException are reported as Failure; any
                // other exception type is logged and rethrown to the caller.
                logger.LogException(e);
                return Status.Failure;
            }
            catch (ArgumentNullException e)
            {
                logger.LogException(e);
                return Status.Failure;
            }
            catch (Exception e)
            {
                logger.LogException(e);
                throw;
            }

            return status;
        }

        /// <summary>
        /// Shows an HDR color and measures it.
        /// </summary>
        /// <param name="color">HDR color to show.</param>
        /// <param name="meas">Measured color.</param>
        /// <param name="num">Number of color reading to average.</param>
        /// <returns>Returns the <see cref="Common.Status"/> of the operation.</returns>
        internal static Status HDRDisplayAndMeasure(RGBHDR color, out XYZ meas, int num = 1)
        {
            // Unpacks the RGBHDR levels so the basic patterns use the same show-then-measure path
            // as plain grey levels.
            return DisplayAndMeasure(color.R, color.G, color.B, out meas, num);
        }

        /// <summary>
        /// Calculate availbale HDR pattens
        /// </summary>
        /// <param name="primaries">Primaries</param>
        /// <param name="targetLuminance">target lumin</param>
        /// <param name="measurements">measurement arrray for pattens</param>
        /// <returns>pre calibrated  hdr pattern</returns>
        internal RGBHDR PreCalibrationCalculation(ColorPrimary.Primary[] primaries, double targetLuminance, HDRMeasurements measurements)
        {
            logger.WriteLog(EventLevel.Informational, "HDRCalibrationCore:PreCalibrationCalculation");

            if (measurements == null)
            {
                logger.WriteLog(EventLevel.Error, "Measurements are null");
                // A null measurements object yields the plain white pattern rather than a
                // calculated one.
                return ColorUtils.WhiteRgbHDR;
            }

            // rgb2Xyz comes from the measured basic colors in ColorMeas, while xyz2Rgb is built by
            // GetRgb2XyzMatrix from the target primaries and luminance.
            double[,] rgb2Xyz = ColorUtils.GetRgb2XyzMatrix(measurements.ColorMeas);
            double[,] xyz2Rgb = ColorUtils.GetRgb2XyzMatrix(primaries, targetLuminance);
            // PanelMatrix is the inverse of the measured matrix. CalibMatrix is PanelMatrix times
            // the target matrix, so when applied to a vector the target matrix acts first and
            // PanelMatrix second.
            measurements.PanelMatrix = MatrixUtilities.InverseOf(rgb2Xyz);
            measurements.CalibMatrix = MatrixUtilities.Multiply(measurements.PanelMatrix, xyz2Rgb);

            if (measurements.CalibMatrix == null)
            {
                logger.WriteLog(EventLevel.Error, "PreCalibrationCalculation Matrix Multiply failed");
                // A null CalibMatrix falls back to full drive, 1023 on each channel.
                return new RGBHDR(maxLevel, maxLevel, maxLevel);
            }

            // CalibMatrix times (1,1,1) gives its row sums, the drive each channel needs for
            // target white.
            double[] tmpIn = new double[] { 1, 1, 1 };
            double[] tmpOut = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, tmpIn);
            double maxOut = Math.Max(tmpOut[0], Math.Max(tmpOut[1], tmpOut[2]));

            // Dividing every element by the largest row sum makes the brightest channel reach 1.0
            // at white, so no channel is asked for more than full drive. For example, row sums of
            // 1.25, 1.0 and 0.8 become 1.0, 0.8 and 0.64.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    measurements.CalibMatrix[i, j] /= maxOut;
                }
            }

            // CalculatePostLuts shows and measures extra grey levels and inserts them into
            // measurements, so this method changes the display and the measurement tables as well
            // as computing.
            ushort[][] postLuts = CalculatePostLuts(measurements);
            if (postLuts == null)
            {
                logger.WriteLog(EventLevel.Error, "Calculate PostLuts failed");
                return new RGBHDR(maxLevel, maxLevel, maxLevel);
            }

            // After normalization the largest entry of tmpOut is 1.0 up to rounding, so at least
            // one index lands at about MaxLutIndex; the cast to short truncates toward zero.
            tmpOut = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, tmpIn);
            short[] indexRGB = new short[] { (short)(tmpOut[0] * MaxLutIndex), (short)(tmpOut[1] * MaxLutIndex), (short)(tmpOut[2] * MaxLutIndex) };
            // Clamps each index into 0..MaxLutIndex before it is used to read the post LUT.
            for (int i = 0; i < 3; i++)
            {
                if (indexRGB[i] > MaxLutIndex)
                {
                    indexRGB[i] = MaxLutIndex;
                    logger.WriteLog(EventLevel.Error, "indexRGB > 1023");
                }
                else if (indexRGB[i] < 0)
                {
                    indexRGB[i] = 0;
                    logger.WriteLog(EventLevel.Error, "indexRGB < 0");
                }
            }

            // Each channel reads its post LUT at that index and rescales the entry by dividing by
            // MaxLutVal and multiplying by maxLevel, giving the panel levels for calibrated white.
            RGBHDR rgb = new RGBHDR()
            {
                R = (ushort)(postLuts[0][indexRGB[0]] / MaxLutVal * maxLevel),
                G = (ushort)(postLuts[1][indexRGB[1]] / MaxLutVal * maxLevel),
                B = (ushort)(postLuts[2][indexRGB[2]] / MaxLutVal * maxLevel)
            };
            return rgb;
        }

        /// <summary>
        /// calculation based on pattern measured
        /// </summary>
        /// <param name="primaries">color primaries</param>
        /// <param name="gamma">gamma selected</param>
        /// <param name="targetLuminance">target luminance</param>
        /// <param name="measurements">measured HDR patterns</param>
        /// <param name="matrix">3X3 matrix</param>
        /// <param name="preLut">prelut</param>
        /// <param name="postLuts">postlut</param>
        /// <returns>status of calculation</returns>
        internal Status CalibrationCalculation(ColorPrimary.Primary[] primaries, double gamma, int targetLuminance, HDRMeasurements measurements, out ushort[,] matrix, out ushort[] preLut, out ushort[][] postLuts)
        {
            // All three outputs start null, so every early return leaves them defined. On the post
            // LUT failure path, preLut has already been assigned while matrix is still null.
            postLuts = null;
            preLut = null;
            matrix = null;
            logger.WriteLog(EventLevel.Informational, "CalibrationCore:CalibrationCalculation: ");

            if (measurements == null)
            {
                logger.WriteLog(EventLevel.Error, "CalibrationCore:CalibrationCalculation: Measurements are null");
                return Status.Failure;
            }

            // Uses the same matrix derivation and white normalization as
            // PreCalibrationCalculation, except that targetLuminance arrives here as an int.
            double[,] rgb2Xyz = ColorUtils.GetRgb2XyzMatrix(measurements.ColorMeas);
            double[,] xyz2Rgb = ColorUtils.GetRgb2XyzMatrix(primaries, targetLuminance);
            measurements.PanelMatrix = MatrixUtilities.InverseOf(rgb2Xyz);
            measurements.CalibMatrix = MatrixUtilities.Multiply(measurements.PanelMatrix, xyz2Rgb);

            if (measurements.CalibMatrix == null)
            {
                logger.WriteLog(EventLevel.Error, "CalibrationCalculation Matrix Multiply failed");
                return Status.Failure;
            }

            double[] tmpIn = new double[] { 1, 1, 1 };
            double[] tmpOut = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, tmpIn);
            double maxOut = Math.Max(tmpOut[0], Math.Max(tmpOut[1], tmpOut[2]));

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    measurements.CalibMatrix[i, j] /= maxOut;
                }
            }

            // Copies the normalized CalibMatrix; ScaleMatrix converts this copy into the ushort
            // matrix output only after both LUT steps succeed.
            double[,] matImage = (double[,])measurements.CalibMatrix.Clone();
            double[] orgPreLut = null;
            preLut = this.CalculatePreLut(gamma, out orgPreLut);
            // CalculatePreLut returns an empty array for a gamma that ColorUtils.IsValidGamma
            // rejects, which surfaces here as ErrorInvalidParam; orgPreLut stays null in that
            // case.
            if (preLut == null || preLut.Length == 0)
            {
                return Status.ErrorInvalidParam;
            }

            // CalculateAdjustedPostLuts returns null when it catches an exception.
            postLuts = this.CalculateAdjustedPostLuts(preLut, orgPreLut, measurements);
            // A null result from the post LUT step is reported as Failure.
            if (postLuts == null)
            {
                return Status.Failure;
            }
            matrix = new ushort[3, 3];
            ScaleMatrix(matImage, matrix);
            return Status.Success;
        }

        /// <summary>
        /// Function to calculate pre LUT.
        /// </summary>
        /// <param name="gamma">Gamma value.</param>
        /// <param name="orgPreLut">Original pre LUT array.</param>
        /// <returns>Returns scaled preLUT</returns>
        private ushort[] CalculatePreLut(double gamma, out double[] orgPreLut)
        {
            orgPreLut = null;

            // validating gamma value
            if (!ColorUtils.IsValidGamma(gamma))
            {
                return new ushort[0];
            }

            // PreLut
            ushort[] preLut = new ushort[1024];
            orgPreLut = new double[1024];
            // Builds a power curve over 1024 entries. For example, with i/MaxLutIndex = 0.5 and
            // gamma 2.0, v is 0.25 × MaxLutVal. Index i, v and both arrays are then handed to
            // AdjustPreLut.
            for (int i = 0; i < 1024; i++)
            {
                double v = Math.Pow((double)i / MaxLutIndex, gamma) * MaxLutVal;
                AdjustPreLut(preLut, orgPreLut, i, v);
            }

            return preLut;
        }

        /// <summary>
        /// Builds three post LUTs from the normalized CalibMatrix and the grey ladder. It adds grey
        /// readings at each channel's white drive level, rebuilds the per-channel ramp, then
        /// inverts that ramp at 1024 evenly indexed values. CalibMatrix must already be normalized
        /// and PanelMatrix set, as PreCalibrationCalculation does before calling.
        /// </summary>
        private ushort[][] CalculatePostLuts(HDRMeasurements measurements)
        {
            ushort[][] postLuts = null;
            try
            {
                logger.WriteLog(EventLevel.Informational, "HDRCalibrationCore:CalculatePostLuts");
                postLuts = new ushort[3][];
                postLuts[0] = new ushort[1024];
                postLuts[1] = new ushort[1024];
                postLuts[2] = new ushort[1024];
                double[] normOut = new double[] { 1, 1, 1 };

                // Add the max white grey scale measurement to support gain but
                // not used with HDR
                double[] normOutRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, normOut);
                // Each channel's white drive is scaled to a level, e.g. 0.8 × 1023 + 0.5 = 818.9,
                // which AddGreyscaleMeasurement truncates to 818; the 0.5 turns that truncation
                // into rounding. A channel at 1.0 gives 1023.5, clamped to 1023, the top ladder
                // level, so it is measured but not inserted.
                _ = AddGreyscaleMeasurement(measurements, (normOutRGB[0] * maxLevel) + 0.5);
                _ = AddGreyscaleMeasurement(measurements, (normOutRGB[1] * maxLevel) + 0.5);
                _ = AddGreyscaleMeasurement(measurements, (normOutRGB[2] * maxLevel) + 0.5);
                // Endpoints are written after the inserts because each insert raises NumMeas and
                // moves the top index. The ramp is pinned to 0 at black and 1 at the top level.
                measurements.NormLevels[0] = 0.0;
                measurements.NormLevels[measurements.NumMeas - 1] = 1.0;
                measurements.Ramp[0, 0] = measurements.Ramp[1, 0] = measurements.Ramp[2, 0] = 0.0;
                measurements.Ramp[0, measurements.NumMeas - 1] = measurements.Ramp[1, measurements.NumMeas - 1] = measurements.Ramp[2, measurements.NumMeas - 1] = 1.0;

                // We calculate the final calibration matrix, plus the pre and post LUTS.  Rather than storing the three color
                // channels of a grey scale measurement at each location along the grey scale, we instead store the product of
                // PanelMatrix and calibration matrix, which gives a ramp in luminance.  This eliminates data we never use and
                // makes the rest of the functions below here simpler.
                for (int i = 1; i < measurements.NumMeas - 1; i++)
                {
                    // Meas holds XYZ readings. Subtracting the black reading at index 0 removes
                    // the black offset, and PanelMatrix turns the difference into one ramp value
                    // per channel for that grey level.
                    double[] RGB = new double[3];
                    RGB[0] = measurements.Meas[i].X - measurements.Meas[0].X;
                    RGB[1] = measurements.Meas[i].Y - measurements.Meas[0].Y;
                    RGB[2] = measurements.Meas[i].Z - measurements.Meas[0].Z;

                    // Expresses the grey level as a fraction of 1023, e.g. 512 gives about 0.5005;
                    // these fractions are the values InverseInterpolate returns.
                    measurements.NormLevels[i] = measurements.HDRLevels[i] / (double)maxLevel;
                    double[] Ramp = MatrixUtilities.MultiplyWithArray(measurements.PanelMatrix, RGB);
                    measurements.Ramp[0, i] = Ramp[0];
                    measurements.Ramp[1, i] = Ramp[1];
                    measurements.Ramp[2, i] = Ramp[2];
                }

                // Calculate the post LUTs
                for (int i = 0; i < 1024; i++)
                {
                    // val is i divided by MaxLutIndex, used as a target ramp value.
                    // InverseInterpolate finds the normalized level whose ramp reaches it, and
                    // NormLimit and RoundToShort turn that level into an entry scaled by
                    // MaxLutVal.
                    double val = (double)i / MaxLutIndex;
                    double tmp0 = InverseInterpolate(val, 0, measurements);
                    tmp0 = CalibrationCore.NormLimit(tmp0);
                    double tmp1 = InverseInterpolate(val, 1, measurements);
                    tmp1 = CalibrationCore.NormLimit(tmp1);
                    double tmp2 = InverseInterpolate(val, 2, measurements);
                    tmp2 = CalibrationCore.NormLimit(tmp2);
                    postLuts[0][i] = CalibrationCore.RoundToShort(tmp0 * MaxLutVal);
                    postLuts[1][i] = CalibrationCore.RoundToShort(tmp1 * MaxLutVal);
                    postLuts[2][i] = CalibrationCore.RoundToShort(tmp2 * MaxLutVal);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // These three exception types are logged and not rethrown; any other type
                // propagates to the caller.
                logger.LogException(e);
            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
            }
            catch (ArgumentException e)
            {
                logger.LogException(e);
            }
            catch (Exception)
            {
                throw;
            }

            return postLuts;
        }

        /// <summary>
        /// Builds the post LUTs that pair with the gamma pre LUT. Each of the 1024 orgPreLut values
        /// is pushed through the scaled calibration matrix to get a per-channel target. The grey
        /// ramp is then refreshed from the measurements, and each target is inverted on that ramp
        /// into a drive level. On a caught exception it returns null, which CalibrationCalculation
        /// reports as Failure.
        /// </summary>
        private ushort[][] CalculateAdjustedPostLuts(ushort[] preLut, double[] orgPreLut, HDRMeasurements measurements)
        {
            ushort[][] postLuts = null;
            try
            {
                postLuts = new ushort[3][];
                postLuts[0] = new ushort[1024];
                postLuts[1] = new ushort[1024];
                postLuts[2] = new ushort[1024];

                logger.WriteLog(EventLevel.Informational, "HDRCalibrationCore: CalculateAdjustedPostLuts");
                double[,] matImageScaled = CalibrationCore.ScaleMatrixDouble(measurements.CalibMatrix);

                // Each table is 3 x 1025: one column per pre LUT entry plus a final column that
                // SetTerminalValue fills.
                double[,] postInv = new double[3, 1025];
                double[,] postVal = new double[3, 1025];

                for (int i = 0; i < 1024; i++)
                {
                    // These are the rather dense post LUT indices for the upcoming interpolation
                    double[,] post = new double[,] { { orgPreLut[i] }, { orgPreLut[i] }, { orgPreLut[i] } };

                    // converts them to final analog voltage (normalized)
                    double[,] tmp = MatrixUtilities.Multiply(matImageScaled, post);
                    // The input column holds the same value in every row, so each result is
                    // orgPreLut[i] times one row sum of matImageScaled, divided by MaxLutVal.
                    postVal[0, i] = tmp[0, 0] / MaxLutVal;
                    postVal[1, i] = tmp[1, 0] / MaxLutVal;
                    postVal[2, i] = tmp[2, 0] / MaxLutVal;

                    // This is the pre LUT, result of the inverse interpolation
                    post[0, 0] = preLut[i];
                    post[1, 0] = preLut[i];
                    post[2, 0] = preLut[i];
                    tmp = MatrixUtilities.Multiply(matImageScaled, post);
                    postInv[0, i] = tmp[0, 0] / MaxLutVal / MaxLutIndex;
                    postInv[1, i] = tmp[1, 0] / MaxLutVal / MaxLutIndex;
                    postInv[2, i] = tmp[2, 0] / MaxLutVal / MaxLutIndex;
                }

                // Fudge factor terminal value
                SetTerminalValue(postInv, postVal);

                // The values 1.0, 2.0 and 3.0 become grey levels 1, 2 and 3.
                // AddGreyscaleMeasurement measures each one but inserts it only if HDRLevels does
                // not already hold that level.
                _ = AddGreyscaleMeasurement(measurements, 1.0);
                _ = AddGreyscaleMeasurement(measurements, 2.0);
                _ = AddGreyscaleMeasurement(measurements, 3.0);

                // Add the max white grey scale measurement to support gain but not used with HDR
                double[] normOut = new double[] { 1, 1, 1 };
                // These are the same white drive levels as in CalculatePostLuts; if
                // PreCalibrationCalculation already ran on this object, the levels are found and
                // not inserted again.
                double[] normOutRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, normOut);
                _ = AddGreyscaleMeasurement(measurements, normOutRGB[0] * maxLevel + 0.5);
                _ = AddGreyscaleMeasurement(measurements, normOutRGB[1] * maxLevel + 0.5);
                _ = AddGreyscaleMeasurement(measurements, normOutRGB[2] * maxLevel + 0.5);

                // Set after the inserts, as in CalculatePostLuts, because NumMeas may have grown.
                measurements.NormLevels[0] = 0.0;
                measurements.NormLevels[measurements.NumMeas - 1] = 1.0;
                measurements.Ramp[0, 0] = measurements.Ramp[1, 0] = measurements.Ramp[2, 0] = 0.0;
                measurements.Ramp[0, measurements.NumMeas - 1] = 1.0;
                measurements.Ramp[1, measurements.NumMeas - 1] = 1.0;
                measurements.Ramp[2, measurements.NumMeas - 1] = 1.0;

                // We calculate the final calibration matrix, plus the pre and post LUTS
                // Rather than storing the three color channels of a grey scale measurement at each location along the grey scale, we instead store the product of
                // PanelMatrix and calibration matrix, which gives a ramp in luminance.  This eliminates data we never use and
                // makes the rest of the functions below here simpler.
                for (int i = 1; i < measurements.NumMeas - 1; i++)
                {
                    // Rebuilds the ramp from Meas and HDRLevels, which AddGreyscaleMeasurement
                    // keeps aligned. Ramp and NormLevels are not shifted on insert, so this pass
                    // is what brings them back in step.
                    double[] RGB = new double[3];
                    RGB[0] = measurements.Meas[i].X - measurements.Meas[0].X;
                    RGB[1] = measurements.Meas[i].Y - measurements.Meas[0].Y;
                    RGB[2] = measurements.Meas[i].Z - measurements.Meas[0].Z;

                    measurements.NormLevels[i] = measurements.HDRLevels[i] / (double)maxLevel;
                    double[] Ramp = MatrixUtilities.MultiplyWithArray(measurements.PanelMatrix, RGB);
                    measurements.Ramp[0, i] = Ramp[0];
                    measurements.Ramp[1, i] = Ramp[1];
                    measurements.Ramp[2, i] = Ramp[2];
                }

                // Calculate the post LUTs
                for (int i = 0; i < 1024; i++)
                {
                    // postVal divided by MaxLutIndex is the target ramp value for entry i of each
                    // channel. The limited result replaces postVal[c, i] and is then scaled by
                    // MaxLutVal and rounded into the LUT.
                    double v1 = postVal[0, i] / MaxLutIndex;
                    double v2 = postVal[1, i] / MaxLutIndex;
                    double v3 = postVal[2, i] / MaxLutIndex;
                    double tmp0 = InverseInterpolate(v1, 0, measurements);
                    double tmp1 = InverseInterpolate(v2, 1, measurements);
                    double tmp2 = InverseInterpolate(v3, 2, measurements);

                    postVal[0, i] = CalibrationCore.NormLimit(tmp0);
                    postVal[1, i] = CalibrationCore.NormLimit(tmp1);
                    postVal[2, i] = CalibrationCore.NormLimit(tmp2);

                    double v4 = postVal[0, i] * MaxLutVal;
                    double v5 = postVal[1, i] * MaxLutVal;
                    double v6 = postVal[2, i] * MaxLutVal;

                    postLuts[0][i] = CalibrationCore.RoundToShort(v4);
                    postLuts[1][i] = CalibrationCore.RoundToShort(v5);
                    postLuts[2][i] = CalibrationCore.RoundToShort(v6);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // Any of the three caught types yields null; other exception types are rethrown.
                logger.LogException(e);
                return null;
            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
                return null;
            }
            catch (ArgumentNullException e)
            {
                logger.LogException(e);
                return null;
            }
            catch (Exception)
            {
                throw;
            }

            return postLuts;
        }

        /// <summary>
        /// Writes 1 into the extra column at index 1024 of both tables, for all three channels.
        /// </summary>
        private void SetTerminalValue(double[,] postIndex, double[,] postValue)
        {
            // Fudge factor terminal value
            postIndex[0, 1024] = 1;
            postIndex[1, 1024] = 1;
            postIndex[2, 1024] = 1;
            postValue[0, 1024] = 1;
            postValue[1, 1024] = 1;
            postValue[2, 1024] = 1;
        }

        /// <summary>
        /// Shows one grey level, measures it once and inserts the reading into HDRLevels and Meas
        /// at its sorted position, increasing NumMeas. newValue is truncated to a whole level and
        /// capped at 1023. Returns Success without showing anything when IsPuckLess is set.
        /// </summary>
        private Status AddGreyscaleMeasurement(HDRMeasurements measurements, double newValue)
        {
            // To support driving a single color at greater than pure white (gain),
            // we store the max value we got out for the greyscale in the measurements.
            // This is used later to compute the gain matrix.  While its not technically a grey
            // scale measurement, the grey scale is most likely a superset of the colors, and
            // the colors don't really get measured again, so its the best place to slip this
            // in without a lot of work
            if (IsPuckLess)
            {
                return Status.Success;
            }

            ushort newIndex = 0;
            ushort newValue16 = newValue > 1023 ? (ushort)1023 : (ushort)newValue;
            newValue16 = (newValue16 < newIndex) ? (newIndex) : newValue16;

            // The capacity check comes before measuring because an insert writes index NumMeas.
            // With 44 slots, at most 6 levels can be added beyond the 38 fixed ones.
            if (measurements.HDRMaxGsMeasurements == measurements.NumMeas)
            {
                return Status.Failure;
            }

            // The reading is taken before the duplicate search, so a level already present is
            // still shown and measured, and the reading is then discarded.
            Status status = DisplayAndMeasure(newValue16, newValue16, newValue16, out XYZ tmp, 1);
            if (status != Status.Success)
            {
                return status;
            }

            // See if there's already a measurement there for this level,
            // if so, replace it
            int loc = 0;
            // Linear scan for the first level not below the new one, which assumes HDRLevels up to
            // NumMeas is ascending. For example, inserting 818 into the sequence 768, 832 stops at
            // the slot holding 832.
            while (loc < measurements.NumMeas)
            {
                if (measurements.HDRLevels[loc] >= newValue16)
                {
                    break;
                }

                loc++;
            }

            // First update or shift the fields up
            if (loc < measurements.NumMeas)
            {
                // An equal level keeps its old reading, and NumMeas stays unchanged.
                if (measurements.HDRLevels[loc] == newValue16)
                {
                    return Status.Success;
                }

                // increment the samples to accommodate the new value
                for (int i = measurements.NumMeas; i > loc; i--)
                {
                    // Copies from the top down so no entry is overwritten before it has been moved
                    // up.
                    measurements.HDRLevels[i] = measurements.HDRLevels[i - 1];
                    measurements.Meas[i].X = measurements.Meas[i - 1].X;
                    measurements.Meas[i].Y = measurements.Meas[i - 1].Y;
                    measurements.Meas[i].Z = measurements.Meas[i - 1].Z;
                }
            }

            // If loc equals the old NumMeas, nothing was shifted and the new level is appended at
            // the end.
            measurements.NumMeas++;

            // Then write in the new values
            if (loc < measurements.HDRLevels.Length)
            {
                measurements.HDRLevels[loc] = newValue16;
            }

            if (loc < measurements.Meas.Length)
            {
                // Logs the insert position, the level and its XYZ reading to three decimals.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append($"Inserting new measurement at {loc} ");
                sb.Append(string.Format("{0,3},{1,3},{2,3},", newValue16, newValue16, newValue16));
                sb.Append(string.Format("{0,7:0.000},{1,7:0.000},{2,7:0.000}", tmp.X, tmp.Y, tmp.Z));
                logger.WriteLog(EventLevel.Informational, sb.ToString());
                measurements.Meas[loc] = tmp;
            }

            return Status.Success;
        }

        /// <summary>
        /// Finds the normalized grey level at which one channel's ramp reaches Val. Values at or
        /// beyond either ramp end clip to the first or last NormLevels entry. Otherwise it takes
        /// the first adjacent pair that brackets Val, fits a Catmull-Rom curve through four
        /// neighbouring ramp points, and bisects t until the curve is within 1e-5 of Val. It then
        /// evaluates the same curve over NormLevels at that t.
        /// </summary>
        private double InverseInterpolate(double Val, int Color, HDRMeasurements measurements)
        {
            // Clip the min and the max
            if (Val <= measurements.Ramp[Color, 0])
            {
                return measurements.NormLevels[0];
            }

            if (Val >= measurements.Ramp[Color, measurements.NumMeas - 1])
            {
                return measurements.NormLevels[measurements.NumMeas - 1];
            }

            int index1 = 0;
            int index2 = 0;

            // Find where we are in the table
            index2++;
            // index1 trails index2 by one, so each pass tests the segment from Ramp[index1] to
            // Ramp[index2]; the first bracketing segment wins.
            for (; index2 != measurements.NumMeas; index2++)
            {
                if (measurements.Ramp[Color, index1] <= Val && measurements.Ramp[Color, index2] >= Val)
                {
                    break;
                }

                index1++;
            }

            // When no adjacent pair brackets Val, the top normalized level is returned.
            if (index2 == measurements.NumMeas)
            {
                index2--;
                return measurements.NormLevels[index2];
            }

            // index0 and index3 are the outer control points; at either end of the table they
            // repeat the segment endpoint instead of going out of range.
            int index0 = index1;
            if (index1 != 0)
            {
                index0--;
            }

            int index3 = index2;
            index3++;
            if (index3 == measurements.NumMeas)
            {
                index3--;
            }

            int loopcnt;
            // Bisection on t starts at 0.5 with steps halving from 0.25, so t stays strictly
            // between 0 and 1. Each step moves t toward Val on the assumption that the curve rises
            // with t across the segment.
            double t = 0.5;
            double tstep = 0.25;

            // For example, if Val lies halfway between the ramp points of levels 512 and 576 and t
            // settles near 0.5, the result lands near the middle of their NormLevels, about 0.5005
            // and 0.5630.
            double tryval = CatmullRom(t, measurements.Ramp[Color, index0], measurements.Ramp[Color, index1], measurements.Ramp[Color, index2], measurements.Ramp[Color, index3]);
            for (loopcnt = 0; loopcnt < 100; loopcnt++)
            {
                if (Math.Abs(tryval - Val) < (double)1e-5)
                {
                    break;
                }

                if (tryval < Val)
                {
                    t += tstep;
                }
                else
                {
                    t -= tstep;
                }

                tstep *= 0.5;
                tryval = CatmullRom(t, measurements.Ramp[Color, index0], measurements.Ramp[Color, index1], measurements.Ramp[Color, index2], measurements.Ramp[Color, index3]);
            }

            // Failing to converge is only logged; the value at the final t is still returned.
            if (Math.Abs(tryval - Val) > (double)1e-5)
            {
                logger.WriteLog(EventLevel.Informational, $"InverseInterpolate(): Failed to converge");
            }

            // Now calculate the original y value
            return CatmullRom(t, measurements.NormLevels[index0], measurements.NormLevels[index1], measurements.NormLevels[index2], measurements.NormLevels[index3]);
        }

        /// <summary>
        /// Shows the color through CalibrationOptions.displayHandler and, only if that succeeds,
        /// takes num averaged readings via CalibrationCore.MeasureColor. A display failure returns
        /// ErrorMonitorComm with a default XYZ.
        /// </summary>
        private static Status DisplayAndMeasure(ushort R, ushort G, ushort B, out XYZ meas, int num)
        {
            if (CalibrationOptions.displayHandler.ShowColor(R, G, B) != Status.Success)
            {
                meas = default(XYZ);
                return Status.ErrorMonitorComm;
            }

            return CalibrationCore.MeasureColor(out meas, num);
        }
    }
}
