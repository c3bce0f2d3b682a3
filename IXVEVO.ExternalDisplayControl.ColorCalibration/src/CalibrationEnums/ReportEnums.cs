using System.ComponentModel;

/// <summary>
/// Contains support enumeration for User Color Calibration
/// </summary>
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums
{
    /// <summary>
    /// This class contains the enums for Reports
    /// </summary>
    public class ReportEnums
    {        
        /// <summary>
        /// Charts for the report pages
        /// </summary>
        public enum Charts
        {
            /// <summary>
            /// ColorChecker Classic Chart
            /// </summary>
            ColorChecker_Classic = 1,

            /// <summary>
            /// SV-Flesh Tone Chart
            /// </summary>
            SV_Flesh_Tones = 2,

            /// <summary>
            /// Grayscale Chart
            /// </summary>
            Grayscale = 4,

            /// <summary>
            /// Chromaticity Chart
            /// </summary>
            Chromaticity = 8,

            /// <summary>
            /// EOTF Chart
            /// </summary>
            EOTF = 16,

            /// <summary>
            /// The charts above under the names the report layout uses
            /// </summary>
            DeltaEChart = ColorChecker_Classic,
            DeltaEFleshTonesChart = SV_Flesh_Tones,
            DeltaEGrayChart = Grayscale,
            CIEChart = Chromaticity,
            EOTFChart = EOTF,
        }

        /// <summary>
        /// Color Checker Presets
        /// </summary>
        public enum Data
        {
            /// <summary>
            /// Color Checker Data Sheet
            /// </summary>
            Data_Page = 1,            

            sRGBDatasTable = Data_Page,
        }

        
        /// <summary>
        /// ColorChecker Presets
        /// </summary>
        public enum Presets
        {
            /// <summary>
            /// Invalid Preset
            /// </summary>
            [Description("Invalid Preset")]
            Invalid = 0,

            /// <summary>
            /// sRGB (D65)
            /// </summary>
            [Description("sRGB (D65)")]
            sRGBD65 = 1,

            /// <summary>
            /// BT.709 (D65)
            /// </summary>
            [Description("BT.709 (D65)")]
            BT709D65 = 2,

            /// <summary>
            /// Adobe RGB (D65)
            /// </summary>
            [Description("Adobe RGB (D65)")]
            AdobeRGBD65 = 3,

            /// <summary>
            /// BT.601
            /// </summary>
            [Description("BT.601")]
            BT601 = 4,

            /// <summary>
            /// P3 (D65)
            /// </summary>
            [Description("P3 (D65)")]
            P3D65 = 5,

            /// <summary>
            /// BT.2020
            /// </summary>
            [Description("BT.2020")]
            BT2020 = 6,

            /// <summary>
            /// EPD
            /// </summary>
            [Description("EPD")]
            EPD = 7,

            /// <summary>
            /// sRGB (D50)
            /// </summary>
            [Description("sRGB (D50)")]
            sRGBD50 = 8,

            /// <summary>
            /// Adobe RGB (D50)
            /// </summary>
            [Description("Adobe RGB (D50)")]
            AdobeRGBD50 = 9,

            /// <summary>
            /// DICOM
            /// </summary>
            [Description("DICOM")]
            DICOM = 10,

            /// <summary>
            /// Design for web (sRGB D65)
            /// </summary>
            [Description("Design for web (sRGB D65)")]
            DesignforwebsRGBD65 = 11,

            /// <summary>
            /// Design for print (sRGB D50)
            /// </summary>
            [Description("Design for print (sRGB D50)")]
            DesignforprintsRGBD50 = 12,

            /// <summary>
            /// Photography (P3 D65)
            /// </summary>
            [Description("Photography (P3 D65)")]
            PhotographyP3D65 = 13,


            /// <summary>
            /// HD video (BT.709)
            /// </summary>
            [Description("HD video (BT.709)")]
            HDvideoBT709 = 14,

            /// <summary>
            /// Display P3
            /// </summary>
            [Description("Display P3")]
            DisplayP3 = 15,

            /// <summary>
            /// sRGB
            /// </summary>
            [Description("sRGB")]
            sRGB = 16,

            /// <summary>
            /// Adobe RGB
            /// </summary>
            [Description("Adobe RGB")]
            AdobeRGB = 17,

            /// <summary>
            /// BT.709
            /// </summary>
            [Description("BT.709")]
            BT709 = 18,

            /// <summary>
            /// ITU-R BT.2100
            /// </summary>
            [Description("ITU-R BT.2100")]
            ITURBT2100 = 19,

            /// <summary>
            /// 2084 PQ (HDR10)
            /// </summary>
            [Description("2084 PQ (HDR10)")]
            PQ2084HDR10 = 20,

            /// <summary>
            /// HLG
            /// </summary>
            [Description("HLG")]
            HLG = 21
        }

        /// <summary>
        /// Text sections for the report pages
        /// </summary>
        public enum Texts
        {
            /// <summary>
            /// WhatWeCalibrate
            /// </summary>
            Why_We_Calibrate = 1,

            /// <summary>
            /// WhatIs_E2000
            /// </summary>
            What_is_E2000 = 2,

            /// <summary>
            /// ChartText
            /// </summary>
            Chart_Text = 4,

            Calibration = Why_We_Calibrate,

            DeltaE = What_is_E2000,
        }
    }
}
