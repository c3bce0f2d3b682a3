/*
 * Defines the contract calibration code uses to drive a monitor: open it by serial number, then
 * read and set luminance, gamma, colour space, primaries and white point, upload a matrix and
 * LUTs, and save to NVRAM. ICalibrationHandler inherits the HDR command set and IDisposable, so
 * one object carries both. Most getters fill ref arguments and return a Status, while a few
 * members return bool. Report reading is a separate interface that a handler may or may not
 * implement.
 */
using System;
using System.Collections.Generic;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// A monitor that the calibration drives: CalibMonitor, GLHubHandler, HDRGLHubHandler or
    /// RealtekHubHandler.
    /// </summary>
    public interface ICalibrationHandler : IHDRCalibrationHandler, IDisposable
    {
        Status Open(string serialNumber);

        void Close();

        MonitorModel GetModel();

        ushort GetMaxLuminance();

        ushort GetMinLuminance();

        Status GetPresetCount(ref int presetCount);

        Status SetPanelLuminance(ushort luminance);

        Status SetCalibratedLuminance(int luminance);

        Status GetTargetLuminance(ref int luminance);

        Status SetTargetLuminance(int luminance);

        Status SetMaxBrightness();

        Status GetGammaValue(ref double gamma);

        Status SetGammaValue(double gamma);

        /// <summary>
        /// index defaults to 0 when omitted, and the name comes back through csName.
        /// </summary>
        Status GetColorSpaceName(ref string csName, int index = 0);

        bool SetColorSpaceName(string name);

        Status SetColorSpacePresetNumber(int preset);

        Status SetColorSpace(int preset);

        /// <summary>
        /// This overloads the ushort ShowColor inherited from IHDRCalibrationHandler, and byte
        /// arguments bind to this bool-returning version.
        /// </summary>
        bool ShowColor(byte red, byte green, byte blue);

        Status EnableInternalPattern(byte enable);

        Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by);

        Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by);

        Status GetWhitePointXY(ref double wx, ref double wy);

        Status SetWhitePointXY(double wx, double wy);

        bool UploadMatrix(ushort[] matrix);

        /// <summary>
        /// postLuts is jagged, so each inner LUT array can have its own length.
        /// </summary>
        Status UploadLuts(ushort[] preLuts, ushort[][] postLuts);

        Status SaveToNVRAM();

        Status SetNativePerformance();

        Status SetFullRangeRgb();

        Status SetMStarCalFlow();

        Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex);
    }

    /// <summary>
    /// The HDR mode and pattern commands of a monitor.
    /// </summary>
    public interface IHDRCalibrationHandler
    {
        Status EnableHDRRun();

        Status DisableHDRRun();

        Status EnableHDRDemoMode();

        Status DisableHDRDemoMode();

        Status SetColorBypass();

        /// <summary>
        /// This differs from EnableInternalPattern only by a lower-case p, so C# treats the two as
        /// separate members and an implementer provides both.
        /// </summary>
        Status EnableInternalpattern(byte pattern);

        Status DisableInternalPattern(byte pattern);

        Status EnableMaxHDRBackLight();

        Status DisableMaxHDRBackLight();

        Status RecallColorSettings();

        Status ShowColor(ushort red, ushort green, ushort blue);
    }

    /// <summary>
    /// A monitor that reads the factory calibration report.
    /// </summary>
    public interface ICalibrationHandlerCalibReport
    {
        /// <summary>
        /// Results come back through out parameters, so an implementation must assign them on every
        /// return path.
        /// </summary>
        Status GetCalibrationPresetData(out Dictionary<int, string> result);

        Status GetCalibrationReportData(byte presetIndex, out ICalibrationReportData result);
    }
}
