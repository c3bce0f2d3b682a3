/*
 * Computes a display color calibration from colorimeter readings. Test colors are shown on the
 * panel through a static display handler, and averaged XYZ values are read from a static
 * colorimeter handler. From these the code builds a 3×3 correction matrix, a 1024-entry pre-LUT
 * for the target transfer curve, and three per-channel post-LUTs. CalibrationMeasurements first
 * fills a Measurements object with the basic colors and a grey ramp. CalibrationCalculation, or
 * PreCalibrationCalculation when only the white drive is needed, then derives PanelMatrix and
 * CalibMatrix and builds the LUTs by inverting the measured grey ramp with Catmull-Rom
 * interpolation. The Measurements object is shared state: LUT building writes Ramp and NormLevels
 * into it and may insert extra grey samples, measured on the panel, into Levels and Meas.
 * GetTRCValues separately samples 17-point per-channel tone curves, measured or, with the
 * isPuckLess flag, computed from a model.
 */
using System;
using System.Diagnostics.Tracing;
using System.Text;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// Holds only the logger and the IsPuckLess flag; every calibration result is written into the
    /// caller's Measurements object or returned through out parameters.
    /// </summary>
    public class CalibrationCore
    {
        internal readonly ILogger logger;
        /// <summary>
        /// Size of the pre-LUT and of each post-LUT; entry i stands for the normalised input i /
        /// MaxLutIndex, so entry 0 is 0.0 and entry 1023 is 1.0.
        /// </summary>
        public const int LutEntries = 1024;
        public static readonly short MaxLutIndex = LutEntries - 1;
        /// <summary>
        /// Full-scale value of every LUT entry: a normalised 1.0 becomes 16383, and 0.5 becomes
        /// 8192 after RoundToShort (8191.5 + 0.5).
        /// </summary>
        public static readonly double MaxLutVal = 16383;
        public const int NumberOfChannels = 3;
        /// <summary>
        /// Fixed-point factor for the matrix handed out by CalibrationCalculation: a coefficient of
        /// 0.75 is stored as 768.
        /// </summary>
        public const int MatrixScaleVal = 1024;
        /// <summary>
        /// Top 8-bit drive level. It clamps grey levels and ramp steps and scales the drive values
        /// returned by PreCalibrationCalculation.
        /// </summary>
        public const int MaxCalibRGBValues = 255;
        /// <summary>
        /// Samples per channel in the curves from GetTRCValues: drive levels 0, 16, 32, ... 240 and
        /// then 255.
        /// </summary>
        public static readonly int IccArrayLength = 17;
        /// <summary>
        /// When true, AddGreyscaleMeasurement adds no extra grey samples, so LUT building uses only
        /// the ramp from CalibrationMeasurements. GetTRCValues does not read this property; it
        /// takes its own flag.
        /// </summary>
        public bool IsPuckLess { get; set; }

        public CalibrationCore()
        {
            // The logger comes from the static CalibrationLogger instance, so every
            // CalibrationCore writes to the same log.
            this.logger = CalibrationLogger.Instance.Logger;
            this.IsPuckLess = false;
        }

        /// <summary>
        /// Measures every basic pattern with numAvg readings averaged, then the interior grey ramp
        /// steps with one reading each, and fills Levels, Meas and NumMeas. A display or
        /// colorimeter failure returns that status at once and leaves the object partly filled. A
        /// null argument returns Failure.
        /// </summary>
        public Status CalibrationMeasurements(Measurements measurements, int numAvg)
        {
            logger.WriteLog(EventLevel.Informational, "Inside CalibrationMeasurements");
            Status status = Status.Failure;

            if (measurements != null)
            {
                for (int i = 0; i < (int)ColorType.NumBasicColors; i++)
                {
                    status = DisplayAndMeasure(measurements.BasicPatterns[i], out measurements.ColorMeas[i], numAvg);
                    if (status != Status.Success)
                    {
                        return status;
                    }
                }

                // Out-of-range basic colors are logged in detail but do not stop the run; the
                // method still returns Success.
                if (!ColorUtils.IsValidRed(measurements.ColorMeas[(int)ColorType.Red]) ||
                    !ColorUtils.IsValidGreen(measurements.ColorMeas[(int)ColorType.Green]) ||
                    !ColorUtils.IsValidBlue(measurements.ColorMeas[(int)ColorType.Blue]) ||
                    !ColorUtils.IsValidGrey(measurements.ColorMeas[(int)ColorType.White]))
                {
                    logger.WriteLog(EventLevel.Critical, "Invalid basic color");
                    DumpInvalidColor(measurements.ColorMeas);
                }

                // Skips the first and last pattern, whose slots are filled below from the black
                // and white basic measurements instead of measuring them twice.
                for (int i = 1; i < (measurements.FixedGsPatterns.Length - 1); i++)
                {
                    byte grey = measurements.FixedGsPatterns[i];
                    measurements.Levels[i] = grey;
                    status = DisplayAndMeasure(grey, grey, grey, out measurements.Meas[i], 1);

                    if (status != Status.Success)
                    {
                        return status;
                    }

                    if (!ColorUtils.IsValidGrey(measurements.Meas[i]))
                    {
                        logger.WriteLog(EventLevel.Warning, string.Format("CalibrationCore: CalibrationMeasurements: Invalid Grey scale for {0},{1}, {2} ", grey, grey, grey));
                    }
                }

                // Index 0 must hold black and the last index white. CalculatePostLuts subtracts
                // Meas[0] from every sample and forces the ramp ends to 0 and 1.
                measurements.Levels[0] = measurements.FixedGsPatterns[0];
                measurements.Levels[measurements.FixedGsPatterns.Length - 1] = measurements.FixedGsPatterns[measurements.FixedGsPatterns.Length - 1];
                measurements.Meas[0] = measurements.ColorMeas[(int)ColorType.Black];
                measurements.Meas[measurements.FixedGsPatterns.Length - 1] = measurements.ColorMeas[(int)ColorType.White];
                // NumMeas counts valid entries; AddGreyscaleMeasurement may later raise it, up to
                // MaxGsMeasurements.
                measurements.NumMeas = measurements.FixedGsPatterns.Length;

                status = Status.Success;
            }

            return status;
        }

        /// <summary>
        /// Returns the 8-bit drive per channel that the calibration would use for full white, found
        /// by building CalibMatrix and the post-LUTs and looking up the white point in them. Null
        /// input returns ColorUtils.WhiteRgb; a failed matrix product or LUT build returns
        /// 255,255,255. It mutates the Measurements object: PanelMatrix, CalibMatrix, Ramp,
        /// NormLevels and possibly added grey samples.
        /// </summary>
        public RGB PreCalibrationCalculation(Primary[] Primaries, int targetLuminance, Measurements measurements)
        {
            logger.WriteLog(EventLevel.Informational, "Entering PreCalibrationCalculation");
            double[,] toXYZ;

            if (measurements == null)
            {
                logger.WriteLog(EventLevel.Error, "Measurements are null");
                return ColorUtils.WhiteRgb;
            }

            if (Primaries == null)
            {
                logger.WriteLog(EventLevel.Error, "Primaries are null");
                return ColorUtils.WhiteRgb;
            }

            // PanelMatrix is the inverse of the matrix built from the measured colors; multiplying
            // it by the matrix built from the target primaries and luminance gives CalibMatrix.
            toXYZ = ColorUtils.GetRgb2XyzMatrix(measurements.ColorMeas);

            double[,] targetColorMeas = ColorUtils.GetRgb2XyzMatrix(Primaries, targetLuminance);

            measurements.PanelMatrix = MatrixUtilities.InverseOf(toXYZ);
            measurements.CalibMatrix = MatrixUtilities.Multiply(measurements.PanelMatrix, targetColorMeas);

            if (measurements.CalibMatrix == null)
            {
                logger.WriteLog(EventLevel.Error, "PreCalibrationCalculation Matrix Multiply failed");
                return new RGB(MaxCalibRGBValues, MaxCalibRGBValues, MaxCalibRGBValues);
            }

            double[] inputRGB = new double[3] { 1, 1, 1 };

            double[] outputRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, inputRGB);

            // Normalises CalibMatrix so that white input (1,1,1) drives no channel above 1.
            // Example: if white maps to (0.95, 1.08, 0.90), every coefficient is divided by 1.08,
            // and white then maps to about (0.880, 1.000, 0.833).
            double scale = Math.Max(outputRGB[0], Math.Max(outputRGB[1], outputRGB[2]));

            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    measurements.CalibMatrix[row, col] /= scale;
                }
            }

            // CalculatePostLuts reads the normalised CalibMatrix and the PanelMatrix set above,
            // and may show and measure extra grey levels on the panel.
            ushort[][] postLuts = this.CalculatePostLuts(measurements);

            if (postLuts == null)
            {
                logger.WriteLog(EventLevel.Error, "CalculatePostLuts failed");
                return new RGB(MaxCalibRGBValues, MaxCalibRGBValues, MaxCalibRGBValues);
            }

            // Re-evaluates white after normalisation, so the largest channel is now 1.
            outputRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, inputRGB);
            // Each channel becomes a LUT index by truncation: 0.880 × 1023 = 900.2 gives 900. The
            // loop below clamps to 0..1023.
            short[] indexRGB = new short[3] { (short)(outputRGB[0] * MaxLutIndex), (short)(outputRGB[1] * MaxLutIndex), (short)(outputRGB[2] * MaxLutIndex) };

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

            // Looks up each channel's post-LUT and rescales from 0..MaxLutVal to 0..255 with
            // truncation: a LUT value of 14000 gives 14000 / 16383 × 255 = 217.9, returned as 217.
            return new RGB()
            {
                R = ((byte)((postLuts[(int)ColorType.Red][indexRGB[(int)ColorType.Red]]) / MaxLutVal * MaxCalibRGBValues)),
                G = ((byte)((postLuts[(int)ColorType.Green][indexRGB[(int)ColorType.Green]]) / MaxLutVal * MaxCalibRGBValues)),
                B = ((byte)((postLuts[(int)ColorType.Blue][indexRGB[(int)ColorType.Blue]]) / MaxLutVal * MaxCalibRGBValues))
            };
        }

        /// <summary>
        /// Full calibration: builds CalibMatrix as PreCalibrationCalculation does, then the pre-LUT
        /// for gamma and the post-LUTs, and returns the matrix in fixed point. The out values stay
        /// null on failure. A null Measurements, a failed matrix product or a failed post-LUT build
        /// returns Failure; a gamma that CalculatePreLut rejects returns ErrorInvalidParam.
        /// </summary>
        public Status CalibrationCalculation(Primary[] primaries, double gamma, int targetLuminance, Measurements measurements, out ushort[,] matrix, out ushort[] preLut, out ushort[][] postLuts)
        {
            postLuts = null;
            preLut = null;

            matrix = null;

            logger.WriteLog(EventLevel.Informational, "Entering CalibrationCalculation ");

            if (measurements == null)
            {
                logger.WriteLog(EventLevel.Error, "Measurements are null");
                return Status.Failure;
            }
            double[] gamutArray;
            double[,] toXYZ;
            double[,] calXYZ;

            toXYZ = ColorUtils.GetRgb2XyzMatrix(measurements.ColorMeas);
            double[,] targetColorMeas = ColorUtils.GetRgb2XyzMatrix(primaries, targetLuminance);

            measurements.PanelMatrix = MatrixUtilities.InverseOf(toXYZ);
            measurements.CalibMatrix = MatrixUtilities.Multiply(measurements.PanelMatrix, targetColorMeas);

            if (measurements.CalibMatrix == null)
            {
                logger.WriteLog(EventLevel.Error, "CalibrationCalculation Matrix Multiply failed");
                return Status.Failure;
            }

            double[] inputRGB = new double[3] { 1, 1, 1 };

            double[] outputRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, inputRGB);

            double scale = Math.Max(outputRGB[0], Math.Max(outputRGB[1], outputRGB[2]));

            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    measurements.CalibMatrix[row, col] /= scale;
                }
            }

            // The matrix output is built from this copy, taken right after normalisation.
            calXYZ = (double[,])measurements.CalibMatrix.Clone();

            // gamutArray receives the unclamped pre-LUT curve for BT.1886 and plain power gammas,
            // and stays null for sRGB.
            preLut = CalculatePreLut(gamma, measurements.ColorMeas, out gamutArray);

            if (preLut == null || preLut.Length == 0)
            {
                return Status.ErrorInvalidParam;
            }

            // The sRGB path has to use CalculatePostLuts because gamutArray is null there; the
            // other curves pass through CalculateAdjustedPostLuts, which needs that array.
            if (ColorUtils.IsSrgbEotf(gamma))
            {
                postLuts = this.CalculatePostLuts(measurements);
            }
            else
            {
                postLuts = this.CalculateAdjustedPostLuts(preLut, gamutArray, measurements);
            }

            if (postLuts == null)
            {
                return Status.Failure;
            }

            matrix = new ushort[3, 3];
            // Each entry is a coefficient times 1024, truncated; see ScaleMatrix.
            ScaleMatrix(calXYZ, matrix);
            return Status.Success;
        }

        /// <summary>
        /// Writes each coefficient times MatrixScaleVal into output, truncated toward zero: 0.88
        /// becomes 901 (from 901.12). Returns without writing when either array is null. output
        /// must be at least as large as input in both dimensions.
        /// </summary>
        public static void ScaleMatrix(double[,] input, ushort[,] output)
        {
            if (input == null || output == null)
            {
                return;
            }

            int i, j;
            var row = input.GetLength(0);
            var col = input.GetLength(1);

            for (i = 0; i < row; i++)
            {
                for (j = 0; j < col; j++)
                {
                    output[i, j] = (ushort)(input[i, j] * MatrixScaleVal);
                }
            }
        }

        /// <summary>
        /// Shows the color on the panel and returns the average of num colorimeter readings; see
        /// the private overload.
        /// </summary>
        public static Status DisplayAndMeasure(RGB color, out XYZ meas, int num = 1)
        {
            return DisplayAndMeasure(color.R, color.G, color.B, out meas, num);
        }

        /// <summary>
        /// Builds three 17-point tone curves, each being Y relative to black divided by the
        /// channel's full-drive Y. It fills BasicColors[0..2] with full-drive red, green and blue
        /// and BasicColors[3] with full white. Values come from the panel or, with isPuckLess, from
        /// a model of the selected colorspace. Each curve array needs 17 slots and BasicColors
        /// four; any exception is logged and gives Failure.
        /// </summary>
        public Status GetTRCValues(ref float[] RedTRC, ref float[] GreenTRC, ref float[] BlueTRC, ref XYZ[] BasicColors, double panelWhite, double panelBlack, bool isPuckLess)
        {
            logger.WriteLog(EventLevel.Informational, "Measure TRC Values");
            Status status = Status.Success;
            ColorspaceData csData = ColorPrimaries.GetSelectedCalibrationData();
            // Read only on the modelled path, where GetXYZValue multiplies linearised RGB by this
            // matrix of the selected primaries.
            double[,] matrix = ColorUtils.GetRgb2XyzMatrix(csData.Primaries, csData.Luminance);

            // panelWhite and panelBlack parameterise the BT.1886 curve used by the modelled path.
            BT1886Params bt = new BT1886Params(panelWhite, panelBlack);

            try
            {
                XYZ blackColorValue;
                // Black is obtained once and reused as sample 0 of all three channel ramps.
                status = this.GetXYZValue(0, 0, 0, bt, out blackColorValue, matrix, isPuckLess);
                if (status != Status.Success)
                {
                    return status;
                }

                for (int i = 0; i <= 2; i++)
                {
                    var xyzValues = new XYZ[IccArrayLength];
                    byte color = 0;
                    xyzValues[color] = blackColorValue;

                    for (int colorIndex = 1; colorIndex < IccArrayLength; colorIndex++)
                    {
                        // Steps the drive by 16 and clamps at 255, so samples 1..16 are 16, 32,
                        // ..., 240, 255 (256 clamped).
                        var col = color + 16;
                        color = (byte)((col) > MaxCalibRGBValues ? MaxCalibRGBValues : col);

                        if (i == 0)
                        {
                            status = this.GetXYZValue(color, 0, 0, bt, out xyzValues[colorIndex], matrix, isPuckLess);
                        }
                        else if (i == 1)
                        {
                            status = this.GetXYZValue(0, color, 0, bt, out xyzValues[colorIndex], matrix, isPuckLess);
                        }
                        else if (i == 2)
                        {
                            status = this.GetXYZValue(0, 0, color, bt, out xyzValues[colorIndex], matrix, isPuckLess);
                        }
                        else
                        {
                            status = Status.Failure;
                        }

                        if (status != Status.Success)
                        {
                            return status;
                        }

                        // Pauses 100 ms between samples, on both the measured and the modelled
                        // path.
                        Thread.Sleep(100);
                    }

                    // Taken before black is subtracted below, so BasicColors keeps absolute
                    // values.
                    BasicColors[i] = xyzValues[IccArrayLength - 1];

                    // Runs from the last index down so that xyzValues[0] is zeroed last; an
                    // ascending loop would zero the black Y first and then subtract 0 from every
                    // later sample.
                    for (int index = xyzValues.Length - 1; index >= 0; index--)
                    {
                        xyzValues[index].Y -= xyzValues[0].Y;
                    }

                    // Dividing by the black-corrected full-drive Y makes each curve run from 0 at
                    // index 0 to 1 at index 16. Example: Y 20.0 with black 0.2 and full drive
                    // 100.2 gives 19.8 / 100.0 = 0.198.
                    for (int index = 0; index < xyzValues.Length; index++)
                    {
                        if (i == 0)
                        {
                            RedTRC[index] = (float)(xyzValues[index].Y / xyzValues[xyzValues.Length - 1].Y);
                            logger.WriteLog(EventLevel.Informational, "RedTRC[" + index + "] - " + RedTRC[index]);
                        }
                        else if (i == 1)
                        {
                            GreenTRC[index] = (float)(xyzValues[index].Y / xyzValues[xyzValues.Length - 1].Y);
                            logger.WriteLog(EventLevel.Informational, "GreenTRC[" + index + "] - " + GreenTRC[index]);
                        }
                        else if (i == 2)
                        {
                            BlueTRC[index] = (float)(xyzValues[index].Y / xyzValues[xyzValues.Length - 1].Y);
                            logger.WriteLog(EventLevel.Informational, "BlueTRC[" + index + "] - " + BlueTRC[index]);
                        }
                        else
                        {
                            status = Status.Failure;
                        }
                    }
                }

                // Full white is read last, and its status becomes the method's result.
                status = this.GetXYZValue(MaxCalibRGBValues, MaxCalibRGBValues, MaxCalibRGBValues, bt, out BasicColors[3], matrix, isPuckLess);
            }
            catch (IndexOutOfRangeException e)
            {
                logger.LogException(e);
                return Status.Failure;
            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
                return Status.Failure;
            }
            catch (ArgumentException e)
            {
                logger.LogException(e);
                return Status.Failure;
            }
            catch (Exception e)
            {
                logger.LogException(e);
                return Status.Failure;
            }

            logger.WriteLog(EventLevel.Informational, "Measure TRC Values END , status : " + status);

            return status;
        }

        /// <summary>
        /// Returns XYZ for one drive level. With isPuckLess it is modelled from the selected
        /// colorspace gamma, bt and matrix; otherwise it is shown on the panel and averaged over
        /// two readings.
        /// </summary>
        private Status GetXYZValue(byte R, byte G, byte B, BT1886Params bt, out XYZ meas, double[,] matrix, bool isPuckLess)
        {
            Status status = Status.Success;
            ColorspaceData csData = ColorPrimaries.GetSelectedCalibrationData();
            RGB rgb = new RGB(R, G, B);

            if (isPuckLess)
            {
                meas = this.Rgb2Xyz(csData.Gamma, rgb, bt, matrix);
                return status;
            }

            return DisplayAndMeasure(rgb, out meas, 2);
        }

        /// <summary>
        /// Linearises the 8-bit color with Validation.CompressedRgbToLinear, which yields a column
        /// matrix, and multiplies by matrix; the three rows of the result column are X, Y and Z.
        /// </summary>
        private XYZ Rgb2Xyz(double gamma, RGB color, BT1886Params bt, double[,] matrix)
        {
            double[,] linearInput = Validation.CompressedRgbToLinear(gamma, color, bt);
            double[,] outputValues = MatrixUtilities.Multiply(matrix, linearInput);

            if (outputValues == null)
            {
                logger.WriteLog(EventLevel.Error, "ICC Profile creation Matrix Multiply failed");
            }

            return new XYZ(outputValues[0, 0], outputValues[1, 0], outputValues[2, 0]);
        }

        /// <summary>
        /// Averages num colorimeter readings, pausing 200 ms after each. A failed reading returns
        /// ErrorColoriMeterComm at once, with meas holding the partial sum.
        /// </summary>
        internal static Status MeasureColor(out XYZ meas, int num = 1)
        {
            meas = new XYZ();

            for (int i = 0; i < num; i++)
            {
                XYZ temp = new XYZ();

                if (!CalibrationOptions.colorimeterHandler.MeasureXYZ(ref temp))
                {
                    return Status.ErrorColoriMeterComm;
                }

                meas.X += temp.X;
                meas.Y += temp.Y;
                meas.Z += temp.Z;
                Thread.Sleep(200);
            }

            meas.X /= num;
            meas.Y /= num;
            meas.Z /= num;

            return Status.Success;
        }

        /// <summary>
        /// The panel must accept the color before any reading. If ShowColor fails, meas is zeroed
        /// and ErrorMonitorComm is returned without touching the colorimeter. Both handlers are
        /// static members of CalibrationOptions and must be set before measuring.
        /// </summary>
        private static Status DisplayAndMeasure(byte R, byte G, byte B, out XYZ meas, int num)
        {
            if (!CalibrationOptions.displayHandler.ShowColor(R, G, B))
            {
                meas = new XYZ();
                return Status.ErrorMonitorComm;
            }
            return MeasureColor(out meas, num);
        }

        /// <summary>
        /// Builds the 1024-entry pre-LUT, each entry being linear light for input i / 1023, scaled
        /// to 0..MaxLutVal. Returns an empty array for a gamma that ColorUtils rejects; orgPreLut
        /// stays null then and on the sRGB path.
        /// </summary>
        private static ushort[] CalculatePreLut(double gamma, XYZ[] colorMeas, out double[] orgPreLut)
        {
            orgPreLut = null;

            if (!ColorUtils.IsValidGamma(gamma))
            {
                return Array.Empty<ushort>();
            }

            ushort[] preLuts = new ushort[LutEntries];
            double linearValue, value;

            // Piecewise sRGB decoding: a linear segment below the standard 0.04045 threshold and a
            // 2.4 power above it.
            if (ColorUtils.IsSrgbEotf(gamma))
            {
                for (int i = 0; i < LutEntries; i++)
                {
                    value = (double)i / MaxLutIndex;

                    // 42 is the first index above 0.04045: 41 / 1023 = 0.04008 and 42 / 1023 =
                    // 0.04106. At i = 41 the result is 0.04008 / 12.92 × 16383 = 50.8, stored as
                    // 51.
                    if (i < 42)
                    {
                        linearValue = value / 12.92 * MaxLutVal;
                    }
                    else
                    {
                        linearValue = Math.Pow((value + 0.055) / 1.055, 2.4) * MaxLutVal;
                    }

                    // This branch rounds and does not force rising steps, unlike the branches that
                    // go through AdjustPreLut.
                    preLuts[i] = RoundToShort(linearValue);
                }
            }
            else if (ColorUtils.IsBt188Eotf(gamma))
            {
                orgPreLut = new double[LutEntries];
                double gain, a;
                // BT.1886 with measured white and black luminance: Lw and Lb are their 2.4th
                // roots, gain = (Lw − Lb)^2.4 and a = Lb / (Lw − Lb).
                var Lw = Math.Pow(colorMeas[(int)ColorType.White].Y, 1 / 2.4);
                var Lb = Math.Pow(colorMeas[(int)ColorType.Black].Y, 1 / 2.4);
                var dL = colorMeas[(int)ColorType.White].Y - colorMeas[(int)ColorType.Black].Y;

                gain = Math.Pow(Lw - Lb, 2.4);
                a = Lb / (Lw - Lb);

                for (int i = 0; i < LutEntries; i++)
                {
                    value = (double)i / MaxLutIndex;
                    // At value 0 this gives gain × a^2.4 = Lb^2.4, the black Y; at value 1 it
                    // gives Lw^2.4, the white Y. Subtracting black and dividing by dL therefore
                    // maps the ends to 0 and MaxLutVal.
                    linearValue = gain * Math.Pow(Math.Max(value + a, 0), 2.4);
                    linearValue = ((linearValue - colorMeas[(int)ColorType.Black].Y) / dL) * MaxLutVal;
                    AdjustPreLut(preLuts, orgPreLut, i, linearValue);
                }
            }
            else
            {
                orgPreLut = new double[LutEntries];

                for (int i = 0; i < LutEntries; i++)
                {
                    value = (double)i / MaxLutIndex;
                    // Plain power curve. With gamma 2.2, i = 512 gives (512 / 1023)^2.2 × 16383 ≈
                    // 3573.6, which AdjustPreLut stores as 3573.
                    linearValue = Math.Pow(value, gamma) * MaxLutVal;
                    AdjustPreLut(preLuts, orgPreLut, i, linearValue);
                }
            }

            return preLuts;
        }

        /// <summary>
        /// Keeps val unchanged in orgLut and stores a truncated copy in preLut, raised to one above
        /// the previous entry when it would not exceed it. With gamma 2.2, entry 1 computes to
        /// 0.004 but is stored as 1 because entry 0 is 0. The pre table searched in
        /// CalculateAdjustedPostLuts is built from these strictly rising values.
        /// </summary>
        internal static void AdjustPreLut(ushort[] preLut, double[] orgLut, int index, double val)
        {
            orgLut[index] = val;

            // Ensure that pre-luts are monotonically increasing
            if (index > 0 && (ushort)val <= preLut[index - 1])
            {
                val = preLut[index - 1] + 1;
            }

            preLut[index] = (ushort)val;
        }

        /// <summary>
        /// Uniform Catmull-Rom segment between p1 and p2: t = 0 returns p1 and t = 1 returns p2,
        /// with p0 and p3 shaping the tangents. Evaluated in Horner form.
        /// </summary>
        protected static double CatmullRom(double t, double p0, double p1, double p2, double p3)
        {
            var a = -0.5 * p0 + 1.5 * p1 - 1.5 * p2 + 0.5 * p3;
            var b = p0 - 2.5 * p1 + 2.0 * p2 - 0.5 * p3;
            var c = -0.5 * p0 + 0.5 * p2;
            var d = p1;

            return ((a * t + b) * t + c) * t + d;
        }

        /// <summary>
        /// Inverts one channel's measured ramp: finds the spline position where Ramp[Color, ·]
        /// equals Val and returns the normalised drive level at that same position. Values at or
        /// beyond the ramp ends return the first or last NormLevels entry. Ramp must be filled and
        /// ascending over 0..NumMeas−1.
        /// </summary>
        private double InverseInterpolate(double Val, int Color, Measurements measurements)
        {
            if (Val <= measurements.Ramp[Color, 0])
            {
                return measurements.NormLevels[0];
            }

            if (Val >= measurements.Ramp[Color, measurements.NumMeas - 1])
            {
                return measurements.NormLevels[measurements.NumMeas - 1];
            }

            int Index0, Index1 = 0, Index2 = 0;

            Index2++;

            // Walks adjacent pairs until Ramp[Index1] ≤ Val ≤ Ramp[Index2]; Index1 trails Index2
            // by one.
            for (; Index2 != measurements.NumMeas; Index2++)
            {
                if (measurements.Ramp[Color, Index1] <= Val && measurements.Ramp[Color, Index2] >= Val)
                {
                    break;
                }

                Index1++;
            }

            // With no bracket found, the last normalised level is returned.
            if (Index2 == measurements.NumMeas)
            {
                Index2--;
                return measurements.NormLevels[Index2];
            }

            // Spline neighbours repeat at the ends: when Index1 is 0, Index0 is also 0, and when
            // Index2 is the last sample, Index3 equals Index2.
            Index0 = Index1;
            if (Index1 != 0)
            {
                Index0--;
            }

            var Index3 = Index2;
            Index3++;
            if (Index3 == measurements.NumMeas)
            {
                Index3--;
            }

            int n;
            // Bisection on T: starting at 0.5 with a step of 0.25 that halves each round, T stays
            // inside 0..1 and moves toward the point where the Ramp spline equals Val. It stops
            // within 0.00001 or after 100 rounds, and assumes the segment rises with T.
            var T = 0.5;
            var Delta = 0.25;
            var val = CatmullRom(T, measurements.Ramp[Color, Index0], measurements.Ramp[Color, Index1], measurements.Ramp[Color, Index2], measurements.Ramp[Color, Index3]);

            for (n = 0; n < 100; n++)
            {
                if (Math.Abs(val - Val) < 0.00001)
                {
                    break;
                }

                if (val < Val)
                {
                    T += Delta;
                }
                else
                {
                    T -= Delta;
                }

                Delta *= 0.5;
                val = CatmullRom(T, measurements.Ramp[Color, Index0], measurements.Ramp[Color, Index1], measurements.Ramp[Color, Index2], measurements.Ramp[Color, Index3]);
            }

            if (Math.Abs(val - Val) > 0.00001)
            {
                logger.WriteLog(EventLevel.Informational, "InverseInterpolate(): Failed to converge");
            }

            // The same T applied to the NormLevels spline gives the drive level. If the search did
            // not converge, only a log entry marks it and the last T is used.
            return CatmullRom(T, measurements.NormLevels[Index0], measurements.NormLevels[Index1], measurements.NormLevels[Index2], measurements.NormLevels[Index3]);
        }

        /// <summary>
        /// Same inversion over two 3 × 1025 tables: the index rows are searched and the value rows
        /// interpolated. Column LutEntries (1024) is the end point, so the search runs through it
        /// and every clamp uses it.
        /// </summary>
        private double InverseInterpolate(double Val, int Color, double[,] index, double[,] value)
        {
            if (Val <= index[Color, 0])
            {
                return value[Color, 0];
            }

            if (Val >= index[Color, LutEntries])
            {
                return value[Color, LutEntries];
            }

            int Index0, Index1 = 0, Index2 = 0;

            Index2++;

            for (; Index2 <= LutEntries; Index2++)
            {
                if (index[Color, Index1] <= Val && index[Color, Index2] >= Val)
                {
                    break;
                }

                Index1++;
            }

            if (Index2 >= (LutEntries + 1))
            {
                return value[Color, LutEntries];
            }

            Index0 = Index1;
            if (Index1 != 0)
            {
                Index0--;
            }

            var Index3 = Index2;
            Index3++;
            if (Index3 >= (LutEntries + 1))
            {
                Index3 = LutEntries;
            }

            int n;
            var T = 0.5;
            var Delta = 0.25;
            var val = CatmullRom(T, index[Color, Index0], index[Color, Index1], index[Color, Index2], index[Color, Index3]);

            for (n = 0; n < 100; n++)
            {
                if (Math.Abs(val - Val) < 0.00001)
                {
                    break;
                }

                if (val < Val)
                {
                    T += Delta;
                }
                else
                {
                    T -= Delta;
                }

                Delta *= 0.5;
                val = CatmullRom(T, index[Color, Index0], index[Color, Index1], index[Color, Index2], index[Color, Index3]);
            }

            if (Math.Abs(val - Val) > 0.00001)
            {
                logger.WriteLog(EventLevel.Error, "InverseInterpolate(): Failed to converge");
            }

            return CatmullRom(T, value[Color, Index0], value[Color, Index1], value[Color, Index2], value[Color, Index3]);
        }

        /// <summary>
        /// Measures one extra grey level and inserts it into Levels and Meas in ascending order,
        /// growing NumMeas. newValue above 255 becomes 255; otherwise it is truncated, so 235.1
        /// becomes 235. Returns Success with no change when IsPuckLess is set or the level is
        /// already present, and Failure once NumMeas reaches MaxGsMeasurements.
        /// </summary>
        private Status AddGreyscaleMeasurement(Measurements measurements, double newValue)
        {
            if (this.IsPuckLess)
            {
                return Status.Success;
            }

            byte high = MaxCalibRGBValues;
            byte low = 0;
            var greyVal = newValue > high ? high : (byte)newValue;
            greyVal = (greyVal < low ? low : greyVal);

            if (measurements.MaxGsMeasurements == (measurements.NumMeas))
            {
                return Status.Failure;
            }

            int Index;

            // The panel is measured before the duplicate check, so a level already in the list
            // still costs one reading.
            var status = DisplayAndMeasure(greyVal, greyVal, greyVal, out XYZ xyz, 1);

            if (status != Status.Success)
            {
                return status;
            }

            Index = 0;

            // Finds the first level not below greyVal; Levels must already be ascending.
            for (; Index < measurements.NumMeas && measurements.Levels[Index] < greyVal; Index++)
            {
            }

            if (Index < measurements.NumMeas)
            {
                if (measurements.Levels[Index] != greyVal)
                {
                    // Shifts entries from Index upward by one, starting at the top so nothing is
                    // overwritten; slot NumMeas, one past the current last entry, receives the old
                    // top.
                    for (int j = measurements.NumMeas; j > Index; j--)
                    {
                        measurements.Levels[j] = measurements.Levels[j - 1];
                        measurements.Meas[j].X = measurements.Meas[j - 1].X;
                        measurements.Meas[j].Y = measurements.Meas[j - 1].Y;
                        measurements.Meas[j].Z = measurements.Meas[j - 1].Z;
                    }
                }
                else
                {
                    return Status.Success;
                }
            }

            measurements.NumMeas++;

            if (Index < measurements.Levels.Length)
            {
                measurements.Levels[Index] = greyVal;
            }

            if (Index < measurements.Meas.Length)
            {
                StringBuilder log = new StringBuilder();
                log.Append(string.Format("Inserting new measurement at {0} ", Index));
                log.Append(string.Format("{0,3},{1,3},{2,3},", greyVal, greyVal, greyVal));
                log.Append(string.Format("{0,7:0.000},{1,7:0.000},{2,7:0.000}", xyz.X, xyz.Y, xyz.Z));
                logger.WriteLog(EventLevel.Informational, log.ToString());
                measurements.Meas[Index] = xyz;
            }

            return Status.Success;
        }

        /// <summary>
        /// Clamps to 0..1: −0.02 becomes 0 and 1.3 becomes 1.
        /// </summary>
        protected static double NormLimit(double d) => d < 0 ? 0 : d > 1 ? 1 : d;

        /// <summary>
        /// Builds the per-channel output LUTs. Entry i holds the drive level that gives linear
        /// output i/1023 on that channel, scaled to 0..MaxLutVal. An exception is logged
        /// and null is returned.
        /// </summary>
        private ushort[][] CalculatePostLuts(Measurements measurements)
        {
            ushort[][] postLuts = null;

            try
            {
                logger.WriteLog(EventLevel.Informational, "Entering CalculatePostLuts");
                postLuts = new ushort[3][];
                postLuts[(int)ColorType.Red] = new ushort[LutEntries];
                postLuts[(int)ColorType.Green] = new ushort[LutEntries];
                postLuts[(int)ColorType.Blue] = new ushort[LutEntries];

                double[] inputRGB = new double[3] { 1, 1, 1 };
                // White through the normalised CalibMatrix gives each channel's full drive. Grey
                // samples are added at those levels, times 255 plus 0.5 to round. Their status is
                // not checked; a failed reading leaves the ramp as it was.
                double[] outputRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, inputRGB);

                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Red] * 255 + 0.5);
                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Green] * 255 + 0.5);
                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Blue] * 255 + 0.5);

                // Ramp ends are fixed at 0 and 1 on both axes, whatever was measured there, so
                // each channel's ramp spans exactly 0..1.
                measurements.NormLevels[0] = 0;
                measurements.NormLevels[measurements.NumMeas - 1] = 1;

                measurements.Ramp[(int)ColorType.Red, 0]
                    = measurements.Ramp[(int)ColorType.Green, 0]
                    = measurements.Ramp[(int)ColorType.Blue, 0] = 0;

                measurements.Ramp[(int)ColorType.Red, measurements.NumMeas - 1]
                    = measurements.Ramp[(int)ColorType.Green, measurements.NumMeas - 1]
                    = measurements.Ramp[(int)ColorType.Blue, measurements.NumMeas - 1] = 1.0;

                for (var i = 1; i < (measurements.NumMeas - 1); i++)
                {
                    // Subtracts black (Meas[0]) and maps the sample through PanelMatrix into
                    // per-channel amounts. NormLevels holds the drive level over 255, so 128 gives
                    // 0.502.
                    double[] tempMeas = new double[3] { measurements.Meas[i].X - measurements.Meas[0].X
                         , measurements.Meas[i].Y - measurements.Meas[0].Y
                         , measurements.Meas[i].Z - measurements.Meas[0].Z };

                    measurements.NormLevels[i] = measurements.Levels[i] / 255.0;

                    double[] ramp = MatrixUtilities.MultiplyWithArray(measurements.PanelMatrix, tempMeas);

                    measurements.Ramp[(int)ColorType.Red, i] = ramp[(int)ColorType.Red];
                    measurements.Ramp[(int)ColorType.Green, i] = ramp[(int)ColorType.Green];
                    measurements.Ramp[(int)ColorType.Blue, i] = ramp[(int)ColorType.Blue];
                }

                // Entry i asks for linear output i / 1023 and stores the drive that gives it: the
                // inverse ramp result, clamped to 0..1, times 16383, rounded.
                for (int i = 0; i < LutEntries; i++)
                {
                    var linearValue = (double)i / MaxLutIndex;
                    double value;

                    value = this.InverseInterpolate(linearValue, (int)ColorType.Red, measurements);
                    value = NormLimit(value);

                    var value1 = this.InverseInterpolate(linearValue, (int)ColorType.Green, measurements);
                    value1 = NormLimit(value1);

                    var value2 = this.InverseInterpolate(linearValue, (int)ColorType.Blue, measurements);
                    value2 = NormLimit(value2);

                    postLuts[(int)ColorType.Red][i] = RoundToShort(value * MaxLutVal);
                    postLuts[(int)ColorType.Green][i] = RoundToShort(value1 * MaxLutVal);
                    postLuts[(int)ColorType.Blue][i] = RoundToShort(value2 * MaxLutVal);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                logger.LogException(e);
                return null;
            }
            catch (InvalidOperationException e)
            {
                logger.LogException(e);
                return null;
            }
            catch (ArgumentException e)
            {
                logger.LogException(e);
                return null;
            }
            catch (Exception e)
            {
                logger.LogException(e);
                return null;
            }

            return postLuts;
        }

        /// <summary>
        /// Post-LUTs for gamma curves other than sRGB. For a linear input x, it finds the j whose
        /// matrixed preLut value equals x and returns the drive that produces the matrixed
        /// orgPreLut value of that same j. Uses the ramp inversion of CalculatePostLuts plus a
        /// second inversion through two tables. Exceptions are logged and give null.
        /// </summary>
        private ushort[][] CalculateAdjustedPostLuts(ushort[] preLut, double[] orgPreLut, Measurements measurements)
        {
            ushort[][] postLuts = null;

            try
            {
                postLuts = new ushort[3][];
                postLuts[0] = new ushort[LutEntries];
                postLuts[1] = new ushort[LutEntries];
                postLuts[2] = new ushort[LutEntries];

                logger.WriteLog(EventLevel.Informational, "Entering CalculatePostLuts");

                // CalibMatrix times 1024. That factor is offset by the divisions by MaxLutIndex
                // (1023) below, leaving both tables on about a 0..1 scale.
                double[,] overallConverstionMatrix = ScaleMatrixDouble(measurements.CalibMatrix);
                double[,] idenityLutPreMatrix = new double[3, (LutEntries + 1)];
                double[,] idenityLutPostMatrix = new double[3, (LutEntries + 1)];

                for (int j = 0; j < LutEntries; j++)
                {
                    // Each pre-LUT entry is fed as an equal-RGB column: the unclamped orgPreLut
                    // value fills the post table and the adjusted preLut value fills the pre
                    // table.
                    var colorMatrix = new double[,] { { orgPreLut[j] }, { orgPreLut[j] }, { orgPreLut[j] } };
                    var gamutMeasuredMatrix = MatrixUtilities.Multiply(overallConverstionMatrix, colorMatrix);
                    idenityLutPostMatrix[0, j] = gamutMeasuredMatrix[0, 0] / MaxLutVal;
                    idenityLutPostMatrix[1, j] = gamutMeasuredMatrix[1, 0] / MaxLutVal;
                    idenityLutPostMatrix[2, j] = gamutMeasuredMatrix[2, 0] / MaxLutVal;

                    colorMatrix[0, 0] = preLut[j];
                    colorMatrix[1, 0] = preLut[j];
                    colorMatrix[2, 0] = preLut[j];
                    gamutMeasuredMatrix = MatrixUtilities.Multiply(overallConverstionMatrix, colorMatrix);
                    idenityLutPreMatrix[0, j] = gamutMeasuredMatrix[0, 0] / MaxLutVal / MaxLutIndex;
                    idenityLutPreMatrix[1, j] = gamutMeasuredMatrix[1, 0] / MaxLutVal / MaxLutIndex;
                    idenityLutPreMatrix[2, j] = gamutMeasuredMatrix[2, 0] / MaxLutVal / MaxLutIndex;
                }

                // Column 1024 pins both tables to 1 beyond the last real entry.
                idenityLutPreMatrix[0, LutEntries] = 1;
                idenityLutPreMatrix[1, LutEntries] = 1;
                idenityLutPreMatrix[2, LutEntries] = 1;

                idenityLutPostMatrix[0, LutEntries] = 1;
                idenityLutPostMatrix[1, LutEntries] = 1;
                idenityLutPostMatrix[2, LutEntries] = 1;

                // Adds grey samples at levels 1, 2 and 3 near black, besides the white-drive
                // levels below; levels already present are skipped.
                AddGreyscaleMeasurement(measurements, 1);
                AddGreyscaleMeasurement(measurements, 2);
                AddGreyscaleMeasurement(measurements, 3);

                var inputRGB = new double[3] { 1, 1, 1 };
                var outputRGB = MatrixUtilities.MultiplyWithArray(measurements.CalibMatrix, inputRGB);
                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Red] * 255 + 0.5);
                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Green] * 255 + 0.5);
                AddGreyscaleMeasurement(measurements, outputRGB[(int)ColorType.Blue] * 255 + 0.5);

                // Ramp and NormLevels are built exactly as in CalculatePostLuts.
                measurements.NormLevels[0] = 0;
                measurements.NormLevels[measurements.NumMeas - 1] = 1;
                measurements.Ramp[(int)ColorType.Red, 0] = measurements.Ramp[(int)ColorType.Green, 0] = measurements.Ramp[(int)ColorType.Blue, 0] = 0;
                measurements.Ramp[(int)ColorType.Red, measurements.NumMeas - 1] = 1;
                measurements.Ramp[(int)ColorType.Green, measurements.NumMeas - 1] = 1;
                measurements.Ramp[(int)ColorType.Blue, measurements.NumMeas - 1] = 1;

                for (var j = 1; j < (measurements.NumMeas - 1); j++)
                {
                    var tempMeas = new double[3] { measurements.Meas[j].X - measurements.Meas[0].X
                         , measurements.Meas[j].Y - measurements.Meas[0].Y
                         , measurements.Meas[j].Z - measurements.Meas[0].Z };

                    measurements.NormLevels[j] = measurements.Levels[j] / 255.0;
                    var ramp = MatrixUtilities.MultiplyWithArray(measurements.PanelMatrix, tempMeas);

                    measurements.Ramp[(int)ColorType.Red, j] = ramp[(int)ColorType.Red];
                    measurements.Ramp[(int)ColorType.Green, j] = ramp[(int)ColorType.Green];
                    measurements.Ramp[(int)ColorType.Blue, j] = ramp[(int)ColorType.Blue];
                }

                // Converts the post table in place, from target linear values to normalised drive
                // levels, by inverting the measured ramp.
                for (var i = 0; i < LutEntries; i++)
                {
                    double val0 = idenityLutPostMatrix[0, i] / MaxLutIndex;
                    double val1 = idenityLutPostMatrix[1, i] / MaxLutIndex;
                    double val2 = idenityLutPostMatrix[2, i] / MaxLutIndex;

                    var newVal0 = this.InverseInterpolate(val0, 0, measurements);
                    var newVal1 = this.InverseInterpolate(val1, 1, measurements);
                    var newVal2 = this.InverseInterpolate(val2, 2, measurements);

                    idenityLutPostMatrix[0, i] = NormLimit(newVal0);
                    idenityLutPostMatrix[1, i] = NormLimit(newVal1);
                    idenityLutPostMatrix[2, i] = NormLimit(newVal2);
                }

                // For linear input i / 1023, finds the position in the pre table row and reads the
                // drive from the post table at the same spline position, then clamps, scales to
                // MaxLutVal and rounds. The search needs each pre table row to rise with j, which
                // the strictly rising preLut gives when the matrix row sums are positive.
                for (int i = 0; i < LutEntries; i++)
                {
                    var linInput = (double)i / MaxLutIndex;
                    double value;
                    value = this.InverseInterpolate(linInput, 0, idenityLutPreMatrix, idenityLutPostMatrix);
                    value = NormLimit(value);
                    postLuts[0][i] = RoundToShort(value * MaxLutVal);

                    var value1 = this.InverseInterpolate(linInput, 1, idenityLutPreMatrix, idenityLutPostMatrix);
                    value1 = NormLimit(value1);
                    postLuts[1][i] = RoundToShort(value1 * MaxLutVal);

                    var value2 = this.InverseInterpolate(linInput, 2, idenityLutPreMatrix, idenityLutPostMatrix);
                    value2 = NormLimit(value2);
                    postLuts[2][i] = RoundToShort(value2 * MaxLutVal);
                }
            }
            catch (IndexOutOfRangeException e)
            {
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
            catch (Exception e)
            {
                logger.LogException(e);
                return null;
            }

            return postLuts;
        }

        /// <summary>
        /// Returns a new matrix with every coefficient times 1024 and leaves the input unchanged;
        /// 0.88 becomes 901.12, kept as a double.
        /// </summary>
        internal static double[,] ScaleMatrixDouble(double[,] matrix)
        {
            var rows = matrix.GetLength(0);
            var cols = matrix.GetLength(1);
            var newMatrix = new double[rows, cols];

            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < cols; j++)
                {
                    newMatrix[i, j]
                        = matrix[i, j] * MatrixScaleVal;
                }
            }

            return newMatrix;
        }

        /// <summary>
        /// Adds 0.5 and truncates, so non-negative values round to nearest: 3573.6 becomes 3574.
        /// </summary>
        protected static ushort RoundToShort(double s)
        {
            return (ushort)(s + 0.5);
        }

        /// <summary>
        /// Logs in detail each of the first five entries whose chromaticity fails its check,
        /// labelled in order Red, Green, Blue, White and Black. The array needs at least five
        /// entries; entries that pass are not logged.
        /// </summary>
        internal void DumpInvalidColor(XYZ[] m)
        {
            XYZ xyz = m[0];
            Primary xy = ColorUtils.Xyz2xy(xyz);

            if (!ColorUtils.IsValidRed(xy))
            {
                logger.WriteLog(EventLevel.Critical, string.Format("Red = {0,7:0.000},{1,7:0.000},{2,7:0.000},{3:0.0000},{4:0.0000}", xyz.X, xyz.Y, xyz.Z, xy.x, xy.y));
            }

            xyz = m[1];
            xy = ColorUtils.Xyz2xy(xyz);

            if (!ColorUtils.IsValidGreen(xy))
            {
                logger.WriteLog(EventLevel.Critical, string.Format("Green = {0,7:0.000},{1,7:0.000},{2,7:0.000},{3:0.0000},{4:0.0000}", xyz.X, xyz.Y, xyz.Z, xy.x, xy.y));
            }

            xyz = m[2];
            xy = ColorUtils.Xyz2xy(xyz);

            if (!ColorUtils.IsValidBlue(xy))
            {
                logger.WriteLog(EventLevel.Critical, string.Format("Blue = {0,7:0.000},{1,7:0.000},{2,7:0.000},{3:0.0000},{4:0.0000}", xyz.X, xyz.Y, xyz.Z, xy.x, xy.y));
            }

            xyz = m[3];
            xy = ColorUtils.Xyz2xy(xyz);

            if (!ColorUtils.IsValidGrey(xy))
            {
                logger.WriteLog(EventLevel.Critical, string.Format("White = {0,7:0.000},{1,7:0.000},{2,7:0.000},{3:0.0000},{4:0.0000}", xyz.X, xyz.Y, xyz.Z, xy.x, xy.y));
            }

            xyz = m[4];
            xy = ColorUtils.Xyz2xy(xyz);

            if (!ColorUtils.IsValidGrey(xy))
            {
                logger.WriteLog(EventLevel.Critical, string.Format("Black = {0,7:0.000},{1,7:0.000},{2,7:0.000},{3:0.0000},{4:0.0000}", xyz.X, xyz.Y, xyz.Z, xy.x, xy.y));
            }
        }
    }
}
