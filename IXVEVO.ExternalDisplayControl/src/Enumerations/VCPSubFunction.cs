/*
 * Declares VCPSubFunction, an int-backed enum of named sub-function values for monitor settings:
 * color presets, input and output selection, audio, OSD messages, lighting zones, timers,
 * crosshair options and more. The System.ComponentModel import supplies the Description attribute,
 * which tags some members with display text. Values come from hex initializers, and each one
 * starts a run: a member without an initializer is the previous member plus one. A member's number
 * therefore depends on where it sits after the nearest initializer, not on its region. Runs are
 * spread from -1 up to 0xAAAA with gaps, and a few overlap, so some different names hold equal
 * values.
 */
using System.ComponentModel;

namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    /// <summary>
    /// Sub VCP functions.
    /// </summary>
    public enum VCPSubFunction
    {
        #region VCP Sub Functions

        /// <summary>
        /// default VCP Sub Function
        /// </summary>
        Default = -1,
        
        // brightness sub function
        OSDOpen = 0xAAAA,

        // scp sub functions
        [Description("Select Color Preset Tolerance")]
        ScpTolerance = 0x1F4,
        /// <summary>
        /// Counts up from ScpTolerance (0x1F4 = 500), so ScpToleranceOfOne is 501 and
        /// ScpToleranceOfTen is 510; a tolerance of n is 500 + n. No initializer appears again
        /// until SharpnessSharp, so one implicit run covers every member down to
        /// SharpnessLevelSeven at 829. Inserting or removing a member anywhere in it renumbers
        /// every later member of the run. One added member would push SharpnessLevelSeven to 830,
        /// the value of DynamicContrastOff.
        /// </summary>
        ScpToleranceOfOne,
        ScpToleranceOfTwo,
        ScpToleranceOfThree,
        ScpToleranceOfFour,
        ScpToleranceOfFive,
        ScpToleranceOfSix,
        ScpToleranceOfSeven,
        ScpToleranceOfEight,
        ScpToleranceOfNine,
        ScpToleranceOfTen,
        /// <summary>
        /// ColorPresetsRGB is 511. Its description text is also on the Color Gamut member sRGB
        /// (833), so going from description text back to a member can match both.
        /// </summary>
        [Description("sRGB")]
        ColorPresetsRGB,
        [Description("Panel Native")]
        ColorPresetPanelNative,
        [Description("Cinema")]
        ColorPresetCinema,
        [Description("Warm")]
        ColorPresetWarm,
        [Description("Standard/Neutral")]
        ColorPresetStandardNeutral,
        /// <summary>
        /// ScpSevenFiveK (516) and ScpEightTwoK (517) sit inside the color preset run but carry no
        /// Description, so there is no display text for them.
        /// </summary>
        ScpSevenFiveK,
        ScpEightTwoK,
        [Description("Cool")]
        ColorPresetCool,
        [Description("Gaming")]
        ColorPresetGaming,
        [Description("Vivid")]
        ColorPresetVivid,
        [Description("Custom Color")]
        ColorPresetCustomColor,
        [Description("IXVEVO Enhance+")]
        ColorPresetHPEnhancePlus,
        /// <summary>
        /// The same text is on LowBlueLight (556), SDRLowBlueLight (3020) and LegacyLowBlueLight
        /// (3049); ColorPresetLowBlueLight itself is 523, the last color preset.
        /// </summary>
        [Description("Low Blue Light")]
        ColorPresetLowBlueLight,

        // auto setup sub functions
        [Description("Auto Setup")]
        AsNotActive,
        /// <summary>
        /// An attribute binds only to the member declared right after it, so the Auto Setup text
        /// belongs to AsNotActive (524) alone, and AsPerform (525) and AsPeriodic (526) have none.
        /// Every later group tagged only on its first member works the same way.
        /// </summary>
        AsPerform,
        AsPeriodic,

        // Auto Color Setup sub functions
        [Description("Auto Color Setup")]
        AcNotactive,
        /// <summary>
        /// The auto color setup triple repeats the auto setup pattern three values higher:
        /// AcNotactive 527, AcPerform 528 and AcPeriodic 529, against 524, 525 and 526.
        /// </summary>
        AcPerform,
        AcPeriodic,

        // Gray Scale Expansion sub functions
        [Description("Gray Scale Expansion")]
        GSENoWhiteRegion,
        /// <summary>
        /// Gray scale expansion runs from GSENoWhiteRegion at 530 to GSEWhiteThirdLevel at 533, so
        /// the level is the value minus 530 (GSEWhiteSecondLevel, 532, gives 2).
        /// </summary>
        GSEWhiteFirstLevel,
        GSEWhiteSecondLevel,
        GSEWhiteThirdLevel,

        // Black Stretch
        [Description("Off")]
        BlackStretchOff,
        /// <summary>
        /// Black stretch spans Off 534 to High 537, and here every member has its own description
        /// line, not just the first.
        /// </summary>
        [Description("Low")]
        BlackStretchLow,
        [Description("Medium")]
        BlackStretchMedium,
        [Description("High")]
        BlackStretchHigh,

        // Gamma
        [Description("Gamma")]
        GammaWhite,
        /// <summary>
        /// Channel gamma entries run from GammaWhite 538 to GammaDisableCorrection 543. They are
        /// separate values from the later Gammapanelnative to Gamma2084PQclip run at 992 to 999.
        /// </summary>
        GammaRed,
        GammaGreen,
        GammaBlue,
        GammaWhiteRelative,
        GammaDisableCorrection,

        // Image Response Time
        [Description("Auto SetupOn/Off")]
        AutoSetupOn,
        /// <summary>
        /// AutoSetupOn is 544 and AutoSetupOff 545. On comes before Off here, while most later
        /// pairs put Off first, and that order decides which member gets the lower value.
        /// </summary>
        AutoSetupOff,

        // Orientation (aka Screen Orientation)
        [Description("Screen Orientation")]
        Landscape,
        /// <summary>
        /// Orientation runs Landscape 546, Portrait 547, LandscapeFlipped 548, PortraitFlipped 549.
        /// Landscape0 to PortraitFlipped270 later use the same order at 1208 to 1211, so each of
        /// those is its counterpart here plus 662.
        /// </summary>
        Portrait,
        LandscapeFlipped,
        PortraitFlipped,

        // Display Application
        [Description("Display Application")]
        DAStandOrDefault,
        /// <summary>
        /// Display application values go from DAStandOrDefault 550 to DASports 555.
        /// DADemonstration, DADynamicContrast and DAMovie continue the count after the three
        /// reading and night entries, at 559, 560 and 561.
        /// </summary>
        DAProductivity,
        DAMixed,
        DAUserDefined,
        DAGames,
        DASports,

        // gccg subs
        [Description("Low Blue Light")]
        LowBlueLight,
        /// <summary>
        /// LowBlueLight (556), ReadingMode (557) and NightMode (558) each carry a description; the
        /// DA members right after them carry none.
        /// </summary>
        [Description("Reading")]
        ReadingMode,
        [Description("Night")]
        NightMode,
        DADemonstration,
        DADynamicContrast,
        DAMovie,

        // Host Control HostOSD Events
        HostControlNotSupported,
        /// <summary>
        /// Host control and power event values continue the run, from HostControlNotSupported at
        /// 562 to PowerButtonDisableEventsDisable at 569; source color coding then takes 570 to
        /// 572.
        /// </summary>
        SinkOSDDisplayControlDisable,
        SinkOSDDisplayControlEnable,
        DisplayNoInformation,
        PowerEventsNotSupported,
        PowerButtonDisableEventsEnable,
        PowerButtonEnableEventsEnable,
        PowerButtonDisableEventsDisable,

        // Source Color Coding
        SourceColorCodingRGB,
        SourceColorCodingYcbCr,
        SourceColorCodingYPbPr,

        #region Display Controller Codes

        // Display Controller Codes
        DCConexant,
        /// <summary>
        /// Display controller codes are 29 consecutive values from 573 to 601, so a code's position
        /// in the list is its value minus 573.
        /// </summary>
        DCGenesisMicrochip,
        DCMacronix,
        DCIDT,
        DCMstarSemiconductor,
        DCMyson,
        DCPhilips,
        DCPixelWorks,
        DCRealTekSemiconductor,
        DCSage,
        DCSiliconImage,
        DCSmartASIC,
        DCSTMicroelectronics,
        DCTopro,
        DCTrumpion,
        DCWelltrend,
        DCSamsung,
        DCNovatekMicroelectronics,
        DCSTK,
        DCSiliconOptixInc,
        DCTexasInstruments,
        DCAnalogixSemiconductor,
        DCQuantumData,
        DCNXPSemiconductors,
        DCChrontel,
        DCParadeTechnologies,
        DCTHineElectronics,
        DCTrident,
        DCMicronas,

        #endregion // Display Controller Codes

        #region OSD Languages

        // OSD Languages
        ChineseTraditional,
        /// <summary>
        /// The 37 OSD language values run from ChineseTraditional at 602 to Vietnamese at 638;
        /// English is 603 and French 604.
        /// </summary>
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Swedish,
        Turkish,
        ChineseSimplified,
        PortugueseBrazil,
        Arabic,
        Bulgarian,
        Croatian,
        Czech,
        Danish,
        Dutch,
        Estonian,
        Finnish,
        Greek,
        Hebrew,
        Hindi,
        Hungarian,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Romanian,
        Serbian,
        Slovak,
        Slovenian,
        Thai,
        Ukrainian,
        Vietnamese,

        #endregion

        #region Power Mode Codes

        /// <summary>
        /// Power mode values follow the languages directly: PowerModeOn 639, PowerModeStandby 640,
        /// PowerModeSuspend 641, PowerModeOff 642 and PowerButtonOff 643.
        /// </summary>
        PowerModeOn,
        PowerModeStandby,
        PowerModeSuspend,
        PowerModeOff,
        PowerButtonOff,

        #endregion

        #region Aspect Ratio Codes

        /// <summary>
        /// Image mode values take 644 to 647. The display scaling run reuses the suffixes FullMode,
        /// ZoomMode, SqueezeMode and Variable at 658 to 661, so equal suffixes do not mean equal
        /// values.
        /// </summary>
        ImageModeFullMode,
        ImageModeZoomMode,
        ImageModeSqueezeMode,
        ImageModeVariable,

        #endregion

        #region Horizontal/Vertical Flip Codes

        /// <summary>
        /// Flip values pair up by axis: horizontal normal 648 and horizontal 649, then vertical
        /// normal 650 and vertical 651.
        /// </summary>
        HorizontalFlipNormalMode,
        HorizontalFlipHorizontalMode,
        VerticalFlipNormalMode,
        VerticalFlipVerticalMode,

        #endregion

        #region Display scaling codes

        /// <summary>
        /// Display scaling occupies 652 to 661, and scan mode follows at 662 to 664 (normal, under
        /// scan, over scan).
        /// </summary>
        DisplayScalingPixelForPixel,
        DisplayScalingFillToScreen,
        DisplayScalingVerticalImageWithNoAR,
        DisplayScalingHorizontalImageWithNoAR,
        DisplayScalingFillToAspectRatio,
        DisplayScalingHorizontalImageWithAR,
        DisplayScalingFullMode,
        DisplayScalingZoomMode,
        DisplayScalingSqueezeMode,
        DisplayScalingVariable,

        #endregion

        #region Scan Mode Codes

        ScanModeNormalOperation,
        ScanModeUnderScan,
        ScanModeOverScan,

        #endregion

        #region Input control codes

        /// <summary>
        /// Input control codes start at 665. Soft buttons one to fifteen are 668 to 682, so button
        /// n is 667 + n (SoftControlsButtonTenActive is 677). The named buttons run from
        /// SoftControlsButtonPower at 683 to SoftControlsButtonFIFO at 700.
        /// </summary>
        NoNewControlValue,
        NewcontrolValuechanged,
        NoUsercontrolsPresent,
        SoftControlsButtonOneActive,
        SoftControlsButtonTwoActive,
        SoftControlsButtonThreeActive,
        SoftControlsButtonFourActive,
        SoftControlsButtonFiveActive,
        SoftControlsButtonSixActive,
        SoftControlsButtonSevenActive,
        SoftControlsButtonEightActive,
        SoftControlsButtonNineActive,
        SoftControlsButtonTenActive,
        SoftControlsButtonElevenActive,
        SoftControlsButtonTwelveActive,
        SoftControlsButtonThirteenActive,
        SoftControlsButtonFourteenActive,
        SoftControlsButtonFifteenActive,
        SoftControlsButtonPower,
        SoftControlsButtonBrightnessUp,
        SoftControlsButtonBrightnessDown,
        SoftControlsButtonLeft,
        SoftControlsButtonRight,
        SoftControlsButtonUp,
        SoftControlsButtonDown,
        SoftControlsButtonMenu,
        SoftControlsButtonEnter,
        SoftControlsButtonExit,
        SoftControlsButtonVolumeUp,
        SoftControlsButtonVolumeDown,
        SoftControlsButtonChannelUp,
        SoftControlsButtonChannelDown,
        SoftControlsButtonInputSelectUp,
        SoftControlsButtonInputSelectDown,
        SoftControlsButtonMuteAudio,
        SoftControlsButtonFIFO,

        #region Input Control Values

        /// <summary>
        /// Primary input selection runs from InputSelectAVone 701 to InputSelectHDMITwo 718, 18
        /// values in a fixed order. The output and secondary input runs repeat that order, so
        /// OutputSelectX is InputSelectX + 50 and InputSelectSecondaryX is InputSelectX + 1025. For
        /// HDMIOne that gives 717, 767 and 1742.
        /// </summary>
        InputSelectAVone,
        InputSelectAVTwo,
        InputSelectDVIOne,
        InputSelectDVITwo,
        InputSelectCompositeVideoOne,
        InputSelectCompositeVideoTwo,
        InputSelectSVideoOne,
        InputSelectSVideoTwo,
        InputSelectTunerOne,
        InputSelectTunerTwo,
        InputSelectTunerThree,
        InputSelectComponentVideoOne,
        InputSelectComponentVideoTwo,
        InputSelectComponentVideoThree,
        InputSelectDisplayPortOne,
        InputSelectDisplayPortTwo,
        InputSelectHDMIOne,
        InputSelectHDMITwo,

        #endregion // Input Control Values

        #region Power Control Codes

        AmbientLightSensorDisabled,
        AmbientLightSensorEnabled,
        AmbientLightSensorNotSupported,
        AmbientLightSensorSupported,

        #endregion // Power Control Codes

        #region TV channel control codes

        /// <summary>
        /// The two TV channel step values are 723 and 724. They are the last members before the
        /// outer input control region closes; the ambient light sensor states above them take 719
        /// to 722.
        /// </summary>
        TVChannelUporDownIncrementChannel,
        TVChannelUpordownDecrementChannel,

        #endregion // TV channel control codes

        #endregion

        #region Flat panel sub-pixel layout codes

        FlatPanelSubPixelNotDefined,
        FlatPanelSubPixelRGBVerticalStripe,
        FlatPanelSubPixelRGBHorizontalStripe,
        FlatPanelSubPixelBGRVerticalStripe,
        FlatPanelSubPixelBGRHorizontalStripe,
        FlatPanelSubPixelQuadPixelRGBOne,
        FlatPanelSubPixelQuadPixelRGBTwo,
        FlatPanelDelta,
        FlatPanelMosaic,

        #endregion // Flap Panel sub-pixel layout codes

        #region Display technology type codes

        DisplayTechnologyCRTShadowMask,
        DisplayTechnologyCRTApertureGrill,
        DisplayTechnologyLCDActiveMatrix,
        DisplayTechnologyLCoS,
        DisplayTechnologyPlasma,
        DisplayTechnologyOLED,
        DisplayTechnologyEL,
        DisplayTechnologyDynamicMEM,
        DisplayTechnologyStaticMEM,
        DisplayTechnologyDirectViewCRT,
        DisplayTechnologyDirectViewFlatPanel,
        DisplayTechnologyProjectionRear,
        DisplayTechnologyPojrctionFront,
        DisplayTechnologyGlassesMono,
        DisplayTechnologyGlassesStereo,

        #endregion // Display technology type codes

        #region Display descriptor length codes

        DisplayDescriptorEnabled,
        DisplayDescriptorDisabled,

        #endregion // Display descriptor length codes

        #region Output control values

        /// <summary>
        /// Output selection runs from 751 to 768. Its order matches the input selection order
        /// exactly, and that is what keeps the fixed offset of 50 between matching names.
        /// </summary>
        OutputSelectAVone,
        OutputSelectAVTwo,
        OutputSelectDVIOne,
        OutputSelectDVITwo,
        OutputSelectCompositeVideoOne,
        OutputSelectCompositeVideoTwo,
        OutputSelectSVideoOne,
        OutputSelectSVideoTwo,
        OutputSelectTunerOne,
        OutputSelectTunerTwo,
        OutputSelectTunerThree,
        OutputSelectComponentVideoOne,
        OutputSelectComponentVideoTwo,
        OutputSelectComponentVideoThree,
        OutputSelectDisplayPortOne,
        OutputSelectDisplayPortTwo,
        OutputSelectHDMIOne,
        OutputSelectHDMITwo,

        #endregion // Output control values

        #region Audio speaker control codes

        /// <summary>
        /// Audio speaker codes start with two volume states at 769 and 770, then eleven
        /// speaker-pair selections from SpeakerSelectFLorFR at 771 to SpeakerSelectFCH at 781.
        /// </summary>
        AudioSpeakerVolumeFixed,
        AudioSpeakerVolumeMute,
        SpeakerSelectFLorFR,
        SpeakerSelectSLorSR,
        SpeakerSelectRLorRR,
        SpeakerSelectFCorLFE,
        SpeakerSelectRC,
        SpeakerSelectFLCorFRC,
        SpeakerSelectRLCorRRC,
        SpeakerSelectFLWorFRW,
        SpeakerSelectFLHorFRH,
        SpeakerSelectTC,
        SpeakerSelectFCH,

        #endregion // Audio speaker control codes

        #region Audio muting control codes

        /// <summary>
        /// Audio muting values run from 782 to 787 as three pairs: mute/unmute, blank/unblank, then
        /// not supported/supported.
        /// </summary>
        AudioMuteMuteAudio,
        AudioMuteUnmuteAudio,
        AudioMuteBlankScreen,
        AudioMuteUnblankScreen,
        AudioMuteAudioMuteNotSupported,
        AudioMuteAudioMuteSupported,

        #endregion // Audio muting control codes

        #region Audio Bass/Treble control codes

        /// <summary>
        /// Treble neutral is 788 and bass neutral 789, followed by AudioBalanceCentered at 790.
        /// </summary>
        AudioTrebleNeutral,
        AudioBassNeutral,

        #endregion // Audio Bass/Treble control codes

        #region Audio balance control codes

        AudioBalanceCentered,

        #endregion // Audio balance control codes

        #region AudioProcessorMode codes

        /// <summary>
        /// Audio processor modes take 24 values, from 791 for mono to 814. After the three opening
        /// entries, three families of seven entries start at 794, 801 and 808.
        /// </summary>
        AudioProcessorModeMono,
        AudioProcessorModeStereo,
        AudioProcessorModeStereoExpanded,
        AudioProcessorModeSRSTwoZero,
        AudioProcessorModeSRSTwoOne,
        AudioProcessorModeThreeOne,
        AudioProcessorModeSRSFourOne,
        AudioProcessorModeSRSFiveOne,
        AudioProcessorModeSRSSixOne,
        AudioProcessorModeSRSSevenOne,
        AudioProcessorModeDolbyTwoZero,
        AudioProcessorModeDolbyTwoOne,
        AudioProcessorModeDolbyThreeOne,
        AudioProcessorModeDolbyFourOne,
        AudioProcessorModeDolbyFiveOne,
        AudioProcessorModeDolbySixOne,
        AudioProcessorModeDolbySevenOne,
        AudioProcessorModeTHXTwoZero,
        AudioProcessorModeTHXTwoOne,
        AudioProcessorModeTHXThreeOne,
        AudioProcessorModeTHXFourOne,
        AudioProcessorModeTHXFiveOne,
        AudioProcessorModeTHXSixOne,
        AudioProcessorModeTHXSevenOne,

        #endregion // AudioProcessorMode codes

        #region Host OSD Events

        HostOSDEventsDisabled,

        #endregion // Host OSD Events

        #region some control codes 

        /// <summary>
        /// These loosely grouped values continue the run, from SoftControlsButtonNoactive at 816 to
        /// AudioProcessorModeNotSupported at 821; HostOSDEventsDisabled above them is 815.
        /// </summary>
        SoftControlsButtonNoactive,
        AuxiliaryPowerOutputDisable,
        AuxiliaryPowerOutputEnable,
        ScreenBlankNotSupported,
        ScreenBlankSupported,
        AudioProcessorModeNotSupported,

        #endregion // Loosely categorized

        #region Video sharpness control codes

        /// <summary>
        /// SharpnessSoft is 822, and SharpnessLevelOne to SharpnessLevelSeven are 823 to 829, so
        /// level n is 822 + n. The implicit run that began at ScpTolerance ends with these.
        /// </summary>
        SharpnessSoft,
        SharpnessLevelOne,
        SharpnessLevelTwo,
        SharpnessLevelThree,
        SharpnessLevelFour,
        SharpnessLevelFive,
        SharpnessLevelSix,
        SharpnessLevelSeven,
        /// <summary>
        /// SharpnessSharp is set to 0x35C (860), just past PrivacyEnabled (859) in the theft run,
        /// not next to the levels above it.
        /// </summary>
        SharpnessSharp = 0x35C,

        /// <summary>
        /// The signed sharpness scale starts at 0x12DE (4830): SharpnessNegThree is 4830,
        /// SharpnessZero 4833 and SharpnessThree 4836. A setting s from -3 to 3 is 4833 + s.
        /// </summary>
        SharpnessNegThree = 0x12DE,
        SharpnessNegTwo,
        SharpnessNegOne,
        SharpnessZero,
        SharpnessOne,
        SharpnessTwo,
        SharpnessThree,

        #endregion // Video sharpness control codes
        
        #region Dynamic Contrast

        /// <summary>
        /// DynamicContrastOff is 0x33E (830), one past SharpnessLevelSeven, and DynamicContrastOn
        /// is 831. The color gamut entries pick up directly after it at 0x340.
        /// </summary>
        DynamicContrastOff = 0x33E,
        DynamicContrastOn,

        #endregion Dynamic Contrast

        #region Color Gamut

        /// <summary>
        /// Color gamut entries run from Full 832 to Custom6 843, each with its own description.
        /// Custom n is 837 + n for n from 1 to 6, while Custom7 is at 0x36A (874).
        /// </summary>
        [Description("Full")]
        Full = 0x340,
        [Description("sRGB")]
        sRGB,
        [Description("Rec.709")]
        Rec709BT709,
        [Description("AdobeRGB")]
        AdobeRGB,
        [Description("Rec.601")]
        Rec601,
        [Description("DCI-P3")]
        DCIP3,
        [Description("Custom 1")]
        Custom1,
        [Description("Custom 2")]
        Custom2,
        [Description("Custom 3")]
        Custom3,
        [Description("Custom 4")]
        Custom4,
        [Description("Custom 5")]
        Custom5,
        [Description("Custom 6")]
        Custom6,

        #endregion Color Gamut

        #region USB Hub Status

        /// <summary>
        /// USB hub status values sit at 0x371 to 0x374 (881 to 884), with a not connected/connected
        /// pair for each hub.
        /// </summary>
        USBHubOneNotConnected = 0x371,
        USBHubOneConnected,
        USBHubTwoNotConnected,
        USBHubTwoConnected,

        #endregion USB Hub Status

        #region KVM Status

        /// <summary>
        /// InputSelectUSBC1 is 0x34C (844) and InputSelectUSBC2 is 845, directly after Custom6.
        /// They are outside the 701 to 718 input selection run.
        /// </summary>
        InputSelectUSBC1 = 0x34C,
        InputSelectUSBC2,
        /// <summary>
        /// The video variants of the two USB-C inputs are at 0x6AF (1711) and 1712, far from the
        /// plain USB-C inputs above.
        /// </summary>
        InputSelectUSBC1VideoThunderbolt4 = 0x6AF,
        InputSelectUSBC2VideoThunderbolt4,

        #endregion // KVM Status

        #region Input Switch Control

        /// <summary>
        /// Automatic input switching is 846 for on and 847 for off. The similar AutoSwitchInputOFF
        /// and AutoSwitchInputOn later are 1422 and 1423.
        /// </summary>
        AutoInputSwitchOn = 0x34E,
        AutoInputSwitchOff,

        #endregion // Input Switch Control

        #region Hot Plug Detection

        /// <summary>
        /// LowPower is 848 and AlwaysActive 849; HotPlugDetectionLowPower and
        /// HotPlugDetectionAlwaysActive further down hold 1424 and 1425.
        /// </summary>
        LowPower = 0x350,
        AlwaysActive,

        #endregion // Hot Plug Detection

        #region DICOM Mode

        /// <summary>
        /// DCIM is 850, and its description text is shared with TrDicom at 870.
        /// </summary>
        [Description("DICOM")]
        DCIM = 0x352,

        #endregion // DICOM Mode

        #region Theft Mode
        
        /// <summary>
        /// Theft and privacy values run from 0x353 (851) to PrivacyEnabled at 859, one below
        /// SharpnessSharp at 860.
        /// </summary>
        TheftDisabled = 0x353,
        TheftEnabledConsumer,
        TheftEnabledEnterPrise,
        PipMask,
        PipUnmask,
        TheftModeEnable,
        TheftModeOff,
        PrivacyDisabled,
        PrivacyEnabled,

        #endregion // Theft Mode

        #region PIP Mode

        /// <summary>
        /// Split screen values start at 0xFA0 (4000) and run unbroken to ResetSplitScreenMenu at
        /// 4014; PiP is 4004.
        /// </summary>
        SplitScreenOff = 0xFA0,
        PbP,
        DeviceBridge,
        VirtualDualDisplay,
        PiP,

        /// <summary>
        /// PbP1_4 continues at 4005 after PiP with no initializer; a blank line does not restart
        /// the count.
        /// </summary>
        PbP1_4,
        PbP3_4,
        VMD1,
        VDD1_4,
        VDD3_4,
        VMD2,
        ToggleSplitScreenOnorOff,
        ToggleBetweenWSplitScreenOptions,
        SwapLeftorRightSplitScreenInputs,
        ResetSplitScreenMenu,

        #endregion // PIP Mode

        /// <summary>
        /// Location1 to Location5 are 0x35D to 0x361 (861 to 865), so location n is 860 + n.
        /// </summary>
        Location1 = 0x35D,
        Location2,
        Location3,
        Location4,
        Location5,

        #region Confirm Pin Time

        /// <summary>
        /// Disable (0x362, 866) and Enable (0x363, 867) are written out, and both equal what the
        /// implicit count after Location5 would give.
        /// </summary>
        Disable = 0x362,
        Enable = 0x363,

        #endregion Confirm Pin Time

        #region Color Gamut

        /// <summary>
        /// TrDicom 870, TrDicom0 871, TrDicom2 872 and TrNight 873 each have an explicit
        /// initializer.
        /// </summary>
        [Description("DICOM")]
        TrDicom = 0x366,
        [Description("DICOM(0.0)")]
        TrDicom0 = 0x367,
        [Description("DICOM(2.2)")]
        TrDicom2 = 0x368,
        [Description("Night")]
        TrNight = 0x369,
        /// <summary>
        /// Custom7 is 874 and has no description, while Custom1 to Custom6 each carry one.
        /// </summary>
        Custom7 = 0x36A,
        /// <summary>
        /// Multimedia is listed last but is 0x365 (869), below the entries above it. An unassigned
        /// member added right after it would take 870, the value of TrDicom.
        /// </summary>
        [Description("MultiMedia")]
        Multimedia = 0x365,

        #endregion Color Gamut

        #region KVM Theft Pin

        /// <summary>
        /// TheftPinChangeFail stands alone at 0x13A9 (5033), between HDRAutoOffOSD (5032) and
        /// SaturdayOn (5034).
        /// </summary>
        TheftPinChangeFail = 0x13A9,

        #endregion // KVM Theft Pin

        #region Local Dimming

        /// <summary>
        /// Local dimming runs from 0x384 to 0x389 (900 to 905): off, on, toggle, then three
        /// variable backlight modes.
        /// </summary>
        LocalDimmingOff = 0x384,
        LocalDimmingOn,
        ToggleLocalDimmingonoff,
        VariableBacklightModeGaming,
        VariableBacklightModeHybrid,
        VariableBacklightModeDesktop,

        #endregion // Local Dimming

        #region MultiMonitor align

        /// <summary>
        /// Alignment starts at 0x38A (906) with off and on, and the colors White to Purple follow
        /// at 908 to 914.
        /// </summary>
        MultiMonitorAlignOff = 0x38A,
        MultiMonitorAlignOn,
        MultiMonitorAlignColorWhite,
        MultiMonitorAlignColorRed,
        MultiMonitorAlignColorGreen,
        MultiMonitorAlignColorBlue,
        MultiMonitorAlignColorYellow,
        MultiMonitorAlignColorOrange,
        MultiMonitorAlignColorPurple,
        /// <summary>
        /// Black is set to 0x488 (1160) and LightBlue to 0x4BC (1212), so the alignment colors do
        /// not form one range.
        /// </summary>
        MultiMonitorAlignColorBlack = 0x488,
        MultiMonitorAlignColorLightBlue = 0x4BC,
        #endregion // MultiMonitor align

        // MSTAR
        DDCCIOff = 0x393,
        /// <summary>
        /// DDCCIOff is 0x393 (915), DDCCIOn is 916 and DDCCIMagicOncommand is 917.
        /// </summary>
        DDCCIOn,
        DDCCIMagicOncommand,

        /// <summary>
        /// The menu-opening and input-switch commands run from 0x396 (918) to
        /// SwitchtoNextACTIVEInput at 923.
        /// </summary>
        OpenColormenu = 0x396,
        OpenBrightnessmenuinadjustmode,
        OpenContrastmenuinadjustmode,
        OpenInformationwindow,
        SwitchtoNextInput,

        // ACTIVE for port not being used to input
        SwitchtoNextACTIVEInput,

        /// <summary>
        /// SwapPowerModes (0x489, 1161), OpenVolumeAdjMenu (1162) and OpenRegulatoryMenuWindow
        /// (1163) form a consecutive block directly after MultiMonitorAlignColorBlack at 1160.
        /// </summary>
        SwapPowerModes = 0x489,

        OpenVolumeAdjMenu = 0x48A,

        // Open Regulatory menu window
        OpenRegulatoryMenuWindow = 0x48B,

        // Regulatory menu Next page
        RegulatoryMenuWindowNextpage = 0x55A,

        // Wireless charging
        WirelessChargingOff = 0x39C,
        /// <summary>
        /// Wireless charging is 924 for off and 925 for on; the USB hub pair below is 926 and 927.
        /// </summary>
        WirelessChargingOn,

        // USB hub
        USBHubOff = 0x39E,
        USBHubOn,

        // Wireless video
        WirelessVideoOffDisable = 0x55B,
        /// <summary>
        /// Wireless video starts at 0x55B: off is 1371, on 1372 and reset 1373. Recovery is placed
        /// separately at 0x58D (1421).
        /// </summary>
        WirelessVideoOnEnable,
        WirelessVideoReset,
        WirelessVideoRecovery = 0x58D,
        /// <summary>
        /// AutoSwitchInputOFF at 0x58E (1422) starts a run that ends at PowrLEDOn, 1427. The run
        /// meets InputSwitchTwentySeconds at 0x594 (1428) with no gap.
        /// </summary>
        AutoSwitchInputOFF = 0x58E,
        AutoSwitchInputOn,
        HotPlugDetectionLowPower,
        HotPlugDetectionAlwaysActive,
        PowerLEDOff,
        PowrLEDOn,

        // Response Time
        ResponseTimeOff = 0x599,
        /// <summary>
        /// ResponseTimeOff is 1433 and ResponseLevel1 to ResponseLevel6 are 1434 to 1439, so level
        /// n is 1433 + n. The sync modes continue from AdaptiveSync at 1440 to 1447.
        /// </summary>
        ResponseLevel1,
        ResponseLevel2,
        ResponseLevel3,
        ResponseLevel4,
        ResponseLevel5,
        ResponseLevel6,
        AdaptiveSync,
        AMDFreeSync,
        SyncOff,
        SyncNormal,
        AMDFreeSyncPremium,
        AMDFreeSyncPremiumPro,
        GSync,
        GSyncUltimate,

        /// <summary>
        /// The sync-with-OSD combinations start at 0x13C3 (5059) and run to SyncOnDPOsdNormal at
        /// 5069.
        /// </summary>
        SyncOffDPOsdOff = 0x13C3,
        FSOffDPOsdOff,
        FSPremiumOffDPOsdOff,
        FSPremiumProOffDPOsdOff,
        FSOffHDMIOsdOff,
        FSPremiumOffHDMIOsdOff,
        FSPremiumProOffHDMIOsdOff,
        GSyncOffDPOsdOff,
        GSyncUltimateOffDPOsdOff,
        SyncOffHDMIOsdOff,
        SyncOnDPOsdNormal,
        /// <summary>
        /// This group restarts at 0x13D1 (5073). It skips 5070 and leaves 5071 and 5072 to
        /// AudioMenuDisabled and AudioMenuEnabled, then runs to 5086, just below StaticColorOff at
        /// 5087.
        /// </summary>
        FSOnDPOsdNormal = 0x13D1,
        FSPremiumOnDPOsdNormal,
        FSPremiumProOnDPOsdNormal,
        FSOnHDMIOsdNormal,
        FSPremiumOnHDMIOsdNormal,
        FSPremiumProOnHDMIOsdNormal,
        GSyncOnDPOsdNormal,
        GSyncUltimateOnDPOsdNormal,
        SyncOnHDMIOsdNormal,
        SyncOnDPOsdAdaptSync,
        FSOnDPOsdAMDFreeSync,
        FSPremiumOnDPAMDFreeSync,
        FSPremiumProOnDPAMDFreeSync,
        FSOnHDMIOsdAMDFreeSync,

        // HPEnhance
        HPEnhanceLow = 0x5A8,
        /// <summary>
        /// This three-level run is 0x5A8 to 0x5AA (1448 to 1450), right after the last sync mode at
        /// 1447.
        /// </summary>
        HPEnhanceMedium,
        HPEnhanceHigh,

        // Sanitation Log
        SanitationLogTablPointer = 0x5AB,
        /// <summary>
        /// Sanitation log entries are 1451 to 1453. ResetSanitizationMenu is written as 0x5AE
        /// (1454), which equals the next implicit value.
        /// </summary>
        SanitationLogGetData,
        SanitationLogSetData,
        ResetSanitizationMenu = 0x5AE,

        // FPS_Limiter
        CurrentFPSOff = 0x5AF,
        /// <summary>
        /// FPS limiter values run from CurrentFPSOff 1455 to ResetFPSLocationMenu 1460.
        /// </summary>
        CurrentFPSOn,
        HotKeyToggleFPSOnOff,
        ResetFPSMenu,
        ResetFPSColorMenu,
        ResetFPSLocationMenu,

        // Non static color - HaloGaming
        StaticColorOff = 0x13DF,
        /// <summary>
        /// StaticColorOff and StaticColorOn are 5087 and 5088, and the Zone 2 pair is 5090 and
        /// 5091. The 5089 between them is ToggleMessageTimerRestart.
        /// </summary>
        StaticColorOn,
        Zone2StaticColorOff = 0x13E2,
        Zone2StaticColorOn,

        /// <summary>
        /// Text colors run from WhiteText 1461 to BlackText 1469, while HXRedText sits at 0x13AF
        /// (5039).
        /// </summary>
        WhiteText = 0x5B5,
        RedText,
        GreenText,
        BlueText,
        YellowText,
        PurpleText,
        LightBlueText,
        OrangeText,
        BlackText,
        HXRedText = 0x13AF,

        /// <summary>
        /// The corner positions are TopLeft 1470, TopRight 1471, BottomLeft 1472 and BottomRight
        /// 1473.
        /// </summary>
        TopLeft = 0x5BE,
        TopRight,
        BottomLeft,
        BottomRight,

        // Message Timer
        MessageTimerOff = 0x5C2,
        /// <summary>
        /// Message timer values run from MessageTimerOff 1474 to OpenMessageTimerOSDMenuwindow
        /// 1491. Message1 to Message5 are 1485 to 1489, so message n is 1484 + n.
        /// </summary>
        MessageTimerOn,
        ResetMessageTimerMenu,
        ResetMessageTimerMessageMenu,
        ResetMessageTimerColorMenu,
        ResetMessageTimerLocationMenu,
        SpeedrunTimerSelected,
        CountdownTimerSelected,
        StartRestartTimer,
        PauseStopTimer,
        ResetTimer,
        Message1,
        Message2,
        Message3,
        Message4,
        Message5,
        ToggleMessageTimeronoff,
        OpenMessageTimerOSDMenuwindow,
        ToggleMessageTimerRestart = 0x13E1,

        /// <summary>
        /// Timer text colors repeat the WhiteText order 31 values higher, from
        /// CurrentTimerWhiteText 1492 to CurrentTimerBlackText 1500. The red variant sits at 0x13BC
        /// (5052).
        /// </summary>
        CurrentTimerWhiteText = 0x5D4,
        CurrentTimerRedText,
        CurrentTimerGreenText,
        CurrentTimerBlueText,
        CurrentTimerYellowText,
        CurrentTimerPurpleText,
        CurrentTimerLightBlueText,
        CurrentTimerOrangeText,
        CurrentTimerBlackText,
        CurrentTimerHXRedText = 0x13BC,

        /// <summary>
        /// Timer corners repeat the TopLeft order at 1501 to 1504, also 31 above the plain corner
        /// values.
        /// </summary>
        CurrentTimerTopLeft = 0x5DD,
        CurrentTimerTopRight,
        CurrentTimerBottomLeft,
        CurrentTimerBottomRight,

        // timer messages
        OneMinute,
        /// <summary>
        /// The durations count on from OneMinute at 1505, but the steps are uneven. One to five
        /// minutes are 1505 to 1509, then five-minute steps run from TenMinutes 1510 to
        /// HundredAndTwentyMinutes 1532. The checkbox entries and TimerClock follow, ending at
        /// 1535.
        /// </summary>
        TwoMinutes,
        ThreeMinutes,
        FourMinutes,
        FiveMinutes,
        TenMinutes,
        FifteenMinutes,
        TwentyMinutes,
        TwentyFiveMinutes,
        ThirtyMinutes,
        ThirtyFiveMinutes,
        FortyMinutes,
        FortyFiveMinutes,
        FiftyMinutes,
        FiftyFiveMinutes,
        SixtyMinutes,
        SixtyFiveMinutes,
        SeventyMinutes,
        SeventyFiveMinutes,
        EightyMinutes,
        EightyFiveMinutes,
        NinetyMinutes,
        NinetyFiveMinutes,
        HundredMinutes,
        HundredAndFiveMinutes,
        HundredAndTenMinutes,
        HundredAndFifteenMinutes,
        HundredAndTwentyMinutes,
        SelectCheckTimerCheckbox,
        DeselectUncheckTimerCheckbox,
        TimerClock,

        // Crosshair
        CrosshairOff = 0x600,
        /// <summary>
        /// Crosshair controls run from CrosshairOff 1536 to ResetCrosshairLocationMenu 1544. The
        /// value 1545 is unused before White at 0x60A.
        /// </summary>
        CrosshairOn,
        HotKeyToggleCrosshairOnOff,
        HotKeyCycleThruMenuOptionsInOrder,
        HotKeyOpenCrosshairMenu,
        ResetCrosshairMenu,
        ResetCrosshairConfigureMenu,
        ResetCrosshairColorMenu,
        ResetCrosshairLocationMenu,

        /// <summary>
        /// DisableCrosshairStorage is 0xBF7 (3063), one past PrivacyLevel10.
        /// </summary>
        DisableCrosshairStorage = 0xBF7,

        /// <summary>
        /// White to Cyan take 1546 to 1552. Purple resets the count to 0x6DF, so Purple through
        /// DynamicCrosshairMode take 1759 to 1764, right after MicrophoneModePersonal at 1758.
        /// </summary>
        White = 0x60A,
        Red,
        Green,
        Blue,
        Yellow,
        Magenta,
        Cyan,
        Purple = 0x6DF,
        LightBlue,
        Orange,
        Black,
        HXRed,
        DynamicCrosshairMode,

        // Crosshair Dynamic, Option  1
        NoCrosshairOptionsSelected = 0x613,
        /// <summary>
        /// The options form a bit set added to NoCrosshairOptionsSelected (0x613, 1555), where
        /// option k adds 2 to the power k-1. Option135 is 1555 + 1 + 4 + 16 = 1576, and
        /// Option123456 is 1555 + 63 = 1618. The mapping holds only while the names stay in this
        /// binary order with nothing inserted.
        /// </summary>
        Option1Only,
        Option2Only,
        Option12,
        Option3Only,
        Option13,
        Option23,
        Option123,
        Option4Only,
        Option14,
        Option24,
        Option124,
        Option34,
        Option134,
        Option234,
        Option1234,
        Option5Only,
        Option15,
        Option25,
        Option125,
        Option35,
        Option135,
        Option235,
        Option1235,
        Option45,
        Option145,
        Option245,
        Option1245,
        Option345,
        Option1345,
        Option2345,
        Option12345,
        Option6Only,
        Option16,
        Option26,
        Option126,
        Option36,
        Option136,
        Option236,
        Option1236,
        Option46,
        Option146,
        Option246,
        Option1246,
        Option346,
        Option1346,
        Option2346,
        Option12346,
        Option56,
        Option156,
        Option256,
        Option1256,
        Option356,
        Option1356,
        Option2356,
        Option12356,
        Option456,
        Option1456,
        Option2456,
        Option12456,
        Option3456,
        Option13456,
        Option23456,
        Option123456,


        /// <summary>
        /// MarkerOff continues the count at 1619 after Option123456. The marker, safe area, thirds,
        /// aspect ratio and TTS entries then run without a break to TTSToggleOnOff at 1641.
        /// </summary>
        MarkerOff,
        MarkerOn,
        EBUR95CaptionSafeAreaOn,
        EBUR95CaptionSafeAreaOff,
        EBUR95SafeAreaOn,
        EBUR95SafeAreaOff,
        CenterCrosshairOff,
        CenterCrosshairOn,
        ThirdsOff,
        ThirdsOn,
        AspectRatioOff,
        AspectRatio1851On,
        AspectRatio2391On,
        RGBDownStreamResetMenuToUnityValues,
        TTSOff,
        TTSOn,
        TTSLow,
        TTSMedium,
        TTSHigh,
        TTSMax,
        TTSAttached,
        TTSNotAttached,
        TTSToggleOnOff,

        // *** 2nd button values
        SinglePowerOff,
        /// <summary>
        /// The single power entries are 1642 to 1645. HotPlugInitiateOn is written out as 1646,
        /// between them and BlackBoxOff.
        /// </summary>
        SinglePowerAllUSBC,
        SinglePowerUSBC1,
        SinglePowerUSBC2,

        /// <summary>
        /// BlackBoxOff is 0x66F (1647) and BlackBoxOn 1648. PointerAddress takes 1649, and the
        /// weekday run Sunday to Saturday follows from 1650.
        /// </summary>
        BlackBoxOff = 0x66F,
        BlackBoxOn,

        PointerAddress,

        /// <summary>
        /// Input switch timings are 1428 to 1432, so the value rises as the seconds fall. They end
        /// right before ResponseTimeOff at 1433.
        /// </summary>
        InputSwitchTwentySeconds = 0x594,
        InputSwitchFifteenSeconds,
        InputSwitchTenSeconds,
        InputSwitchFiveSeconds,
        InputSwitchThreeSeconds,

        /// <summary>
        /// HotPlugInitiateOff (0x55E, 1374) and HotPlugInitiateOn (0x66E, 1646) are 272 apart, so
        /// neither can be found from the other by adding one.
        /// </summary>
        HotPlugInitiateOff = 0x55E,
        HotPlugInitiateOn = 0x66E,

        // Miracast
        MiracastOffdisable = 0x3A0,
        /// <summary>
        /// These three values are 928 to 930, in off, on, reset order.
        /// </summary>
        MiracastOnenable,
        MiracastReset,

        // WebCam
        WebCamOffdisable = 0x3A3,
        /// <summary>
        /// The webcam pair is 931 and 932 and the card reader pair 933 and 934, continuing the
        /// 0x3xx block.
        /// </summary>
        WebCamOnenable,

        // CardReader
        CardReaderOffdisable = 0x3A5,
        CardReaderOnenable,

        // SureView
        SureViewprivacyOff = 0x3A7,
        /// <summary>
        /// This off/on pair is 935 and 936, and its toggle is written out at 0x48C (1164).
        /// </summary>
        SureViewsharingOn,
        ToggleSureViewOnOff = 0x48C,

        // Privacy filter
        PrivacyLevel1 = 0xBED,
        /// <summary>
        /// Privacy levels run from 0xBED (3053) to 3062, so level n is 3052 + n.
        /// </summary>
        PrivacyLevel2,
        PrivacyLevel3,
        PrivacyLevel4,
        PrivacyLevel5,
        PrivacyLevel6,
        PrivacyLevel7,
        PrivacyLevel8,
        PrivacyLevel9,
        PrivacyLevel10,

        // Power Button
        PowerButtonDisabled = 0xBF9,
        /// <summary>
        /// The power button pair is 3065 for disabled and 3066 for enabled; 3064 is unused.
        /// </summary>
        PowerButtonEnabled,

        // MPRT Clarity
        MPRTOff = 0xBFB,
        /// <summary>
        /// The MPRT run starts at 0xBFB (3067) with off, on and disabled. Levels 1 to 6 are 3070 to
        /// 3075 and the reset is 3076. The signed steps -3 to 3 are 3077 to 3083 (MPRT0 is 3080),
        /// and strobes 1 to 6 are 3084 to 3089.
        /// </summary>
        MPRTOn,
        MPRTDisabled,
        MPRTLevel1,
        MPRTLevel2,
        MPRTLevel3,
        MPRTLevel4,
        MPRTLevel5,
        MPRTLevel6,
        ResetMPRTMenu,
        MPRTMinus3,
        MPRTMinus2,
        MPRTMinus1,
        MPRT0,
        MPRT1,
        MPRT2,
        MPRT3,
        MPRTStrobe1,
        MPRTStrobe2,
        MPRTStrobe3,
        MPRTStrobe4,
        MPRTStrobe5,
        MPRTStrobe6,

        // Edge Enhancement
        EdgeEnhancementOff = 0xC12,
        /// <summary>
        /// Edge enhancement off and on are 3090 and 3091, directly after the last strobe.
        /// </summary>
        EdgeEnhancementOn,

        // OLED
        OLEDStaticScreenOff = 0x13BE,
        /// <summary>
        /// OLEDStaticScreenOn is 0x13B0 (5040) and OLEDStaticScreenOff is 0x13BE (5054), so this
        /// pair's off value is the higher one. The detection pairs follow On at 5041 to 5044.
        /// </summary>
        OLEDStaticScreenOn = 0x13B0,
        OLEDLowerThirdDetectionOff,
        OLEDLowerThirdDetectionOn,
        OLEDLetterboxSplitScreenDetectionOff,
        OLEDLetterboxSplitScreenDetectionOn,

        // Shadow Boost
        ShadowBoostModeOff = 0xC14,
        /// <summary>
        /// The shadow boost, parental control, over clock, ULMB and adaptive contrast pairs run
        /// consecutively from 3092 to 3101, each with off first and on one higher.
        /// </summary>
        ShadowBoostModeOn,

        // Parental Control
        ParentalControlOff = 0xC16,
        ParentalControlsOn,

        // Over Clock
        OverClockOff = 0xC18,
        OverClockOn,

        // ULMB
        ULMBOff = 0xC1A,
        ULMBOn,

        // Adaptive Contrast
        AdaptiveContrastOff = 0xC1C,
        AdaptiveContrastOn,

        // Dark Boost
        DarkBoostOff = 0xC1E,
        /// <summary>
        /// Dark boost off is 3102 and levels 1 to 4 are 3103 to 3106, so level n is 3102 + n.
        /// </summary>
        DarkBoostLevel1,
        DarkBoostLevel2,
        DarkBoostLevel3,
        DarkBoostLevel4,

        // DPDeepSleep
        DPDeepSleepoff = 0xC23,
        /// <summary>
        /// The deep sleep pairs are 3107/3108 and 3109/3110, off first, with written starts at
        /// 0xC23 and 0xC25.
        /// </summary>
        DPDeepSleepOn,

        // HDMIDeepSleep
        HDMIDeepSleepOff = 0xC25,
        HDMIDeepSleepOn,

        #region Menu

        // Custom logo
        CustomLogoSupport = 0x3A9,
        /// <summary>
        /// Custom logo entries are 937 and 938. The power delivery pair and
        /// InitiateHotPlugDetectfunction follow at 939 to 941.
        /// </summary>
        CustomLogoAddress,

        // Power Delivery
        PowerDeliveryOff = 0x3AB,
        PowerDeliveryOn,

        InitiateHotPlugDetectfunction,

        // Auto Sleep mode
        AutoSleepModeOff = 0x3AE,
        AutoSleepModeOn,

        /// <summary>
        /// The power-on recall pair is 944 and 945. The PIP on/off and mode selectors follow from
        /// 0x3B2 (946) to SelectPIPModeQuadPIP at 950.
        /// </summary>
        SetPowerOnRecallOff = 0x3B0,
        SetPowerOnRecallOn,

        // PIP
        TurnPIPPBPQPIPOff = 0x3B2,
        TurnPIPPBPQPIPOn,
        SelectPIPModePIP,
        SelectPIPModePBP,
        SelectPIPModeQuadPIP,

        /// <summary>
        /// PIP size has three separate runs. Default to reset are 951 to 954, and enlarge and
        /// reduce are 0x48D and 0x48E (1165, 1166). PIPSizeStep0 to PIPSizeStep7 are 1749 to 1756,
        /// so step n is 1749 + n.
        /// </summary>
        PIPSizeDefault = 0x3B7,
        PIPSizeMinimum,
        PIPSizeMaximum,
        PIPSizeReset,
        PIPSizeEnlarge = 0x48D,
        PIPSizeReduce,
        PIPSizeStep0 = 0x6D5,
        PIPSizeStep1,
        PIPSizeStep2,
        PIPSizeStep3,
        PIPSizeStep4,
        PIPSizeStep5,
        PIPSizeStep6,
        PIPSizeStep7,

        /// <summary>
        /// PIP positions are 955 to 959. The toggle, reset and open entries below continue at 0x3C0
        /// (960) to 962 with no gap.
        /// </summary>
        PIPPositionTopLeft = 0x3BB,
        PIPPositionTopRight,
        PIPPositionBottomLeft,
        PIPPositionBottomRight,
        PIPPositionReset,

        TogglePIPPrimarySecondaryinputs = 0x3C0,
        ResetALLPIPsettingsPIPmenureset,
        OpenPIPOSDmenu,

        // Set Sleep Timer (Power Save Timer)
        SetSleepTimerOff = 0x3C3,
        SetSleepTimerOn,

        /// <summary>
        /// The sleep timer values use two ranges. InitiateSleepNowfunction (965), the current hour
        /// (966), and the set hour and minute (967, 968) are in the 0x3xx block. The current minute
        /// is at 0x48F (1167), and the on-time hour, on-time minute and reset are 1168 to 1170.
        /// </summary>
        InitiateSleepNowfunction = 0x3C5,
        SetSleepTimerCurrentTimeValueHH,
        SetSleepTimerCurrentTimeValueMM = 0x48F,
        SetSleepTimeValueHH = 0x3C7,
        SetSleepTimeValueMM = 0x3C8,
        SetSleepTimerONTimeValueHH = 0x490,
        SetSleepTimerONTimeValueMM = 0x491,
        ResetAllSleepTimerFunctions = 0x492,

        // Set Power Off Timer (Power Save Timer off)
        SetPowerOffTimerOff = 0x3C9,
        /// <summary>
        /// Power off timer off, on, current hour and current minute are 969 to 972. The set hour
        /// and minute are 1171 and 1172, and the shared current time is 0x3CD (973).
        /// </summary>
        SetPowerOffTimerOn,
        SetPowerOffTimerCurrentTimeValueHH,
        SetPowerOffTimerCurrentTimeValueMM,
        SetPowerOffTimeValueHH = 0x493,
        SetPowerOffTimeValueMM = 0x494,
        SetSTPOTimersSharedCurrentTime = 0x3CD,

        // ScreenConditioner
        SetScreenConditionerOff = 0x3CE,
        /// <summary>
        /// Screen conditioner off, on and start are 974 to 976 and the image options 977 to 980.
        /// The no-signal pair and the menu reset take 981 to 983.
        /// </summary>
        SetScreenConditionerOn,
        StartScreenConditioner,

        SelectImageCycleoption = 0x3D1,
        SelectImageSweepoption,
        SelectFullWhiteoption,
        SelectRandomizePixelsoption,

        SetNoSignalActivationOff = 0x3D5,
        SetNoSignalActivationOn,
        ResetScreenConditionermenu,

        // Set Daily Timer
        SetDailyTimerOff = 0x3D8,
        /// <summary>
        /// The daily timer is 984/985 and dark screen mode 986/987; 988 is unused.
        /// </summary>
        SetDailyTimerOn,

        // Set Dark Screen mode
        SetDarkScreenModeOff = 0x3DA,
        SetDarkScreenModeOn,

        // Days
        Sunday = 0x672,
        /// <summary>
        /// Sunday to Saturday are 1650 to 1656, so day d counted from Sunday = 0 is 1650 + d. The
        /// day on/off pairs further down follow a different layout.
        /// </summary>
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,

        // 24 hr values
        SetCurrentTimevalue = 0x3DD,
        SetOffTimevalueHH,
        /// <summary>
        /// SetCurrentTimevalue (989), SetOffTimevalueHH (990) and ContinueAfterInterruptvalue (991)
        /// are in the 0x3xx block, while SetOffTimevalueMM is at 0x495 (1173).
        /// </summary>
        SetOffTimevalueMM = 0x495,
        ContinueAfterInterruptvalue = 0x3DF,

        /// <summary>
        /// Gamma curve entries are 0x3E0 to 0x3E7 (992 to 999), ending right before HDROff at
        /// 0x3E8.
        /// </summary>
        Gammapanelnative = 0x3E0,
        Gamma18,
        Gamma20,
        Gamma22,
        Gamma24,
        GammaBT1886,
        GammaST2086PQ,
        Gamma2084PQclip,

        /// <summary>
        /// Menu resets run from ResetGamingMenu (0x496, 1174) to MasterReset at 1184. A second
        /// block runs from ResetColorMatchMenu (0x13B5, 5045) to ResetSystemMenu at 5050.
        /// </summary>
        ResetGamingMenu = 0x496,
        ResetSettingsMenu,
        ResetImageMenu,
        ResetInputMenu,
        ResetPowerMenu,
        ResetMenuOSDMenu,
        ResetAudioMenu,
        ResetManagementMenu,
        ResetUSBConfigurationMenu,
        ResetBrightnessMenu,
        MasterReset,
        ResetColorMatchMenu = 0x13B5,
        ResetAccessibilityMenu,
        ResetUSBCPowerSharingMenu,
        ResetPictureMenu,
        ResetEnergyMenu,
        ResetSystemMenu,

        ExitMainMenuorAllMenus = 0x55F,

        #endregion

        /// <summary>
        /// HDROff and HDROn are 1000 and 1001. HDRAuto and the next two clipping levels are 1657 to
        /// 1659, the full-white level is 1710, and the three numbered clipping levels are 5036 to
        /// 5038.
        /// </summary>
        HDROff = 0x3E8,
        HDROn,
        HDRAuto = 0x679,
        HDRClippingLevel3PBox,
        HDRClippingLevel10PBox,
        HDRClippingLevelFullWhite = 0x6AE,
        HDRClippingLevel1300_3PBox = 0x13AC,
        HDRClippingLevel500_10PBox = 0x13AD,
        HDRClippingLevel300_FullWhite = 0x13AE,

        // Bluetooth
        BluetoothOffdisable = 0x3EA,
        /// <summary>
        /// This block runs from 1002. BluetoothPenOnenable is written as 0x3ED (1005), the same as
        /// the implicit value, and the count continues without a break to CustomMode at 1029.
        /// </summary>
        BluetoothOnenable,
        BluetoothPenOffdisable,

        // Auto-update
        BluetoothPenOnenable = 0x3ED,
        FWAutoUpdateOffdisable,
        FWAutoUpdateOnenable,
        RGBGainAdjustDisabled,
        RGBGainAdjustEnabled,
        AudioFollowsVideoOffdisable,
        AudioFollowsVideoOnenable,
        PCAnalogAudioOffdisable,
        PCAnalogAudioOnenable,
        RGBBiasAdjustDisabled,
        RGBBiasAdjustEnabled,
        DPAudioOffdisable,
        DPAudioOnenable,
        HDMIAudioOffdisable,
        HDMIAudioOnenable,
        USBCAudioOffdisable,
        USBCAudioOnenable,
        StereoOffdisable,
        StereoOnenable,
        BangOlufsenOffdisable,
        BangOlufsenOnenable,
        PowerSaverMode,
        PerformanceMode,
        BalancedMode,
        CustomMode,

        // DisplayPort
        DisplayPort11 = 0x4A1,
        /// <summary>
        /// The version entries are 0x4A1 to 0x4A4 (1185 to 1188). DisplayPortModeAuto and
        /// DisplayPort21 are at 1376 and 1377.
        /// </summary>
        DisplayPort12,
        DisplayPort14,
        DisplayPort20,
        DisplayPortModeAuto = 0x560,
        DisplayPort21,

        // ScreenSaver
        ScreenSaverOff = 0x4A5,
        ScreenSaverOn,

        // USB speed
        USB3840216060HzUSB20 = 0x4A7,
        /// <summary>
        /// The first two USB bandwidth entries are 1191 and 1192, and the rest run from 0x699 to
        /// 0x6A3 (1689 to 1699). USBCAUTO is 1700, USBCVIDEOUSB32 is 1709 and USBCVIDEOUSB31 is
        /// 5053, so the USB-C video entries are not in one range.
        /// </summary>
        USB3840216030HzUSB30,

        USB2560144060HzUSB20 = 0x699,
        USB2560144060HzUSB30,
        USB34401440100HzUSB20,
        USB3440144060HzUSB30,
        USB1920120060HzUSB20,
        USB1920120060HzUSB30,
        USBCVIDEOUSB20,
        USBCVIDEOUSB30,
        USB5120216060HzUSB20,
        USB5120216060HzUSB30,
        USB3840216060HzUSB30,
        USBCVIDEOUSB31 = 0x13BD,
        USBCAUTO = 0x6A4,
        USBCVIDEOUSB32 = 0x6AD,

        // Menu Size
        MenuSizeAuto = 0x4A9,
        MenuSizeNormal,
        MenuSizeLarge,

        /// <summary>
        /// The two menu position entries are 1196 and 1197, after the menu sizes at 1193 to 1195,
        /// so the implicit Off below is 1198.
        /// </summary>
        MenuHorizontalPosition3B003BFF = 0x4AC,
        MenuVerticalPosition3C003CFF,

        // Menu Translucency
        // - Off (same as decimal)
        Off,
        /// <summary>
        /// Level1 is 0x4AF (1199) and Level2 is 0x4E1 (1249). Level3 to Level7 are 1200 to 1204,
        /// which is Level1 + n - 2, so the levels are not ordered by value.
        /// </summary>
        Level1 = 0x4AF,
        Level2 = 0x4E1,
        Level3 = 0x4B0,
        Level4,
        Level5,
        Level6,
        Level7,

        /// <summary>
        /// MenuTimeout3E003EFF is 1205, and the auto rotation pair is 1206 and 1207.
        /// </summary>
        MenuTimeout3E003EFF = 0x4B5,

        AutoRotationOff = 0x4B6,
        AutoRotationOn,

        /// <summary>
        /// Rotations run Landscape0 1208, Portrait90 1209, LandscapeFlipped180 1210 and
        /// PortraitFlipped270 1211, so the value is 1208 + degrees / 90.
        /// </summary>
        Landscape0 = 0x4B8,
        Portrait90,
        LandscapeFlipped180,
        PortraitFlipped270,

        // Monitor status - Off (same as decimal 0)
        MonitorStatusOff = 0x4BD,
        /// <summary>
        /// MonitorStatusOff is 1213, one past MultiMonitorAlignColorLightBlue, and Top, Middle and
        /// Bottom are 1214 to 1216.
        /// </summary>
        Top,
        Middle,
        Bottom,

        // OSD Messages
        OSDMessagesColorPresetChange = 0x4C1,
        /// <summary>
        /// These selectors run from 0x4C1 to 0x4C8 (1217 to 1224). The off/on pairs for the same
        /// messages are in the OSD Messages region starting at 0x10C8.
        /// </summary>
        OSDMessagesPowerOnLogo,
        OSDMessagesNoInputSignalWarning,
        OSDMessagesPowerModeMessage,
        OSDMessagesPowerModeChange,
        OSDMessagesUSBHostDetection,
        OSDMessagesConfirmUSBHostSwitch,
        OSDMessagesUSBHostSelected,

        /// <summary>
        /// USB host entries are 1225 to 1228, with On before Off. User burn-in mode is 1229 and
        /// 1230.
        /// </summary>
        AutoUSBHostisOn = 0x4C9,
        AutoUSBHostisOff,
        SettoUSBCHost,
        SettoUSB30Host,

        UserBurninmodeOff = 0x4CD,
        UserBurningmodeOn,

        /// <summary>
        /// Quick brightness is 1231 to 1233 (off, on, toggle). Its quick-adjust open command is at
        /// 0x57F (1407).
        /// </summary>
        QuickBrightnessmodeOff = 0x4CF,
        QuickBrightnessmodeOn,
        ToggleQuickBrightnessmodeOnOff,

        // Open brightness menu (window) in Quick Adjust Mode
        OpenBrightnessMenuinQuickAdjustMode = 0x57F,

        /// <summary>
        /// Full-screen test colors run from FullScreenBlack 1234 to FullScreenBlue 1239. The
        /// pattern entries are at 0x580 to 0x582 (1408 to 1410).
        /// </summary>
        FullScreenBlack = 0x4D2,
        FullScreen50Gray,
        FullScreenWhite,
        FullScreenRed,
        FullScreenGreen,
        FullScreenBlue,

        FullFieldColorBars = 0x580,
        GrayscaleLinearRamp,
        Checkerboard,

        /// <summary>
        /// The pairing values are 1411 and 1412. The quick full trio is 1413 to 1415 and the quick
        /// restore trio 1416 to 1418, each in off, on, toggle order.
        /// </summary>
        SwiftPairingModeOff = 0x583,
        StartSwiftPairingOn,

        BrightnessQuickFullOff = 0x585,
        BrightnessQuickFullOn,
        ToggleBrightnessQuickFullOnOff,

        BrightnessQuickRestoreOff = 0x588,
        BrightnessQuickRestoreOn,
        ToggleBrightnessQuickRestoreOnOff,

        /// <summary>
        /// Anti-aliasing is 1240 to 1244 and the color blind values are 1245 to 1248. Level2 at
        /// 1249 fills the slot right after Tritanopia.
        /// </summary>
        AntiAliasingOff = 0x4D8,
        AntiAliasingOn,
        AntiAliasingLevel1,
        AntiAliasingLevel2,
        AntiAliasingLevel3,

        ColorBlindOff = 0x4DD,
        Protanopia,
        Deuteranopia,
        Tritanopia,

        // Gaming - LED control from DisplayControl Config SingleValue vs Conditional case
        Zone1CurrentStatusOff = 0x4E2,
        /// <summary>
        /// Zone 1 status entries run from 0x4E2 (1250) to ResetZone1LightingMenu at 1254.
        /// ResetHotAllZoneLightingMenus is at 0x13BB (5051).
        /// </summary>
        Zone1CurrentStatusOn,
        Zone1HotKeyToggleOnOff,
        ResetAllZoneLightingMenus,
        ResetZone1LightingMenu,
        ResetHotAllZoneLightingMenus = 0x13BB,

        Zone1ColorCycleOff = 0x4E7,
        Zone1ColorCycleOn,

        Zone1ScreenGlowOff = 0x4E9,
        Zone1ScreenGlowOn,

        /// <summary>
        /// BreathingOff and BreathingOn are 1260 and 1261, leaving 1259 unused after the screen
        /// glow pair at 1257 and 1258.
        /// </summary>
        BreathingOff = 0x4EC,
        BreathingOn,

        /// <summary>
        /// The Zone 1 breathing speeds are 1262, 1263 and 1264, and the task light pair follows at
        /// 1265 and 1266.
        /// </summary>
        Zone1BreathingSpeedSlow = 0x4EE,
        Zone1BreathingSpeedMedium,
        Zone1BreathingSpeedFast,

        Zone1TaskLightOff = 0x4F1,
        Zone1TaskLightOn,

        /// <summary>
        /// Static colors run from StaticMenuWhite 1267 to StaticMenuBlack 1276, with Custom placed
        /// before Black.
        /// </summary>
        StaticMenuWhite = 0x4F3,
        StaticMenuRed,
        StaticMenuGreen,
        StaticMenuBlue,
        StaticMenuYellow,
        StaticMenuPurple,
        StaticMenuLightBlue,
        StaticMenuOrange,
        StaticMenuCustom,
        StaticMenuBlack,

        /// <summary>
        /// RandomColorOff and RandomColorOn are 5113 and 5114, just after the Zone 2 pair at 5111
        /// and 5112.
        /// </summary>
        RandomColorOff = 0x13F9,
        RandomColorOn,

        /// <summary>
        /// The intervals from ten seconds to four hours are 1277 to 1288. The one, five and
        /// forty-five second entries are set at 0xBEA (3050 to 3052), so value order is not
        /// duration order.
        /// </summary>
        RandomMenuTenSeconds = 0x4FD,
        RandomMenuThirtySeconds,
        RandomMenuOneMinute,
        RandomMenuFiveMinutes,
        RandomMenuTenMinutes,
        RandomMenuTwentyMinutes,
        RandomMenuThirtyMinutes,
        RandomMenuFortyFiveMinutes,
        RandomMenuOneHour,
        RandomMenuTwoHours,
        RandomMenuThreeHours,
        RandomMenuFourHours,
        RandomMenuOneSecond = 0xBEA,
        RandomMenuFiveSecond,
        RandomMenuFortyFiveSecond,

        /// <summary>
        /// LED brightness off is 1289, and StepOne to StepTen are 1289 + n (StepFive is 1294).
        /// </summary>
        LEDBrightnessOff = 0x509,
        StepOne,
        StepTwo,
        StepThree,
        StepFour,
        StepFive,
        StepSix,
        StepSeven,
        StepEight,
        StepNine,
        StepTen,

        /// <summary>
        /// The apply-to-all pair is 1300 and 1301, between the Zone 1 and Zone 2 blocks.
        /// </summary>
        ApplytoAllZonesOff = 0x514,
        ApplytoAllZonesOn,

        /// <summary>
        /// Zone 2 status values are 1302 to 1305. Off, On and the toggle are 52 above their Zone 1
        /// counterparts. The reset is 51 above ResetZone1LightingMenu, because Zone 2 has no
        /// all-zones reset.
        /// </summary>
        Zone2CurrentStatusOff = 0x516,
        Zone2CurrentStatusOn,
        Zone2HotKeyToggleOnOff,
        ResetZone2LightingMenu,

        Zone2ColorCycleOff = 0x51A,
        Zone2ColorCycleOn,

        Zone2ScreenGlowOff = 0x51C,
        Zone2ScreenGlowOn,

        /// <summary>
        /// From the color cycle pair on, each Zone 2 value is its Zone 1 counterpart plus 51.
        /// Zone2BreathingOff is 1311 against 1260, Zone2White 1318 against 1267, and
        /// Zone2LEDBrightnessOff 1340 against 1289. The lighting values end with the CopyZone1 pair
        /// at 1351 and 1352.
        /// </summary>
        Zone2BreathingOff = 0x51F,
        Zone2BreathingOn,

        Zone2BreathingSpeedSlow = 0x521,
        Zone2BreathingSpeedMedium,
        Zone2BreathingSpeedFast,

        Zone2TaskLightOff = 0x524,
        Zone2TaskLightOn,

        Zone2White = 0x526,
        Zone2Red,
        Zone2Green,
        Zone2Blue,
        Zone2Yellow,
        Zone2Purple,
        Zone2LightBlue,
        Zone2Orange,
        Zone2Custom,
        Zone2Black,

        Zone2RandomColorOff = 0x13F7,
        Zone2RandomColorOn,

        Zone2TenSeconds = 0x530,
        Zone2ThirtySeconds,
        Zone2OneMinute,
        Zone2FiveMinutes,
        Zone2TenMinutes,
        Zone2TwentyMinutes,
        Zone2ThirtyMinutes,
        Zone2FortyFiveMinutes,
        Zone2OneHour,
        Zone2TwoHours,
        Zone2ThreeHours,
        Zone2FourHours,
        /// <summary>
        /// Zone 2's short intervals are 0x13FB to 0x13FD (5115 to 5117), the highest values in the
        /// 0x13xx block.
        /// </summary>
        Zone2OneSecond = 0x13FB,
        Zone2FiveSecond,
        Zone2FortyFiveSecond,

        Zone2LEDBrightnessOff = 0x53C,
        Zone2StepOne,
        Zone2StepTwo,
        Zone2StepThree,
        Zone2StepFour,
        Zone2StepFive,
        Zone2StepSix,
        Zone2StepSeven,
        Zone2StepEight,
        Zone2StepNine,
        Zone2StepTen,


        CopyZone1Off = 0x547,
        CopyZone1On,

        // SecureSystem Control primarily for Enterprise models
        DisableOSD = 0xBB9,
        /// <summary>
        /// The OSD lock entries are 0xBB9 to 0xBBB (3001 to 3003), and the color mode run continues
        /// directly from 3004.
        /// </summary>
        EnableOSDButtons,
        DisableOSDButtons,


        #region CRB Color modes

        // CRB Color modees
        [Description("Full/Native")]
        FullNative = 0xBBC,
        /// <summary>
        /// Color modes run from FullNative 3004 without a break to Cinema 3030. Photo restarts at
        /// 0xBD8 (3032), leaving 3031 unused, and the run continues to LegacyLowBlueLight at 3049,
        /// just below RandomMenuOneSecond.
        /// </summary>
        sRGBD65,
        BT709D65,
        AdobeRGBD65,
        BT601,
        /// <summary>
        /// Only members with an attribute line above them carry text. P3D65 (3009) has one, while
        /// BT2020 (3010), EPD (3011) and DICOM (3014) do not.
        /// </summary>
        [Description("P3(D65)")]
        P3D65,
        BT2020,
        EPD,
        [Description("sRGB(D50)")]
        sRGBD50,
        [Description("Adobe RGB(D50)")]
        AdobeRGBD50,
        DICOM,
        [Description("Custom1")]
        SDRCustom1,
        [Description("Custom2")]
        SDRCustom2,
        [Description("Custom3")]
        SDRCustom3,
        [Description("Custom4")]
        SDRCustom4,
        [Description("Custom5")]
        SDRCustom5,
        [Description("Low Blue Light")]
        SDRLowBlueLight,
        Reading,
        Night,
        Warm,
        Cool,
        Neutral,
        Standard,
        Gaming,
        Vivid,
        Movie,
        Cinema,
        Photo = 0xBD8,
        HPEnhance,
        CustomRGB,
        DesignforwebsRGBD65,
        DesignforprintsRGBD50,
        PhotographyP3D65,
        HDvideoBT709,
        GameRemasterMode,
        ColorMatch,
        Racing,
        GSYNCEsports,
        Text,
        Custom,

        /// <summary>
        /// MovieorCinema is 3045, LegacyPhoto 3046 and LegacyGaming 3047. Their texts also appear
        /// on earlier members such as ColorPresetGaming, so the same text can map to more than one
        /// member.
        /// </summary>
        [Description("Movie or Cinema")]
        MovieorCinema,
        [Description("Photo")]
        LegacyPhoto,
        [Description("Gaming")]
        LegacyGaming,
        [Description("IXVEVO Enhance+")]
        LegacyHPEnhancePlus,
        [Description("Low Blue Light")]
        LegacyLowBlueLight,
        /// <summary>
        /// LegacyReading restarts at 0xC80 (3200) and LegacyNight is 3201. The next entry restarts
        /// at 0xC83 (3203), leaving 3202 unused. UserCalib1 to UserCalib16 are 3208 to 3223, so
        /// calibration n is 3207 + n, and DisplayP3 is 3224.
        /// </summary>
        [Description("Reading")]
        LegacyReading = 0xC80,
        [Description("Night")]
        LegacyNight,
        [Description("Technicolor")]
        LegacyTechnicolor = 0xC83,
        [Description("Multimedia")]
        LegacyMultimedia,
        [Description("Warm")]
        LegacyWarm,
        [Description("Neutral or Standard")]
        LegacyNeutralorStandard,
        [Description("Cool")]
        LegacyCool,
        UserCalib1,
        UserCalib2,
        UserCalib3,
        UserCalib4,
        UserCalib5,
        UserCalib6,
        UserCalib7,
        UserCalib8,
        UserCalib9,
        UserCalib10,
        UserCalib11,
        UserCalib12,
        UserCalib13,
        UserCalib14,
        UserCalib15,
        UserCalib16,
        DisplayP3,
        /// <summary>
        /// SRGB and BT709 are fixed at 3229 and 3230, while ECO to RTS, listed after them, are 3225
        /// to 3228. Sports resumes at 3231, and the run ends at HLG, 3234. A member added after
        /// BT709 without an initializer would take 3231, the value of Sports.
        /// </summary>
        SRGB = 0xC9D,
        BT709,
        ECO = 0xC99,
        FPS,
        RPG,
        RTS,
        Sports = 0xC9F,
        ITURBT2100,
        PQ2084HDR10,
        HLG,

        // color gamut test features
        ShowBlueChannelOnly = 0x1855,
        /// <summary>
        /// The blue channel test pair is 0x1855 and 0x1856 (6229, 6230), the highest values apart
        /// from OSDOpen.
        /// </summary>
        ShowBlueChannelOnlyOff,

        #endregion CRB Color modes

        #region Aspect Ratio Mode

        /// <summary>
        /// Fill modes run from 0x41A (1050) to FillToTopAndSide at 1059. PixelForPixel to
        /// FillTo3By4 are at 0x13BF to 0x13C2 (5055 to 5058).
        /// </summary>
        FillToSourceAspectRatio = 0x41A,
        FillToScreenWidth,
        FillToScreenHeight,
        FillTo16By9,
        Fillto1Point85By1,
        FillTo2Point39By1,
        FillTo4By3,
        FillTo21By9,
        FillTo32By9,
        FillToTopAndSide,

        PixelForPixel = 0x13BF,
        True2kPixelMapping,
        FillToScreen,
        FillTo3By4,

        TruePixelScalingOff = 0x424,
        TruePixelScalingOn,

        #endregion Aspect Ratio Mode

        #region Video Level

        ForceLimitedRange = 0x426,
        ForceFullRange,
        VideoLevelAuto,
        /// <summary>
        /// ContentControlled is 0x58C (1420), apart from the 1062 to 1064 video level entries above
        /// it. TruePixelScaling off and on are 1060 and 1061.
        /// </summary>
        ContentControlled = 0x58C,

        #endregion Video Level

        #region Display Port 1 Color mode

        /// <summary>
        /// The per-input color mode blocks start here at 0x429 (1065). Offsets 0 to 5 name the same
        /// entries in every block, so HDMI1Desktop2 is 1085 + 1 = 1086.
        /// </summary>
        DisplayPort1Desktop1 = 0x429,
        DisplayPort1Desktop2,
        DisplayPort1Laptop,
        DisplayPort1WindowsSystem,
        DisplayPort1LinuxSystem,
        DisplayPort1macOSSystem,
        DisplayPort1Master,
        DisplayPort1Playback,
        DisplayPort1Client,
        DisplayPort1UserCustom,

        #endregion Desktop 1 or Desktop 2

        #region Color mode - Client1

        /// <summary>
        /// In this block UserCustom comes before Master, Playback and Client.
        /// DisplayPort2UserCustom is therefore offset 6 (1081), while DisplayPort1UserCustom is
        /// offset 9 (1074), so these names do not share one offset.
        /// </summary>
        DisplayPort2Desktop1 = 0x433,
        DisplayPort2Desktop2,
        DisplayPort2Laptop,
        DisplayPort2WindowsSystem,
        DisplayPort2LinuxSystem,
        DisplayPort2macOSSystem,
        DisplayPort2UserCustom,
        DisplayPort2Master,
        DisplayPort2Playback,
        DisplayPort2Client,

        #endregion Desktop 1 or Desktop 2

        #region Color mode - HDMI 1

        /// <summary>
        /// The HDMI1 and HDMI2 blocks follow the DisplayPort1 order with ten entries each, starting
        /// at 1085 and 1095.
        /// </summary>
        HDMI1Desktop1 = 0x43D,
        HDMI1Desktop2,
        HDMI1Laptop,
        HDMI1WindowsSystem,
        HDMI1LinuxSystem,
        HDMI1macOSSystem,
        HDMI1Master,
        HDMI1Playback,
        HDMI1Client,
        HDMI1UserCustom,

        #endregion Color mode - HDMI 1

        #region Color mode - HDMI 2

        HDMI2Desktop1 = 0x447,
        HDMI2Desktop2,
        HDMI2Laptop,
        HDMI2WindowsSystem,
        HDMI2LinuxSystem,
        HDMI2macOSSystem,
        HDMI2Master,
        HDMI2Playback,
        HDMI2Client,
        HDMI2UserCustom,

        #endregion Color mode - HDMI 2

        #region Color mode - HDMI 3

        /// <summary>
        /// The HDMI3 block has only seven entries, 0x451 to 0x457 (1105 to 1111), ending with
        /// UserCustom.
        /// </summary>
        HDMI3Desktop1 = 0x451,
        HDMI3Desktop2,
        HDMI3Laptop,
        HDMI3WindowsSystem,
        HDMI3LinuxSystem,
        HDMI3macOSSystem,
        HDMI3UserCustom,

        #endregion Color mode - HDMI 3


        #region Color mode - USBC 1

        /// <summary>
        /// The USB-C blocks have nine entries each, starting at 1112 and 1121. Offsets 6 and 7 name
        /// device types, and UserCustom is offset 8.
        /// </summary>
        USBC1Desktop1 = 0x458,
        USBC1Desktop2,
        USBC1Laptop,
        USBC1WindowsSystem,
        USBC1LinuxSystem,
        USBC1macOSSystem,
        USBC1AndroidDevice,
        USBC1IOSDevice,
        USBC1UserCustom,

        #endregion Color mode - USBC 1

        #region Color mode - USBC 2

        USBC2Desktop1 = 0x461,
        USBC2Desktop2,
        USBC2Laptop,
        USBC2WindowsSystem,
        USBC2LinuxSystem,
        USBC2macOSSystem,
        USBC2AndroidDevice,
        USBC2IOSDevice,
        USBC2UserCustom,

        #endregion Color mode - USBC 2

        // KVM
        KVMSettingStatusOn = 0x1018,
        /// <summary>
        /// KVMSettingStatusOn is 0x1018 (4120) and Off is 4121, with On first.
        /// </summary>
        KVMSettingStatusOff,

        /// <summary>
        /// USB detection values are 1130 to 1133: auto detect, then one value for each port.
        /// </summary>
        KVMSettingUSBAutoDetect = 0x46A,
        KVMSettingUseUSB1Only,
        KVMSettingUseUSB2Only,
        KVMSettingUseUSB3Only,

        KVMSettingBindUSBPortstoSpecificInput = 0x46E,
        /// <summary>
        /// The bindings form a 3 by 7 table: value = 1135 + 7 times (USB port - 1) + input index.
        /// The inputs are indexed in the order DisplayPort1, DisplayPort2, HDMI1, HDMI2, HDMI3,
        /// USBC1, USBC2. BindUSB2toHDMI1 is 1135 + 7 + 2 = 1144, and the three switch entries
        /// follow at 1156 to 1158.
        /// </summary>
        BindUSB1toDisplayPort1,
        BindUSB1toDisplayPort2,
        BindUSB1toHDMI1,
        BindUSB1toHDMI2,
        BindUSB1toHDMI3,
        BindUSB1toUSBC1,
        BindUSB1toUSBC2,
        BindUSB2toDisplayPort1,
        BindUSB2toDisplayPort2,
        BindUSB2toHDMI1,
        BindUSB2toHDMI2,
        BindUSB2toHDMI3,
        BindUSB2toUSBC1,
        BindUSB2toUSBC2,
        BindUSB3toDisplayPort1,
        BindUSB3toDisplayPort2,
        BindUSB3toHDMI1,
        BindUSB3toHDMI2,
        BindUSB3toHDMI3,
        BindUSB3toUSBC1,
        BindUSB3toUSBC2,
        SwitchInputtoUSB1Binding,
        SwitchInputtoUSB2Binding,
        SwitchInputtoUSB3Binding,

        // USB C Input State.(PD)
        PersistenUSBCInputStateOff = 0x67C,
        PersistenUSBCInputStateOn,

        // Auto Off Timer
        SundayOn = 0x13EC,
        /// <summary>
        /// SundayOn is 0x13EC (5100) and SundayOff is 5101. Monday to Friday put Off at even values
        /// from 0x67E (1662), with On one higher. SaturdayOff is 1672, but SaturdayOn is 0x13AA
        /// (5034).
        /// </summary>
        SundayOff,

        MondayOff = 0x67E,
        MondayOn,

        TuesdayOff = 0x680,
        TuesdayOn,

        WednesdayOff = 0x682,
        WednesdayOn,

        ThursdayOff = 0x684,
        ThursdayOn,

        FridayOff = 0x686,
        FridayOn,

        SaturdayOff = 0x688,
        SaturdayOn = 0x13AA,

        // User Calib
        UserCalibDisabled = 0x689,
        /// <summary>
        /// User calibration disabled and enabled are 1673 and 1674, and the calibration report pair
        /// is 1675 and 1676.
        /// </summary>
        UserCalibEnabled,

        // Calibration
        CalibReportDisabled = 0x68B,
        CalibReportEnabled,

        // HDR Calibration
        HDRCalibEnable = 0x68D,
        /// <summary>
        /// HDRCalibEnable is 0x68D (1677) and HDRCalibDisable is 0x13AB (5035), so the two are not
        /// adjacent.
        /// </summary>
        HDRCalibDisable = 0x13AB,

        // AI Talk
        FaceAE = 0x692,

        // Use USB Audio Presets
        USBAudioPresets,
        /// <summary>
        /// FaceAE is 1682 and the two USB audio entries are 1683 and 1684. The values 1678 to 1681
        /// belong to the noise cancellation entries further down.
        /// </summary>
        USBNoiseCancellation,

        // IXVEVO AI webcam features
        AIWebCamAutoFramingOn = 0x6A5,
        /// <summary>
        /// The webcam feature pairs put On first and run from 0x6A5 (1701) to 1708. The microphone
        /// modes are at 0x6DD and 0x6DE (1757, 1758).
        /// </summary>
        AIWebCamAutoFramingOff,
        AIWebCamBGBlurOn,
        AIWebCamBGBlurOff,
        AIWebCamHDROn,
        AIWebCamHDROff,
        AINoiseCancellationOn,
        AINoiseCancellationOff,
        MicrophoneModeConference = 0x6DD,
        MicrophoneModePersonal,

        // Device Bridge File Transfer
        DeviceBridgeFileTransferOff = 0x695,
        /// <summary>
        /// File transfer is 1685/1686 and presence detection 1687/1688, both Off first, leading
        /// straight into the USB bandwidth run at 1689.
        /// </summary>
        DeviceBridgeFileTransferOn,

        // Presence Detection
        PresenceDetectionOff = 0x697,
        PresenceDetectionOn,

        #region IT Admin Settings

        /// <summary>
        /// The IT admin pairs go up in steps of two from 0x1004 (4100), with Enabled at the even
        /// value and Disabled one higher. They end at 4116/4117, with KVMSettingStatusOn at 4120.
        /// </summary>
        ITAdminSpeakerEnabled = 0x1004,
        ITAdminSpeakerDisabled,

        ITAdminPresenceDetectionEnabled = 0x1006,
        ITAdminPresenceDetectionDisabled,

        ITAdminEthernetPortStatusEnabled = 0x1008,
        ITAdminEthernetPortStatusDisabled,

        ITAdminUSBHubMenuEnabled = 0x100A,
        ITAdminUSBHubMenuDisabled,

        ITAdminDeviceBridgeFileTransferEnabled = 0x100C,
        ITAdminDeviceBridgeFileTransferDisabled,

        ITAdminDDCCIMenuStatusEnabled = 0x100E,
        ITAdminDDCCIMenuStatusDisabled,

        ITAdminMicrophoneStatusEnabled = 0x1010,
        ITAdminMicrophoneStatusDisabled,

        ITAdminAudioMenuStatusEnabled = 0x1012,
        ITAdminAudioMenuStatusDisabled,

        ITAdminWebCamEnabled = 0x1014,
        ITAdminWebCamDisabled,

        #endregion // IT Admin Settings

        #region OSD Messages

        /// <summary>
        /// The OSD message pairs start at 0x10C8 (4296), Off even and On odd, and end at 4334/4335.
        /// Pair k counted from 0 has Off = 4296 + 2k, so OSDMessagesPowerModeChangeOff (k = 4) is
        /// 4304.
        /// </summary>
        OSDMessagesColorPresetChangeOff = 0x10C8,
        OSDMessagesColorPresetChangeOn,

        OSDMessagesPowerOnLogoOff = 0x10CA,
        OSDMessagesPowerOnLogoOn,

        OSDMessagesNoInputSignalWarningOff = 0x10CC,
        OSDMessagesNoInputSignalWarningOn,

        OSDMessagesPowerModeMessageOff = 0x10CE,
        OSDMessagesPowerModeMessageOn,

        OSDMessagesPowerModeChangeOff = 0x10D0,
        OSDMessagesPowerModeChangeOn,

        OSDMessagesUSBHostDetectionOff = 0x10D2,
        OSDMessagesUSBHostDetectionOn,

        OSDMessagesUSBHostSelectionOff = 0x10D4,
        OSDMessagesUSBHostSelectionOn,

        OSDMessagesUSBHostEnabledOff = 0x10D6,
        OSDMessagesUSBHostEnabledOn,

        OSDMessagesUSBCMicrosoftOSMessagesOff = 0x10D8,
        OSDMessagesUSBCMicrosoftOSMessagesOn,

        OSDMessagesConfirmChangeMessageOff = 0x10DA,
        OSDMessagesConfirmChangeMessageOn,

        OSDMessagesUSBCAutoChangeOff = 0x10DC,
        OSDMessagesUSBCAutoChangeOn,

        OSDMessageWebcamMicOnOffStatusOff = 0x10DE,
        OSDMessageWebcamMicOnOffStatusOn,

        OSDMessagesOnscreenInputNameOff = 0x10E0,
        OSDMessagesOnscreenInputNameOn,

        OSDMessagesConfirmUSBPortChangeOff = 0x10E2,
        OSDMessagesConfirmUSBPortChangeOn,

        OSDMessagesOMENGearSwitchConfigChangeOff = 0x10E4,
        OSDMessagesOMENGearSwitchConfigChangeSOn,

        OSDMessagesKVMButtonDisabledOff = 0x10E6,
        OSDMessagesKVMButtonDisabledOn,

        OSDMessagesAutoSwitchToUSB20Off = 0x10E8,
        OSDMessagesAutoSwitchToUSB20On,

        OSDMessagesALSOnOffMessageOff = 0x10EA,
        OSDMessagesALSOnOffMessageOn,

        OSDMessagesPowerButtonSPOSyncMessageOff = 0x10EC,
        OSDMessagesPowerButtonSPOSyncMessageOn,

        OSDMessagesKVMSettingOff = 0x10EE,
        OSDMessagesKVMSettingOn,

        #endregion OSD Messages

        #region Audio Preset

        /// <summary>
        /// The audio presets start at 0x10CC (4300), the value of
        /// OSDMessagesNoInputSignalWarningOff. Their eight values, 4300 to 4307, equal those of the
        /// OSD members from that one to OSDMessagesUSBHostDetectionOn. C# treats equal values as
        /// one enum value, so a switch cannot list both names as case labels.
        /// </summary>
        MusicAudioPreset = 0x10CC,
        MovieAudioPreset,
        VoiceAudioPreset,
        MediaAudioPreset,
        HyperXGamingAudioPreset,
        CustomAudioPreset,
        DTSMusicAudioPreset, //4306
        DTSVideoAudioPreset, //4307

        #endregion

        #region AudioPreset / NoiseCancellation

        /// <summary>
        /// Noise cancellation off and on are 0x68E and 0x68F (1678, 1679). The two audio entries
        /// after them are 1680 and 1681, directly below FaceAE.
        /// </summary>
        MicrophoneNoiseCancellationOff = 0x68E,
        MicrophoneNoiseCancellationOn,
        AudioSynaptec,
        AudioRealtek,

        // Audio Menu Enable/Disable
        AudioMenuDisabled = 0x13CF,
        /// <summary>
        /// AudioMenuDisabled (5071) and AudioMenuEnabled (5072) sit between the two sync-with-OSD
        /// runs.
        /// </summary>
        AudioMenuEnabled = 0x13D0,

        #endregion // Hide/Show Audio menu

        #region HotPlug Mode ISPM
        /// <summary>
        /// These values do not follow listing order. The first two entries are 1713 and 1714,
        /// WebCamDisable and WebCamEnable are 1715 and 1716, and the third entry is 0x6B5 (1717).
        /// </summary>
        WebCamISPMFRSunPlus = 0x6B1,
        WebCamISPMFRRealTek,
        WebCamISPMFRSigmaStar = 0x6B5,
        WebCamDisable = 0x6B3,
        WebCamEnable,
        #endregion

        #region HotPlug Mode Zoom, Microsoft Teams
        /// <summary>
        /// The two conferencing entries are 1718 and 1719, and only the second carries a
        /// description.
        /// </summary>
        Zoom = 0x6b6,
        [Description("Microsoft Teams")]
        MicrosoftTeams = 0x6b7,
        #endregion

        // DSC
        DSCOn = 0x6b8,
        /// <summary>
        /// From here each pair has both values written out, On first: 1720/1721, 1722/1723 and
        /// 1724/1725.
        /// </summary>
        DSCOff = 0x6b9,

        // DTS Virtual
        DTSVirtualOn = 0x6ba,
        DTSVirtualOff = 0x6bb,

        // MacOS Coloror Sync Compatibility
        MacOSColorSyncCompatibilityOn = 0x6bc,
        MacOSColorSyncCompatibilityOff = 0x6bd,


        #region Input Secondary Source switch Commands

        /// <summary>
        /// The secondary input run starts at 0x6BE (1726) in the primary order, so
        /// InputSelectSecondaryHDMITwo is 718 + 1025 = 1743.
        /// </summary>
        InputSelectSecondaryAVone = 0x6BE,
        InputSelectSecondaryAVTwo,
        InputSelectSecondaryDVIOne,
        InputSelectSecondaryDVITwo,
        InputSelectSecondaryCompositeVideoOne,
        InputSelectSecondaryCompositeVideoTwo,
        InputSelectSecondarySVideoOne,
        InputSelectSecondarySVideoTwo,
        InputSelectSecondaryTunerOne,
        InputSelectSecondaryTunerTwo,
        InputSelectSecondaryTunerThree,
        InputSelectSecondaryComponentVideoOne,
        InputSelectSecondaryComponentVideoTwo,
        InputSelectSecondaryComponentVideoThree,
        InputSelectSecondaryDisplayPortOne,
        InputSelectSecondaryDisplayPortTwo,
        InputSelectSecondaryHDMIOne,
        InputSelectSecondaryHDMITwo,
        /// <summary>
        /// The secondary USB-C entries are set to 0x6D1 to 0x6D4 (1745 to 1748), leaving 1744
        /// unused. They are not at one fixed offset from the primary USB-C entries at 844, 845,
        /// 1711 and 1712.
        /// </summary>
        InputSelectSecondaryUSBC1 = 0x6d1,
        InputSelectSecondaryUSBC2 = 0x6d2,
        InputSelectSecondaryUSBC1VideoThunderbolt4 = 0x6d3,
        InputSelectSecondaryUSBC2VideoThunderbolt4 = 0x6d4,

        #endregion Input Secondary Source switch Commands

        #region Pixel Refresh

        /// <summary>
        /// Pixel refresh values are written out from 0x1394 to 0x1398 (5012 to 5016).
        /// </summary>
        PixelRefreshOn = 0x1394,
        PixelRefreshOff = 0x1395,
        StartPixelRefresh = 0x1396,
        PixelRefreshRunning = 0x1397,
        PixelRefreshDemoMode = 0x1398,

        #endregion Pixel Refresh

        #region Third USB Heads Commands

        /// <summary>
        /// InputSelectThirdDisplayPortOne is 0x1398 (5016), the same value as PixelRefreshDemoMode,
        /// so the two names are one enum value. The third input run continues to 5023.
        /// </summary>
        InputSelectThirdDisplayPortOne = 0x1398,
        InputSelectThirdDisplayPortTwo,
        InputSelectThirdHDMIOne = 0x139A,
        InputSelectThirdHDMITwo,
        InputSelectThirdUSBC1 = 0x139C,
        InputSelectThirdUSBC2,
        InputSelectThirdUSBC1VideoThunderbolt4 = 0x139E,
        InputSelectThirdUSBC2VideoThunderbolt4,

        #endregion Third USB Heads Commands

        #region HDROffOnAutoOSD
        /// <summary>
        /// The HDR OSD entries run without a break from 0x13A1 (5025) to HDRAutoOffOSD at 5032;
        /// HDRToggle's 0x13A6 matches the implicit count. The value 5024 is left unused after the
        /// third input run.
        /// </summary>
        HDROffOSD = 0x13A1,
        HDROnOSD,
        HDRAutoOSD,
        HDRAutoOff,
        HDRAutoOnWithOSD,
        HDRToggle = 0x13A6,
        HDRAutoOn,
        HDRAutoOffOSD,
        #endregion

        #endregion VCP Sub Functions

    }
}
