/*
 * Declares two command contracts for a monitor's scaler behind a GL USB hub. The first covers
 * general display control: luminance, gamma, color space, primaries, white point, matrix and LUT
 * uploads, NVRAM save and measurement. The second covers a Realtek calibration sequence and
 * factory report reads. Members report through Status or bool, and values come back through ref or
 * out arguments.
 */
using System.Collections.Generic;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// Commands to a monitor's scaler over the GL USB hub.
    /// </summary>
    public interface IGLCommandHelper
    {
        /// <summary>
        /// The bool result and snMatch are separate outputs, so an implementation can report the
        /// serial number comparison apart from the outcome of the call.
        /// </summary>
        bool Initialize(string SerialNumber, out bool snMatch);

        void GLHubCloseDevice();

        string GetModelName();

        (int, int) GetLuminanceRange();

        int GetPresetCount();

        int GetPanelLuminance();

        Status SetPanelLuminance(ushort luminance);

        Status SetNativePerformance();

        int GetCalibratedLuminance();

        Status SetCalibratedLuminance(int luminance);

        /// <summary>
        /// The luminance comes back through ref, so a caller that ignores a failing Status still
        /// sees the value the variable held before, unless the implementation wrote it.
        /// </summary>
        Status GetTargetLuminance(ref int luminance);

        Status SetTargetLuminance(int luminance);

        Status GetGammaValue(ref double gamma);

        Status SetGammaValue(double gamma);

        Status GetColorSpaceName(ref string csName);

        /// <summary>
        /// Returns bool where its neighbours return Status, so callers cannot compare its result
        /// with Status.Success.
        /// </summary>
        bool SetColorSpaceName(string name);

        Status SetColorSpacePresetNumber(int preset);

        Status SetColorSpace(int preset);

        bool ShowColor(byte red, byte green, byte blue);

        Status EnableInternalPattern(byte enable);

        /// <summary>
        /// Six ref values in the order red x, red y, green x, green y, blue x, blue y;
        /// SetXYPrimaries takes the same order.
        /// </summary>
        Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by);

        Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by);

        Status GetWhitePointXY(ref double wx, ref double wy);

        Status SetWhitePointXY(double wx, double wy);

        bool UploadMatrix(ushort[] matrix);

        Status UploadLut(ushort[] lut, byte type, byte color);

        Status SaveToNVRAM();

        Status SetFullRangeRgb();

        Status SetMStarCalFlow();

        Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex);
    }

    /// <summary>
    /// The Realtek scaler's calibration and factory report commands over the GL USB hub.
    /// </summary>
    public interface IGLReportAndRealtekCommandHelper
    {
        Status GetPresetInformationData(out Dictionary<int, string> result);

        Status GetReportData(byte presetIndex, out ICalibrationReportData result);

        Status SetCalibStatus(RealtekCalibrationStatus status);

        Status GetFWinfo(out RealtekScalarCalibStructs FwInfo);

        Status DllAuthorization(byte[] dllAuthVersion);

        Status SetLocalDimming(bool isEnable);

        Status ResetBackLight();

        Status EraseFlash();

        Status SetCalibrationTargetParams(byte gamutIndex, byte gammaIndex, byte targetCTIndex);

        Status SaveTime();

        Status EnableDisablePatternGenerator(bool isEnable);

        /// <summary>
        /// The two-dimensional array is passed by ref, so an implementation may replace it rather
        /// than fill the caller's array.
        /// </summary>
        bool MeasurePrimaryColors(ref float[,] primaryYxy);

        bool AdjustBackLight(float targetLuminance, ref byte backlight);

        bool SetBacklight(int backlight);

        bool PostGammaMeasurement();

        bool UploadPostGamma();

        bool MeasureMatrixPattern();

        bool CalculateMatrix();

        bool PreGammaCalculation();

        bool SetPcm();

        bool LuminanceCalibration();

        bool IsCalibrationCompleted(byte CompleteValue);

        Status SetColorPresetName(int colorindex, string csName);

        bool MeasureMaxLuminance(ref float maxLuminanace);

        bool MeasureMinLuminance(ref float minLuminanace);

        /// <summary>
        /// GetMeasurement fills a ref XYZ, but this returns the reading as out, so it is always
        /// assigned when the call returns normally.
        /// </summary>
        Status DisplayPatternAndMeasure(int R, int G, int B, out XYZ measurement);

        bool ValidateMeasurement(int[,] pattern);

        bool CalculateVerify();

        bool SaveVerifyFlash();

        Status ReadCalibParameters(int presetNum, out RtkCalibParameters calibParams);
    }
}
