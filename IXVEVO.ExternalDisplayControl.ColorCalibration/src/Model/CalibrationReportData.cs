/*
 * Holds the data for one calibration report: the preset's name, the gamut index, and the measured
 * results for each pattern in that preset.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Model
{
    public class CalibrationReportData : ICalibrationReportData
    {
        public string PresetName { get; set; }
        public List<PatternData> PatternData { get; set; }
        public int GamutIndex { get; set; }
    }
}
