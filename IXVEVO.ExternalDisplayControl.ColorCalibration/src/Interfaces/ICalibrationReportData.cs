using System.Collections.Generic;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// The factory calibration report of one color preset.
    /// </summary>
    public interface ICalibrationReportData
    {
        string PresetName { get; set; }

        List<PatternData> PatternData { get; set; }

        int GamutIndex { get; set; }
    }

    /// <summary>
    /// One verified pattern of the report: its ΔE2000 is PatternValue.
    /// </summary>
    public interface IPatternData
    {
        string CategoryName { get; set; }

        string PatternName { get; set; }

        double PatternValue { get; set; }

        string HexRGB { get; }
    }

    /// <summary>
    /// One point of the report's EOTF curve.
    /// </summary>
    public interface IEOTFPatternData
    {
        float NormalizedGrayValue { get; set; }

        float NormalizedLuminanceValue { get; set; }
    }
}
