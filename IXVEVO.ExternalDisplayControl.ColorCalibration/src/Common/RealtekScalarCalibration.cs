using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Calibration of a monitor whose Realtek scaler computes the correction itself: the steps run
    /// on the monitor (<see cref="IRealtekCalibrationHandler"/>) and on the scaler's calibration
    /// library (the rtd* functions of RealtekCalibrationApi), toward the targets in CalibrationData.
    /// </summary>
    public partial class RealtekScalarCalibration
    {
        private readonly ILogger logger;

        /// <summary>
        /// The monitor being calibrated: CalibrationOptions.displayHandler when it drives a Realtek
        /// scaler, else null.
        /// </summary>
        public IRealtekCalibrationHandler Monitor { get; }

        public RealtekScalarCalibration()
        {
            logger = CalibrationLogger.Instance.Logger;
            Monitor = CalibrationOptions.displayHandler as IRealtekCalibrationHandler;
        }

        /// <summary>
        /// Calibrates the selected preset (or, with validationOnly, only prepares the monitor for
        /// validation) and measures the panel's black and white luminance.
        /// </summary>
        public Status Calibrate(out float panelBlack, out float panelWhite, bool validationOnly)
        {
            panelBlack = 0;
            panelWhite = 0;
            if (Monitor == null)
            {
                logger?.WriteLog(EventLevel.Error, "RealtekScalarCalibration:Calibrate: no Realtek monitor handler");
                return Status.ErrorMonitorComm;
            }

            try
            {
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalibrationInitializing);
                RealtekScalarCalibParams.ResetCalibParams();

                byte gamutIndex = GetTargetIndex(GamutNames, CalibrationData.GamutType, DefaultGamutIndex);
                byte gammaIndex = GetTargetIndex(GammaNames, CalibrationData.GammaValue, DefaultGammaIndex);
                byte targetCTIndex = GetTargetIndex(ColorTemperatureNames, CalibrationData.WhitePointType, DefaultColorTemperatureIndex);
                logger?.WriteLog(EventLevel.Informational, $"RealtekScalarCalibration:Calibrate gamut {gamutIndex}, gamma {gammaIndex}, CT {targetCTIndex}, validation only {validationOnly}");

                Status status = Monitor.InitializeRealtekSdrCaibration(gamutIndex, gammaIndex, GammaValues[gammaIndex], targetCTIndex, out RealtekScalarCalibStructs fwInfo, validationOnly);
                if (status != Status.Success)
                {
                    return status;
                }

                RealtekScalarCalibParams.FwInfo = fwInfo;

                if (!validationOnly)
                {
                    CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ReadingMeasurements);
                    // The target luminance in nits; 0 leaves the backlight as it is.
                    int.TryParse(CalibrationData.BrightnessValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int brightness);
                    if ((status = Monitor.SetBackLight(brightness)) != Status.Success ||
                        (status = Monitor.LutCalibration()) != Status.Success)
                    {
                        return status;
                    }

                    CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CalculatingLUTs);
                }

                if ((status = Monitor.MatrixCalibration(validationOnly)) != Status.Success)
                {
                    return status;
                }

                if (!validationOnly)
                {
                    CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.LuminanceCalibration);
                    if ((status = Monitor.LuminanceCalibration()) != Status.Success)
                    {
                        return status;
                    }
                }

                return Monitor.GetPanelBlackWhiteValues(out panelBlack, out panelWhite);
            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
                return Status.Failure;
            }
        }

        /// <summary>
        /// Measures the verification patterns and gives their ΔE2000 against the targets the
        /// scaler's library computes. With validationOnly the calibration session is ended here.
        /// </summary>
        public Status Validate(ref ValidationData[] valResult, ref PresetConfig presetConfig, bool validationOnly)
        {
            if (Monitor == null)
            {
                logger?.WriteLog(EventLevel.Error, "RealtekScalarCalibration:Validate: no Realtek monitor handler");
                return Status.ErrorMonitorComm;
            }

            try
            {
                CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.ValidatingCalibratedData);
                List<Pattern> patterns = RealtekScalarCalibParams.VerifyPattern ?? new List<Pattern>(RealtekScalarCalibParams.Verify_SRGB);
                int[,] codes = new int[patterns.Count, 3];
                var results = new ValidationData[patterns.Count];
                for (int i = 0; i < patterns.Count; i++)
                {
                    for (byte channel = 0; channel < 3; channel++)
                    {
                        codes[i, channel] = patterns[i].GetCode(channel);
                    }

                    results[i] = new ValidationData(new RGB((byte)codes[i, 0], (byte)codes[i, 1], (byte)codes[i, 2]), patterns[i].name);
                }

                RealtekScalarCalibParams.validationResult = results;
                Status status = Monitor.Validate(codes);
                if (status == Status.Success && RealtekScalarCalibParams.verifyResult != null)
                {
                    for (int i = 0; i < results.Length && i < RealtekScalarCalibParams.verifyResult.Count; i++)
                    {
                        VerifyOutputStruct verify = RealtekScalarCalibParams.verifyResult[i];
                        results[i].Target = new Primary { x = verify.TargetSx, y = verify.TargetSy };
                    }
                }

                valResult = results;
                presetConfig = GetPresetConfig();

                if (validationOnly && Monitor.EndCalibration() != Status.Success)
                {
                    logger?.WriteLog(EventLevel.Error, "RealtekScalarCalibration:Validate: EndCalibration failed");
                }

                return status;
            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
                return Status.Failure;
            }
        }

        /// <summary>
        /// Measures the calibrated tone curves and primaries and writes the monitor's ICC profile.
        /// </summary>
        public bool CreateIccProfile(float panelWhite, float panelBlack)
        {
            if (Monitor == null)
            {
                return false;
            }

            var creator = new ICCProfileCreator();
            if (!creator.CheckForIccProfile())
            {
                return false;
            }

            CalibrationStatusNotifier.Instance.UpdateStatus(CalibrationStatus.CreatingICCProfile);
            var trcValues = new IccTrcValuesStruct
            {
                RedTRC = new float[CalibrationCore.IccArrayLength],
                GreenTRC = new float[CalibrationCore.IccArrayLength],
                BlueTRC = new float[CalibrationCore.IccArrayLength],
                ValidatedBasicColors = new XYZ[4]
            };

            if (!MeasureTrcValues(trcValues))
            {
                logger?.WriteLog(EventLevel.Error, "RealtekScalarCalibration:CreateIccProfile: TRC measurement failed");
                return false;
            }

            return creator.CreateICCProfile(trcValues, panelWhite, panelBlack, false);
        }

        /// <summary>
        /// Measures each channel's ramp at 0, 16, ... 240, 255 and normalises its luminance to 0..1
        /// above black; the full-channel readings and white are the profile's primaries.
        /// </summary>
        private bool MeasureTrcValues(IccTrcValuesStruct trcValues)
        {
            if (Monitor.DisplayAndMeasure(0, 0, 0, out XYZ black) != Status.Success)
            {
                return false;
            }

            float[][] curves = { trcValues.RedTRC, trcValues.GreenTRC, trcValues.BlueTRC };
            for (int channel = 0; channel < 3; channel++)
            {
                var luminance = new double[CalibrationCore.IccArrayLength];
                for (int step = 1; step < luminance.Length; step++)
                {
                    byte level = (byte)Math.Min(step * 16, CalibrationCore.MaxCalibRGBValues);
                    byte[] rgb = new byte[3];
                    rgb[channel] = level;
                    if (Monitor.DisplayAndMeasure(rgb[0], rgb[1], rgb[2], out XYZ meas) != Status.Success)
                    {
                        return false;
                    }

                    luminance[step] = meas.Y - black.Y;
                    if (step == luminance.Length - 1)
                    {
                        trcValues.ValidatedBasicColors[channel] = meas;
                    }
                }

                double full = luminance[luminance.Length - 1];
                if (full <= 0)
                {
                    return false;
                }

                for (int step = 0; step < luminance.Length; step++)
                {
                    curves[channel][step] = (float)Math.Max(0, luminance[step] / full);
                }
            }

            return Monitor.DisplayAndMeasure(255, 255, 255, out trcValues.ValidatedBasicColors[3]) == Status.Success;
        }

        private static PresetConfig GetPresetConfig()
        {
            int.TryParse(CalibrationData.BrightnessValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int luminance);
            byte gammaIndex = GetTargetIndex(GammaNames, CalibrationData.GammaValue, DefaultGammaIndex);
            double[,] primaries =
            {
                { CalibrationData.GamutRedXValue, CalibrationData.GamutRedYValue },
                { CalibrationData.GamutGreenXValue, CalibrationData.GamutGreenYValue },
                { CalibrationData.GamutBlueXValue, CalibrationData.GamutBlueYValue },
                { CalibrationData.WhitePointXValue, CalibrationData.WhitePointYValue },
            };
            var primaryColors = new List<PrimaryColors>();
            for (int i = 0; i < primaries.GetLength(0); i++)
            {
                primaryColors.Add(new PrimaryColors { x = primaries[i, 0], y = primaries[i, 1] });
            }

            return new PresetConfig
            {
                Luminance = luminance,
                PresetName = CalibrationData.PresetName,
                PresetNumber = CalibrationOptions.PresetNum,
                Gamma = GammaValues[gammaIndex],
                PrimaryColors = primaryColors,
                ColorGamut = CalibrationData.GamutType,
                WhitePoint = CalibrationData.WhitePointType,
                GammaName = CalibrationData.GammaValue
            };
        }
    }
}
