/*
 * Pairs a preset from ReportEnums.Presets with reference x,y values for the red, green and blue
 * primaries, which are used when building a report.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Model
{
    public class ReportDataConstants
    {
        public ReportEnums.Presets Preset { get; set; }
        public float RedX { get; set; }
        public float RedY { get; set; }
        public float GreenX { get; set; }
        public float GreenY { get; set; }
        public float BlueX { get; set; }
        public float BlueY { get; set; }
    }
}
