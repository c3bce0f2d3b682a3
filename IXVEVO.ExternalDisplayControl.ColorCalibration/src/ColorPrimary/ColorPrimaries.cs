/*
 * Turns calibration target choices into concrete chromaticity, gamma and luminance values, and
 * reads the same kinds of values back from a monitor's presets through
 * CalibrationOptions.displayHandler. The constructor builds hard-coded tables of gamut corners,
 * white points and light levels. SetCurentPrimariesStandard and SetCurentPrimariesUseCase reset
 * the static currentCalibrationData and fill it from the string choices held in CalibrationData,
 * and GetSelectedCalibrationData hands that record out. On the reading side, GetCurrentSettings
 * fills PresetsCount and monitorPresetNames, ReadParamsForPresetFromMonitor loads one preset into
 * currrentPresetSettings, and RecalibrateCurrentSettings copies that reading into
 * currentCalibrationData and CalibrationData. All of these share static state, so the order of
 * calls decides what each one sees.
 */
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using IXVEVO.ExternalControl.Log;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
    using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
    using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

    /// <summary>
    /// This class contains implementation of the functions related to the color calibration software operation.
    /// </summary>
    public class ColorPrimaries : IColorPrimaries
    {
        /// <summary>
        /// Rows in the monitor preset's array
        /// </summary>
        public const int RED = 0;
        /// <summary>
        /// Row indices into the four-entry Primaries arrays. RED, GREEN and BLUE hold the gamut
        /// corners and WHITE holds the white point, and the copy code and device reads below use
        /// them in that order.
        /// </summary>
        public const int GREEN = 1;
        public const int BLUE = 2;
        public const int WHITE = 3;

        /// <summary>
        /// Columns in the monitor preset's array3
        /// </summary>
        public const int GamutsRGBRED = 0;
        /// <summary>
        /// Indices into StandardPrimaries, grouped three per gamut as red, green and blue.
        /// SetGamutPrimaries takes a group's red index and reads the next two entries, so each
        /// group's members must stay adjacent and in this order.
        /// </summary>
        public const int GamutsRGBGREEN = 1;
        public const int GamutsRGBBLUE = 2;
        public const int GamutP3RED = 3;
        public const int GamutP3GREEN = 4;
        public const int GamutP3BLUE = 5;
        public const int GamutBT2020RED = 6;
        public const int GamutBT2020GREEN = 7;
        public const int GamutBT2020BLUE = 8;
        public const int GamutBT601RED = 9;
        public const int GamutBT601GREEN = 10;
        public const int GamutBT601BLUE = 11;
        public const int GamutCustomRED = 12;
        public const int GamutCustomGREEN = 13;
        public const int GamutCustomBLUE = 14;

        /// <summary>
        /// Indices into StandardWhitePoint, in the order the constructor fills it. WhitePointCustom
        /// points at the entry the constructor sets to zero.
        /// </summary>
        public const int WhitePointD50 = 0;
        public const int WhitePointD55 = 1;
        public const int WhitePointD65 = 2;
        public const int WhitePointDCI = 3;
        public const int WhitePointCustom = 4;

        /// <summary>
        /// Positions in the StandardGamma table. Its first entry is 0 and its last is 6.4, the same
        /// values SetCurentPrimariesStandard stores for "sRGBEOTF" and "BTEOTF".
        /// </summary>
        public const int GammasRGB = 0;
        public const int Gamma22 = 1;
        public const int Gamma23 = 2;
        public const int Gamma24 = 3;
        public const int Gamma26 = 4;
        public const int GammaBT = 5;

        /// <summary>
        /// Work type positions, matching the six WorkTypeMap entries created by the constructor.
        /// </summary>
        public const int WorkTypeWeb = 0;
        public const int WorkTypePhotoEditing = 1;
        public const int WorkTypeVideoEditing = 2;
        public const int WorkTypePrint = 3;
        public const int WorkTypeGraphics = 4;
        public const int WorkTypeGaming = 5;

        public const int WorkTypeGamutsRGB = 0;
        public const int WorkTypeGamutP3 = 1;

        public const int WorkTypeGammasRGB = 0;
        public const int WorkTypeGamma22 = 1;
        public const int WorkTypeGamma24 = 2;

        public const int WorkTypeWhitPointD50 = 0;
        public const int WorkTypeWhitPointD65 = 0;

        /// <summary>
        /// Positions in LuminanceType. The constructor sets these entries to 240, 180, 100 and 80,
        /// and SetCurentPrimariesUseCase reads them for "LBRIGHT", "LSTD", "LDIM" and "LOFF" in the
        /// same order.
        /// </summary>
        public const int LightVeryBright = 0;
        public const int LightSTD = 1;
        public const int LightDim = 2;
        public const int LightNoLight = 3;

        /// <summary>
        /// PresetCount is the loop bound used when preparing the Primaries slots RED to WHITE, so
        /// it stays equal to four, the same literal bound ReadParamsForPresetFromMonitor uses.
        /// </summary>
        public const int PrimaryCount = 4;
        public const int PresetCount = 4;
        public const int GammaCount = 4;

        /// <summary>
        /// Gamut monitor preset Count.
        /// </summary>
        public static int PresetsCount = 0;

        /// <summary>
        /// Array of all monitor preset names.
        /// </summary>
        public static string[] monitorPresetNames;

        /// <summary>
        /// Array of updated monitor preset names.
        /// </summary>
        public static System.Collections.Generic.List<string> monitorPresetNamesUpdated;

        /// <summary>
        /// To hold the gamma, luminance and color gamut and white point as read from the monitor.
        /// </summary>
        private static ColorspaceData currrentPresetSettings;

        /// <summary>
        /// To hold the latest selections made by the user.
        /// </summary>
        private static ColorspaceData currentCalibrationData;

        /// <summary>
        /// To hold the standard gamma values.
        /// </summary>
        private Gamma[] StandardGamma;

        /// <summary>
        /// To hold the luminance values for different levels of VESA defined normal ambient lighting.
        /// </summary>
        private LightTypeMap[] LuminanceType;

        /// <summary>
        /// To hold the values set as standard for the different work requirements.
        /// </summary>
        private WorkTypeMap[] WorkType;

        /// <summary>
        /// Chromaticity pairs for the white point choices, indexed by the WhitePoint constants and
        /// copied into the WHITE slot by SetWhitePointPrimaries.
        /// </summary>
        private Primary[] StandardWhitePoint;

        /// <summary>
        /// Static, so all instances share one table and every constructor call rewrites the same
        /// fifteen entries. It holds five gamuts of three corners each, indexed by the Gamut
        /// constants.
        /// </summary>
        private static Primary[] StandardPrimaries = new Primary[15];

        private readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPrimaries"/> class.
        /// </summary>
        public ColorPrimaries()
        {
            // Used by the instance methods. The static methods fetch
            // CalibrationLogger.Instance.Logger themselves or take a logger argument instead.
            this.logger = CalibrationLogger.Instance.Logger;

            // Hard-coded primaries
            // Red
            for (int i = 0; i < 15; i++)
            {
                // Every element is created first so that each x and y assignment below writes into
                // an existing element.
                StandardPrimaries[i] = new Primary();
            }

            // sRGB/BT.709 group. The P3 and BT.601 groups below repeat the same blue corner, and
            // BT.601 also repeats the same red corner.
            StandardPrimaries[0].x = 0.64;
            StandardPrimaries[0].y = 0.33;

            // Green
            StandardPrimaries[1].x = 0.30;
            StandardPrimaries[1].y = 0.60;

            // Blue
            StandardPrimaries[2].x = 0.15;
            StandardPrimaries[2].y = 0.06;

            //// P3 Gamut Values
            // Red
            StandardPrimaries[3].x = 0.68;
            StandardPrimaries[3].y = 0.32;

            // Green
            StandardPrimaries[4].x = 0.265;
            StandardPrimaries[4].y = 0.69;

            // Blue
            StandardPrimaries[5].x = 0.15;
            StandardPrimaries[5].y = 0.06;

            // BT2020 Gamut Values
            // Red
            StandardPrimaries[6].x = 0.708;
            StandardPrimaries[6].y = 0.292;

            // Green
            StandardPrimaries[7].x = 0.170;
            StandardPrimaries[7].y = 0.797;

            // Blue
            StandardPrimaries[8].x = 0.131;
            StandardPrimaries[8].y = 0.046;

            // BT601 Gamut Values
            // Red
            StandardPrimaries[9].x = 0.64;
            StandardPrimaries[9].y = 0.33;

            // Green
            StandardPrimaries[GamutBT601GREEN].x = 0.29;
            StandardPrimaries[GamutBT601GREEN].y = 0.60;

            // Blue
            StandardPrimaries[GamutBT601BLUE].x = 0.15;
            StandardPrimaries[GamutBT601BLUE].y = 0.06;

            // Custom Gamut Values
            // Red
            StandardPrimaries[GamutCustomRED].x = 0;
            StandardPrimaries[GamutCustomRED].y = 0;

            // Green
            StandardPrimaries[GamutCustomGREEN].x = 0;

            // Gamut Custom G-Y
            StandardPrimaries[GamutCustomGREEN].y = 0;

            // Blue
            StandardPrimaries[GamutCustomBLUE].x = 0;
            StandardPrimaries[GamutCustomBLUE].y = 0;

            // Five white point entries, one per WhitePoint constant.
            this.StandardWhitePoint = new Primary[5];

            for (int i = 0; i < 5; i++)
            {
                this.StandardWhitePoint[i] = new Primary();
            }

            // Entries are filled in WhitePoint constant order: D50, D55, D65, DCI, then the zeroed
            // custom slot.
            StandardWhitePoint[0].x = 0.3457;
            StandardWhitePoint[0].y = 0.3585;

            StandardWhitePoint[1].x = 0.33242;
            StandardWhitePoint[1].y = 0.34743;

            StandardWhitePoint[2].x = 0.31271;
            StandardWhitePoint[2].y = 0.329;

            StandardWhitePoint[3].x = 0.314;
            StandardWhitePoint[3].y = 0.351;

            // White point custom
            StandardWhitePoint[4].x = 0;
            StandardWhitePoint[4].y = 0;

            // Six gamma entries, one per Gamma constant position.
            this.StandardGamma = new Gamma[6];

            for (int i = 0; i < 6; i++)
            {
                this.StandardGamma[i] = new Gamma();
            }

            this.StandardGamma[0].GammaValue = 0;
            this.StandardGamma[1].GammaValue = 2.2;
            this.StandardGamma[2].GammaValue = 2.3;
            this.StandardGamma[3].GammaValue = 2.4;
            this.StandardGamma[4].GammaValue = 2.6;
            this.StandardGamma[5].GammaValue = 6.4;

            // Ambient light levels read by SetCurentPrimariesUseCase. Each value (240, 180, 100,
            // 80) lies inside the 41 to 349 range that SetLuminanceValue accepts, so each one is
            // kept unchanged.
            this.LuminanceType = new LightTypeMap[4];

            this.LuminanceType[0] = new LightTypeMap(240);
            this.LuminanceType[1] = new LightTypeMap(180);
            this.LuminanceType[2] = new LightTypeMap(100);
            this.LuminanceType[3] = new LightTypeMap(80);

            // Each entry holds three integer ids per work type, in constructor argument order:
            // color space, gamma, white point.
            this.WorkType = new WorkTypeMap[6];
            this.WorkType[0] = new WorkTypeMap(0, 0, 0);
            this.WorkType[1] = new WorkTypeMap(1, 1, 0);
            this.WorkType[2] = new WorkTypeMap(1, 2, 0);
            this.WorkType[3] = new WorkTypeMap(0, 1, 0);
            this.WorkType[4] = new WorkTypeMap(0, 0, 0);
            this.WorkType[5] = new WorkTypeMap(1, 1, 0);
        }

        /// <summary>
        /// This method set release all required resources.
        /// </summary>
        public void Destroy()
        {
            // Only the luminance table is released here; the other tables stay in place.
            this.LuminanceType = null;
        }

        /// <summary>
        /// Builds a calibration target from explicit choices. It resets currentCalibrationData,
        /// then fills gamut, white point, gamma, luminance and name from CalibrationData strings
        /// using exact, case-sensitive ordinal comparison. A gamut or white point string that
        /// matches no branch leaves that slot as InitailizePresetSettings left it. Exceptions are
        /// logged and not rethrown, so callers get no failure signal, and anything written before
        /// the throw stays in place.
        /// </summary>
        public void SetCurentPrimariesStandard()
        {
            try
            {
                // Must run first. It discards earlier selections and records NeedPresetUpdate and
                // CalibrationOptions.PresetNum, so every step below writes into a fresh record.
                InitailizePresetSettings();

                // Stays 0 when GammaType matches no branch, which gives the same value as
                // "sRGBEOTF".
                double dblGammaValue = 0;

                // Set Color Gamut
                if (CalibrationData.GamutType.Equals("P3", StringComparison.Ordinal))
                {
                    // Passing a group's red index copies all three of its corners. For example,
                    // GamutP3RED (3) copies StandardPrimaries entries 3, 4 and 5 into RED, GREEN
                    // and BLUE.
                    this.SetGamutPrimaries(ColorPrimaries.GamutP3RED);
                }
                else if (CalibrationData.GamutType.Equals("sRGB/BT.709", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutsRGBRED);
                }
                else if (CalibrationData.GamutType.Equals("BT.2020", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutBT2020RED);
                }
                else if (CalibrationData.GamutType.Equals("BT.601", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutBT601RED);
                }
                else if (CalibrationData.GamutType.Equals("GamutCustom", StringComparison.Ordinal))
                {
                    // The custom branch takes its corners from the CalibrationData x/y properties,
                    // not from the zeroed custom entries of StandardPrimaries.
                    // RecalibrateCurrentSettings writes those properties together with the
                    // "GamutCustom" choice.
                    SetGamutCustomPrimaries();
                }

                // Set White Point
                if (CalibrationData.WhitePointType.Equals("D65", StringComparison.Ordinal))
                {
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD65);
                }
                else if (CalibrationData.WhitePointType.Equals("D55", StringComparison.Ordinal))
                {
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD55);
                }
                else if (CalibrationData.WhitePointType.Equals("D50", StringComparison.Ordinal))
                {
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD50);
                }
                else if (CalibrationData.WhitePointType.Equals("DCI cinema", StringComparison.Ordinal))
                {
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointDCI);
                }
                else if (CalibrationData.WhitePointType.Equals("WhitePointCustom", StringComparison.Ordinal))
                {
                    // Likewise, the custom white point comes from CalibrationData.WhitePointXValue
                    // and WhitePointYValue.
                    SetWhitePointCustomPrimaries();
                }

                // Set Gamma
                if (CalibrationData.GammaType.Equals("Gamma22", StringComparison.Ordinal))
                {
                    dblGammaValue = 2.2;
                }
                else if (CalibrationData.GammaType.Equals("Gamma23", StringComparison.Ordinal))
                {
                    dblGammaValue = 2.3;
                }
                else if (CalibrationData.GammaType.Equals("Gamma24", StringComparison.Ordinal))
                {
                    dblGammaValue = 2.4;
                }
                else if (CalibrationData.GammaType.Equals("Gamma26", StringComparison.Ordinal))
                {
                    dblGammaValue = 2.6;
                }
                else if (CalibrationData.GammaType.Equals("BTEOTF", StringComparison.Ordinal))
                {
                    // 6.4 is the value stored for this choice; GammaToDisplayString turns it (64
                    // after scaling) back into "BT.1886 EOTF".
                    dblGammaValue = 6.4;
                }
                else if (CalibrationData.GammaType.Equals("sRGBEOTF", StringComparison.Ordinal))
                {
                    dblGammaValue = 0;
                }

                // After this, the brightness text is converted with the current culture. A value
                // that fails to convert throws before SetPresetName runs, so no name is stored. A
                // number outside 41 to 349 is replaced by 100 in SetLuminanceValue.
                SetGammaValue(dblGammaValue);

                // Set Luminance
                SetLuminanceValue(Convert.ToInt32(CalibrationData.BrightnessValue, CultureInfo.CurrentCulture));

                // Set Preset Name
                SetPresetName(CalibrationData.PresetName);
            }
            catch (ArgumentException ex)
            {
                this.logger.LogException(ex);
            }
            catch (FormatException ex)
            {
                this.logger.LogException(ex);
            }
            catch (Exception ex)
            {
                this.logger.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a target from a work type and a lighting level instead of explicit values. Each
        /// work type selects a fixed gamut, white point and gamma, and each light type selects one
        /// LuminanceType level. An unmatched work type leaves the primaries as
        /// InitailizePresetSettings left them and gamma at 0. An unmatched light type leaves
        /// luminance at 0, which SetLuminanceValue turns into 100. Exceptions are logged and
        /// swallowed.
        /// </summary>
        public void SetCurentPrimariesUseCase()
        {
            try
            {
                InitailizePresetSettings();

                double dblGammaValue = 0;
                int iLuminance = 0;

                // Mapping: PHOTOEDIT and GAMING give P3, D65 and 2.2; VIDEOEDIT gives sRGB, D65
                // and 6.4; WEBDESIGN and GDESIGN give sRGB, D65 and 0; PRINTPRO gives sRGB, D50
                // and 0.
                if (CalibrationData.WorkType.Equals("PHOTOEDIT", StringComparison.Ordinal) || CalibrationData.WorkType.Equals("GAMING", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutP3RED);
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD65);
                    dblGammaValue = 2.2;
                }
                else if (CalibrationData.WorkType.Equals("VIDEOEDIT", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutsRGBRED);
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD65);
                    dblGammaValue = 6.4;
                }
                else if (CalibrationData.WorkType.Equals("WEBDESIGN", StringComparison.Ordinal) || CalibrationData.WorkType.Equals("GDESIGN", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutsRGBRED);
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD65);
                    dblGammaValue = 0;
                }
                else if (CalibrationData.WorkType.Equals("PRINTPRO", StringComparison.Ordinal))
                {
                    this.SetGamutPrimaries(ColorPrimaries.GamutsRGBRED);
                    this.SetWhitePointPrimaries(ColorPrimaries.WhitePointD50);
                    dblGammaValue = 0;
                }

                SetGammaValue(dblGammaValue);

                // For example, "LDIM" selects LuminanceType[2], which is 100; SetLuminanceValue
                // keeps it because it lies between 41 and 349.
                if (CalibrationData.LightBrightType.Equals("LBRIGHT", StringComparison.Ordinal))
                {
                    iLuminance = this.LuminanceType[0].Luminance;
                }
                else if (CalibrationData.LightBrightType.Equals("LSTD", StringComparison.Ordinal))
                {
                    iLuminance = this.LuminanceType[1].Luminance;
                }
                else if (CalibrationData.LightBrightType.Equals("LDIM", StringComparison.Ordinal))
                {
                    iLuminance = this.LuminanceType[2].Luminance;
                }
                else if (CalibrationData.LightBrightType.Equals("LOFF", StringComparison.Ordinal))
                {
                    iLuminance = this.LuminanceType[3].Luminance;
                }

                SetLuminanceValue(iLuminance);

                SetPresetName(CalibrationData.PresetName);
            }
            catch (ArgumentException ex)
            {
                this.logger.LogException(ex);
            }
            catch (Exception ex)
            {
                this.logger.LogException(ex);
            }
        }

        /// <summary>
        /// Refreshes PresetsCount and monitorPresetNames from the display and logs a failure to the
        /// caller's logger. The inner method also logs its own errors to CalibrationLogger, so one
        /// failure can appear in both logs.
        /// </summary>
        public static bool GetCurrentSettings(ILogger fileLogger, MonitorScalarTypes scalar)
        {
            bool retVal = GetMonitorPresetCountAndNames(scalar);
            if (!retVal)
            {
                fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "GetMonitorPresetCountAndNames failed");
            }
            return retVal;
        }

        /// <summary>
        /// Function to read the current settings from the monitor.
        /// <returns>true if success, else false</returns>
        /// </summary>
        public static bool ReadParamsForPresetFromMonitor(ILogger fileLogger, int presetNo)
        {
            fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "Inside ReadParamsForPresetFromMonitor of colorprimaries.cs");
            try
            {
                // Without a display handler, neither record is reset, so the previous readings
                // stay in place.
                if (CalibrationOptions.displayHandler == null)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "Display Handle is null");
                    return false;
                }

                // Both records are reset and their four slots prepared before anything is read. If
                // a later read fails, the method returns false, leaving currrentPresetSettings
                // partly filled and the user selections empty.
                currrentPresetSettings = default;
                currrentPresetSettings.InitializePrimaries();
                // Slots 0 to 3 are prepared on both records. This loop uses a literal 4 and the
                // next one uses PresetCount; both equal four.
                for (int i = RED; i < 4; i++)
                {
                    currrentPresetSettings.SetPrimaries(i);
                }

                currentCalibrationData = default;
                currentCalibrationData.InitializePrimaries();
                for (int i = RED; i < PresetCount; i++)
                {
                    currentCalibrationData.SetPrimaries(i);
                }

                // primary refers to the array held by currrentPresetSettings, and the device
                // writes the corners straight into its elements through the ref arguments.
                Primary[] primary = currrentPresetSettings.Primaries;

                // The getters below take no preset index (except GetColorSpaceName), so the preset
                // is selected first and they read whatever this call made active. Log messages
                // number presets from 1, so presetNo 0 is logged as "preset 1".
                if (CalibrationOptions.displayHandler.SetColorSpace(presetNo) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format("Failed to execute the SetColorSpace API. preset {0} ", presetNo + 1));
                    return false;
                }

                if (CalibrationOptions.displayHandler.GetXYPrimaries(
                    ref primary[RED].x,
                    ref primary[RED].y,
                    ref primary[GREEN].x,
                    ref primary[GREEN].y,
                    ref primary[BLUE].x,
                    ref primary[BLUE].y) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format(
                              "Failed to execute the GetXYPrimaries API. preset {0} ",
                              presetNo + 1));
                    return false;
                }

                currrentPresetSettings.Primaries = primary;

                // primary is the same array object assigned back above, so the white point written
                // here lands in currrentPresetSettings as well.
                if (CalibrationOptions.displayHandler.GetWhitePointXY(ref primary[WHITE].x, ref primary[WHITE].y) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format(
                              "Failed to execute the GetWhitePointXY API. preset {0} ",
                              presetNo + 1));
                    return false;
                }

                if (CalibrationOptions.displayHandler.GetGammaValue(ref currrentPresetSettings.Gamma) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format(
                              "Failed to execute the GetGammaValue API. preset {0} ",
                              presetNo + 1));
                    return false;
                }

                if (CalibrationOptions.displayHandler.GetColorSpaceName(ref currrentPresetSettings.PresetName, presetNo) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format(
                              "Failed to execute the GetColorSpaceName API. preset {0} ",
                              presetNo + 1));
                    return false;
                }

                if (CalibrationOptions.displayHandler.GetTargetLuminance(ref currrentPresetSettings.Luminance) == ColorCalibration.Common.Status.Failure)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format(
                              "Failed to execute the GetTargetLuminance API. preset {0} ",
                              presetNo + 1));
                    return false;
                }

                // The interface returns 65535, if the preset is not properly set.
                if (currrentPresetSettings.Luminance == 65535)
                {
                    fileLogger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "Luminance value is junk ");
                    // Replacing the 65535 marker keeps it from reaching
                    // RecalibrateCurrentSettings. That method only replaces values of 40 or less,
                    // so it would copy 65535 through unchanged.
                    currrentPresetSettings.Luminance = 250;
                }

                // Recorded only after every read has succeeded. The byte cast keeps the low 8
                // bits, so a presetNo above 255 wraps.
                currrentPresetSettings.PresetNumber = (byte)presetNo;
            }
            catch (ArgumentException ex)
            {
                fileLogger?.LogException(ex);
                return false;
            }
            catch (Exception ex)
            {
                fileLogger?.LogException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the record filled by the Set methods, RecalibrateCurrentSettings or
        /// GetCalibParamsRtk; it holds defaults until one of them has run.
        /// </summary>
        public static ColorspaceData GetSelectedCalibrationData()
        {
            return currentCalibrationData;
        }

        /// <summary>
        /// Get the monitor preset count and names after the current setting.
        /// <returns>true for success, else false</returns>
        /// </summary>
        internal static bool GetMonitorUpdatedPresetCountAndNames()
        {
            ColorspaceData currentSettings = GetSelectedCalibrationData();
            // If PresetNumber lies past the last index, one name is appended; otherwise the
            // existing entry is overwritten. For example, with four names (indices 0 to 3),
            // PresetNumber 4 appends and PresetNumber 2 replaces entry 2. The list must exist
            // beforehand, and the method returns true whenever it completes.
            if ((monitorPresetNamesUpdated.Count - 1) < currentSettings.PresetNumber)
            {
                monitorPresetNamesUpdated.Add(currentSettings.PresetName);
            }
            else
            {
                monitorPresetNamesUpdated[currentSettings.PresetNumber] = currentSettings.PresetName;
            }

            return true;
        }

        /// <summary>
        /// Copies the reading in currrentPresetSettings into the user selection record, and into
        /// CalibrationData as custom gamut and white point values. A later
        /// SetCurentPrimariesStandard call therefore rebuilds the same target through its custom
        /// branches. This method expects ReadParamsForPresetFromMonitor to have succeeded first,
        /// because it indexes the Primaries of both records. Exceptions are logged and swallowed.
        /// </summary>
        public static void RecalibrateCurrentSettings()
        {
            try
            {
                // Marks the record as copied from the monitor, whereas InitailizePresetSettings
                // sets NeedPresetUpdate to true for a newly built target.
                currentCalibrationData.NeedPresetUpdate = false;
                // Sets the calling thread's UI culture to match its current culture; the change
                // persists on that thread after the method returns.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
                currentCalibrationData.PresetNumber = currrentPresetSettings.PresetNumber;

                // A null or empty name becomes "NOT SET" here, while CalibrationData.PresetName
                // further down receives the raw name.
                if (string.IsNullOrEmpty(currrentPresetSettings.PresetName))
                {
                    currentCalibrationData.PresetName = "NOT SET";
                }
                else
                {
                    currentCalibrationData.PresetName = currrentPresetSettings.PresetName;
                }

                currentCalibrationData.Gamma = currrentPresetSettings.Gamma;

                currentCalibrationData.Primaries[RED].x = currrentPresetSettings.Primaries[RED].x;
                currentCalibrationData.Primaries[RED].y = currrentPresetSettings.Primaries[RED].y;

                currentCalibrationData.Primaries[GREEN].x = currrentPresetSettings.Primaries[GREEN].x;
                currentCalibrationData.Primaries[GREEN].y = currrentPresetSettings.Primaries[GREEN].y;

                currentCalibrationData.Primaries[BLUE].x = currrentPresetSettings.Primaries[BLUE].x;
                currentCalibrationData.Primaries[BLUE].y = currrentPresetSettings.Primaries[BLUE].y;

                currentCalibrationData.Primaries[WHITE].x = currrentPresetSettings.Primaries[WHITE].x;
                currentCalibrationData.Primaries[WHITE].y = currrentPresetSettings.Primaries[WHITE].y;

                // Only a lower bound applies here: a reading of 35 becomes 100, while 300 stays
                // 300. Unlike SetLuminanceValue, there is no upper limit.
                currentCalibrationData.Luminance = currrentPresetSettings.Luminance;
                if (currrentPresetSettings.Luminance <= 40)
                {
                    currentCalibrationData.Luminance = 100;
                }

                //// Update the values
                CalibrationData.GamutType = "GamutCustom";
                CalibrationData.WhitePointType = "WhitePointCustom";
                // Display text for the gamma read from the monitor, produced by the truncating
                // mapping in GammaToDisplayString.
                CalibrationData.GammaValue = GammaToDisplayString(currrentPresetSettings.Gamma);
                // Written from the adjusted luminance, so this path never gives CalibrationData a
                // brightness of 40 or less.
                CalibrationData.BrightnessValue = currentCalibrationData.Luminance.ToString(CultureInfo.CurrentCulture);
                CalibrationData.PresetName = currrentPresetSettings.PresetName;

                // The same corners and white point go into CalibrationData, where the custom
                // branches of SetCurentPrimariesStandard read them back.
                CalibrationData.GamutRedXValue = currrentPresetSettings.Primaries[ColorPrimaries.RED].x;
                CalibrationData.GamutRedYValue = currrentPresetSettings.Primaries[ColorPrimaries.RED].y;
                CalibrationData.GamutGreenXValue = currrentPresetSettings.Primaries[ColorPrimaries.GREEN].x;
                CalibrationData.GamutGreenYValue = currrentPresetSettings.Primaries[ColorPrimaries.GREEN].y;
                CalibrationData.GamutBlueXValue = currrentPresetSettings.Primaries[ColorPrimaries.BLUE].x;
                CalibrationData.GamutBlueYValue = currrentPresetSettings.Primaries[ColorPrimaries.BLUE].y;
                CalibrationData.WhitePointXValue = currrentPresetSettings.Primaries[ColorPrimaries.WHITE].x;
                CalibrationData.WhitePointYValue = currrentPresetSettings.Primaries[ColorPrimaries.WHITE].y;
            }
            catch (ArgumentNullException ex)
            {
                CalibrationLogger.Instance.Logger?.LogException(ex);
            }
            catch (IndexOutOfRangeException ex)
            {
                CalibrationLogger.Instance.Logger?.LogException(ex);
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger?.LogException(ex);
            }
        }

        /// <summary>
        /// This method is called to get the number for a new preset.
        /// <returns> returns the preset count if the maximum preset count is not reached, else -1</returns>
        /// </summary>
        public static int NewPresetNumber()
        {
            // With PresetsCount 5, the next preset number is 5. Only a count of exactly 7 yields
            // -1.
            if (7 != PresetsCount)
            {
                return PresetsCount;
            }

            return -1;
        }

        /// <summary>
        /// Shared reset for both Set entry points. It prepares the four Primaries slots and takes
        /// the preset number from CalibrationOptions.PresetNum as it stands at call time.
        /// </summary>
        private static void InitailizePresetSettings()
        {
            currentCalibrationData = default;
            currentCalibrationData.InitializePrimaries();
            for (int i = RED; i < PresetCount; i++)
            {
                currentCalibrationData.SetPrimaries(i);
            }

            // Set to true here and to false by RecalibrateCurrentSettings, which distinguishes a
            // newly built target from one copied from the monitor.
            currentCalibrationData.NeedPresetUpdate = true;
            currentCalibrationData.PresetNumber = CalibrationOptions.PresetNum;
        }

        /// <summary>
        /// This method sets color gamut primaries for the correspond type.
        /// <param name="iGamutColorIdx">
        /// Type of color gamut.
        /// </param>
        /// </summary>
        private void SetGamutPrimaries(int iGamutColorIdx)
        {
            // Copies three consecutive StandardPrimaries entries, starting at iGamutColorIdx, into
            // RED, GREEN and BLUE and leaves WHITE untouched. A start index above 12 runs past the
            // 15-entry table. For example, 13 writes red and green from entries 13 and 14, then
            // throws on 15; the exception is logged and the two written slots keep their new
            // values.
            try
            {
                int nCurrIdx = RED;
                currentCalibrationData.Primaries[nCurrIdx].x = StandardPrimaries[iGamutColorIdx].x;
                currentCalibrationData.Primaries[nCurrIdx].y = StandardPrimaries[iGamutColorIdx].y;
                nCurrIdx++;
                iGamutColorIdx++;
                currentCalibrationData.Primaries[nCurrIdx].x = StandardPrimaries[iGamutColorIdx].x;
                currentCalibrationData.Primaries[nCurrIdx].y = StandardPrimaries[iGamutColorIdx].y;
                nCurrIdx++;
                iGamutColorIdx++;
                currentCalibrationData.Primaries[nCurrIdx].x = StandardPrimaries[iGamutColorIdx].x;
                currentCalibrationData.Primaries[nCurrIdx].y = StandardPrimaries[iGamutColorIdx].y;
            }
            catch (IndexOutOfRangeException ex)
            {
                this.logger.LogException(ex);
            }
            catch (Exception ex)
            {
                this.logger.LogException(ex);
            }
        }

        /// <summary>
        /// This method sets color white point primaries for the correspond type.
        /// <param name="iWhitePointIdxD">
        /// Type of white point.
        /// </param>
        /// </summary>
        private void SetWhitePointPrimaries(int iWhitePointIdxD)
        {
            try
            {
                // Writes only the WHITE slot. An index outside 0 to 4 throws before any write, so
                // the slot stays unchanged and the exception is logged.
                int nCurrIdx = WHITE;
                currentCalibrationData.Primaries[nCurrIdx].x = StandardWhitePoint[iWhitePointIdxD].x;
                currentCalibrationData.Primaries[nCurrIdx].y = StandardWhitePoint[iWhitePointIdxD].y;
            }
            catch (IndexOutOfRangeException ex)
            {
                this.logger.LogException(ex);
            }
            catch (Exception ex)
            {
                this.logger.LogException(ex);
            }
        }

        /// <summary>
        /// This method is called to update the gamma value.
        /// <param name="dblGammaValue">
        /// Type of gamma.
        /// </param>
        /// </summary>
        private static void SetGammaValue(double dblGammaValue)
        {
            // Stored without any range check, including the 0 and 6.4 values used for the sRGB and
            // BT choices.
            currentCalibrationData.Gamma = dblGammaValue;
        }

        /// <summary>
        /// This method is called to update the luminance value.
        /// <param name="iLuminance">
        /// Type of luminance.
        /// </param>
        /// </summary>
        private static void SetLuminanceValue(int iLuminance)
        {
            // Accepts 41 to 349 inclusive. Anything else becomes 100, including 0 from an
            // unmatched light type. For example, 240 stays 240, while 40 and 350 both become 100.
            if (iLuminance > 40 && iLuminance < 350)
            {
                currentCalibrationData.Luminance = iLuminance;
            }
            else
            {
                currentCalibrationData.Luminance = 100;  // default
            }
        }

        /// <summary>
        /// This method is called to update the monitor preset name to be saved as.
        /// <param name="PresetName">
        /// Monitor Preset Name.
        /// </param>
        /// </summary>
        private static void SetPresetName(string PresetName)
        {
            // A null or empty name leaves the existing name, which after InitailizePresetSettings
            // is the default value.
            if (!string.IsNullOrEmpty(PresetName))
            {
                currentCalibrationData.PresetName = PresetName;
            }
        }

        /// <summary>
        /// This method sets custom gamut primaries.
        /// </summary>
        private static void SetGamutCustomPrimaries()
        {
            // Copies three x/y pairs from CalibrationData into RED, GREEN and BLUE with no range
            // check on the values.
            int nCurrIdx = RED;
            currentCalibrationData.Primaries[nCurrIdx].x = CalibrationData.GamutRedXValue;
            currentCalibrationData.Primaries[nCurrIdx].y = CalibrationData.GamutRedYValue;
            nCurrIdx++;
            currentCalibrationData.Primaries[nCurrIdx].x = CalibrationData.GamutGreenXValue;
            currentCalibrationData.Primaries[nCurrIdx].y = CalibrationData.GamutGreenYValue;
            nCurrIdx++;
            currentCalibrationData.Primaries[nCurrIdx].x = CalibrationData.GamutBlueXValue;
            currentCalibrationData.Primaries[nCurrIdx].y = CalibrationData.GamutBlueYValue;
        }

        /// <summary>
        /// This method sets custom white point primaries.
        /// </summary>
        private static void SetWhitePointCustomPrimaries()
        {
            // Only the WHITE slot is written, from the CalibrationData white point properties.
            int nCurrIdx = WHITE;
            currentCalibrationData.Primaries[nCurrIdx].x = CalibrationData.WhitePointXValue;
            currentCalibrationData.Primaries[nCurrIdx].y = CalibrationData.WhitePointYValue;
        }

        /// <summary>
        /// Reads the preset count into the static PresetsCount, then a name for each preset into a
        /// new monitorPresetNames array. On Realtek scalers only the name getter is called. Other
        /// scalers select each preset with SetColorSpace first and stop at the first failing call.
        /// The result reflects only the status of the last call made: zero presets gives false, and
        /// on the Realtek path an early failure followed by a later success still gives true.
        /// </summary>
        private static bool GetMonitorPresetCountAndNames(MonitorScalarTypes scalar)
        {
            ILogger logger = CalibrationLogger.Instance.Logger;
            try
            {
                if (CalibrationOptions.displayHandler == null)
                {
                    logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "Display Handle is null");
                    return false;
                }

                // GetPresetCount writes the count into the static field by reference; a negative
                // return is treated as failure.
                if (CalibrationOptions.displayHandler.GetPresetCount(ref PresetsCount) < 0)
                {
                    logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, "Could not get preset count");
                    return false;
                }

                // Replaces the name table. Entries after a break are never assigned, so they
                // remain null.
                monitorPresetNames = new string[PresetsCount];

                ColorCalibration.Common.Status apiStatus = ColorCalibration.Common.Status.Failure;
                for (int cnt = 0; cnt < PresetsCount; cnt++)
                {
                    if (scalar == MonitorScalarTypes.Realtek)
                    {
                        apiStatus = CalibrationOptions.displayHandler.GetColorSpaceName(ref monitorPresetNames[cnt], cnt);
                    }
                    else
                    {
                        // Each preset is selected before its name is read, the same
                        // select-then-read order ReadParamsForPresetFromMonitor uses.
                        apiStatus = CalibrationOptions.displayHandler.SetColorSpace(cnt);
                        if (apiStatus != ColorCalibration.Common.Status.Success)
                        {
                            logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format("Failed to execute the SetColorSpace API. preset {0} ", cnt + 1));
                            break;
                        }

                        apiStatus = CalibrationOptions.displayHandler.GetColorSpaceName(ref monitorPresetNames[cnt], cnt);
                        if (apiStatus != ColorCalibration.Common.Status.Success)
                        {
                            logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Error, string.Format("Failed to execute the GetColorSpaceName API. preset {0} ", cnt + 1));
                            break;
                        }
                    }

                    // Null or empty names become "NOT SET", the same placeholder
                    // RecalibrateCurrentSettings uses.
                    if (string.IsNullOrEmpty(monitorPresetNames[cnt]))
                    {
                        monitorPresetNames[cnt] = "NOT SET";
                    }
                }

                return apiStatus == ColorCalibration.Common.Status.Success;
            }
            catch (EntryPointNotFoundException ex)
            {
                // Every handler logs and returns false. The specific types cover failures to load
                // or call into native code behind the display handler.
                logger?.LogException(ex);
                return false;
            }
            catch (MissingMethodException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (NotSupportedException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (DllNotFoundException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (BadImageFormatException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (MethodAccessException ex)
            {
                logger?.LogException(ex);
                return false;
            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Formats a gamma value for display by multiplying by 10 and truncating to an int, so 2.45
        /// becomes 24 and shows as "2.4 gamma". Named cases cover 2.2, 2.4, 2.6 and the 0 and 6.4
        /// values.
        /// </summary>
        private static string GammaToDisplayString(double gamma)
        {
            int gammaInt = (int)(gamma * 10);
            switch (gammaInt)
            {
                case 22:
                    return "2.2 gamma";
                case 24:
                    return "2.4 gamma";
                case 26:
                    return "2.6 gamma";
                case 0:
                    return "sRGB EOTF";
                case 64:
                    return "BT.1886 EOTF";
            }

            // Values without a named case are shown as the truncated number in the current
            // culture; for example, 2.0 becomes 20 and then "2".
            return (gammaInt / 10.0).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// This method gets Realtek target param based on a preset index.
        /// </summary>
        /// <param name="presetIndex">Preset Index</param>
        /// <param name="rtkCalibParameters">Parameters</param>
        public static bool GetCalibParamsRtk(int presetIndex, out RtkCalibParameters rtkCalibParameters)
        {
            // The out value gets a fresh instance first, so it is assigned even when the method
            // returns false.
            rtkCalibParameters = new RtkCalibParameters();
            // Presets from index 4 upward take their name from the scaler's target parameters,
            // while lower indices use monitorPresetNames, which must already be filled by
            // GetCurrentSettings. For example, index 5 uses rtkCalibParameters.name and index 2
            // uses monitorPresetNames[2].
            int iUserStartPreset = 4;
            // Returns false when the display handler is not an IRealtekCalibrationHandler or
            // GetTargetParams does not report success; CalibrationData is then left untouched.
            if (!(CalibrationOptions.displayHandler is IRealtekCalibrationHandler rtkScalar) ||
                rtkScalar.GetTargetParams(presetIndex, out rtkCalibParameters) != Status.Success)
            {
                return false;
            }

            // The scaler's target indices are converted to strings by RealtekScalarCalibration
            // helpers and stored in CalibrationData, followed by the luminance as current-culture
            // text.
            CalibrationData.GammaValue = RealtekScalarCalibration.GetTargetGammaString(rtkCalibParameters.TgtGammaIndex);
            CalibrationData.GamutType = RealtekScalarCalibration.GetTargetGamutString(rtkCalibParameters.TgtGamutIndex);
            CalibrationData.WhitePointType = RealtekScalarCalibration.GetTargetCTString(rtkCalibParameters.TgtColorTempIndex);
            CalibrationData.BrightnessValue = rtkCalibParameters.TgtLuminance.ToString(CultureInfo.CurrentCulture);

            string temp;

            // if 4,5,6
            if (presetIndex >= iUserStartPreset)
            {
                temp = rtkCalibParameters.name;
                CalibrationData.PresetName = temp;
            }
            else
            {
                temp = monitorPresetNames[presetIndex];
            }

            // The chosen name is written to CalibrationData.PresetName for both index ranges.
            CalibrationData.PresetName = temp;

            CalibrationData.GamutRedXValue = rtkCalibParameters.Rx;
            CalibrationData.GamutRedYValue = rtkCalibParameters.Ry;
            CalibrationData.GamutGreenXValue = rtkCalibParameters.Gx;
            CalibrationData.GamutGreenYValue = rtkCalibParameters.Gy;
            CalibrationData.GamutBlueXValue = rtkCalibParameters.Bx;
            CalibrationData.GamutBlueYValue = rtkCalibParameters.By;
            CalibrationData.WhitePointXValue = rtkCalibParameters.Wx;
            CalibrationData.WhitePointYValue = rtkCalibParameters.Wy;
            // currentCalibrationData is reset, and only its preset number and name are set.
            // Nothing here calls InitializePrimaries on it. The byte cast wraps indices above 255.
            currentCalibrationData = default;
            currentCalibrationData.PresetNumber = (byte)presetIndex;
            currentCalibrationData.PresetName = CalibrationData.PresetName;
            return true;
        }

        /// <summary>
        /// This Structure defines the Gamma Values to be used.
        /// </summary>
        private struct Gamma : IEquatable<Gamma>
        {
            /// <summary>
            /// Equality for this struct compares the single double exactly.
            /// </summary>
            public double GammaValue
            {
                get;
                set;
            }

            public override bool Equals(object obj)
            {
                if (obj is Gamma gamma)
                {
                    return this.GammaValue == gamma.GammaValue;
                }

                return false;
            }

            public bool Equals(Gamma other)
            {
                Gamma gamma = other;

                return this.GammaValue == gamma.GammaValue;
            }

            public override int GetHashCode()
            {
                // Adds the value's hash to a fixed seed in a long, then casts back to int, keeping
                // the low 32 bits.
                long hashCode = -136922709;
                hashCode = hashCode + this.GammaValue.GetHashCode();
                return (int)hashCode;
            }
        }

        /// <summary>
        /// This Structure defines the Luminance Values to be used at different lighting conditions.
        /// </summary>
        private struct LightTypeMap : IEquatable<LightTypeMap>
        {
            public LightTypeMap(int value)
            {
                this.Luminance = value;
            }

            public int Luminance
            {
                get;
                set;
            }

            public override bool Equals(object obj)
            {
                if (obj is LightTypeMap lightTypeMap)
                {
                    return this.Luminance == lightTypeMap.Luminance;
                }

                return false;
            }

            public bool Equals(LightTypeMap other)
            {
                LightTypeMap lightTypeMap = other;

                return this.Luminance == lightTypeMap.Luminance;
            }

            public override int GetHashCode()
            {
                long hashCode = 461311081;
                hashCode = hashCode + this.Luminance.GetHashCode();
                return (int)hashCode;
            }
        }

        /// <summary>
        /// This Structure defines the color gamut, gamma and white point values to be used for different work scenarios.
        /// </summary>
        private struct WorkTypeMap : IEquatable<WorkTypeMap>
        {
            private readonly int ColorSpaceId;

            private readonly int GammaId;

            private readonly int WhitePointId;

            /// <summary>
            /// i, j and k are the color space, gamma and white point ids, in that order.
            /// </summary>
            public WorkTypeMap(int i, int j, int k)
            {
                this.ColorSpaceId = i;
                this.GammaId = j;
                this.WhitePointId = k;
            }

            public override bool Equals(object obj)
            {
                if (obj is WorkTypeMap workTypeMap)
                {
                    return this.ColorSpaceId == workTypeMap.ColorSpaceId &&
                           this.GammaId == workTypeMap.GammaId &&
                           this.WhitePointId == workTypeMap.WhitePointId;
                }

                return false;
            }

            public bool Equals(WorkTypeMap other)
            {
                WorkTypeMap workTypeMap = other;

                return this.ColorSpaceId == workTypeMap.ColorSpaceId &&
                    this.GammaId == workTypeMap.GammaId &&
                    this.WhitePointId == workTypeMap.WhitePointId;
            }

            public override int GetHashCode()
            {
                // Combines the three ids by multiply-and-add in a long. In the default unchecked
                // context the products wrap, and the final cast keeps the low 32 bits.
                long hashCode = 112334839;
                hashCode = (hashCode * -1521134295) + this.ColorSpaceId.GetHashCode();
                hashCode = (hashCode * -1521134295) + this.GammaId.GetHashCode();
                hashCode = (hashCode * -1521134295) + this.WhitePointId.GetHashCode();
                return (int)hashCode;
            }
        }
    }
}
