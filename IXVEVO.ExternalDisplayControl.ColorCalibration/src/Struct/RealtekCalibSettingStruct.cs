using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Struct
{
    /// <summary>
    /// Targets and gray ramp handed to the Realtek calibration library's rtdSetStart.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RelatekCalibSettingStruct
    {
        public float TargetGamma;

        public int TargetGamut;

        public int TargetCCT;

        /// <summary>
        /// Red, green and blue target primaries as x, y pairs.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public float[] TargetRGBxy;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] TargetWxy;

        public int PanelBitNum;

        public bool Gamma1025NodeMode;

        public int PatternNum;

        /// <summary>
        /// 10-bit gray levels of the ramp; PatternNum of them are used.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] Pattern;
    }

    /// <summary>
    /// Calibration mode switch of the Realtek scaler (sent as one command byte).
    /// </summary>
    public enum RealtekCalibrationStatus : byte
    {
        CalibrationOff = 0,
        CalibrationOn = 1
    }

    /// <summary>
    /// Post-calibration options of a CalibrationSettingStruct; the scaler takes none yet.
    /// </summary>
    public class PostCalibrationStruct
    {
    }

    /// <summary>
    /// Color processing options of a CalibrationSettingStruct; the scaler takes none yet.
    /// </summary>
    public class ColorProcessingStruct
    {
    }
}
