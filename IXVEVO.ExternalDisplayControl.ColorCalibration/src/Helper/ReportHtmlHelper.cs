using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums.ReportEnums;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Builds the factory calibration report page of one display and preset: the cards of
    /// ReportUIHelper filled from the report's patterns and the preset's target primaries.
    /// </summary>
    public class ReportHtmlHelper
    {
        /// <summary>
        /// A pattern passes when its ΔE2000 is below this.
        /// </summary>
        public const double DeltaEPassLimit = 2.0;

        private const string ColorCheckerCategory = "colorchecker";
        private const string FleshTonesCategory = "flesh";
        private const string GrayScaleCategory = "grayscale";

        public string GetHtmlReport(string name, string serialNumber, ICalibrationReportData data, string presetName)
        {
            List<PatternData> patterns = data?.PatternData ?? new List<PatternData>();
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>Calibration report</title></head><body>");
            html.AppendLine("<h1>Calibration report</h1>");
            html.AppendLine("<table>");
            AppendRow(html, "th", "Display", Encode(name));
            AppendRow(html, "th", "Serial number", Encode(serialNumber));
            AppendRow(html, "th", "Preset", Encode(presetName));
            AppendRow(html, "th", "Result", patterns.Count > 0 && patterns.All(IsPass) ? "Pass" : "Fail");
            html.AppendLine("</table>");

            ReportUIHelper.initializeComponents();
            foreach (ReportUIComponent component in ReportUIHelper.ReportUIComponents)
            {
                for (int i = 0; i < component.ComponentValue.Count; i++)
                {
                    html.AppendLine("<section>");
                    html.AppendLine($"<h2>{Encode(component.ComponentTitle.ElementAtOrDefault(i))}</h2>");
                    string description = component.ComponentDescription.ElementAtOrDefault(i);
                    if (!string.IsNullOrEmpty(description))
                    {
                        // The descriptions carry their own line breaks as HTML.
                        html.AppendLine($"<p>{description}</p>");
                    }

                    AppendComponent(html, component.ComponentType, component.ComponentValue[i], patterns, data?.PresetName);
                    html.AppendLine("</section>");
                }
            }

            html.AppendLine("</body></html>");
            return html.ToString();
        }

        private static void AppendComponent(StringBuilder html, Type type, int value, List<PatternData> patterns, string presetName)
        {
            if (type == typeof(Charts))
            {
                switch ((Charts)value)
                {
                    case Charts.DeltaEChart:
                        AppendDeltaETable(html, patterns.Where(x => InCategory(x, ColorCheckerCategory) && !InCategory(x, FleshTonesCategory)));
                        break;
                    case Charts.DeltaEFleshTonesChart:
                        AppendDeltaETable(html, patterns.Where(x => InCategory(x, FleshTonesCategory)));
                        break;
                    case Charts.DeltaEGrayChart:
                        AppendDeltaETable(html, patterns.Where(IsGrayScale));
                        break;
                    case Charts.CIEChart:
                        AppendChromaticityTable(html, patterns, new ReportPresetConstants().GetPresetConstants(presetName));
                        break;
                    case Charts.EOTFChart:
                        AppendEotfTable(html, patterns.Where(x => x.EOTFPatternData != null));
                        break;
                }
            }
            else if (type == typeof(Data) && (Data)value == Data.sRGBDatasTable)
            {
                html.AppendLine("<table>");
                AppendRow(html, "th", "Category", "Pattern", "R", "G", "B", "ΔE₂₀₀₀", "Result");
                foreach (PatternData pattern in patterns)
                {
                    int[] rgb = pattern.SRGBPatternData ?? new int[3];
                    AppendRow(html, "td", Encode(Clean(pattern.CategoryName)), Encode(Clean(pattern.PatternName)), Format(rgb[0]), Format(rgb[1]), Format(rgb[2]), Format(pattern.PatternValue), Result(pattern));
                }

                html.AppendLine("</table>");
            }
        }

        private static void AppendDeltaETable(StringBuilder html, IEnumerable<IPatternData> patterns)
        {
            html.AppendLine("<table>");
            AppendRow(html, "th", "Color", "Pattern", "ΔE₂₀₀₀", "Result");
            foreach (IPatternData pattern in patterns)
            {
                string swatch = pattern is PatternData { SRGBPatternData: not null } ? $"<span style=\"background:{pattern.HexRGB}\">&nbsp;&nbsp;&nbsp;&nbsp;</span>" : string.Empty;
                AppendRow(html, "td", swatch, Encode(Clean(pattern.PatternName)), Format(pattern.PatternValue), Result(pattern));
            }

            html.AppendLine("</table>");
        }

        private static void AppendChromaticityTable(StringBuilder html, List<PatternData> patterns, ReportDataConstants targets)
        {
            html.AppendLine("<table>");
            AppendRow(html, "th", "", "x", "y");
            if (targets != null)
            {
                AppendRow(html, "td", "Target red", Format(targets.RedX), Format(targets.RedY));
                AppendRow(html, "td", "Target green", Format(targets.GreenX), Format(targets.GreenY));
                AppendRow(html, "td", "Target blue", Format(targets.BlueX), Format(targets.BlueY));
            }

            // XYZPatternData gives the chromaticity in thousandths.
            foreach (PatternData pattern in patterns.Where(x => x.XYZPatternData != null))
            {
                AppendRow(html, "td", Encode(Clean(pattern.PatternName)), Format(pattern.XYZPatternData.X / 1000), Format(pattern.XYZPatternData.Y / 1000));
            }

            html.AppendLine("</table>");
        }

        private static void AppendEotfTable(StringBuilder html, IEnumerable<PatternData> patterns)
        {
            html.AppendLine("<table>");
            AppendRow(html, "th", "Pattern", "Gray level", "Luminance");
            foreach (PatternData pattern in patterns)
            {
                AppendRow(html, "td", Encode(Clean(pattern.PatternName)), Format(pattern.EOTFPatternData.NormalizedGrayValue), Format(pattern.EOTFPatternData.NormalizedLuminanceValue));
            }

            html.AppendLine("</table>");
        }

        private static void AppendRow(StringBuilder html, string cell, params string[] values)
        {
            html.Append("<tr>");
            foreach (string value in values)
            {
                html.Append($"<{cell}>{value}</{cell}>");
            }

            html.AppendLine("</tr>");
        }

        private static bool IsPass(IPatternData pattern) => pattern.PatternValue < DeltaEPassLimit;

        private static string Result(IPatternData pattern) => IsPass(pattern) ? "Pass" : "Fail";

        private static bool IsGrayScale(IPatternData pattern) => Clean(pattern.CategoryName).Equals(GrayScaleCategory, StringComparison.OrdinalIgnoreCase);

        private static bool InCategory(IPatternData pattern, string category) =>
            Clean(pattern.CategoryName).Replace(" ", string.Empty).Contains(category, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Names read from the monitor are NUL-padded.
        /// </summary>
        private static string Clean(string text) => (text ?? string.Empty).Replace("\0", string.Empty).Trim();

        private static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);

        private static string Format(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static string Format(int value) => value.ToString(CultureInfo.InvariantCulture);
    }
}
