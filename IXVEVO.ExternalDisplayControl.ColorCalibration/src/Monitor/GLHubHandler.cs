/*
 * Serves as the calibration handler for monitors reached over the GL hub. Nearly every call is
 * passed on to an IGLCommandHelper, which is taken from GLCommandHelperInstance after the
 * constructor has stored the scalar type there. Methods that depend on the scaler check
 * GLCommandHelperInstance.MonitorScalarType, or cast the helper to GLRealtekCommandHelper or
 * IGLReportAndRealtekCommandHelper, before using commands that only those types offer. The Realtek
 * SDR calibration steps each send a fixed sequence of helper commands, log the first one that
 * fails, and return a failure status at that point. The object also caches state: Open fills in
 * the monitor model, and GetLuminanceRange fills in the luminance limits that SetMaxBrightness
 * later uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interop;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor
{
    /// <summary>
    /// Implements the picker, report and Realtek calibration interfaces. The HDR and bypass members
    /// near the end throw NotSupportedException instead of forwarding.
    /// </summary>
    public class GLHubHandler : ICalibrationHandlerCalibReport, ICalibrationHandler, IDisposable, IRealtekCalibrationHandler
    {
        #region File level Declarations

        /// <summary>
        /// LUT type byte passed to UploadLut in the second loop of UploadLuts, which uploads one
        /// post-LUT per colour channel.
        /// </summary>
        private const byte TypePostLut = 0x30;

        /// <summary>
        /// LUT type byte passed to UploadLut in the first loop of UploadLuts, which uploads the
        /// pre-LUT table.
        /// </summary>
        private const byte TypePreLut = 0x32;

        /// <summary>
        /// Open sets this to true before it sends any command, so it stays true even when Open
        /// returns Failure. Close only closes the device while this is true.
        /// </summary>
        private bool IsOpened;

        /// <summary>
        /// Lower luminance limit. It stays 0 until GetLuminanceRange replaces it.
        /// </summary>
        private ushort MinLuminance;

        /// <summary>
        /// Upper luminance limit. It stays 255 until GetLuminanceRange replaces it, and
        /// SetMaxBrightness sends whatever value it holds.
        /// </summary>
        private ushort MaxLuminance;

        private readonly ILogger logger;

        /// <summary>
        /// Starts as ModelUnknown. Open sets it from the firmware model name, and falls back to
        /// ModelUnknown when the name is missing or cannot be parsed.
        /// </summary>
        private MonitorModel Model;

        /// <summary>
        /// The helper that every command goes through. Realtek-only paths cast it, and when the
        /// cast fails the null-conditional calls produce null instead of a status.
        /// </summary>
        private IGLCommandHelper GLCommandHelper;

        #endregion

        /// <summary>
        /// The scalar type is stored on GLCommandHelperInstance, and the REALTEK branches in
        /// GetColorSpaceName, Open and GetPresetCount read it from there later.
        /// </summary>
        public GLHubHandler(MonitorScalarTypes monitorScalar)
        {
            logger = CalibrationLogger.Instance.Logger;
            Model = MonitorModel.ModelUnknown;
            MinLuminance = 0;
            MaxLuminance = 255;
            GLCommandHelperInstance.MonitorScalarType = monitorScalar;
            GLCommandHelper = GLCommandHelperInstance.GLCommandHelper;
        }

    #region Picker Methods

    /// <summary>
    /// Returns the cached limit without querying the monitor; call GetLuminanceRange first to get
    /// the panel's value.
    /// </summary>
    public ushort GetMaxLuminance()
    {
      return MaxLuminance;
    }
    /// <summary>
    /// Returns the cached lower limit, which is 0 until GetLuminanceRange has run.
    /// </summary>
    public ushort GetMinLuminance()
    {
      return MinLuminance;
    }
    public int GetPanelLuminance()
    {
      return GLCommandHelper.GetPanelLuminance();
    }
    public Status SetPanelLuminance(ushort luminance)
    {
      return GLCommandHelper.SetPanelLuminance(luminance);
    }

        public Status SetNativePerformance()
        {
            return GLCommandHelper.SetNativePerformance();
        }

        public int GetCalibratedLuminance()
    {
      return GLCommandHelper.GetCalibratedLuminance();
    }
    public Status SetCalibratedLuminance(int luminance)
    {
      return GLCommandHelper.SetCalibratedLuminance(luminance);
    }
    public Status GetTargetLuminance(ref int luminance)
    {
      return GLCommandHelper.GetTargetLuminance(ref luminance);
    }

    public Status SetTargetLuminance(int luminance)
    {
      return GLCommandHelper.SetTargetLuminance(luminance);
    }

    public Status GetGammaValue(ref double gamma)
    {
      return GLCommandHelper.GetGammaValue(ref gamma);
    }

    public Status SetGammaValue(double gamma)
    {
      return GLCommandHelper.SetGammaValue(gamma);
    }

    /// <summary>
    /// On a REALTEK scaler the name is read by preset index and Success is returned no matter what
    /// the helper reports. If the helper is not a GLRealtekCommandHelper, no call is made and
    /// csName keeps its incoming value. On other scalers the index is ignored.
    /// </summary>
    public Status GetColorSpaceName(ref string csName,int index = 0)
    {
            if (GLCommandHelperInstance.MonitorScalarType == MonitorScalarTypes.REALTEK)
            {
                (GLCommandHelper as GLRealtekCommandHelper)?.GetColorPresetName(index, ref csName);
                return Status.Success;
            }
            return GLCommandHelper.GetColorSpaceName(ref csName);
    }
    public bool SetColorSpaceName(string name)
    {
      return GLCommandHelper.SetColorSpaceName(name);
    }

    public Status SetColorSpacePresetNumber(int preset)
        {
            return GLCommandHelper.SetColorSpacePresetNumber(preset);
        }

        public Status SetColorSpace(int preset)
        {
            return GLCommandHelper.SetColorSpace(preset);
        }

    public bool ShowColor(byte red,byte green,byte blue)
    {
      return GLCommandHelper.ShowColor(red, green, blue);
    }

    public Status EnableInternalPattern(byte enable)
    {
      return GLCommandHelper.EnableInternalPattern(enable);
    }

    public Status GetXYPrimaries(ref double rx,ref double ry,ref double gx,ref double gy,ref double bx,ref double by)
        {
            return GLCommandHelper.GetXYPrimaries(ref rx, ref ry, ref gx, ref gy, ref bx, ref by);
        }

        public Status SetXYPrimaries(double rx,double ry, double gx,double gy,double bx,double by)
        {
            return GLCommandHelper.SetXYPrimaries(rx, ry, gx, gy, bx, by);
        }

        public Status GetWhitePointXY(ref double wx,ref double wy)
        {
            return GLCommandHelper.GetWhitePointXY(ref wx, ref wy);
        }

        public Status SetWhitePointXY(double wx,double wy)
        {
            return GLCommandHelper.SetWhitePointXY(wx, wy);
        }

        public bool UploadMatrix(ushort[] matrix)
        {
          return GLCommandHelper.UploadMatrix(matrix);
        }

        public Status SaveToNVRAM()
        {
            return GLCommandHelper.SaveToNVRAM();
        }

        public Status SetFullRangeRgb()
        {
            return GLCommandHelper.SetFullRangeRgb();
        }

        public Status SetMStarCalFlow()
        {
            return GLCommandHelper.SetMStarCalFlow();
        }

        public Status GetMeasurement(ref Calibrations.XYZ meas,byte colorIndex, byte patternIndex)
        {
            return GLCommandHelper.GetMeasurement(ref meas, colorIndex, patternIndex);
        }
        #endregion

        /// <summary>
        /// Closes the device only if Open has run, then clears the flag so a second Close does
        /// nothing. Exceptions are logged and not rethrown.
        /// </summary>
        public void Close()
        {
            try
            {
                if (IsOpened)
                {
                    GLCommandHelper.GLHubCloseDevice();
                    IsOpened = false;
                }
            }
            catch (Exception exception)
            {
                logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);
            }
        }


        #region Dispose
        /// <summary>
        /// Standard dispose pattern: Dispose(true) does the cleanup, and finalization is suppressed
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Disconnect whatever the value of disposing. Disconnect closes the device without
        /// checking or clearing IsOpened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Disconnect();
        }

        #endregion

        /// <summary>
        /// Reads the model name from the firmware and maps it onto MonitorModel. Only a Realtek
        /// name-read failure returns Failure; every other problem, including an exception, leaves
        /// Model as ModelUnknown and still returns Success.
        /// </summary>
        public Status Open(string serialNumber)
        {
            try
            {
                IsOpened = true;
                string buffer = string.Empty;
                
                // On a Realtek scaler the name comes back through a ref buffer along with a
                // status. Other scalers return the name directly.
                if (GLCommandHelperInstance.MonitorScalarType == MonitorScalarTypes.REALTEK)
                {
                    // If the cast yields null, the comparison with Failure is false, so execution
                    // goes on with an empty buffer and Model ends up as ModelUnknown.
                    if ((GLCommandHelper as GLRealtekCommandHelper)?.GetModelName(ref buffer) == Status.Failure)
                    {
                        logger.WriteLog(EventLevel.Error, "Monitor Model Read from firmware Failed");
                        return Status.Failure;
                    }
                }
                else
                {
                    buffer = GLCommandHelper.GetModelName();
                }

                logger.WriteLog(EventLevel.Informational, "GLHubHandler: Monitor Model " + buffer);
                if (!string.IsNullOrWhiteSpace(buffer))
                {
                    // All whitespace is removed so the name can match an enum member name; for
                    // example, "A B" becomes "AB".
                    var formatBuf = Regex.Replace(buffer, @"\s+", "");
                    // Enum.Parse throws when no member matches the trimmed name. The catch block
                    // below then sets ModelUnknown.
                    Model = (MonitorModel)Enum.Parse(typeof(MonitorModel), formatBuf);
                }
                else
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler: Unknown Monitor Model from firmware");
                    Model = MonitorModel.ModelUnknown;
                }
            }
            catch (Exception exception)
            {
                Model = MonitorModel.ModelUnknown;
                logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);
            }
            // Also reached after an exception has been caught, so callers should check GetModel
            // rather than rely on this status.
            return Status.Success;
        }
        public MonitorModel GetModel()
        {
            return Model;
        }

        /// <summary>
        /// Asks the helper for a (min, max) pair and caches it for GetMinLuminance, GetMaxLuminance
        /// and SetMaxBrightness.
        /// </summary>
        public void GetLuminanceRange()
        {
            int luminanceMin = 0;
            int luminanceMax = 0;
            
                var luminance = GLCommandHelper.GetLuminanceRange();
                luminanceMin = luminance.Item1;
                luminanceMax = luminance.Item2;
           
            // The ushort casts keep only the low 16 bits. For example, a maximum of 70000 would be
            // stored as 4464, and -1 as 65535.
            MinLuminance = (ushort)luminanceMin;
            MaxLuminance = (ushort)luminanceMax;
        }
        /// <summary>
        /// On a Realtek scaler the firmware count is capped at 7, so 9 becomes 7 and 5 stays 5; a
        /// read failure returns Failure before the cap is applied. Other scalers return the
        /// helper's count directly.
        /// </summary>
        public Status GetPresetCount(ref int presetCount)
        {
            if (GLCommandHelperInstance.MonitorScalarType == MonitorScalarTypes.REALTEK)
            {
                int maxPreset = 7;
                // A failed cast gives null, which is not equal to Failure, so presetCount keeps
                // the caller's value and is still capped.
                if ((GLCommandHelper as GLRealtekCommandHelper)?.GetPresetCount(ref presetCount) == Status.Failure)
                {
                    return Status.Failure;
                }
                presetCount = presetCount > maxPreset ? maxPreset : presetCount;
            }
            else
            {
                presetCount = GLCommandHelper.GetPresetCount();
            }
            return Status.Success;
        }

        /// <summary>
        /// Sends the cached upper limit, which is 255 unless GetLuminanceRange has run first.
        /// </summary>
        public Status SetMaxBrightness()
        {
            return GLCommandHelper.SetPanelLuminance(MaxLuminance);
        }
        /// <summary>
        /// Uploads three pre-LUT channels and then three post-LUT channels, stopping at the first
        /// failure; channels that were already sent stay on the device.
        /// </summary>
        public Status UploadLuts(ushort[] preLuts, ushort[][] postLuts)
        {
            if (preLuts == null || postLuts == null)
                return Status.Failure;

            for (byte clrIndex = 0; clrIndex < 3; clrIndex++)
            {
                // The same preLuts array is sent for channels 0, 1 and 2; only the channel index
                // changes.
                if (GLCommandHelper.UploadLut(preLuts, TypePreLut, clrIndex) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PreLut{clrIndex} failed");
                    return Status.Failure;
                }
            }
            for (byte clrIndex = 0; clrIndex < 3; clrIndex++)
            {
                // postLuts needs at least three rows, one per channel index 0 to 2, or the
                // indexing throws.
                if (GLCommandHelper.UploadLut(postLuts[clrIndex], TypePostLut, clrIndex) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PostLut{clrIndex} failed");
                    return Status.Failure;
                }
            }

            return Status.Success;
        }

        /// <summary>
        /// Closes the device whatever the IsOpened flag says, and leaves the flag unchanged.
        /// </summary>
        public void Disconnect()
        {
            GLCommandHelper.GLHubCloseDevice();
        }


        /// <summary>
        /// GLHub Command to Read calibration preset data
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public Status GetCalibrationPresetData(out Dictionary<int,string> result)
        {
            // Starts as Failure so that an exception thrown inside the helper call still yields
            // Failure. A null result, meaning the helper lacks the report interface, is also
            // turned into Failure below.
            Status? status = Status.Failure;
            // The caller gets an empty dictionary if the helper call never assigns result.
            result = new Dictionary<int, string>();

            try
            {
                status = (GLCommandHelper as IGLReportAndRealtekCommandHelper)?.GetPresetInformationData(out result);
            }
            catch (Exception exception)
            {
                logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);

            }
            if(!status.HasValue)
                return Status.Failure;

            return status.Value;
        }

        /// <summary>
        /// GLHub Command to Read Calibration Report Data
        /// </summary>
        /// <param name="presetIndex"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Status GetCalibrationReportData(byte presetIndex, out ICalibrationReportData result)
        {
            // Same pattern as GetCalibrationPresetData: Failure on exception, Failure on a null
            // status, otherwise the helper's own status.
            Status? status = Status.Failure;
            // Starts as an empty report object so result is always assigned, even when the helper
            // is missing or throws.
            result = new CalibrationReportData();

            try
            {
                status = (GLCommandHelper as IGLReportAndRealtekCommandHelper)?.GetReportData(presetIndex, out result);
            }
            catch (Exception exception)
            {
                logger.LogException("Exception occurred from " + MethodBase.GetCurrentMethod().Name, exception);
            }
            if(!status.HasValue)
                return Status.Failure;

            return status.Value;
        }

        /// <summary>
        /// GLHub SDR calibration methods
        /// </summary>
        /// <param name="gamutIndex"></param>
        /// <param name="gammaIndex"></param>
        /// <param name="GammaValue"></param>
        /// <param name="targetCTIndex"></param>
        /// <param name="FwInfo"></param>
        /// <returns></returns>
        public Status InitializeRealtekSdrCaibration(byte gamutIndex, byte gammaIndex, float GammaValue, byte targetCTIndex,out RealtekScalarCalibStructs FwInfo,bool validationOnly)
        {
            // Assigned up front so the out parameter is set on every early return.
            FwInfo = default(RealtekScalarCalibStructs);
            try
            {

                // Calibration mode is switched on first. Every step below returns ErrorMonitorComm
                // on failure, and when the cast yields null the comparison fails at this first
                // step.
                if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetCalibStatus(RealtekCalibrationStatus.CalibrationOn) !=
                    Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:InitializeRealtekSdrCaibration SetCalibStatus: Failed");
                    return Status.ErrorMonitorComm;
                }
                if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.GetFWinfo(out FwInfo) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: Failed to get Firmware information");
                    return Status.ErrorMonitorComm;
                }
                // Runs only after GetFWinfo, because it reads panelBit and nodeMode from FwInfo.
                // Any error inside it is only logged, so the sequence continues either way.
                ResetRealtekLibrary(FwInfo, GammaValue, gamutIndex, targetCTIndex);
                // The authorization version comes from the firmware information that was just
                // read.
                if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.DllAuthorization(FwInfo.DllAuthVersion) !=
                    Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: DllAuthorization Failed");
                    return Status.ErrorMonitorComm;
                }
                if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetLocalDimming(false) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: SetLocalDimming Failed");
                    return Status.ErrorMonitorComm;
                }

                // In validation-only mode the backlight reset, flash erase, target parameters and
                // time save are skipped, which leaves the stored calibration as it is.
                if (!validationOnly)
                {
                    if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.ResetBackLight() != Status.Success)
                    {
                        logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: ResetBackLight Failed ");
                        return Status.ErrorMonitorComm;
                    }
                    if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.EraseFlash() != Status.Success)
                    {
                        logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: EraseFlash Failed");
                        return Status.ErrorMonitorComm;
                    }
                    if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetCalibrationTargetParams(gamutIndex, gammaIndex,targetCTIndex) != Status.Success)
                    {
                        logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: SetCalibrationTargetParams Failed");
                        return Status.ErrorMonitorComm;
                    }
                    if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SaveTime() != Status.Success)
                    {
                        logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: SetCalibrationTargetParams Failed");
                        return Status.ErrorMonitorComm;
                    }
                }
                // The pattern generator is enabled in both modes, as the last step. EndCalibration
                // turns it off again.
                if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.EnableDisablePatternGenerator(true) != Status.Success)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler: InitializeRealtekSdrCaibration: EnableDisablePatternGenerator Failed");
                    return Status.ErrorMonitorComm;
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged, and a step that threw part way through the sequence
                // ends it with ErrorMonitorComm.
                logger.LogException(ex);
                return Status.ErrorMonitorComm;
            }
            return Status.Success;
        }

        /// <summary>
        /// Resets the native Realtek library and starts it with a settings structure built from the
        /// gamma, gamut and CCT indices, the target primaries and white point in CalibrationData,
        /// and the panel details from the firmware.
        /// </summary>
        private void ResetRealtekLibrary(RealtekScalarCalibStructs fwInfo, float gammaValue, byte gamutIndex, byte targetCTIndex)
        {
            try
            {

                logger.WriteLog(EventLevel.Informational, "RealtekScalarCalibration:ResetRealtekLibrary ");
                RealtekCalibrationApi.rtdReset();
                RelatekCalibSettingStruct rtdLib = new RelatekCalibSettingStruct();
                // These two target arrays are replaced by the filled arrays assigned a few lines
                // further down.
                rtdLib.TargetRGBxy = new float[6];
                rtdLib.TargetWxy = new float[2];
                // Fixed at 256 entries. A grayPattern longer than 256 throws in the copy loop, and
                // the catch block below only logs the exception.
                rtdLib.Pattern = new int[256];
                rtdLib.TargetGamma = gammaValue;
                rtdLib.TargetGamut = gamutIndex;
                rtdLib.TargetCCT = targetCTIndex;
                rtdLib.TargetRGBxy = new float[]
                {
                    (float) CalibrationData.GamutRedXValue, (float) CalibrationData.GamutRedYValue,
                    (float) CalibrationData.GamutGreenXValue, (float) CalibrationData.GamutGreenYValue,
                    (float) CalibrationData.GamutBlueXValue, (float) CalibrationData.GamutBlueYValue
                };
                rtdLib.TargetWxy = new[]
                {
                    (float) CalibrationData.WhitePointXValue, (float) CalibrationData.WhitePointYValue
                };
                rtdLib.PanelBitNum = fwInfo.panelBit;
                for (int i = 0; i < RealtekScalarCalibParams.grayPattern.Length; i++)
                {
                    rtdLib.Pattern[i] = RealtekScalarCalibParams.grayPattern[i];
                }
                // The pattern count is the actual grayPattern length, not the 256-slot capacity.
                rtdLib.PatternNum = RealtekScalarCalibParams.grayPattern.Length;
                // True only when the firmware reports exactly 1025 nodes.
                rtdLib.Gamma1025NodeMode = fwInfo.nodeMode == 1025;
                RealtekCalibrationApi.rtdSetStart(RealtekScalarCalibParams.StructureToPtr(rtdLib));
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
            }
        }

        /// <summary>
        /// Turns calibration mode off, then turns the pattern generator off, and stops with Failure
        /// at the first step that fails.
        /// </summary>
        public Status EndCalibration()
        {
            if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetCalibStatus(RealtekCalibrationStatus.CalibrationOff) !=
                Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:EndCalibration: SetCalibStatus Failed");
                return Status.Failure;
            }
            if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.EnableDisablePatternGenerator(false) !=
                Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:EndCalibration: EnableDisablePatternGenerator Failed");
                return Status.Failure;
            }
            return Status.Success;

        }

        /// <summary>
        /// Aims the backlight at a requested luminance. It measures the primaries, has the Realtek
        /// library compute an adjusted target, asks the helper to turn that target into a backlight
        /// byte, and then writes that byte.
        /// </summary>
        public Status SetBackLight(int luminance)
        {
            // Four rows of three values, filled by MeasurePrimaryColors and then handed to
            // rtdGetAdjustLuminance.
            float[,] meas = new float[4, 3];
            float Rmax;
            // The starting value passed by ref to AdjustBackLight, which may change it before it
            // is written.
            byte backLight = 100;
            logger.WriteLog(EventLevel.Informational, "GLHubHandler:SetBackLight");

            // Zero or a negative value means no adjustment, and Success is returned without
            // measuring.
            if (luminance <= 0)
            {
                logger.WriteLog(EventLevel.Informational, $"GLHubHandler:SetBackLight :{luminance} no need to adjust luminance");
                return Status.Success;
            }

            //Measure Primaries
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.MeasurePrimaryColors(ref meas)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:SetBackLight: MeasurePrimaryColors Failed");
                return Status.Failure;
            }
            Rmax = RealtekCalibrationApi.rtdGetAdjustLuminance(luminance, meas);
            logger.WriteLog(EventLevel.Informational, $"GLHubHandler:SetBackLight Target Luminance  {Rmax}");

            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.AdjustBackLight(Rmax, ref backLight)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:SetBackLight:AdjustBackLight Failed ");
                return Status.Failure;
            }
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetBacklight(backLight)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:SetBackLight:SetBacklight Failed ");
                return Status.Failure;
            }
            logger.WriteLog(EventLevel.Informational, $"GLHubHandler:SetBackLight backlight {backLight}");
            return Status.Success;
        }

        /// <summary>
        /// Measures the post-gamma curve and then uploads it; if the measurement fails, nothing is
        /// uploaded.
        /// </summary>
        public Status LutCalibration()
        {
            logger.WriteLog(EventLevel.Informational, "GLHubHandler:LutCalibration");

            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.PostGammaMeasurement()).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:LutCalibration PostGammaMeasurement Failed");
                return Status.Failure;
            }
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.UploadPostGamma()).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:LutCalibration UploadPostGamma Failed");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// In validation-only mode the measurement, matrix calculation and pre-gamma calculation
        /// are skipped. SetPcm runs in both modes.
        /// </summary>
        public Status MatrixCalibration(bool validationOnly)
        {
            logger.WriteLog(EventLevel.Informational, "GLHubHandler:MatrixCalibration");

            if (!validationOnly)
            {
                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.MeasureMatrixPattern()).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:MatrixCalibration MeasureMatrixPattern Failed");
                    return Status.Failure;
                }
                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.CalculateMatrix()).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:MatrixCalibration CalculateMatrix Failed");
                    return Status.Failure;
                }
                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.PreGammaCalculation()).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:PreGammaCalculation  Failed");
                    return Status.Failure;
                }
            }

            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetPcm()).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:MatrixCalibration:SetPcm failed");
                return Status.Failure;
            }
            return Status.Success;
        }
        /// <summary>
        /// Runs the luminance calibration and checks completion with the stage value 3. It then
        /// stores the preset name from CalibrationData.PresetName under
        /// CalibrationOptions.PresetNum.
        /// </summary>
        public Status LuminanceCalibration()
        {
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.LuminanceCalibration()).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:LuminanceCalibration: failed");
                return Status.Failure;
            }
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.IsCalibrationCompleted(3)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:LuminanceCalibration: IsCalibrationComplted failed");
                return Status.Failure;
            }
            if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SetColorPresetName(CalibrationOptions.PresetNum, CalibrationData.PresetName) != Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:SetColorPresetName:  failed");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Measures white first and then black. Both outputs start at 0, so a failure while
        /// measuring black leaves white already set.
        /// </summary>
        public Status GetPanelBlackWhiteValues(out float black, out float white)
        {
            white = 0.00f;
            black = 0.0f;
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.MeasureMaxLuminance(ref white)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:GetPanelBlackWhiteValues: failed");
                return Status.Failure;
            }
            if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.MeasureMinLuminance(ref black)).Value)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:GetPanelBlackWhiteValues: failed");
                return Status.Failure;
            }
            return Status.Success;
        }

        public Status DisplayAndMeasure(byte R, byte G, byte B, out Calibrations.XYZ meas)
        {
            meas = default(Calibrations.XYZ);
            // Also throws when the helper lacks the report interface, because .Value is read from
            // a null Status?.
            // The pattern command takes 10-bit codes: 8-bit values are scaled as ValidateMeasurement does.
            int panelBit = RealtekScalarCalibParams.FwInfo.panelBit;
            // For example, 128 becomes 512. On a 10-bit panel, 255 becomes 1023 so that full scale
            // is reached; at any other bit depth, 255 becomes 1020.
            Func<byte, int> code = value => value == 255 && panelBit == 10 ? 1023 : value * 4;
            return ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.DisplayPatternAndMeasure(code(R), code(G), code(B), out meas)).Value;
        }

        /// <summary>
        /// Runs four steps in order: measure the pattern, calculate the verification, save it to
        /// flash, then check completion with stage value 4. The first failure, or any exception,
        /// returns Failure.
        /// </summary>
        public Status Validate(int[,] pattern)
        {
            try
            {
                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.ValidateMeasurement(pattern)).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:Validate: ValidateMeasurement failed");
                    return Status.Failure;
                }

                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.CalculateVerify()).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:Validate: CalculateVerify failed");
                    return Status.Failure;
                }

                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.SaveVerifyFlash()).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:Validate: SaveVerifyFlash failed");
                    return Status.Failure;
                }

                if (!((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.IsCalibrationCompleted(4)).Value)
                {
                    logger.WriteLog(EventLevel.Error, "GLHubHandler:Validate: IsCalibrationComplted failed");
                    return Status.Failure;
                }
            }
            catch (Exception e)
            {
                logger.LogException(e);
                return Status.Failure;
            }

            return Status.Success;
        }
        /// <summary>
        /// Reads the stored calibration parameters for one preset index. The out value is reset to
        /// its default first, so it is assigned on every path.
        /// </summary>
        public Status GetTargetParams(int presetIndex,out RtkCalibParameters rtkCalibParameters)
        {
            rtkCalibParameters = default(RtkCalibParameters);
            if ((GLCommandHelper as IGLReportAndRealtekCommandHelper)?.ReadCalibParameters(presetIndex,out rtkCalibParameters) != Status.Success)
            {
                logger.WriteLog(EventLevel.Error, "GLHubHandler:GetTargetParams: ReadCalibParameters failed");
                return Status.Failure;
            }
            return Status.Success;
        }

        /// <summary>
        /// Forwards to the helper, which reports through snMatch whether the serial number matched.
        /// </summary>
        public bool Initialize(string SerialNumber,out bool snMatch)
        {
            return GLCommandHelper.Initialize(SerialNumber,out snMatch);
        }

        // The HDR commands are not sent to this scaler over the GL hub.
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
        /// Unlike EnableInternalPattern(byte enable) above, which forwards to the helper, this
        /// differently cased overload is not supported.
        /// </summary>
        public Status EnableInternalpattern(byte pattern)
        {
            throw new NotSupportedException();
        }

        public Status DisableInternalPattern(byte pattern)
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
        /// Only the byte overload of ShowColor is forwarded; this ushort overload throws.
        /// </summary>
        public Status ShowColor(ushort red, ushort green, ushort blue)
        {
            throw new NotSupportedException();
        }
    }
}
