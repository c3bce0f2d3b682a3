/*
 * Converts between CIE XYZ tristimulus values and xy chromaticity. It checks measured primaries,
 * white, gamma and luminance against fixed acceptance windows, and builds an RGB-to-XYZ matrix
 * from three primaries plus a white point. The XYZ overloads of the validity checks first reduce
 * their input to chromaticity through Xyz2xy. Both GetRgb2XyzMatrix overloads rely on
 * MatrixUtilities for inversion and scaling. StatusUpdate holds one process-wide state value that
 * any caller can read or set.
 */
using System.Diagnostics.Eventing.Reader;
using System.Net.NetworkInformation;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using static System.Net.Mime.MediaTypeNames;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations.ColorUtils;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// Shared static state with no locking; StatusUpdateState starts as None because that is the
    /// default value of the enum.
    /// </summary>
    public static class StatusUpdate
    {
        public static State StatusUpdateState { get; set; }

        /// <summary>
        /// Calibration steps that report their state here.
        /// </summary>
        public enum State
        {
            None,
            SaveNV
        }

    }
    public static class ColorUtils
    {
        /// <summary>
        /// Acceptance windows in xy chromaticity for red, green, blue and white. The IsValid
        /// methods compare with inclusive bounds, so a value lying exactly on a limit passes.
        /// </summary>
        public const double RxMin = 0.625;
        public const double RxMax = 0.708;
        public const double RyMin = 0.292;
        public const double RyMax = 0.351;

        public const double GxMin = 0.17;
        public const double GxMax = 0.31;
        public const double GyMin = 0.595;
        public const double GyMax = 0.797;

        public const double BxMin = 0.131;
        public const double BxMax = 0.156;
        public const double ByMin = 0.046;
        public const double ByMax = 0.08;

        public const double WxMin = 0.25;
        public const double WxMax = 0.408;
        public const double WyMin = 0.25;
        public const double WyMax = 0.408;

        /// <summary>
        /// Gamma is compared as the integer part of gamma times GammaScaleFactor. 0 selects the
        /// sRGB curve, 64 selects BT.1886, and 10 through 30 accepts gammas from 1.0 up to just
        /// under 3.1. LuminanceMin and LuminanceMax bound IsValidLuminance inclusively.
        /// </summary>
        public const int GammaScaleFactor = 10;
        public const int EotfMin = 10;
        public const int EotfMax = 30;
        public const int EotfSRGB = 0;
        public const int EotfBt1886 = 64;
        public const int LuminanceMin = 18;
        public const int LuminanceMax = 350;

        /// <summary>
        /// Divides X and Y by X+Y+Z. A zero sum is replaced by 1, so an all-zero input yields x = y
        /// = 0 instead of NaN. Example: XYZ (50, 30, 20) gives x 0.5, y 0.3. Only x and y of the
        /// result are assigned.
        /// </summary>
        public static Primary Xyz2xy(XYZ input)
        {
            double sum = input.X + input.Y + input.Z;
            sum = 0.0 != sum ? sum : 1.0;
            Primary output = new Primary();
            output.x = input.X / sum;
            output.y = input.Y / sum;
            return output;
        }

        /// <summary>
        /// Returns a 3x1 column of XYZ normalised to Y = 1; a y of 0 is replaced by 1. Example: x
        /// 0.3127, y 0.329 gives about (0.9505, 1, 1.0891).
        /// </summary>
        public static double[,] Xy2Xyz(Primary input)
        {
            double[,] output = new double[3, 1];
            double temp = 0.0 != input.y ? input.y : 1;
            output[0, 0] = input.x / temp;
            output[1, 0] = 1;
            output[2, 0] = (1 - input.x - input.y) / temp;
            return output;
        }

        /// <summary>
        /// Same conversion scaled to an absolute luminance. With the previous example and lum 100,
        /// the result is about (95.05, 100, 108.91).
        /// </summary>
        public static XYZ Xyy2Xyz(Primary input, double lum)
        {
            XYZ output = new XYZ();
            double temp = 0.0 != input.y ? input.y : 1;
            output.X = input.x * lum / temp;
            output.Y = lum;
            output.Z = (1 - input.x - input.y) * lum / temp;
            return output;
        }

        /// <summary>
        /// Flattens the result to a plain array, the form MatrixUtilities.MultiplyWithArray takes
        /// in GetRgb2XyzMatrix.
        /// </summary>
        public static double[] Xyy2XyzArray(Primary input, double lum)
        {
            XYZ xyz = Xyy2Xyz(input, lum);
            return new double[]
            {
                xyz.X,
                xyz.Y,
                xyz.Z,
            };
        }

        /// <summary>
        /// Full-scale 8-bit patches, with 255 as the top code.
        /// </summary>
        public static readonly RGB RedRgb = new RGB(255, 0, 0);

        public static readonly RGB GreenRgb = new RGB(0, 255, 0);

        public static readonly RGB BlueRgb = new RGB(0, 0, 255);

        public static readonly RGB WhiteRgb = new RGB(255, 255, 255);

        public static readonly RGB BlackRgb = new RGB(0, 0, 0);

        /// <summary>
        /// Counterparts at 1023, the top code of a 10-bit range.
        /// </summary>
        public static readonly RGBHDR RedRgbHDR = new RGBHDR(1023, 0, 0);

        public static readonly RGBHDR GreenRgbHDR = new RGBHDR(0, 1023, 0);

        public static readonly RGBHDR BlueRgbHDR = new RGBHDR(0, 0, 1023);

        public static readonly RGBHDR WhiteRgbHDR = new RGBHDR(1023, 1023, 1023);

        public static readonly RGBHDR BlackRgbHDR = new RGBHDR(0, 0, 0);

        public static bool IsValidRed(Primary red)
        {
            return red.x >= RxMin && red.x <= RxMax &&
                red.y >= RyMin && red.y <= RyMax;
        }

        /// <summary>
        /// An all-zero measurement reduces to xy (0, 0), so it fails every IsValid check, since
        /// each lower bound is above zero.
        /// </summary>
        public static bool IsValidRed(XYZ color)
        {
            return IsValidRed(Xyz2xy(color));
        }

        public static bool IsValidGreen(Primary green)
        {
            return green.x >= GxMin && green.x <= GxMax &&
                green.y >= GyMin && green.y <= GyMax;
        }
        public static bool IsValidGreen(XYZ color)
        {
            return IsValidGreen(Xyz2xy(color));
        }

        public static bool IsValidBlue(Primary blue)
        {
            return blue.x >= BxMin && blue.x <= BxMax &&
                blue.y >= ByMin && blue.y <= ByMax;
        }

        public static bool IsValidBlue(XYZ color)
        {
            return IsValidBlue(Xyz2xy(color));
        }

        public static bool IsValidGrey(Primary grey)
        {
            return grey.x >= WxMin && grey.x <= WxMax &&
                grey.y >= WyMin && grey.y <= WyMax;
        }

        public static bool IsValidGrey(XYZ color)
        {
            return IsValidGrey(Xyz2xy(color));
        }

        public static bool IsValidGamma(double gamma)
        {
            // The cast truncates toward zero, so 2.25 becomes 22 and passes, while 3.1 becomes 31
            // and fails. Any gamma in (-0.1, 0.1) truncates to 0 and is accepted as sRGB.
            int x = (int)(gamma * GammaScaleFactor);
            return x == EotfBt1886 || x == EotfSRGB || (x >= EotfMin && x <= EotfMax);
        }

        public static bool IsBt188Eotf(double gamma)
        {
            // Same truncation as IsValidGamma, so any value that truncates to 64, such as 6.45,
            // also matches.
            int x = (int)(gamma * GammaScaleFactor);
            return x == EotfBt1886;
        }

        public static bool IsSrgbEotf(double gamma)
        {
            // True for any gamma in (-0.1, 0.1), because each of these truncates to 0.
            int x = (int)(gamma * GammaScaleFactor);
            return x == EotfSRGB;
        }

        public static bool IsValidLuminance(int luminance)
        {
            return luminance >= LuminanceMin && luminance <= LuminanceMax;
        }

        /// <summary>
        /// Columns are (x, y, 1-x-y) of primaries[0], [1] and [2], and primaries[3] is the white
        /// point taken at luminance lum, so the array needs at least four entries. A null array
        /// returns an all-zero matrix. A non-invertible chromaticity matrix returns the unscaled
        /// matrix, and the return value alone does not show which case occurred.
        /// </summary>
        public static double[,] GetRgb2XyzMatrix(Primary[] primaries, double lum)
        {
            double[,] Mrgb2xyz = new double[3,3];
            if (null == primaries)
            {
                return Mrgb2xyz;
            }

            Mrgb2xyz[0,0] = primaries[0].x;  
            Mrgb2xyz[0,1] = primaries[1].x;  
            Mrgb2xyz[0,2] = primaries[2].x;  
            Mrgb2xyz[1,0] = primaries[0].y;  
            Mrgb2xyz[1,1] = primaries[1].y;  
            Mrgb2xyz[1,2] = primaries[2].y;  
            Mrgb2xyz[2,0] = 1 - Mrgb2xyz[0,0] - Mrgb2xyz[1,0];
            Mrgb2xyz[2,1] = 1 - Mrgb2xyz[0,1] - Mrgb2xyz[1,1];
            Mrgb2xyz[2,2] = 1 - Mrgb2xyz[0,2] - Mrgb2xyz[1,2];

            // A null result from InverseOf is treated as non-invertible, for example when two
            // primaries share one chromaticity.
            double[,] invMrgb2xyz = MatrixUtilities.InverseOf(Mrgb2xyz);
            if (null == invMrgb2xyz)
            {
                return Mrgb2xyz;
            }

            // Calculate relative luminance
            double[] whiteXyz = Xyy2XyzArray(primaries[3], lum);
            // Solving M·s = white yields one factor per primary. The result of VectorMultiplyRow
            // is not captured, and Mrgb2xyz is returned as it stands after that call.
            double[] relativeRgb = MatrixUtilities.MultiplyWithArray(invMrgb2xyz, whiteXyz);    
            MatrixUtilities.VectorMultiplyRow(Mrgb2xyz, relativeRgb);

            return Mrgb2xyz;
        }        

        /// <summary>
        /// Same construction from measured XYZ of red, green, blue and white at indices 0 to 3. The
        /// white XYZ is used as measured, so its own Y sets the absolute scale in place of a lum
        /// argument.
        /// </summary>
        public static double[,] GetRgb2XyzMatrix(XYZ[] primaries)
        {
            double[,] Mrgb2xyz = new double[3, 3];
            if (null == primaries)
            {
                return Mrgb2xyz;
            }

            // Get chromaticity primary
            Primary redPri = Xyz2xy(primaries[0]);
            Primary greenPri = Xyz2xy(primaries[1]);
            Primary bluePri = Xyz2xy(primaries[2]);

            Mrgb2xyz[0, 0] = redPri.x;
            Mrgb2xyz[0, 1] = greenPri.x;
            Mrgb2xyz[0, 2] = bluePri.x;
            Mrgb2xyz[1, 0] = redPri.y;
            Mrgb2xyz[1, 1] = greenPri.y;
            Mrgb2xyz[1, 2] = bluePri.y;
            Mrgb2xyz[2, 0] = 1 - Mrgb2xyz[0, 0] - Mrgb2xyz[1, 0];
            Mrgb2xyz[2, 1] = 1 - Mrgb2xyz[0, 1] - Mrgb2xyz[1, 1];
            Mrgb2xyz[2, 2] = 1 - Mrgb2xyz[0, 2] - Mrgb2xyz[1, 2];

            double[,] invMrgb2xyz = MatrixUtilities.InverseOf(Mrgb2xyz);
            if (null == invMrgb2xyz)
            {
                return Mrgb2xyz;
            }

            // Calculate relative luminance
            double[] whiteXyz = new double[] { primaries[3].X, primaries[3].Y, primaries[3].Z };
            double[] relativeRgb = MatrixUtilities.MultiplyWithArray(invMrgb2xyz, whiteXyz);
            MatrixUtilities.VectorMultiplyRow(Mrgb2xyz, relativeRgb);

            return Mrgb2xyz;
        }
    }
}
