using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// This interface is specific to Realtek Logic Panel , commands for panel calibration are defined here.
    /// </summary>
    public interface IRealtekCalibrationHandler : ICalibrationHandler, IHDRCalibrationHandler, IDisposable
    {
        /// <summary>
        /// Initialize SDR Calibration
        /// </summary>
        Status InitializeRealtekSdrCaibration(byte gamutIndex, byte gammaIndex, float gammaValue, byte targetCTIndex, out RealtekScalarCalibStructs FwInfo, bool validationOnly);

        /// <summary>
        /// End the calibration
        /// </summary>
        Status EndCalibration();

        /// <summary>
        /// Set the backlight
        /// </summary>
        Status SetBackLight(int luminance);

        /// <summary>
        /// Load calibrated calibration calculations to device
        /// </summary>
        Status LutCalibration();

        /// <summary>
        /// Matrix calibration calculations
        /// </summary>
        Status MatrixCalibration(bool validationOnly);

        /// <summary>
        /// Set target luminance
        /// </summary>
        Status LuminanceCalibration();

        /// <summary>
        /// Get panel black and white values
        /// </summary>
        Status GetPanelBlackWhiteValues(out float panelBlack, out float panelWhite);

        /// <summary>
        /// Get XYZ measurements after color update
        /// </summary>
        Status DisplayAndMeasure(byte R, byte G, byte B, out XYZ meas);

        /// <summary>
        /// Validate calculations against measurements
        /// </summary>
        Status Validate(int[,] pattern);

        /// <summary>
        /// Get calibration params
        /// </summary>
        Status GetTargetParams(int presetIndex, out RtkCalibParameters rtkCalibParameters);
    }

}
