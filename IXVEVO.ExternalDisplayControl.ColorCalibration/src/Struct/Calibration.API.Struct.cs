using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Struct
{
    /// <summary>
    /// MST 94 Dll specific struct fw info 
    /// </summary>
    public struct RealtekScalarCalibStructs
    {
        /// <summary>
        /// Panel bit
        /// </summary>
        public int panelBit;

        /// <summary>
        /// Monitor scaler node mode for master slave sync
        /// </summary>
        public int nodeMode;

        /// <summary>
        /// HDR info for display panel
        /// </summary>
        public bool HdrSupport;

        /// <summary>
        /// Screen resolution width
        /// </summary>
        public ushort panelWidth;

        /// <summary>
        /// Screen resolution height
        /// </summary>
        public ushort panelHeight;

        /// <summary>
        /// Panel Config
        /// </summary>
        public int PanelFrontBack;

        /// <summary>
        /// Version bytes handed to the authorization calls.
        /// </summary>
        public byte[] DllAuthVersion;

        /// <summary>
        /// Length of the command buffers used with this panel.
        /// </summary>
        public int CommandLength;


    }
    /// <summary>
    /// Realtek calibration request params
    /// </summary>
    public struct RtkCalibParameters
    {
        /// <summary>
        /// The target indices select entries in the panel's preset tables.
        /// </summary>
        public int TgtGammaIndex;

        public int TgtColorTempIndex;

        public int TgtGamutIndex;

        /// <summary>
        /// Red, green and blue primaries and the white point are stored as CIE xy chromaticity
        /// pairs.
        /// </summary>
        public float Rx;

        public float Ry;

        public float Gx;

        public float Gy;

        public float Bx;

        public float By;

        public float Wx;

        public float Wy;

        public float TgtLuminance;

        /// <summary>
        /// Reference field; a default-initialised struct leaves it null.
        /// </summary>
        public string name;
    }


    /// <summary>
    /// Structure containing xyz patterns to be validated
    /// </summary>
    internal struct VerifyInputStruct
    {
        /// <summary>
        /// Test pattern code values together with their measured luminance and chromaticity.
        /// </summary>
        public int R;

        public int G;

        public int B;

        public float Lv;

        public float Sx;

        public float Sy;
    }

    /// <summary>
    /// Output Struct that contains result after validation
    /// </summary>
    internal struct VerifyOutputStruct
    {
        /// <summary>
        /// Expected target values and the resulting colour differences for one verified pattern.
        /// </summary>
        public float TargetY;

        public float TargetSx;

        public float TargetSy;

        public float DeltaE00;

        public float DeltaICtCp;
    }

    /// <summary>
    /// Red, green and blue tone curve samples plus the validated primary colours; each array stays
    /// null until assigned.
    /// </summary>
    public struct IccTrcValuesStruct
    {
        public float[] RedTRC;

        public float[] GreenTRC;

        public float[] BlueTRC;

        public XYZ[] ValidatedBasicColors;
    }
}
