namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// This class represents measurement for HDR calibration.
    /// <see cref="Measurements"/>
    /// </summary>
    public class HDRMeasurements : Measurements
    {
        internal RGBHDR[] HDRBasicPatterns;
        internal ushort[] HDRFixedGsPatterns;
        internal ushort[] HDRLevels;

        /// <summary>
        /// Initializes a new instance of the <see cref="HDRMeasurements"/> class.
        /// </summary>
        public HDRMeasurements()
        {
            this.HDRBasicPatterns = new RGBHDR[]
            {
                ColorUtils.RedRgbHDR, ColorUtils.GreenRgbHDR, ColorUtils.BlueRgbHDR, ColorUtils.WhiteRgbHDR, ColorUtils.BlackRgbHDR
            };

            // Levels must stay ascending and start at 0 and end at 1023. The first and last
            // entries are filled from the black and white readings, and the search and
            // interpolation assume a sorted ramp.
            this.HDRFixedGsPatterns = new ushort[]
            {
                // black with small step to 10
                0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10,

                // Bigger gap till 128
                16, 24, 32, 40, 48, 56, 64, 72, 80, 88, 96, 112, 128,

                // For HDR bigger gap up to 1023
                192, 256, 320, 384, 448, 512, 576, 640, 704, 768, 832, 896, 960, 1023
            };

            this.ColorMeas = new XYZ[this.HDRBasicPatterns.Length];
            // The extra 6 slots leave room for grey points inserted later by
            // AddGreyscaleMeasurement.
            this.HDRMaxGsMeasurements = this.HDRFixedGsPatterns.Length + 6;
            this.Meas = new XYZ[this.HDRMaxGsMeasurements];
            this.HDRLevels = new ushort[this.HDRMaxGsMeasurements];
            this.NormLevels = new double[this.HDRMaxGsMeasurements];
            this.Ramp = new double[3, this.HDRMaxGsMeasurements];
            this.NumMeas = 0;
        }

        /// <summary>
        /// Gets the Max GS measurement for HDR
        /// </summary>
        public int HDRMaxGsMeasurements { get; private set; }
    }
}
