namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// Measurements of one SDR calibration: the basic colours, the grey ramp and the matrices
    /// computed from them. <see cref="HDRMeasurements"/> extends it for HDR.
    /// </summary>
    public class Measurements
    {
        internal RGB[] BasicPatterns;
        /// <summary>
        /// Ascending grey levels from 0 to 255; the monitor stores its factory readings at every
        /// eighth level (index level / 8, and 32 for 255).
        /// </summary>
        internal byte[] FixedGsPatterns;
        internal XYZ[] ColorMeas;
        internal XYZ[] Meas;
        internal byte[] Levels;
        internal double[] NormLevels;
        internal double[,] Ramp;
        internal double[,] PanelMatrix;
        internal double[,] CalibMatrix;
        internal int NumMeas;

        public Measurements()
        {
            BasicPatterns = new RGB[]
            {
                ColorUtils.RedRgb, ColorUtils.GreenRgb, ColorUtils.BlueRgb, ColorUtils.WhiteRgb, ColorUtils.BlackRgb
            };
            FixedGsPatterns = new byte[]
            {
                0, 8, 16, 24, 32, 40, 48, 56, 64, 72, 80, 88, 96, 104, 112, 120,
                128, 136, 144, 152, 160, 168, 176, 184, 192, 200, 208, 216, 224, 232, 240, 248, 255
            };
            ColorMeas = new XYZ[BasicPatterns.Length];
            // Room for the grey levels that AddGreyscaleMeasurement inserts later.
            MaxGsMeasurements = FixedGsPatterns.Length + 6;
            Meas = new XYZ[MaxGsMeasurements];
            Levels = new byte[MaxGsMeasurements];
            NormLevels = new double[MaxGsMeasurements];
            Ramp = new double[3, MaxGsMeasurements];
            NumMeas = 0;
        }

        /// <summary>
        /// Gets the most grey levels the arrays hold.
        /// </summary>
        public int MaxGsMeasurements { get; private set; }
    }
}
