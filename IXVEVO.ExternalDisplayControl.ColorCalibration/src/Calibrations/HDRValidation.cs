/*
 * Checks how closely an HDR display reproduces a fixed set of colours. Each 8-bit test code is
 * widened to 10 bits, then shown and measured through HDRCalibrationCore. The measurement is
 * compared with a target XYZ built from fixed primaries, gamma 2.2 and the preset's luminance. The
 * difference is scored as Delta E ITP by taking both colours through LMS, PQ encoding and ICtCp.
 * PerformValidate drives the whole run and writes into the one result array the instance holds, so
 * it returns that same array and a later run overwrites earlier values.
 */
using IXVEVO.ExternalControl.Log;
using System;
using System.Diagnostics.Tracing;
using System.Text;
using IXVEVO.ExternalDisplayControl.ColorCalibration;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    public class HDRValidation
    {
        private const int PrimaryCount = 4;
        public const int RED = 0;
        public const int GREEN = 1;
        public const int BLUE = 2;
        public const int WHITE = 3;
        /// <summary>
        /// One entry per pattern, 30 in all as sized by the constructor: indices 0 to 22 follow
        /// ValidationPatterns in order, and 23 to 29 follow HDRAddtionalPatterns. PerformValidate
        /// hands out this same array, so callers share it with the instance.
        /// </summary>
        internal readonly ValidationData[] HDRValidationResult;
        internal readonly IXVEVO.ExternalControl.Log.ILogger logger;
        private static int DeltaEMultiplier = 720;
        /// <summary>
        /// 8-bit grey and colour-patch codes; PerformValidate widens each to 10 bits before
        /// display, so White at 192 is shown as 771 and Grey 80 at 124 as 499.
        /// </summary>
        private static readonly HDRCCPattern[] ValidationPatterns =
        {
            new HDRCCPattern{ R = 192, G = 192, B = 192, Name = "White"},
            new HDRCCPattern{ R = 124, G = 124, B = 124, Name = "Grey 80"},
            new HDRCCPattern{ R = 119, G =119, B =119, Name = "Grey 65"},
            new HDRCCPattern{ R = 112, G = 112, B = 112, Name = "Grey 50"},
            new HDRCCPattern{ R = 104, G = 104, B = 104, Name = "Grey 35"},
            new HDRCCPattern{ R = 83, G = 73, B = 65, Name = "Dark Skin"},
            new HDRCCPattern{ R = 110, G = 102, B = 92, Name = "Light Skin"},
            new HDRCCPattern{ R = 85, G = 90, B = 102, Name = "Blue Sky"},
            new HDRCCPattern{ R = 79, G = 84, B = 67, Name = "Foliage"},
            new HDRCCPattern{ R = 94, G = 93, B = 108, Name = "Blue Flower"},
            new HDRCCPattern{ R = 98, G = 112, B = 108, Name = "Bluish Green"},
            new HDRCCPattern{ R = 112, G = 94, B = 61, Name = "Orange"},
            new HDRCCPattern{ R = 75, G = 77, B = 104, Name = "Purplish Blue"},
            new HDRCCPattern{ R = 105, G = 80, B = 81, Name = "Moderate Red"},
            new HDRCCPattern{ R = 74, G = 63, B = 83, Name = "Purple"},
            new HDRCCPattern{ R = 106, G = 112, B = 74, Name = "Yellow Green"},
            new HDRCCPattern{ R = 118, G = 107, B = 68, Name = "Orange Yellow"},
            new HDRCCPattern{ R = 62, G = 62, B = 99, Name = "Blue"},
            new HDRCCPattern{ R = 84, G = 99, B = 72, Name = "Green"},
            new HDRCCPattern{ R = 99, G = 65, B = 61, Name = "Red"},
            new HDRCCPattern{ R = 122, G = 116, B = 71, Name = "Yellow"},
            new HDRCCPattern{ R = 104, G = 79, B = 99, Name = "Magenta"},
            new HDRCCPattern{ R = 71, G = 94, B = 104, Name = "Cyan"},
        };
        /// <summary>
        /// These are 8-bit codes. PerformValidate widens them to 10 bits for the results only and
        /// leaves this array unchanged, so every run on the same instance shows the same colours.
        /// </summary>
        internal readonly HDRAddtionalPattern[] HDRAddtionalPatterns =
        {
            new HDRAddtionalPattern { Color = new RGBHDR(0, 0, 255), Name = "Blue 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(0, 255, 0), Name = "Green 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(255, 0, 0), Name = "Red 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(255, 255, 0), Name = "Yellow 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(255, 0, 255), Name = "Magenta 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(0, 255, 255), Name = "Cyan 100" },
            new HDRAddtionalPattern { Color = new RGBHDR(255, 255, 255), Name = "White 100" },
        };
        /// <summary>
        /// XYZtoLMS takes each row as the weights for (X, Y, Z), giving L, M and S in turn; only
        /// the S row ignores X and Y.
        /// </summary>
        private readonly double[,] XYZtoLMSMatrix = new double[,]
        {
            {0.4002, 0.7075, -0.0808},
            {-0.2263, 1.1653, 0.0457},
            {0.0, 0.0, 0.9182}
        };
        /// <summary>
        /// Rows give I, Ct and Cp from PQ-encoded LMS. The Ct and Cp rows each sum to zero, so
        /// equal L', M' and S' give Ct = Cp = 0 and I = L'.
        /// </summary>
        private readonly double[,] LMStoICTCPMatrix = new double[,]
        {
            { 0.5, 0.5, 0.0 },
            { 1.61376953125, -3.323486328125, 1.709716796875 },
            { 4.378173828125, -4.24560546875, -0.132568359375 }
        };

        /// <summary>
        /// PQ (SMPTE ST 2084) encoding of one LMS component given in absolute cd/m2, normalised by
        /// the 10000 cd/m2 PQ peak. The input must be non-negative, because Math.Pow with a
        /// fractional exponent returns NaN for negative x.
        /// </summary>
        private static double NonLinearLMS(double x)
        {
            double m1 = 0.1593017578125, m2 = 78.84375;
            double c1 = 0.8359375, c2 = 18.8515625, c3 = 18.6875;

            // Example: x = 10000 gives poww = 1 and (c1 + c2) / (1 + c3) = 19.6875 / 19.6875 = 1,
            // the top of the range; x = 0 gives c1 raised to m2, about 7.3e-7, not exactly zero.
            double poww = Math.Pow(x / 10000, m1);

            return Math.Pow((c1 + c2 * poww) / (1 + c3 * poww), m2);
        }

        /// <summary>
        /// Only sizes the result array; its entries stay unset until PerformValidate fills them.
        /// </summary>
        public HDRValidation()
        {
            logger = CalibrationLogger.Instance.Logger;
            int totalValidationPatterns = ValidationPatterns.Length + HDRAddtionalPatterns.Length;
            HDRValidationResult = new ValidationData[totalValidationPatterns];
        }

        /// <summary>
        /// Builds the colour space the targets are computed in. Slots 0 to 3 take red, green, blue
        /// and white, matching the RED to WHITE constants. They get fixed chromaticities with white
        /// at (0.3127, 0.329), and gamma is set to 2.2.
        /// </summary>
        private static ColorspaceData UpdateHDRColorSpaceData()
        {
            ColorspaceData oColorspaceData = default;
            oColorspaceData.InitializePrimaries();
            for (int primary = 0; primary < 4; primary++)
            {
                oColorspaceData.SetPrimaries(primary);
            }
            Primary[] primaries = oColorspaceData.Primaries;
            oColorspaceData.Gamma = 2.2;
            primaries[0].x = 0.68;
            primaries[0].y = 0.32;
            primaries[1].x = 0.21;
            primaries[1].y = 0.71;
            primaries[2].x = 0.131;
            primaries[2].y = 0.046;
            primaries[3].x = 0.3127;
            primaries[3].y = 0.329;

            return oColorspaceData;
        }
        /// <summary>
        /// Fills the result array, measures every entry, then scores each against its target.
        /// valData stays null if a measurement fails or a matrix product is null, so only a run
        /// that completes sets it. All measuring finishes before the luminance or colour space is
        /// read.
        /// </summary>
        internal Common.Status PerformValidate(ColorspaceData currentPresetSettings, out ValidationData[] valData)
        {
            logger.WriteLog(EventLevel.Informational, "HDRValidation: PerformValidate");

            valData = null;
            try
            {
                // The additional patterns go after the standard ones, so indices 0 to 22 keep the
                // ValidationPatterns order for the second loop to fill.
                int startIndex = ValidationPatterns.Length;

                for (int c = 0; c < HDRAddtionalPatterns.Length; c++)
                {
                    var Color = HDRAddtionalPatterns[c].Color;
                    // 255 becomes 1023 and 0 stays 0, so the full-scale colours reach the 10-bit
                    // maximum and their off channels stay at black.
                    var TenBitConvertedRGB = ConvertTo10Bit(Color.R, Color.G, Color.B);
                    RGBHDR HDRColor = new RGBHDR(TenBitConvertedRGB.Item1, TenBitConvertedRGB.Item2, TenBitConvertedRGB.Item3);
                    HDRValidationResult[startIndex++] = new ValidationData(HDRColor, HDRAddtionalPatterns[c].Name);
                }

                for (int i = 0; i < ValidationPatterns.Length; i++)
                {
                    var TenBitConvertedRGB = ConvertTo10Bit(ValidationPatterns[i].R, ValidationPatterns[i].G, ValidationPatterns[i].B);
                    RGBHDR HDRColor = new RGBHDR(TenBitConvertedRGB.Item1, TenBitConvertedRGB.Item2, TenBitConvertedRGB.Item3);
                    HDRValidationResult[i] = new ValidationData(HDRColor, ValidationPatterns[i].Name);
                }

                // Measured XYZ for each result index. All 30 are taken before any scoring, and the
                // first non-success status ends the run with that same status.
                XYZ[] meas = new XYZ[HDRValidationResult.Length];

                for (int i = 0; i < HDRValidationResult.Length; i++)
                {
                    Common.Status ret = DisplayAndMeasure(HDRValidationResult[i].HDRColor, out meas[i]);
                    if (ret != Common.Status.Success)
                    {
                        logger.WriteLog(EventLevel.Error, "HDRValidation: DisplayAndMeasure failed");
                        return ret;
                    }
                }

                var vLum = currentPresetSettings.Luminance;
                logger.WriteLog(EventLevel.Informational, $"HDRValidation: PerformValidate  Luminance: {vLum}");

                // The incoming preset supplies only Luminance; its primaries and gamma are
                // replaced by the fixed values, so the targets do not depend on the preset's
                // colour space.
                currentPresetSettings = UpdateHDRColorSpaceData();

                double[,] rgb2xyzMatrix = ColorUtils.GetRgb2XyzMatrix(currentPresetSettings.Primaries, vLum);
                logger.WriteLog(EventLevel.Informational, "HDRValidation: Validation R,G,B,dEitp,X,Y,Z,Target.x,Target.y,Actual.x,Actual.y,Name");
                logger.WriteLog(EventLevel.Informational, "------------------------------------------------------------------");
                for (int i = 0; i < HDRValidationResult.Length; i++)
                {
                    // Worked example: White code 192 becomes 771, 771 / 1023 ≈ 0.754, and 0.754
                    // raised to 2.2 ≈ 0.537, the same for all three channels.
                    var linear = CompressedRgbToLinear(currentPresetSettings.Gamma, HDRValidationResult[i].HDRColor);
                    var result = MatrixUtilities.Multiply(rgb2xyzMatrix, linear);
                    // A null product returns Failure and leaves valData null, while entries before
                    // i are already scored in the shared array.
                    if (result == null)
                    {
                        return Common.Status.Failure;
                    }
                    XYZ target = new XYZ(result[0, 0], result[1, 0], result[2, 0]);

                    // NonLinearLMS divides by 10000, treating values as cd/m2, so measured and
                    // target XYZ are compared on that absolute scale rather than as relative
                    // colours.
                    HDRValidationResult[i].DeltaEItp = CalculateDeltaEItp(meas[i], target);
                    HDRValidationResult[i].Actual = ColorUtils.Xyz2xy(meas[i]);
                    HDRValidationResult[i].Target = ColorUtils.Xyz2xy(target);

                    // Field order matches the header row logged before the loop.
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append($"{HDRValidationResult[i].HDRColor.R}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].HDRColor.G}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].HDRColor.B}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].DeltaEItp:0.0000}, ");
                    stringBuilder.Append($"{meas[i].X,10:0.00000}, ");
                    stringBuilder.Append($"{meas[i].Y,10:0.00000}, ");
                    stringBuilder.Append($"{meas[i].Z,10:0.00000}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].Target.x:0.0000}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].Target.y:0.0000}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].Actual.x:0.0000}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].Actual.y:0.0000}, ");
                    stringBuilder.Append($"{HDRValidationResult[i].Name}");
                    logger.WriteLog(EventLevel.Informational, $"{stringBuilder.ToString()}");
                }

                valData = HDRValidationResult;
                logger.WriteLog(EventLevel.Informational, "---HDRValidation Completed-----");
            }
            catch (Exception)
            {
                throw;
            }

            return Common.Status.Success;
        }

        /// <summary>
        /// Both colours go through the same chain: XYZ to LMS, PQ per component, then ICtCp, and
        /// finally the distance. A negative LMS component, which the negative matrix weights allow,
        /// gives NaN in NonLinearLMS and so a NaN score.
        /// </summary>
        private double CalculateDeltaEItp(XYZ actual, XYZ target)
        {
            double[] actualLMS = XYZtoLMS(actual.X, actual.Y, actual.Z);
            double[] targetLMS = XYZtoLMS(target.X, target.Y, target.Z);

            double[] actualNonLinearLMS = LMStoNonLinearLMS(actualLMS);
            double[] targetNonLinearLMS = LMStoNonLinearLMS(targetLMS);

            double[] I1CtCp = LMStoICtCp(actualNonLinearLMS);
            double[] I2CtCp = LMStoICtCp(targetNonLinearLMS);

            return DeltaEITP(I1CtCp[0], I1CtCp[1], I1CtCp[2], I2CtCp[0], I2CtCp[1], I2CtCp[2]);
        }

        /// <summary>
        /// Returns a 3x1 column so the product with the 3x3 matrix is a column, read back at [0,0],
        /// [1,0] and [2,0].
        /// </summary>
        private static double[,] CompressedRgbToLinear(double gamma, RGBHDR color)
        {
            var colorsRGB = new double[,]
                {
                { RGB2Linear(gamma, color.R) },
                { RGB2Linear(gamma, color.G) },
                { RGB2Linear(gamma, color.B) }
                };
            return colorsRGB;
        }
        /// <summary>
        /// Expects a 10-bit code; dividing by 1023 maps 0..1023 onto 0..1 before the power law.
        /// </summary>
        private static double RGB2Linear(double Gamma, double level)
        {
            return Math.Pow(level / 1023, Gamma);
        }

        private static double DeltaEITP(double I1, double CT1, double CP1, double I2, double CT2, double CP2)
        {
            double deltaI = I1 - I2;
            double deltaCT = (0.5 * CT1) - (0.5 * CT2);
            double deltaCP = CP1 - CP2;
            return DeltaEMultiplier * Math.Sqrt(Math.Pow(deltaI, 2) + Math.Pow(deltaCT, 2) + Math.Pow(deltaCP, 2));
        }

        private double[] LMStoICtCp(double[] lmsPrime)
        {
            double ichannel = (LMStoICTCPMatrix[0, 0] * lmsPrime[0] + LMStoICTCPMatrix[0, 1] * lmsPrime[1] + LMStoICTCPMatrix[0, 2] * lmsPrime[2]);//I channel
            double tchannel = (LMStoICTCPMatrix[1, 0] * lmsPrime[0] + LMStoICTCPMatrix[1, 1] * lmsPrime[1] + LMStoICTCPMatrix[1, 2] * lmsPrime[2]);//CT
            double pchannel = (LMStoICTCPMatrix[2, 0] * lmsPrime[0] + LMStoICTCPMatrix[2, 1] * lmsPrime[1] + LMStoICTCPMatrix[2, 2] * lmsPrime[2]);//CP


            return new double[] { ichannel, tchannel, pchannel };
        }
        private static double[] LMStoNonLinearLMS(double[] lms)
        {
            return new double[] { NonLinearLMS(lms[0]), NonLinearLMS(lms[1]), NonLinearLMS(lms[2]) };
        }

        private double[] XYZtoLMS(double x, double y, double z)
        {

            double l = (XYZtoLMSMatrix[0, 0] * x + XYZtoLMSMatrix[0, 1] * y + XYZtoLMSMatrix[0, 2] * z);//L channel
            double m = (XYZtoLMSMatrix[1, 0] * x + XYZtoLMSMatrix[1, 1] * y + XYZtoLMSMatrix[1, 2] * z);//M channel
            double s = (XYZtoLMSMatrix[2, 0] * x + XYZtoLMSMatrix[2, 1] * y + XYZtoLMSMatrix[2, 2] * z);//S channel

            return new double[] { l, m, s };
        }


        public static Common.Status DisplayAndMeasure(RGBHDR color, out XYZ meas)
        {
            return HDRCalibrationCore.HDRDisplayAndMeasure(color, out meas, 1);
        }

        /// <summary>
        /// Maps a nonzero code v to 4v + 3, so 255 reaches 1023, 124 gives 499 and 1 gives 7. Zero
        /// stays zero instead of becoming 3, keeping black at the bottom code. Inputs above 16383
        /// would wrap in the ushort cast.
        /// </summary>
        private static (ushort, ushort, ushort) ConvertTo10Bit(ushort r, ushort g, ushort b)
        {
            ushort newR = r == 0 ? (ushort)0 : (ushort)((r + 1) * 4 - 1);
            ushort newG = g == 0 ? (ushort)0 : (ushort)((g + 1) * 4 - 1);
            ushort newB = b == 0 ? (ushort)0 : (ushort)((b + 1) * 4 - 1);
            return (newR, newG, newB);
        }
    }
}
