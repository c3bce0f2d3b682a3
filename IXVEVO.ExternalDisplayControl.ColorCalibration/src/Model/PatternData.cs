/*
 * Describes one measured test pattern. It holds the pattern's sRGB input values, a hex form
 * computed from them, and optional EOTF and XYZ results.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Model
{
    public class PatternData : IPatternData
    {
        public string CategoryName { get; set; }
        public string PatternName { get; set; }
        public double PatternValue { get; set; }
        public int[] SRGBPatternData { get; set; }
        /// <summary>
        /// Formats the first three elements of SRGBPatternData as two-digit upper-case hex. For
        /// example, {255, 128, 0} becomes "#FF8000". The getter throws if the array is null or has
        /// fewer than three elements.
        /// </summary>
        public string HexRGB
        {
            get
            {
                return $"#{SRGBPatternData[0]:X2}{SRGBPatternData[1]:X2}{SRGBPatternData[2]:X2}";
            }
        }
        public EOTFPatternData EOTFPatternData { get; set; }
        public XYZPatternData XYZPatternData { get; set; }
    }
    public class EOTFPatternData : IEOTFPatternData
    {
        public float NormalizedGrayValue { get; set; }
        public float NormalizedLuminanceValue { get; set; }
    }
    public class XYZPatternData : IXYZPatternData
    {
        public float XValue { get; set; }
        public float YValue { get; set; }
        public float ZValue { get; set; }

        /// <summary>
        /// Returns XValue divided by the sum of all three components, scaled by 1000. For example,
        /// 0.95, 1.00 and 1.09 give a sum of 3.04, so X is about 312.5. A zero sum is replaced by
        /// 1, so all-zero input returns 0 instead of NaN.
        /// </summary>
        public float X
        {
            get
            {
                var Denominator = (XValue + YValue + ZValue) == 0 ? 1 : (XValue + YValue + ZValue);
                return (XValue / (Denominator)) * 1000;
            }
        }
        /// <summary>
        /// Uses the same ratio and zero-sum guard as X, but with YValue. For the example above it
        /// gives about 328.9.
        /// </summary>
        public float Y
        {
            get
            {
                var Denominator = (XValue + YValue + ZValue) == 0 ? 1 : (XValue + YValue + ZValue);
                return (YValue / (Denominator)) * 1000;
            }
        }
    }
}
