namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// CIE XYZ tristimulus values of one measurement.
    /// </summary>
    public struct XYZ
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// 8-bit RGB drive value of a test pattern.
    /// </summary>
    public struct RGB
    {
        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public RGB(byte red, byte green, byte blue)
        {
            R = red;
            G = green;
            B = blue;
        }
    }

    /// <summary>
    /// Index of each basic colour in the measurement arrays.
    /// </summary>
    public enum ColorType
    {
        Red,
        Green,
        Blue,
        White,
        Black,
        NumBasicColors
    }
}
