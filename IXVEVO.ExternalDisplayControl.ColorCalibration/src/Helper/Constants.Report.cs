/*
 * Holds fixed reference data for the calibration report. ReportPresetConstants gives per-preset
 * target chromaticity coordinates, looked up by preset name. ReportUIHelper gives an ordered list
 * of report components, each carrying titles, descriptions and enum values. ReportPresetConstants
 * builds its table in every instance, while ReportUIHelper keeps one static list that
 * initializeComponents rebuilds.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using System.Collections.Generic;
using System.Linq;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums.ReportEnums;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Maps each preset to the CIE x,y coordinates of its red, green and blue primaries as the
    /// named color spaces define them.
    /// </summary>
    public class ReportPresetConstants
    {
        public ReportPresetConstants()
        {
            // sRGB and BT.709 hold identical primaries, as those standards define. Adobe RGB
            // differs from them only in green, and Display P3 shares only the blue primary.
            ReportDataConstants = new List<ReportDataConstants>
            {
                new ReportDataConstants
                {
                   Preset = Presets.sRGBD65,
                   RedX = 0.640f,
                   RedY = 0.330f,
                   GreenX = 0.300f,
                   GreenY = 0.600f,
                   BlueX = 0.150f,
                   BlueY = 0.060f,
                },
                new ReportDataConstants
                {
                   Preset = Presets.DisplayP3,
                   RedX = 0.680f,
                   RedY = 0.320f,
                   GreenX = 0.265f,
                   GreenY = 0.690f,
                   BlueX = 0.150f,
                   BlueY = 0.060f,
                },
                new ReportDataConstants
                {
                   Preset = Presets.AdobeRGBD65,
                   RedX = 0.640f,
                   RedY = 0.330f,
                   GreenX = 0.210f,
                   GreenY = 0.710f,
                   BlueX = 0.150f,
                   BlueY = 0.060f,
                },
                new ReportDataConstants
                {
                   Preset = Presets.BT709D65,
                   RedX = 0.640f,
                   RedY = 0.330f,
                   GreenX = 0.300f,
                   GreenY = 0.600f,
                   BlueX = 0.150f,
                   BlueY = 0.060f,
                },
            };
        }
        private List<ReportDataConstants> ReportDataConstants { get; }

        /// <summary>
        /// Matches the enum name against the argument by exact, case-sensitive comparison.
        /// "DisplayP3" finds its entry, while "displayp3", or a preset with no entry, yields null,
        /// which callers must handle.
        /// </summary>
        public ReportDataConstants GetPresetConstants(string preset) => ReportDataConstants.FirstOrDefault(x => x.Preset.ToString().Equals(preset));
    }

    public static class ReportUIHelper
    {
        /// <summary>
        /// This list is static and mutable. initializeComponents clears and refills it, so repeated
        /// calls do not duplicate components, and the order of the Add calls is the order of the
        /// list.
        /// </summary>
        public static readonly List<ReportUIComponent> ReportUIComponents = new List<ReportUIComponent>();

        /// <summary>
        /// Builds seven components in a fixed order: one text block with two cards, five charts,
        /// and one data table.
        /// </summary>
        public static void initializeComponents()
        {
            ReportUIComponents.Clear();

            // Titles, descriptions and values are matched by index. Title 0, description 0 and
            // Texts.Calibration form the first card, and index 1 with Texts.DeltaE forms the
            // second, so the three lists must keep the same length and order.
            List<string> componentTitle = new List<string>
            {
                "Why we calibrate?",
                "What is ΔE₂₀₀₀?"
            };
            List<string> componentDescription = new List<string>
            {
                "Monitors can vary widely in how they display colors. " +
                "At IXVEVO, we work to remove this variation. " +
                "Our rigorous factory calibration process and post-calibration checks of over 300 colors help ensure that images on your screen are displayed accurately. \r\n<br/> <br/>\r\n" +
                "Create, collaborate and ship work with confidence that all colors look the way they should",
                "ΔE is a measure for how similar two colors appear to the human eye. " +
                "A value of 1-2 means the difference can only be seen through very detailed observation by a trained expert, " +
                "and a value of '<'1.0 means a difference typically can’t be perceived. \r\n<br/> <br/>\r\n" +
                "IXVEVO’s calibration process requires that ΔE for all measured colors is less than 2.0. " +
                "Display manufacturers who advertise an average ΔE of less than 2.0, may not meet IXVEVO’s more rigorous calibration requirements."
            };
            // Values are stored as plain integers, and ComponentType records which enum they
            // belong to: Texts here, Charts or Data for the other components.
            List<int> componentValue = new List<int> { (int)Texts.Calibration, (int)Texts.DeltaE };
            // IsMultiCard is true only for this component, the only one whose lists carry two
            // entries.
            ReportUIComponent textComponent = new ReportUIComponent()
            {
                ComponentTitle = componentTitle,
                ComponentDescription = componentDescription,
                ComponentType = typeof(Texts),
                ComponentValue = componentValue,
                IsMultiCard = true,
            };
            ReportUIComponents.Add(textComponent);

            ReportUIComponent deltaEChart = new ReportUIComponent
            {
                ComponentTitle = new List<string>
                {
                    "ColorChecker Classic ΔE₂₀₀₀"
                },
                ComponentDescription = new List<string>
                {
                    "The ColorChecker collection is an industry-standard set of natural colors. " +
                    "The calibration process helps ensure that these real-world colors are displayed correctly, " +
                    "making your images and videos look the way they should."
                },
                ComponentType = typeof(Charts),
                ComponentValue = new List<int> { (int)Charts.DeltaEChart },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(deltaEChart);

            ReportUIComponent deltaEFleshToneschart = new ReportUIComponent
            {
                ComponentTitle = new List<string>
                {
                    "ColorChecker SV Flesh Tones ΔE₂₀₀₀"
                },
                ComponentDescription = new List<string>
                {
                    "The ColorChecker Flesh Tones covers an established range of skin tones. " +
                    "Verifying the accuracy of these tones helps prevent discrepancies between the way people look on screen versus in reality."
                },
                ComponentType = typeof(Charts),
                ComponentValue = new List<int> { (int)Charts.DeltaEFleshTonesChart },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(deltaEFleshToneschart);

            ReportUIComponent deltaEGrayChart = new ReportUIComponent()
            {
                ComponentTitle = new List<string>
                {
                    "Grayscale ΔE₂₀₀₀"
                },
                ComponentDescription = new List<string>
                {
                    "A highly accurate calibrated greyscale response helps ensure that your images look natural, " +
                    "colors have the right amount of vibrancy, and shadow details are preserved and shown correctly. "
                },
                ComponentType = typeof(Charts),
                ComponentValue = new List<int> { (int)Charts.DeltaEGrayChart },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(deltaEGrayChart);

            ReportUIComponent cieChart = new ReportUIComponent
            {
                ComponentTitle = new List<string>
                {
                    "Chromaticity"
                },
                ComponentDescription = new List<string>
                {
                    "The color gamut describes colors on the visible spectrum produced within a defined color space. " +
                    "The highlighted point within triangle model displays how accurately the target gamut was achieved in calibration."
                },
                ComponentType = typeof(Charts),
                ComponentValue = new List<int> { (int)Charts.CIEChart },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(cieChart);

            ReportUIComponent eotfChart = new ReportUIComponent
            {
                ComponentTitle = new List<string>
                {
                    "EOTF"
                },
                ComponentDescription = new List<string>
                {
                    "The EOTF (electro-to-optical transfer function) defines how grayscale and brightness levels are displayed on a monitor " +
                    "within the color space’s gamma curve. This line graph shows how closely the calibrated EOTF (grey line) " +
                    "corresponds with the target EOTF (blue line)."
                },
                ComponentType = typeof(Charts),
                ComponentValue = new List<int> { (int)Charts.EOTFChart },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(eotfChart);

            // The table has no descriptive text, but it still keeps one empty description so that
            // the description list lines up with its single value.
            ReportUIComponent dataGridTable = new ReportUIComponent
            {
                ComponentTitle = new List<string>
                {
                    "sRGB Preset Data"
                },
                ComponentDescription = new List<string>
                {
                    string.Empty
                },
                ComponentType = typeof(Data),
                ComponentValue = new List<int> { (int)Data.sRGBDatasTable },
                IsMultiCard = false,
            };
            ReportUIComponents.Add(dataGridTable);
        }
    }
}
