/*
 * Adapts the GL hub command helper to the calibration handler interfaces for HDR monitors. Working
 * members forward one call to CommandHelper, which the constructor assigns, and pass its Status or
 * bool back. Open asks the helper for the model name and parses it into Model, which GetModel
 * returns; until a name is parsed, Model is ModelUnknown. The luminance range comes from constants
 * set in the constructor, not from the device.
 */
using System;
using System.Diagnostics.Tracing;
using System.Threading;
using System.Windows;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor
{
    /// <summary>
    /// Handler for HDR monitors reached through the GL hub command helper. Many ICalibrationHandler
    /// members throw NotSupportedException, so callers must only use the HDR and pattern operations
    /// on this type.
    /// </summary>
    public class HDRGLHubHandler : ICalibrationHandler, IHDRCalibrationHandler, IDisposable
    {
        /// <summary>
        /// The constructor replaces this with the shared calibration logger, and every error and
        /// progress message of this handler goes through it.
        /// </summary>
        internal ILogger logger = null;

        /// <summary>
        /// The setter is public, and every forwarding member reads this property at call time, so a
        /// helper assigned later takes effect on the next call.
        /// </summary>
        public GLHDRCommandHelper CommandHelper
        {
            get;
            set;
        }
        /// <summary>
        /// Written only by Open and read by GetModel; Close leaves it at its last value.
        /// </summary>
        internal MonitorModel Model;
        private ushort MinLuminance;
        private ushort MaxLuminance;

    public HDRGLHubHandler()
        {
            logger = CalibrationLogger.Instance.Logger;
            // GetModel returns this until Open parses a name.
            Model = MonitorModel.ModelUnknown;
            // The shared helper is cast with "as", so CommandHelper is null when the shared
            // instance is not a GLHDRCommandHelper, and every delegating call then throws
            // NullReferenceException.
            CommandHelper = GLCommandHelperInstance.GLCommandHelper as GLHDRCommandHelper;
            MinLuminance = 0;
            // Fixed luminance range of 0 to 500 reported by GetMinLuminance and GetMaxLuminance;
            // GetLuminanceRange does not refresh it on this handler.
            MaxLuminance = 500;
        }

        /// <summary>
        /// The serial number is not used here. Unlike the Realtek handler, exceptions from the
        /// helper or from Enum.Parse propagate to the caller.
        /// </summary>
        public Status Open(string serialNumber)
        {
            try
            {
                string ModelName = string.Empty;
                // The raw name is logged before any check, and a null name concatenates as empty
                // text.
                ModelName = CommandHelper.GetModelName();
                logger.WriteLog(EventLevel.Informational, "Inside GLHubHandler: Monitor Model " + ModelName);
                // Null, empty or whitespace-only names take the else branch and still return
                // Success.
                if ((!string.IsNullOrWhiteSpace(ModelName)))
                {
                    // Whitespace is stripped so a reported name such as "Model X 1" can match an
                    // enum member written without spaces. Enum.Parse throws ArgumentException when
                    // no member matches.
                    string removedSpaceModelName = System.Text.RegularExpressions.Regex.Replace(ModelName, @"\s+", "");
                    // Example: "HP 727pm" becomes "HP727pm" and parses to HP727pm. The match is
                    // case-sensitive, and a numeric string such as "3" parses as the member with
                    // that value, here HP727pu. If Parse throws, Model keeps its earlier value.
                    this.Model = (MonitorModel)System.Enum.Parse(typeof(MonitorModel), removedSpaceModelName);
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "Inside GLHubHandler: Monitor Model not found");
                    this.Model = MonitorModel.ModelUnknown;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return Status.Success;
        }

        /// <summary>
        /// Each enable and disable pair calls one helper method with a true or false flag and
        /// returns its Status unchanged.
        /// </summary>
        public Status DisableHDRDemoMode()
        {
            return CommandHelper.EnableDisableHDRDemoMode(false);
        }

        public Status DisableHDRRun()
        {
            return CommandHelper.EnableDisableHDRRun(false);
        }

        public Status DisableInternalPattern(byte pattern)
        {
            return CommandHelper.EnableDisablePattern(pattern, false);
        }

        public Status EnableHDRDemoMode()
        {
            return CommandHelper.EnableDisableHDRDemoMode(true);
        }

        public Status EnableHDRRun()
        {
            return CommandHelper.EnableDisableHDRRun(true);
        }

        /// <summary>
        /// Differs only in letter case from EnableInternalPattern below. This one selects a pattern
        /// through EnableDisablePattern, while that one passes its byte to the helper's
        /// EnableInternalPattern.
        /// </summary>
        public Status EnableInternalpattern(byte pattern)
        {
            return CommandHelper.EnableDisablePattern(pattern, true);
        }

        /// <summary>
        /// The overload is chosen by argument types. Constants that all fit in a byte, as in
        /// ShowColor(255, 0, 0), bind to the byte version and its bool result, while
        /// ShowColor(1023, 0, 0) or ushort variables reach this HDR version.
        /// </summary>
        public Status ShowColor(ushort red, ushort green, ushort blue)
        {
            return CommandHelper.ShowHDRColor(red, green, blue);
        }

        public bool ShowColor(byte red, byte green, byte blue)
        {
            return CommandHelper.ShowColor(red, green, blue);
        }

        public Status GetTargetLuminance(ref int luminance)
        {
            return CommandHelper.GetTargetLuminance(ref luminance);
        }

        public ushort GetMaxLuminance()
        {

            return MaxLuminance;

        }

        public ushort GetMinLuminance()
        {
            return MinLuminance;
        }

        /// <summary>
        /// The value goes to the helper unchecked; MinLuminance and MaxLuminance are not applied
        /// here.
        /// </summary>
        public Status SetPanelLuminance(ushort luminance)
        {
            return CommandHelper.SetPanelLuminance(luminance);
        }

        /// <summary>
        /// Only the helper's hub device is closed; no field of this handler is reset.
        /// </summary>
        public void Close()
        {
            CommandHelper.GLHubCloseDevice();
        }

        /// <summary>
        /// Uploads one gamma table per channel, indexes 0 to 2. The outer array must hold at least
        /// three entries, or indexing throws. The first failing channel stops the loop, so earlier
        /// channels stay uploaded.
        /// </summary>
        public Status UploadPanelGamma(ushort[][] panelGamma)
        {
            if (panelGamma == null)
            {
                logger.WriteLog(EventLevel.Error, "HDRGLHubHandler: UploadPanelGamma: failed");
                return Status.Failure;
            }

            // The byte counter is both the array index and the channel number passed to the
            // helper. A null inner array is not checked here and reaches the helper as it is.
            for (byte i = 0; i < 3; i++)
            {
                if (CommandHelper.UploadHDRPanelGamma(panelGamma[i], i) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, string.Format("HDRGLHubHandler: UploadPanelGamma: channel: {0} failed", i));
                    return Status.Failure;
                }
                logger.WriteLog(EventLevel.Informational, string.Format("HDRGLHubHandler: UploadPanelGamma: channel: {0} Success", i));
            }
            return Status.Success;
        }

        /// <summary>
        /// A null primaries array fails without logging and without sending anything to the device.
        /// </summary>
        public Status UploadPanelInfo(double maxLuminance, double minLuminance, Primary[] hDRcolorPrimaries)
        {
            if (hDRcolorPrimaries != null)
            {
                // The helper takes the primaries first and the two luminance values after them,
                // max then min, which differs from this method's parameter order.
                if (CommandHelper.UploadHDRPanelInfo(hDRcolorPrimaries, maxLuminance, minLuminance) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "HDRGLHubHandler: UploadPanelInfo: failed");
                    return Status.Failure;
                }
                return Status.Success;
            }
            return Status.Failure;
        }

        public Status SaveHDRAdjustment()
        {
            // Any non-Success code from the helper becomes Failure, so the caller loses the
            // specific Status; UploadPanelGamma and UploadPanelInfo do the same.
            if (CommandHelper.SaveHDRAdjustment() != Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "HDRGLHubHandler: SaveHDRAdjustment: failed");
                return Status.Failure;
            }
            return Status.Success;
        }

        /// <summary>
        /// The byte is passed through untouched, with no mapping to true or false here.
        /// </summary>
        public Status EnableInternalPattern(byte enable)
        {
            return CommandHelper.EnableInternalPattern(enable);
        }

        public Status EnableMaxHDRBackLight()
        {
            return CommandHelper.EnableDisableMaxHDRBackLight(true);
        }

        public Status DisableMaxHDRBackLight()
        {
            return CommandHelper.EnableDisableMaxHDRBackLight(false);
        }

        public Status SetColorBypass()
        {
            return CommandHelper.SetColorBypass();
        }

        public Status RecallColorSettings()
        {
            return CommandHelper.RecallColorSettings();
        }

        protected void Dispose(bool disposing)
        {
        }
        public MonitorModel GetModel()
        {
            return Model;
        }

        /// <summary>
        /// This and the members below, up to GetMeasurement, throw before any helper call, so
        /// nothing is sent to the monitor when they are called.
        /// </summary>
        public void GetLuminanceRange()
        {
            throw new NotSupportedException();
        }

        public Status GetPresetCount(ref int presetCount)
        {
            throw new NotSupportedException();
        }

        public int GetPanelLuminance()
        {
            throw new NotSupportedException();
        }

        public int GetCalibratedLuminance()
        {
            throw new NotSupportedException();
        }

        public Status SetCalibratedLuminance(int luminance)
        {
            throw new NotSupportedException();
        }

        public Status SetTargetLuminance(int luminance)
        {
            throw new NotSupportedException();
        }

        public Status SetMaxBrightness()
        {
            throw new NotSupportedException();
        }

        public Status GetGammaValue(ref double gamma)
        {
            throw new NotSupportedException();
        }

        public Status SetGammaValue(double gamma)
        {
            throw new NotSupportedException();
        }

        public Status GetColorSpaceName(ref string csName)
        {
            throw new NotSupportedException();
        }

        public bool SetColorSpaceName(string name)
        {
            throw new NotSupportedException();
        }

        public Status SetColorSpacePresetNumber(int preset)
        {
            throw new NotSupportedException();
        }

        public Status SetColorSpace(int preset)
        {
            throw new NotSupportedException();
        }

        public Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by)
        {
            throw new NotSupportedException();
        }

        public Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by)
        {
            throw new NotSupportedException();
        }

        public Status GetWhitePointXY(ref double wx, ref double wy)
        {
            throw new NotSupportedException();
        }

        public Status SetWhitePointXY(double wx, double wy)
        {
            throw new NotSupportedException();
        }

        public bool UploadMatrix(ushort[] matrix)
        {
            throw new NotSupportedException();
        }

        public Status UploadLuts(ushort[] preLuts, ushort[][] postLuts)
        {
            throw new NotSupportedException();
        }

        public Status SaveToNVRAM()
        {
            throw new NotSupportedException();
        }

        public Status SetNativePerformance()
        {
            throw new NotSupportedException();
        }

        public Status SetFullRangeRgb()
        {
            throw new NotSupportedException();
        }

        public Status SetMStarCalFlow()
        {
            throw new NotSupportedException();
        }

        public Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Dispose throws, so a using block or other disposal of this handler raises
        /// NotSupportedException.
        /// </summary>
        public void Dispose()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A call that passes only csName binds to the GetColorSpaceName overload above, since C#
        /// prefers the candidate needing no default argument; both throw.
        /// </summary>
        public Status GetColorSpaceName(ref string csName, int index = 0)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike Open, this passes the serial number on; the bool result and snMatch are whatever
        /// the helper returns.
        /// </summary>
        public bool Initialize(string serialNumber, out bool snMatch)
        {
            return CommandHelper.Initialize(serialNumber, out snMatch);
        }
    }
}
