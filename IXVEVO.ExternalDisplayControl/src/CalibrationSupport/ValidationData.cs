using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;

namespace IXVEVO.ExternalDisplayControl.CalibrationSupport
{
    /// <summary>
    /// One validated pattern as the calibration handler hands it to its callers: a copy of the
    /// color calibration's ValidationData.
    /// </summary>
    public class ValidationData
    {
        public RGB Color { get; set; }

        public string Name { get; set; }

        public Primary Target { get; set; }

        public Primary Actual { get; set; }

        public double DeltaE { get; set; }

        public RGBHDR HDRColor { get; set; }

        public bool IsHDR { get; set; }

        public double DeltaEItp { get; set; }
    }

    /// <summary>
    /// CIE xy chromaticity.
    /// </summary>
    public struct Primary
    {
        public double x { get; set; }

        public double y { get; set; }
    }

    /// <summary>
    /// 8-bit RGB drive value.
    /// </summary>
    public struct RGB
    {
        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }
}
