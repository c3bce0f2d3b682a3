using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// The Realtek scaler's target indices (RtkCalibParameters) and the names CalibrationData holds
    /// for them.
    /// </summary>
    public partial class RealtekScalarCalibration
    {
        /// <summary>
        /// Gamma index: 0 sRGB, 1 1.8, 2 2.0, 3 2.2, 4 2.4, 5 2.6.
        /// </summary>
        private static readonly string[] GammaNames = { Constants.GammasRGBEOTF, "1.8 gamma", "2.0 gamma", Constants.Gamma22, Constants.Gamma24, Constants.Gamma26 };

        private static readonly float[] GammaValues = { 2.2f, 1.8f, 2.0f, 2.2f, 2.4f, 2.6f };

        /// <summary>
        /// Gamut index, in the order of <see cref="ColorGamut"/>; 5 is the custom gamut whose
        /// primaries are sent with the targets.
        /// </summary>
        private static readonly string[] GamutNames = { Constants.GamutsRGBBT709, "P3", "sYCC", "Adobe RGB", "BT.2020", Constants.GamutCustom };

        /// <summary>
        /// Color temperature index: 0 none (the white point sent with the targets), 1 native,
        /// 2 6500 K, 3 7000 K, 4 7500 K.
        /// </summary>
        private static readonly string[] ColorTemperatureNames = { Constants.WhitePointCustom, "Native", Constants.WhitePointD65, "7000K", "7500K" };

        private const byte DefaultGammaIndex = 3;
        private const byte DefaultGamutIndex = 5;
        private const byte DefaultColorTemperatureIndex = 0;

        public static string GetTargetGammaString(int index) => GetTargetName(GammaNames, index);

        public static string GetTargetGamutString(int index) => GetTargetName(GamutNames, index);

        public static string GetTargetCTString(int index) => GetTargetName(ColorTemperatureNames, index);

        private static string GetTargetName(string[] names, int index) =>
            index >= 0 && index < names.Length ? names[index] : string.Empty;

        private static byte GetTargetIndex(string[] names, string name, byte defaultIndex)
        {
            int index = System.Array.IndexOf(names, name);
            return index < 0 ? defaultIndex : (byte)index;
        }
    }
}
