namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Common Enums class
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// MonitorScalarTypes enum type
        /// </summary>
        public enum MonitorScalarTypes
        {
            /// <summary>
            /// Realtek scalar
            /// </summary>
            Realtek = 0,
            /// <summary>
            /// MediaTek scalar
            /// </summary>
            MediaTek = 1,
            /// <summary>
            /// Unknown Scalar
            /// </summary>
            Unknown = 2,
            /// <summary>
            /// Realtek, MediaTek and unknown scalars under the names other callers use
            /// </summary>
            REALTEK = Realtek,
            REALTEK_SCALAR = Realtek,
            MEDIATEK_SCALAR = MediaTek,
            DEFAULT = Unknown,
        }

        /// <summary>
        /// Sync mode
        /// </summary>
        public enum SyncMode
        {
            /// <summary>
            /// None
            /// </summary>
            None,

            /// <summary>
            /// Auto
            /// </summary>
            Auto,

            /// <summary>
            /// Manual
            /// </summary>
            Manual,

            /// <summary>
            /// NTSC
            /// </summary>
            NTSC,

            /// <summary>
            /// PAL
            /// </summary>
            PAL,

            /// <summary>
            /// Cinema
            /// </summary>
            CINEMA
        };

        /// <summary>
        /// Type of Colorimeter available
        /// </summary>
        public enum ColoriMeterTypes
        {
            /// <summary>
            /// None found
            /// </summary>
            None = 0,
            /// <summary>
            /// Multi Meter Error
            /// </summary>
            MultipleMeterError = 1,
            /// <summary>
            /// Xrite i1Display type
            /// </summary>
            I1Display = 2,
            /// <summary>
            /// Klein type
            /// </summary>
            Klein = 3,
            /// <summary>
            /// UpTek type
            /// </summary>
            UPRTek = 4,
            /// <summary>
            /// Xrite i1Pro type
            /// </summary>
            I1Pro = 5,
            /// <summary>
            /// CR-100 Type
            /// </summary>
            Cr100 = 6,
            /// <summary>
            /// CR-250 Type
            /// </summary>
            Cr250 = 7,
        }

        /// <summary>
        /// Test pattern types
        /// </summary>
        internal enum EnumPattern
        {
            /// <summary>
            /// Values run from 0 upward in the order written, so RED is 1 and GRAY1 is 6.
            /// </summary>
            START = 0, RED, BLACK, BLUE, GREEN, WHITE, GRAY1
        };

        /// <summary>
        /// Factory CommanceType
        /// </summary>
        public enum CommandType : byte
        {
            ///<summary>
            /// DD_C_I
            ///</summary>
            DDCCI_Packet_Length = 0,

            ///<summary>
            /// Serial Number
            ///</summary>
            Serial_Number = 1,

            ///<summary>
            /// Model
            ///</summary>
            Model_Name = 2,

            ///<summary>
            /// User Color
            ///</summary>
            SDR_User_Color_Calibration_Color_Preset_Count = 3,

            ///<summary>
            /// Factory Calibration
            ///</summary>
            Factory_Calibration_Color_Preset_Count = 4,

            ///<summary>
            /// Factory Verification
            ///</summary>
            Factory_Verify_Information = 5,

            ///<summary>
            /// Time Out
            ///</summary>
            User_Color_Calibration_Timeout = 6,

            ///<summary>
            /// Factory Calibration under the name the report reader sends
            ///</summary>
            FactoryPresetCountCommand = Factory_Calibration_Color_Preset_Count
        }

        /// <summary>
        /// Factory Command Code
        /// </summary>
        public enum CommandCode : byte
        {
            /// <summary>
            /// Color Preset Name
            /// </summary>
            Factory_Verify_Color_Preset_Name = 0,

            /// <summary>
            /// Pattern Count
            /// </summary>
            Factory_Verify_Pattern_Count = 1,

            /// <summary>
            /// Factory verify color preset EOTF information
            /// </summary>
            Factory_Verify_Color_Preset_EOTF_Information = 2,

            /// <summary>
            /// Verify Pattern Name
            /// </summary>
            Verify_Pattern_Name = 3,

            /// <summary>
            /// Verify Pattern XYZ
            /// </summary>
            Verify_Pattern_XYZ = 4,

            /// <summary>
            /// Verify Pattern DeltaE1976
            /// </summary>
            Verify_Pattern_DeltaE1976 = 5,

            /// <summary>
            /// Verify Pattern DeltaE1994
            /// </summary>
            Verify_Pattern_DeltaE1994 = 6,

            /// <summary>
            /// Verify Pattern DeltaE2000
            /// </summary>
            Verify_Pattern_DeltaE2000 = 7,

            /// <summary>
            /// Verify Pattern CCT
            /// </summary>
            Verify_Pattern_CCT = 8,

            /// <summary>
            /// Verify Pattern Luminance
            /// </summary>
            Verify_Pattern_Luminance = 9,

            /// <summary>
            /// Verify EOTF pattern information
            /// </summary>
            Verify_EOTF_Pattern_Information = 10,

            /// <summary>
            /// Verify Pattern Category 
            /// </summary>
            Verify_Pattern_Category_Information = 11,

            /// <summary>
            /// Verify Pattern RGB based on standard sRGB
            /// </summary>
            Verify_Pattern_RGB_based_on_standard_SRGB = 12,

            /// <summary>
            /// Verify the color preset setting through derby.
            /// </summary>
            Factory_Verify_Color_Preset_Settings = 13,

            /// <summary>
            /// The codes above under the names the report reader sends
            /// </summary>
            PresetName = Factory_Verify_Color_Preset_Name,
            PatternAndCategoryCount = Factory_Verify_Pattern_Count,
            PatternName = Verify_Pattern_Name,
            XYZPatternData = Verify_Pattern_XYZ,
            DeltaE2000 = Verify_Pattern_DeltaE2000,
            EOTFPatternData = Verify_EOTF_Pattern_Information,
            CategoryInformation = Verify_Pattern_Category_Information,
            sRGBPatternData = Verify_Pattern_RGB_based_on_standard_SRGB,
            GamutIndex = Factory_Verify_Color_Preset_Settings
        }
    }
}
