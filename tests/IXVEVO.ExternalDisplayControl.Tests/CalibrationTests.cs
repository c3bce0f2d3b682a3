/*
 * Exercises the color-calibration library without a colorimeter or display. It builds the HTML
 * report from hand-made data and computes the RGB-to-XYZ matrix for sRGB primaries. Through
 * reflection it reaches internal members: the Realtek scaler's gray-pattern color step, the HDR PQ
 * encoding, HDR validation state across runs, and the CR colorimeter on a port that was never
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using Xunit;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    public class CalibrationTests
    {
        [Fact]
        public void CalibrationReportHoldsEachPatternsDeltaEAndResult()
        {
            // Trailing \0 characters in the names must be trimmed: the report shows "ColorChecker"
            // and "Dark Skin" without them.
            var data = new CalibrationReportData
            {
                PresetName = "sRGBD65",
                GamutIndex = 0,
                PatternData = new List<PatternData>
                {
                    new PatternData { CategoryName = "ColorChecker\0\0", PatternName = "Dark Skin\0", PatternValue = 0.85, SRGBPatternData = new[] { 115, 82, 66 } },
                    new PatternData { CategoryName = "ColorChecker\0\0", PatternName = "Blue Sky", PatternValue = 2.31, SRGBPatternData = new[] { 94, 122, 156 } },
                    new PatternData
                    {
                        CategoryName = "grayscale", PatternName = "Gray 50", PatternValue = 1.2, SRGBPatternData = new[] { 128, 128, 128 },
                        EOTFPatternData = new EOTFPatternData { NormalizedGrayValue = 0.5f, NormalizedLuminanceValue = 0.21f }
                    },
                }
            };

            string html = new ReportHtmlHelper().GetHtmlReport("Z27xs <G3>", "CN1234", data, "sRGB (D65)");

            // 0.85 and 1.2 pass and 2.31 fails, so the pass limit lies between 1.2 and 2.31.
            Assert.Contains("<td>Dark Skin</td><td>0.85</td><td>Pass</td>", html);
            Assert.Contains("<td>Blue Sky</td><td>2.31</td><td>Fail</td>", html);
            // Values print with two decimals: 1.2 becomes 1.20.
            Assert.Contains("<td>Gray 50</td><td>1.20</td><td>Pass</td>", html);
            Assert.Contains("<td>ColorChecker</td><td>Blue Sky</td><td>94</td><td>122</td><td>156</td><td>2.31</td><td>Fail</td>", html);
            // With one pattern failing, the overall result row reads Fail.
            Assert.Contains("<th>Result</th><th>Fail</th>", html);
            // The model name is HTML-escaped in the report.
            Assert.Contains("Z27xs &lt;G3&gt;", html);
            // The target primaries do not come from the report data, and the sRGB green target is
            // x 0.30, y 0.60.
            Assert.Contains("<td>Target green</td><td>0.30</td><td>0.60</td>", html);
        }

        [Fact]
        public void Rgb2XyzMatrixOfSrgbPrimariesIsTheStandardMatrix()
        {
            // Red, green and blue primaries, then the D65 white point, all as xy chromaticities.
            Primary[] srgb =
            {
                new Primary { x = 0.64, y = 0.33 },
                new Primary { x = 0.30, y = 0.60 },
                new Primary { x = 0.15, y = 0.06 },
                new Primary { x = 0.3127, y = 0.3290 },
            };
            // The middle row sums to 1.0 (0.2126 + 0.7152 + 0.0722), the white point's Y.
            double[,] expected =
            {
                { 0.4124, 0.3576, 0.1805 },
                { 0.2126, 0.7152, 0.0722 },
                { 0.0193, 0.1192, 0.9505 },
            };

            double[,] matrix = ColorUtils.GetRgb2XyzMatrix(srgb, 1.0);

            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // Each entry must match within 0.001.
                    Assert.Equal(expected[row, column], matrix[row, column], 0.001);
                }
            }
        }

        [Fact]
        public void GrayPatternIndexZeroLeavesTheColourUntouched()
        {
            // RealtekScalarCalibParams is internal to the library.
            MethodInfo getRgbColor = typeof(CalibrationCore).Assembly
                .GetType("IXVEVO.ExternalDisplayControl.ColorCalibration.Common.RealtekScalarCalibParams")
                .GetMethod("GetRGBColor", BindingFlags.NonPublic | BindingFlags.Static);
            int[] rgb = { 1, 2, 3 };

            // The array is passed by reference, so any change the method made would show in rgb.
            getRgbColor.Invoke(null, new object[] { 0, rgb });

            Assert.Equal(new[] { 1, 2, 3 }, rgb);
        }

        [Fact]
        public void HdrPqEncodingNormalisesAbsoluteLuminanceBy10000()
        {
            MethodInfo nonLinearLms = typeof(HDRValidation).GetMethod("NonLinearLMS", BindingFlags.NonPublic | BindingFlags.Static);

            // 100 cd/m² over 10000 gives 0.01, and PQ encodes that as about 0.508.
            Assert.Equal(0.508, (double)nonLinearLms.Invoke(null, new object[] { 100.0 }), 0.001);
        }

        [Fact]
        public void HdrValidationRunTwiceShowsTheSameAdditionalPatternColour()
        {
            // Validation logs as it runs, so a logger must exist; ??= keeps one already set by
            // another test.
            CalibrationLogger.Instance.Logger ??= new NullLogger();
            var validation = new HDRValidation();
            MethodInfo performValidate = typeof(HDRValidation).GetMethod("PerformValidate", BindingFlags.NonPublic | BindingFlags.Instance);

            // No display is set up, so each run stops at its first display call.
            for (int run = 0; run < 2; run++)
            {
                // Reflection wraps the failure in TargetInvocationException, which ThrowsAny
                // accepts as an Exception.
                Assert.ThrowsAny<Exception>(() => performValidate.Invoke(validation, new object[] { default(ColorspaceData), null }));
            }

            // The result array is an instance field, so it carries over between the two runs;
            // widening it twice would change slot 23.
            var results = (ValidationData[])typeof(HDRValidation).GetField("HDRValidationResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(validation);
            // Slot 23, after the validation patterns, holds "Blue 100", 8-bit 255 widened once.
            Assert.Equal(1023, results[23].HDRColor.B);
        }

        [Fact]
        public void CrMeasurementOnAClosedPortReturnsFalse()
        {
            // CRDevice is internal with a non-public constructor, hence Activator with nonPublic
            // set to true.
            object device = Activator.CreateInstance(typeof(Colorimeter).Assembly.GetType("IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters.CRDevice"), true);
            // A new SerialPort is never opened, so the measurement runs on a closed port.
            device.GetType().GetField("serialPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(device, new SerialPort());
            var meas = new XYZ();

            // The measurement reports failure as false rather than throwing.
            Assert.False(((Colorimeter)device).MeasureXYZ(ref meas));
        }
    }
}
