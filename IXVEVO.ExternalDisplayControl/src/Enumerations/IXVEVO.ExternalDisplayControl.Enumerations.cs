using System;
using System.ComponentModel;

namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    /// <summary>
    /// Members have no explicit values, so adding one anywhere but the end shifts the numbers of
    /// those after it.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>Output Settings</summary>
        Monitor,

        /// <summary>USB Input Settings</summary>
        Usb
    }

    /// <summary>
    /// SupportStatus refers to the support capability of a feature. Supported features can be,
    /// For Unsupported, OSDLanguage
    /// For On Off, Bezel LED Light, Privacy PIP
    /// For Unsupported / On Off currently USB Port Power, USB UVC IXVEVO PrivacyMode
    /// For Unsupported / On / Off, Usb Auto Wake
    /// </summary>
    public enum SupportStatus
    {
        /// <summary>Feature is not supported</summary>
        Unsupported = 0,

        /// <summary>Feature is supported with status as On</summary>
        On = 1,

        /// <summary>Feature is supported with status as Off</summary>
        Off = 2
    }

    /// <summary>
    /// Numbering starts at 1, so a default zero value matches no feature type and can be treated as
    /// unset.
    /// </summary>
    public enum FeatureType
    {
        /// <summary>Continuous values will have subcodes and Maximum values.</summary>
        Continuous = 1,

        /// <summary>Non Continuous values will have subcodes and Maximum values.</summary>
        NonContinuous = 2,

        /// <summary>String values will have subcodes and Maximum values.</summary>
        String = 3,

        /// <summary>ContinuousWithoutSubCode features will not have subcodes but will have Maximum values.</summary>
        ContinuousWithoutSubCode = 4
    }

    /// <summary>
    /// Failure is negative so callers can test success or failure by sign, with Success as zero.
    /// </summary>
    public enum ErrorCode
    {
        Failure = -1,
        Success = 0,
        SamePresetNameExists = 1,
        UnSupportedValue = 2
    }

    public enum ExecutionStatus
    {
        Started,
        Succeeded,
        Failed
    }

    /// <summary>
    /// Stored or compared values depend on declaration order; append new occurrences after Custom.
    /// </summary>
    public enum SchedulerOccurrence
    {
        Today,
        Tomorrow,
        EveryDay,
        WeekDays,
        Weekends,
        Custom
    }

    public enum SchedulerAction
    {
        PowerOff,
        Sleep
    }

    public enum LightType
    {
        LeftRight,
        TopBottom,
        Border,
        Ring
    }

    /// <summary>
    /// Default is zero, so an uninitialised status reads as Default rather than On or Off.
    /// </summary>
    public enum OnOffStatus
    {
        /// <summary>Default</summary>
        Default,

        /// <summary>Feature is On</summary>
        On,

        /// <summary>Feature is Off</summary>
        Off,

        /// <summary>
        /// Unsupported is last here, unlike SupportStatus where it is zero, so the two enums cannot
        /// be cast into each other.
        /// </summary>
        Unsupported
    }

    public enum DisplayOrientation
    {
        /// <summary>The screen is in landscape mode.</summary>
        Landscape,

        /// <summary>The screen is in portrait mode.</summary>
        Portrait,

        /// <summary>The screen is landscape mode and is flipped 180 degrees.</summary>
        LandscapeFlipped,

        /// <summary>The screen is in portrait mode and is flipped 180 degrees.</summary>
        PortraitFlipped
    }

    public enum ConnectionStatus
    {
        Connected,
        Disconnected
    }

    /// <summary>
    /// Backed by a byte with explicit values, so each state fits in one byte and keeps its number
    /// if members are reordered.
    /// </summary>
    public enum MonitorState : byte
    {
        Connected = 0,
        PowerOff = 1,
        Sleep = 2,
        Standby = 3
    }

    public enum MonitorConnectionType
    {
        External,
        Internal
    }

    public enum ChangeEventType
    {
        DisplayMode = 0,
        ResolutionChange = 1
    }

    /// <summary>
    /// DoNothingNoChange is zero, so a default value means no display event happened.
    /// </summary>
    public enum DisplayAddRemoveEvents
    {
        DoNothingNoChange,
        DisplayModeChanged,
        DisplayRemoved,
        DisplayAdded,
        DpiResolutionChanged
    }

    public enum MonitorDPIType
    {
        MdtEffectiveDpi,
        MdtAngularDpi,
        MdtRawDpi
    }

    /// <summary>
    /// Values are explicit and skip 0x01, so they must not be renumbered or filled in sequentially.
    /// </summary>
    public enum ColorFilterType : byte
    {
        None = 0x00,
        Protanope = 0x02,
        Deuteranope = 0x03,
        Tritanope = 0x04
    }

    /// <summary>
    /// Supported is zero, so a default value reads as supported; every other member names a reason
    /// the filter cannot be used.
    /// </summary>
    public enum ColorFilterPlatformStatus : byte
    {
        Supported,
        NotSupported,
        SystemRebootRequired,
        ServiceNotRunning,
        MissingIntelDriver,
        NonIntelAdapterPresent
    }

    /// <summary>
    /// Invalid is zero so an unset preset never matches a real one; the Description text is the
    /// display name and the number is the stored value.
    /// </summary>
    public enum Presets
    {
        /// <summary>Invalid Preset</summary>
        [Description("Invalid Preset")] Invalid = 0,

        /// <summary>sRGB (D65)</summary>
        [Description("sRGB (D65)")] sRGBD65 = 1,

        /// <summary>BT.709 (D65)</summary>
        [Description("BT.709 (D65)")] BT709D65 = 2,

        /// <summary>Adobe RGB (D65)</summary>
        [Description("Adobe RGB (D65)")] AdobeRGBD65 = 3,

        /// <summary>BT.601</summary>
        [Description("BT.601")] BT601 = 4,

        /// <summary>P3 (D65)</summary>
        [Description("P3 (D65)")] P3D65 = 5,

        /// <summary>BT.2020</summary>
        [Description("BT.2020")] BT2020 = 6,

        /// <summary>EPD</summary>
        [Description("EPD")] EPD = 7,

        /// <summary>sRGB (D50)</summary>
        [Description("sRGB (D50)")] sRGBD50 = 8,

        /// <summary>Adobe RGB (D50)</summary>
        [Description("Adobe RGB (D50)")] AdobeRGBD50 = 9,

        /// <summary>DICOM</summary>
        [Description("DICOM")] DICOM = 10,

        /// <summary>Design for web (sRGB D65)</summary>
        [Description("Design for web (sRGB D65)")] DesignforwebsRGBD65 = 11,

        /// <summary>Design for print (sRGB D50)</summary>
        [Description("Design for print (sRGB D50)")]
        DesignforprintsRGBD50 = 12,

        /// <summary>Photography (P3 D65)</summary>
        [Description("Photography (P3 D65)")] PhotographyP3D65 = 13,

        /// <summary>HD video (BT.709)</summary>
        [Description("HD video (BT.709)")] HDvideoBT709 = 14,

        /// <summary>Display P3</summary>
        [Description("Display P3")] DisplayP3 = 15,

        /// <summary>sRGB</summary>
        [Description("sRGB")] sRGB = 16,

        /// <summary>AdobeRGB</summary>
        [Description("Adobe RGB")] AdobeRGB = 17,

        /// <summary>BT.709</summary>
        [Description("BT.709")] BT709 = 18,

        /// <summary>ITU-R BT.2100</summary>
        [Description("ITU-R BT.2100")] ITURBT2100 = 19,

        /// <summary>2084 PQ (HDR10)</summary>
        [Description("2084 PQ (HDR10)")] PQ2084HDR10 = 20,

        /// <summary>
        /// New presets go after HLG with the next number, 22, so stored values keep their meaning.
        /// </summary>
        [Description("HLG")] HLG = 21
    }

    /// <summary>
    /// None is -1 so zero can stand for Started; a default value therefore reads as Started, not
    /// None.
    /// </summary>
    public enum DownloadStatus
    {
        None = -1,
        Started = 0,
        Completed = 1,
        NetworkError = 2,
        UpdateError = 3,
        Failed = 4,
        /// <summary> Completed under the name the calibration handler tests. </summary>
        SUCCESS = Completed
    }

    /// <summary> Service server Type for pointing the request towards. </summary>
    public enum ServerType
    {
        /// <summary> Production server</summary>
        Prod,
        /// <summary> Development server</summary>
        Dev,
        /// <summary> Staging server</summary>
        Stage
    }

    /// <summary>
    /// Undefined is zero so a mode that was never assigned is not mistaken for Create.
    /// </summary>
    public enum CalibrationMode
    {
        Undefined,
        Create,       //Creating a new Calibration
        Modify,       //Modifying an existing calibrated display
        Recalibrate,  //Recalibrating an existing calibrated display
        Validate,      //Validating an existing calibrated display
        HDRRecalibrate, //HDR Recalibrating an existing calibrated display
        BlackLuminescence,
        SpyderColorCheckerClassic,
        ColorCheckPassport
    }

    /// <summary>
    /// Undefined is zero so a type that was never assigned is not mistaken for Standard.
    /// </summary>
    public enum CalibrationType
    {
        Undefined,
        Standard,   //Regular Color calibration
        Simulation, //Simulation
        UseCase,
    }

    /// <summary>
    /// Members follow the order of calibration steps; inserting one shifts the numbers of all later
    /// steps.
    /// </summary>
    public enum CalibrationStatus
    {
        VerifyingConfig,
        FetchFactoryMeasurements,
        CalculatingLUTs,
        Initializing,
        ReadingMeasurements,
        ValidatingCalibratedData,
        CreatingICCProfile,
        SavingData,
        Uploading,
        LuminanceCalibration,
        CreateHDRGammaTable,
        CreateHDRPanelInfo,
        UploadHDRPanelGamma,
        SaveHDRAdjustment,
        ExitHDRMode,
        /// <summary> The steps above under the names the calibration library reports. </summary>
        CalibrationInitializing = Initializing,
        SavingCalibrationData = SavingData,
        UploadingCalibrationData = Uploading
    }

    /// <summary>
    /// Immediate is zero, so a default value shows the reminder at once.
    /// </summary>
    public enum NotificationType
    {
        /// <summary> Command to show reminder popup notifications immediately.</summary>
        Immediate,
        /// <summary> Command to show reminder popup notifications on a specific day.</summary>
        SpecificDay
    }

    /// <summary>
    /// BackLightHours is zero, so a default reminder counts backlight hours rather than days.
    /// </summary>
    public enum ReminderType
    {
        /// <summary> Remind according to the defined Backlight hours.</summary>
        BackLightHours,
        /// <summary> Remind according to the defined Number of days.</summary>
        NumberofDays
    }

    /// <summary>VCP Error Code</summary>
    public enum VCPErrorCode
    {
        /// <summary>Success</summary>
        Success = 0,

        /// <summary>Failure</summary>
        Failure = 1,

        /// <summary>Feature does not exist</summary>
        FeatureNotExist = 2,

        /// <summary>Reading Error</summary>
        ReadingError = 3,

        /// <summary>Writing Error</summary>
        WritingError = 4,

        /// <summary>OSD Open Error</summary>
        OSDOpenError = 5,

        /// <summary>Display Not Found</summary>
        DisplayNotFound = 6,

        /// <summary>Sub function does not exist</summary>
        SubFunctionNotExist = 7
    }

    /// <summary>Camera field of view</summary>
    public enum FOVType
    {
        /// <summary>Wide</summary>
        Wide,

        /// <summary>Medium</summary>
        Medium,

        /// <summary>Narrow</summary>
        Narrow
    }

    /// <summary>Camera AI feature codes</summary>
    public enum CameraAIFeature
    {
        /// <summary>HDR</summary>
        HPFI_CMD_HDR,

        /// <summary>AutoFraming</summary>
        HPFI_CMD_AUTOFRAMING,

        /// <summary>Color Blur</summary>
        HPFI_CMD_COLORBLUR,

        /// <summary>Face-Follow AE</summary>
        HPFI_CMD_FACEAE,
    }

    /// <summary>Camera Standard feature codes</summary>
    public enum CameraSTDFeature
    {
        /// <summary>Pan Tilt Zoom</summary>
        HPFI_CMD_PTZ,

        /// <summary>Auto White Balance</summary>
        HPFI_CMD_AWB,

        /// <summary>Contrast</summary>
        HPFI_CMD_Contrast,

        /// <summary>Brightness</summary>
        HPFI_CMD_Brightness,

        /// <summary>Saturation</summary>
        HPFI_CMD_Saturation,

        /// <summary>Hue</summary>
        HPFI_CMD_Hue,

        /// <summary>Sharpness</summary>
        HPFI_CMD_Sharpness,
        /// <summary>Gamma</summary>
        HPFI_CMD_Gamma,

        /// <summary>Gain</summary>
        HPFI_CMD_Gain,

        /// <summary>Tilt</summary>
        HPFI_CMD_Tilt,

        /// <summary>Zoom</summary>
        HPFI_CMD_Zoom,

        /// <summary>Exposure</summary>
        HPFI_CMD_Exposure
    }

    /// <summary>Camera AI feature result codes</summary>
    public enum CameraAIFeatureResult
    {
        /// <summary>HPFI_RESULT_SUCCESS</summary>
        HPFI_RESULT_SUCCESS,

        /// <summary>HPFI_RESULT_SUCCESS_REBOOT</summary>
        HPFI_RESULT_SUCCESS_REBOOT,

        /// <summary>HPFI_RESULT_DEVICE_NOT_CONNECTED</summary>
        HPFI_RESULT_DEVICE_NOT_CONNECTED,

        /// <summary>HPFI_RESULT_DEVICE_DRIVER_MISSING</summary>
        HPFI_RESULT_DEVICE_DRIVER_MISSING,

        /// <summary>HPFI_RESULT_DEVICE_DRIVER_OUT_OF_DATE</summary>
        HPFI_RESULT_DEVICE_DRIVER_OUT_OF_DATE,

        /// <summary>HPFI_RESULT_PREREQUISITE_NEEDED</summary>
        HPFI_RESULT_PREREQUISITE_NEEDED,

        /// <summary>HPFI_RESULT_PACKAGED_FIRMWARE_MISSING</summary>
        HPFI_RESULT_PACKAGED_FIRMWARE_MISSING,

        /// <summary>HPFI_RESULT_FAILED</summary>
        HPFI_RESULT_FAILED,

        /// <summary>HPFI_RESULT_TIMEOUT</summary>
        HPFI_RESULT_TIMEOUT,

        /// <summary>HPFI_RESULT_VERSION_UNAVAILABLE</summary>
        HPFI_RESULT_VERSION_UNAVAILABLE
    }
}
