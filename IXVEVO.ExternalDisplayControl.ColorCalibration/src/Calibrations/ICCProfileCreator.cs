/*
 * Writes a display ICC profile (.icm) for the current preset through native functions in
 * ICCsample.dll. A CreateICCProfile overload gets three tone curves and four measured XYZ colours,
 * either from CalibrationCore.GetTRCValues or from a caller's IccTrcValuesStruct. It initialises a
 * native profile, sets its header fields, derives the file path under the Windows colour directory
 * and passes everything to the native writer. GetIccProfileName builds that path and stores it in
 * iccProfileName, which the writers read right after calling it. CheckForIccProfile uses the same
 * path to decide whether a profile needs creating.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    class ICCProfileCreator
    {
        private const int NUMBER_OF_COLORS = 4;
        private string iccProfileName;
        private bool createProfile;
        private string description;
        private readonly ILogger logger;
        private Primary[] targetPrimaries;
        private XYZ[] validatedBasicColors;
        ICCXYZ[] primaries;
        const string DllPath = "ICCsample.dll";  // Path to the ICCsample DLL
        /// <summary>
        /// Static, so every instance shares these curves and each new ICCProfileCreator reallocates
        /// them; the first CreateICCProfile overload fills them through GetTRCValues.
        /// </summary>
        static float[] lutRed;
        static float[] lutGreen;
        static float[] lutBlue;

        // External function imports from ICCsample.dll
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr InitializeProfile();

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool InitHeader(IntPtr ICCprofileObject);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetDeviceClass(IntPtr pIcc, icProfileClassSignature devClass);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetColorSpaceSignature(IntPtr pIcc, icColorSpaceSignature colorSpace);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetPCS(IntPtr pIcc, icColorSpaceSignature pcs);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetPlatform(IntPtr pIcc, icPlatformSignature Currentplatform);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetAttributes(IntPtr pIcc, ulong attributes);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SetRenderingIndent(IntPtr pIcc, uint RenderingIndent);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetVersion(IntPtr pIcc);

        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int CreateICCProfile(IntPtr profile, string filePathName, string description, string copyRight, ICCXYZ[] primaries, float[] redTRC, float[] greenTRC, float[] blueTRC, int count);


        // ICCXYZ structure for each channel
        public struct ICCXYZ
        {
            /// <summary>
            /// Three floats in the struct's default sequential layout, so an ICCXYZ array reaches
            /// native code as consecutive X, Y, Z triples.
            /// </summary>
            public float X { get; set; }
            public float Y { get; set; }
            public float Z { get; set; }
        }

        private string copyRight = "Copyright (c) IXVEVO Inc.";

        /// <summary>
        /// Allocates each curve at CalibrationCore.IccArrayLength entries, and four slots each for
        /// primaries, target primaries and measured colours, the count GetICCProfilePrimaries
        /// copies.
        /// </summary>
        public ICCProfileCreator()
        {
            logger = Common.CalibrationLogger.Instance.Logger;
            lutRed = new float[CalibrationCore.IccArrayLength];
            lutGreen = new float[CalibrationCore.IccArrayLength];
            lutBlue = new float[CalibrationCore.IccArrayLength];
            primaries = new ICCXYZ[NUMBER_OF_COLORS];
            targetPrimaries = new Primary[NUMBER_OF_COLORS];
            validatedBasicColors = new XYZ[NUMBER_OF_COLORS];
        }

        /// <summary>
        /// Has side effects: it creates the colour folder under the system directory if absent, and
        /// stores the result in iccProfileName for the writers and CheckForIccProfile.
        /// </summary>
        public string GetIccProfileName()
        {
            string driversPath = Path.Combine(Environment.SystemDirectory, "spool", "drivers", "color");
            if (!Directory.Exists(driversPath))
            {
                Directory.CreateDirectory(driversPath);
            }

            Interfaces.ICalibrationHandler displayHadler = CalibrationOptions.displayHandler;
            MonitorModel monitorModel = displayHadler.GetModel();
            logger.WriteLog(EventLevel.Informational, "Monitor Model name= " + monitorModel.ToString());
            string fileName = string.Empty;
            // The default model and Z27xs get the fixed prefix, the model name and G3. An unknown
            // model uses the name from UserColorPresetHandler. Any other model drops the first two
            // characters of its enum name; a name shorter than two characters makes Remove throw
            // ArgumentOutOfRangeException.
            if (monitorModel == default(MonitorModel) || monitorModel == MonitorModel.Z27xs)
            {
                fileName = "IXVEVO" + " " + monitorModel + " " + "G3" + " " + CalibrationData.PresetName;
            }
            else if (monitorModel == MonitorModel.ModelUnknown)
            {
                fileName = UserColorPresetHandler.GetModelName() + " " + CalibrationData.PresetName;
            }
            else
            {
                string ModelWithOutWFC = monitorModel.ToString().Remove(0, 2);
                fileName = "IXVEVO" + " " + ModelWithOutWFC + " " + CalibrationData.PresetName;
            }

            // Replaces '/', '.' and ':' with '-' so the preset text adds no path separators or
            // colons, and the only dot left is the .icm extension; a preset "2.2" becomes "2-2".
            // The description relies on this, since it keeps only the text before the first dot.
            Regex replace = new Regex("[/.:]");
            fileName = replace.Replace(fileName, "-");


            iccProfileName = Path.Combine(driversPath, fileName + ".icm");
            logger.WriteLog(EventLevel.Informational, "ICC Profile name= " + iccProfileName);

            return iccProfileName;
        }

        /// <summary>
        /// Both checker modes always create the profile. Other modes create it only when no file
        /// exists at the path GetIccProfileName builds, so a recalibration keeps an existing
        /// profile. The answer is also stored in createProfile.
        /// </summary>
        public bool CheckForIccProfile()
        {
            logger.WriteLog(EventLevel.Informational, "ICC profile check");

            if ((CalibrationOptions.CalibrationMode == (uint)CalibrationMode.SpyderColorCheckerClassic) ||
                         (CalibrationOptions.CalibrationMode == (uint)CalibrationMode.ColorCheckPassport))
            {
                createProfile = true;
            }
            else
            {
                if (File.Exists(GetIccProfileName()))
                {
                    logger.WriteLog(EventLevel.Informational, "ICC profile check on recalibrate, Profile already exist.");
                    createProfile = false;
                }
                else
                {
                    createProfile = true;
                }
            }

            return createProfile;
        }
        /// <summary>
        /// Computes fresh curves and measured colours into the static curves and
        /// validatedBasicColors, then writes the profile; every failure, exceptions included, is
        /// logged and returned as false.
        /// </summary>
        public bool CreateICCProfile(double panelWhite, double panelBlack, bool isPuckLess)
        {

            logger.WriteLog(EventLevel.Informational, "ICC profile creation Started");
            try
            {
                CalibrationCore calibrationObj = new CalibrationCore();
                if (calibrationObj.GetTRCValues(ref lutRed, ref lutBlue, ref lutGreen, ref validatedBasicColors, panelWhite, panelBlack, isPuckLess) != Status.Success)
                {
                    return false;
                }
                IntPtr ICCprofileObj = InitializeProfile();
                if (!InitHeader(ICCprofileObj))
                {
                    logger.WriteLog(EventLevel.Informational, "CreateICCProfile : Init Failed");
                    return false;
                }
                logger.WriteLog(EventLevel.Informational, "CreateICCProfile : Init Success");
                // Marks the profile as a display-class RGB profile with XYZ as the connection
                // space, for the Microsoft platform.
                SetDeviceClass(ICCprofileObj, icProfileClassSignature.icSigDisplayClass);
                SetColorSpaceSignature(ICCprofileObj, icColorSpaceSignature.icSigRgbData);
                SetPCS(ICCprofileObj, icColorSpaceSignature.icSigXYZData);
                SetPlatform(ICCprofileObj, icPlatformSignature.icSigMicrosoft);
                SetAttributes(ICCprofileObj, 0x01);
                SetRenderingIndent(ICCprofileObj, 0x01);
                // Called for its side effect: it refreshes iccProfileName and ensures the folder
                // exists before the write.
                GetIccProfileName();
                if (!string.IsNullOrEmpty(iccProfileName))
                {
                    // Keeps the file name without folder or extension, so ...\color\Name 2-2.icm
                    // gives Name 2-2; if the name is empty, description keeps its previous value.
                    description = (iccProfileName.Split('\\').Last()).Split('.').First();
                }

                logger.WriteLog(EventLevel.Informational, "ICC Description= " + description);
                // Copies the first four measured colours into primaries in the order given.
                GetICCProfilePrimaries(validatedBasicColors);

                // The native writer's non-zero result means failure. The red curve's length is
                // passed as the entry count, so the three curves are expected to have equal
                // length.
                if (CreateICCProfile(ICCprofileObj, iccProfileName, description, copyRight, primaries, lutRed, lutBlue, lutGreen, lutRed.Length) != 0)
                {
                    logger.WriteLog(EventLevel.Informational, "ICC Write Failed");
                    return false;
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "ICC Write Success");
                }

                return true;
            }
            catch (ArgumentNullException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (DllNotFoundException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (BadImageFormatException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as the other overload but takes curves and colours from trcValues
        /// and leaves the static curves untouched. Unlike that overload, an unexpected exception is
        /// logged and rethrown instead of returning false.
        /// </summary>
        public bool CreateICCProfile(IccTrcValuesStruct trcValues, double panelWhite, double panelBlack, bool isPuckLess)
        {
            logger.WriteLog(EventLevel.Informational, "ICC profile creation Started");
            try
            {
                IntPtr ICCprofileObj = InitializeProfile();
                if (!InitHeader(ICCprofileObj))
                {
                    logger.WriteLog(EventLevel.Informational, "CreateICCProfile : Init Failed");
                    return false;
                }
                logger.WriteLog(EventLevel.Informational, "CreateICCProfile : Init Success");
                SetDeviceClass(ICCprofileObj, icProfileClassSignature.icSigDisplayClass);
                SetColorSpaceSignature(ICCprofileObj, icColorSpaceSignature.icSigRgbData);
                SetPCS(ICCprofileObj, icColorSpaceSignature.icSigXYZData);
                SetPlatform(ICCprofileObj, icPlatformSignature.icSigMicrosoft);
                SetAttributes(ICCprofileObj, 0x01);
                SetRenderingIndent(ICCprofileObj, 0x01);
                GetIccProfileName();
                if (!string.IsNullOrEmpty(iccProfileName))
                {
                    description = (iccProfileName.Split('\\').Last()).Split('.').First();
                }

                logger.WriteLog(EventLevel.Informational, "ICC Description= " + description);
                GetICCProfilePrimaries(trcValues.ValidatedBasicColors);

                if (CreateICCProfile(ICCprofileObj, iccProfileName, description, copyRight, primaries, trcValues.RedTRC, trcValues.BlueTRC, trcValues.GreenTRC, trcValues.RedTRC.Length) != 0)
                {
                    logger.WriteLog(EventLevel.Informational, "ICC Write Failed");
                    return false;
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "ICC Write Success");
                }

                return true;
            }
            catch (ArgumentNullException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (DllNotFoundException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (BadImageFormatException ex)
            {
                logger.LogException(ex);
                return false;
            }
            catch (Exception ex)
            {
                logger.WriteLog(EventLevel.Error, "Exception Occured " + ex);
                throw;
            }
        }
        /// <summary>
        /// Narrows each double to float. basicColors needs at least four entries, or the loop
        /// throws IndexOutOfRangeException, which reaches the callers' general catch.
        /// </summary>
        private void GetICCProfilePrimaries(XYZ[] basicColors)
        {
            for (int i = 0; i < NUMBER_OF_COLORS; i++)
            {
                primaries[i].X = (float)basicColors[i].X;
                primaries[i].Y = (float)basicColors[i].Y;
                primaries[i].Z = (float)basicColors[i].Z;
            }
        }
    }
}
