/*
 * Adapts the calibration handler interfaces to a Realtek hub by forwarding almost every call to
 * the static RealtekCommandsHelper, which holds the device connection. The instance keeps only a
 * little state of its own: the IsOpened flag, the parsed monitor Model, and a cached minimum and
 * maximum luminance. GetLuminanceRange must run before SetMaxBrightness; otherwise the cache still
 * holds the constructor defaults. Close releases the device only after Open has run, while Dispose
 * always closes it through the static Disconnect. The HDR-only members, plus a few overloads,
 * throw NotSupportedException.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using System;
using System.Diagnostics.Tracing;
using System.Threading;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor
{
    public class RealtekHubHandler : ICalibrationHandler, IHDRCalibrationHandler, IDisposable
    {
        /// <summary>
        /// These type codes are passed to RealtekCommandsHelper.UploadLut and tell it whether the
        /// upload is a post-LUT or a pre-LUT.
        /// </summary>
        private const byte TypePostLut = 48;
        private const byte TypePreLut = 50;
        /// <summary>
        /// Open sets this before it talks to the device, and Close checks it. Dispose ignores it.
        /// </summary>
        private bool IsOpened;
        private MonitorModel Model;
        /// <summary>
        /// MinLuminance and MaxLuminance stay at 0 and 255 until GetLuminanceRange overwrites them
        /// with the device's values.
        /// </summary>
        private ushort MinLuminance;
        private ushort MaxLuminance;
        private readonly ILogger logger = null;

        public RealtekHubHandler()
        {
            logger = CalibrationLogger.Instance.Logger;
            Model = MonitorModel.ModelUnknown;
            MinLuminance = default;
            MaxLuminance = 255;
        }
        /// <summary>
        /// Returns the cached value without querying the device.
        /// </summary>
        public ushort GetMaxLuminance()
        {
            return MaxLuminance;
        }

        public ushort GetMinLuminance()
        {
            return MinLuminance;
        }
        public int GetPanelLuminance()
        {
            return RealtekCommandsHelper.GetPanelLuminance();
        }
        public Status SetPanelLuminance(ushort luminance)
        {
            return RealtekCommandsHelper.SetPanelLuminance(luminance);
        }

        public Status SetNativePerformance()
        {
            return RealtekCommandsHelper.SetNativePerformance();
        }
        public int GetCalibratedLuminance()
        {
            return RealtekCommandsHelper.GetCalibratedLuminance();
        }
        public Status SetCalibratedLuminance(int luminance)
        {
            return RealtekCommandsHelper.SetCalibratedLuminance(luminance);
        }

        public Status GetTargetLuminance(ref int luminance)
        {
            return RealtekCommandsHelper.GetTargetLuminance(ref luminance);
        }

        public Status SetTargetLuminance(int luminance)
        {
            return RealtekCommandsHelper.SetTargetLuminance(luminance);
        }

        public Status GetGammaValue(ref double gamma)
        {
            return RealtekCommandsHelper.GetGammaValue(ref gamma);
        }

        public Status SetGammaValue(double gamma)
        {
            return RealtekCommandsHelper.SetGammaValue(gamma);
        }
        /// <summary>
        /// Unlike most setters here, this one reports its result as a bool instead of a Status.
        /// </summary>
        public bool SetColorSpaceName(string name)
        {
            return RealtekCommandsHelper.SetColorSpaceName(name);
        }

        public Status SetColorSpacePresetNumber(int preset)
        {
            return RealtekCommandsHelper.SetColorSpacePresetNumber(preset);
        }

        public Status SetColorSpace(int preset)
        {
            return RealtekCommandsHelper.SetColorSpace(preset);
        }

        /// <summary>
        /// The byte overload forwards to the helper. The ushort overload further down throws
        /// NotSupportedException instead.
        /// </summary>
        public bool ShowColor(byte red, byte green, byte blue)
        {
            return RealtekCommandsHelper.ShowColor(red, green, blue);
        }

        public Status EnableInternalPattern(byte enable)
        {
            return RealtekCommandsHelper.EnableInternalPattern(enable);
        }

        public Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by)
        {
            return RealtekCommandsHelper.GetXYPrimaries(ref rx, ref ry, ref gx, ref gy, ref bx, ref by);
        }

        public Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by)
        {
            return RealtekCommandsHelper.SetXYPrimaries(rx, ry, gx, gy, bx, by);
        }

        public Status GetWhitePointXY(ref double wx, ref double wy)
        {
            return RealtekCommandsHelper.GetWhitePointXY(ref wx, ref wy);
        }

        public Status SetWhitePointXY(double wx, double wy)
        {
            return RealtekCommandsHelper.SetWhitePointXY(wx, wy);
        }

        public bool UploadMatrix(ushort[] matrix)
        {
            return RealtekCommandsHelper.UploadMatrix(matrix);
        }

        public Status SaveToNVRAM()
        {
            return RealtekCommandsHelper.SaveToNVRAM();
        }

        public Status SetFullRangeRgb()
        {
            return RealtekCommandsHelper.SetFullRangeRgb();
        }

        public Status SetMStarCalFlow()
        {
            return RealtekCommandsHelper.SetMStarCalFlow();
        }

        public Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex)
        {
            return RealtekCommandsHelper.GetMeasurement(ref meas, colorIndex, patternIndex);
        }

        /// <summary>
        /// Exceptions from the helper are logged and swallowed. If the close call throws, IsOpened
        /// stays true, so a later Close will try again.
        /// </summary>
        public void Close()
        {
            try
            {
                if (IsOpened)
                {
                    RealtekCommandsHelper.CloseRealtekHubDevice();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                logger.LogException("Exception occurred from " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is ignored. Disconnect closes the hub even after Close has already
        /// run, and it does not reset IsOpened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Disconnect();
        }

        /// <summary>
        /// Always returns Success, even when the model lookup fails, and serialNumber is not used.
        /// The model name has all whitespace removed and is then parsed by Enum.Parse, which is
        /// case-sensitive: for example, "A B" becomes "AB". A name that does not match a
        /// MonitorModel member throws, and the catch block turns that into ModelUnknown.
        /// </summary>
        public Status Open(string serialNumber)
        {
            try
            {
                // The flag is set before any device call, so Close will still try to close the hub
                // if the rest of Open fails.
                IsOpened = true;
                string ModelName = string.Empty;
                ModelName = RealtekCommandsHelper.GetModelName();
                logger.WriteLog(EventLevel.Informational, "Inside Realtek commands helper: Monitor Model " + ModelName);
                if (!string.IsNullOrWhiteSpace(ModelName))
                {
                    string removedSpaceModelName = System.Text.RegularExpressions.Regex.Replace(ModelName, @"\s+", "");
                    this.Model = (MonitorModel)Enum.Parse(typeof(MonitorModel), removedSpaceModelName);
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "Inside RealtekHandler: Monitor Model not found");
                    this.Model = MonitorModel.ModelUnknown;
                }

            }
            catch (Exception ex)
            {
                Model = MonitorModel.ModelUnknown;
                logger.LogException("Exception occurred from " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            return Status.Success;
        }
        public MonitorModel GetModel()
        {
            return Model;
        }
        /// <summary>
        /// Replaces the cached range with the helper's two values. Each value is cast to ushort
        /// without any range check.
        /// </summary>
        public void GetLuminanceRange()
        {
            int minValue = 0;
            int maxValue = 0;
            (minValue, maxValue) = RealtekCommandsHelper.GetLuminanceRange();
            MinLuminance = (ushort)minValue;
            MaxLuminance = (ushort)maxValue;
        }

        /// <summary>
        /// Reports Success no matter what count the helper returns.
        /// </summary>
        public Status GetPresetCount(ref int presetCount)
        {
            presetCount = RealtekCommandsHelper.GetPresetCount();
            return Status.Success;
        }

        /// <summary>
        /// Uses the cached MaxLuminance, which is 255 unless GetLuminanceRange has run.
        /// </summary>
        public Status SetMaxBrightness()
        {
            return RealtekCommandsHelper.SetPanelLuminance(MaxLuminance);
        }
        /// <summary>
        /// Stops at the first failed upload. Any uploads sent before it are not rolled back.
        /// </summary>
        public Status UploadLuts(ushort[] preLuts, ushort[][] postLuts)
        {
            if (preLuts == null || postLuts == null)
            {
                return Status.Failure;
            }

            // The same preLuts array is uploaded once for each of channels 0, 1 and 2, with the
            // pre-LUT type code.
            for (byte item = 0; item < 3; item++)
            {
                if (RealtekCommandsHelper.UploadLut(preLuts, TypePreLut, item) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PreLut{item} failed");
                    return Status.Failure;
                }
            }

            // postLuts must have at least three entries: element i goes to channel i with the
            // post-LUT type code. A shorter array throws IndexOutOfRangeException here.
            for (byte itemM = 0; itemM < 3; itemM++)
            {
                if (RealtekCommandsHelper.UploadLut(postLuts[itemM], TypePostLut, itemM) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PostLut{itemM} failed");
                    return Status.Failure;
                }
            }
            return Status.Success;
        }

        /// <summary>
        /// Because this is static, it closes the shared hub connection without touching any
        /// instance's IsOpened flag.
        /// </summary>
        public static void Disconnect()
        {
            RealtekCommandsHelper.CloseRealtekHubDevice();
        }

        /// <summary>
        /// This and the following HDR members are not implemented by this handler. Callers that use
        /// it through IHDRCalibrationHandler will get NotSupportedException.
        /// </summary>
        public Status EnableHDRRun()
        {
            throw new NotSupportedException();
        }

        public Status DisableHDRRun()
        {
            throw new NotSupportedException();
        }

        public Status EnableHDRDemoMode()
        {
            throw new NotSupportedException();
        }

        public Status DisableHDRDemoMode()
        {
            throw new NotSupportedException();
        }

        public Status SetColorBypass()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The name differs only in case from EnableInternalPattern. That method forwards to the
        /// helper, while this one throws.
        /// </summary>
        public Status EnableInternalpattern(byte pattern)
        {
            throw new NotSupportedException();
        }

        public Status DisableInternalPattern(byte pattern)
        {
            throw new NotSupportedException();
        }

        public Status SaveHDRAdjustment()
        {
            throw new NotSupportedException();
        }

        public Status UploadPanelGamma(ushort[][] gamma)
        {
            throw new NotSupportedException();
        }

        public Status UploadPanelInfo(double maxLuminance, double minLuminance, Primary[] hDRcolorPrimaries)
        {
            throw new NotSupportedException();
        }

        public Status ShowColor(ushort red, ushort green, ushort blue)
        {
            throw new NotSupportedException();
        }

        public Status EnableMaxHDRBackLight()
        {
            throw new NotSupportedException();
        }

        public Status DisableMaxHDRBackLight()
        {
            throw new NotSupportedException();
        }

        public Status RecallColorSettings()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The index argument is ignored, and the helper is called without it.
        /// </summary>
        public Status GetColorSpaceName(ref string csName, int index = 0)
        {
            return RealtekCommandsHelper.GetColorSpaceName(ref csName);
        }

        /// <summary>
        /// Passes the serial number to the hub and returns the helper's serial-match result through
        /// snMatch. It does not set IsOpened or Model.
        /// </summary>
        public bool Initialize(string SerialNumber, out bool snMatch)
        {
            return RealtekCommandsHelper.InitializeRealtekHub(SerialNumber, out snMatch);
        }
    }
}
