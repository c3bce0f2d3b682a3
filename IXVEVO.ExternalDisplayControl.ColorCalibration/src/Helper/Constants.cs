/*
 * Collects the fixed strings and codes that the calibration feature shares: display names for
 * gamma curves, gamuts, white points, test pattern colors and colorimeter models, numeric
 * calibration mode codes, USB hub identifiers, and the name and folder of the calibration data
 * file. Every member is a const except the last two, which are computed once at type
 * initialization.
 */
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    public class Constants
    {
        /// <summary>
        /// Because these values are const, they are copied into each referencing assembly at build
        /// time, so an edit here takes effect in that assembly only after it is rebuilt.
        /// </summary>
        public const string Gamma22 = "2.2 gamma";
        public const string Gamma24 = "2.4 gamma";
        public const string Gamma26 = "2.6 gamma";
        public const string GamutsRGBBT709 = "sRGB/BT.709";
        public const string GammasRGBEOTF = "sRGB EOTF";
        public const string GammaBT1886EOTF = "BT.1886 EOTF";
        public const string WhitePointD65 = "D65";
        public const string WhitePointD55 = "D55";
        public const string WhitePointD50 = "D50";
        public const string WhitePointDCI = "DCI cinema";
        public const string WhitePointCustom = "WhitePointCustom";
        public const int GenErr = 0x00;
        /// <summary>
        /// The calibration mode codes run from 1 through 5, and 0x0005 equals 5 even though it is
        /// written with a different hex width.
        /// </summary>
        public const uint CalibrationModeNew = 0x01;
        public const uint CalibrationModeModify = 0x02;
        public const uint CalibrationModeRecalibrate = 0x03;
        public const uint CalibrationModeValidate = 0x04;
        public const uint CalibrationModeHdrRecalibrate = 0x0005;
        public const string ModelNameZ25xs = "IXVEVO Z25xs G3";
        public const string ModelNameZ27xs = "IXVEVO Z27xs G3";
        /// <summary>
        /// These hexadecimal IDs are kept as text without a prefix.
        /// </summary>
        public const string RealtekHubVID = "0BDA";
        public const string RealtekHubPID = "1100";
        public const string hp = "IXVEVO";
        public const string ExternalControl = "IXVEVO External Control";
        /// <summary>
        /// These are pattern names, and the ones ending in 100 are separate entries from the
        /// unsuffixed color of the same name.
        /// </summary>
        public const string PatterColorWhite = "White";
        public const string PatterColorGrey80 = "Grey 80";
        public const string PatterColorGrey65 = "Grey 65";
        public const string PatterColorGrey50 = "Grey 50";
        public const string PatterColorGrey35 = "Grey 35";
        public const string PatterColorBlack = "Black";
        public const string PatterColorDarkSkin = "Dark Skin";
        public const string PatterColorLightSkin = "Light Skin";
        public const string PatterColorBlueSky = "Blue Sky";
        public const string PatterColorFoliage = "Foliage";
        public const string PatterColorBlueFlower = "Blue Flower";
        public const string PatterColorBluishGreen = "Bluish Green";
        public const string PatterColorOrange = "Orange";
        public const string PatterColorPurplishBlue = "Purplish Blue";
        public const string PatterColorModerateRed = "Moderate Red";
        public const string PatterColorPurple = "Purple";
        public const string PatterColorYellowGreen = "Yellow Green";
        public const string PatterColorOrangeYellow = "Orange Yellow";
        public const string PatterColorBlue = "Blue";
        public const string PatterColorGreen = "Green";
        public const string PatterColorRed = "Red";
        public const string PatterColorYellow = "Yellow";
        public const string PatterColorMagenta = "Magenta";
        public const string PatterColorCyan = "Cyan";
        public const string PatterColorBlue100 = "Blue 100";
        public const string PatterColorGreen100 = "Green 100";
        public const string PatterColorRed100 = "Red 100";
        public const string PatterColorYellow100 = "Yellow 100";
        public const string PatterColorMagenta100 = "Magenta 100";
        public const string PatterColorCyan100 = "Cyan 100";
        public const string PatterColorWhite100 = "White 100";
        public const string CrHundredModel = "CR-100";
        public const string CrTwoFiftyModel = "CR-250";
        public const string GamutCustom = "GamutCustom";

        /// <summary>
        /// This holds only the file name, with no folder attached.
        /// </summary>
        public static readonly string calibrationFile = "CalibrationData.xml";
        /// <summary>
        /// This joins LocalAppData with two folder names. If that variable is unset, Path.Combine
        /// receives null and throws, and the error surfaces as a type initialization failure on
        /// first use of either readonly field.
        /// </summary>
        public static readonly string localAppPath = System.IO.Path.Combine(Environment.GetEnvironmentVariable("LocalAppData"), "IXVEVO", "IXVEVO External Control");
    }
}
