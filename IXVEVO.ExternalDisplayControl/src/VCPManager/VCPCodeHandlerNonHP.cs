/*
 * Filters VCP master-function and sub-function lookups against fixed lists and passes the listed
 * ones to the VCPCodeHandler base implementation. Anything unlisted gets neutral defaults instead.
 * Two methods turn a VCPMasterFunction into its command byte, subcode flag and feature type, or a
 * command byte back into a VCPMasterFunction. The other two turn a VCPSubFunction into its value,
 * or a value back into a VCPSubFunction. Each method sets its results to defaults, then runs a
 * switch whose cases call the same-named base method, and any input without a case keeps those
 * defaults. Forward and reverse lookups use separate lists, so a feature must appear in both
 * before it round-trips through this class, which holds no state of its own.
 */
namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    using IXVEVO.ExternalDisplayControl.Interfaces;
    using Enumerations;

    /// <summary>
    /// Represent Class for Getting the Byte of NonHP Feature.To Provide VCP code of NonHP Feature.
    /// </summary>
    public class VCPCodeHandlerNonHP : VCPCodeHandler, IVCPCodeHandler
    {
        /// <summary>
        /// To Get the Byte for NonHP Feature
        /// </summary>
        /// <param name="vcpMasterFunction">hex Value of corresponding VCPMasterFunction</param>
        /// <param name="isSubcodeArchitect">indiciates if Its a subcode Needed. set for GetVCP Data </param>
        /// <param name="featureType">the Feature Type</param>
        /// <param name="vcpCommandByte">hex value of VCP Code</param>
        /// <param name="subCodeByte">hex value of VCP subcode</param>
        public void GetHexValueOfVCPMasterFunction(VCPMasterFunction vcpMasterFunction, out bool isSubcodeArchitect, out FeatureType featureType, out byte vcpCommandByte, out byte subCodeByte)
        {
            // The four out parameters get defaults before the switch because the switch has no
            // default branch and C# requires every out parameter to be assigned on every path.
            // These values are also exactly what a caller receives for any master function that
            // has no case below.
            vcpCommandByte = 0x00;
            // false reports that no subcode applies, so for an unlisted function callers see
            // isSubcodeArchitect false paired with subCodeByte 0x00.
            isSubcodeArchitect = false;
            // The 0x00 subcode is only a placeholder and should be read together with
            // isSubcodeArchitect rather than on its own.
            subCodeByte = 0x00;
            // NonContinuous is the fallback feature type, so an unlisted function is reported as
            // NonContinuous with command byte 0x00 instead of raising an error. Example:
            // VCPMasterFunction.Default has no case, so it yields false, NonContinuous, 0x00 and
            // 0x00.
            featureType = FeatureType.NonContinuous;
            // The switch works purely as an allow-list, because every label falls through to one
            // base call and membership is the whole decision. A feature whose enum member is not
            // added here never reaches the base lookup, even if the base class can resolve its
            // byte.
            switch (vcpMasterFunction)
            {
                // The labels are stacked with no statements between them, which C# allows as
                // fall-through. Putting a statement after any single label would make that section
                // non-empty and require its own break, so new members belong inside this
                // contiguous block.
                case VCPMasterFunction.RestoreFactoryDefault:
                case VCPMasterFunction.RestoreLuminanceContrastDefaults:
                case VCPMasterFunction.RestoreFactoryGeometryDefaults:
                case VCPMasterFunction.RestoreFactoryColorDefaults:
                case VCPMasterFunction.RestoreFactoryTVDefaults:
                case VCPMasterFunction.Settings:
                case VCPMasterFunction.UserColorTemperatureIncrement:
                case VCPMasterFunction.UserColorTemperature:
                case VCPMasterFunction.Clock:
                case VCPMasterFunction.Brightness:
                case VCPMasterFunction.FleshToneEnhancement:
                case VCPMasterFunction.Contrast:
                case VCPMasterFunction.BackLightControl:
                case VCPMasterFunction.SelectColorPreset:
                case VCPMasterFunction.VideoGainRed:
                case VCPMasterFunction.UserColorVisionCompensation:
                case VCPMasterFunction.VideoGainGreen:
                case VCPMasterFunction.VideoGainBlue:
                case VCPMasterFunction.Focus:
                case VCPMasterFunction.AutoSetup:
                case VCPMasterFunction.AutoColorSetup:
                case VCPMasterFunction.GrayScaleExpansion:
                case VCPMasterFunction.ClockPhase:
                case VCPMasterFunction.HorizontalMoire:
                case VCPMasterFunction.VerticalMoire:
                case VCPMasterFunction.SixAxisSaturationControlRed:
                case VCPMasterFunction.SixAxisSaturationControlYellow:
                case VCPMasterFunction.SixAxisSaturationControlGreen:
                case VCPMasterFunction.SixAxisSaturationControlCyan:
                case VCPMasterFunction.SixAxisSaturationControlBlue:
                case VCPMasterFunction.SixAxisSaturationControlMagenta:
                case VCPMasterFunction.BacklightLevelWhite:
                case VCPMasterFunction.DownstreamRedSetup:
                case VCPMasterFunction.BacklightLevelRed:
                case VCPMasterFunction.DownstreamGreenSetup:
                case VCPMasterFunction.BacklightLevelGreen:
                case VCPMasterFunction.DownstreamBlueSetup:
                case VCPMasterFunction.BacklightLevelBlue:
                case VCPMasterFunction.Gamma:
                case VCPMasterFunction.LUTSize:
                case VCPMasterFunction.SinglePointLUTOperation:
                case VCPMasterFunction.BlockLUTOperation:
                case VCPMasterFunction.AdjustZoom:
                case VCPMasterFunction.Sharpness:
                case VCPMasterFunction.VelocityScanModulation:
                case VCPMasterFunction.ColorSaturation:
                case VCPMasterFunction.TVSharpness:
                case VCPMasterFunction.TVContrast:
                case VCPMasterFunction.Hue:
                case VCPMasterFunction.TVBlackLevelOrLuminance:
                case VCPMasterFunction.WindowBackground:
                case VCPMasterFunction.SixAxisHueControlRed:
                case VCPMasterFunction.SixAxisHueControlYellow:
                case VCPMasterFunction.SixAxisHueControlGreen:
                case VCPMasterFunction.SixAxisHueControlCyan:
                case VCPMasterFunction.SixAxisHueControlBlue:
                case VCPMasterFunction.SixAxisHueControlMagenta:
                case VCPMasterFunction.AutoSetupOnOff:
                case VCPMasterFunction.WindowSelect:
                case VCPMasterFunction.WindowSize:
                case VCPMasterFunction.WindowTransparency:
                case VCPMasterFunction.ScreenOrientation:
                case VCPMasterFunction.StereoVideoMode:
                case VCPMasterFunction.OSDButtonControl:
                case VCPMasterFunction.HorizontalFrequency:
                case VCPMasterFunction.VerticalFrequency:
                case VCPMasterFunction.SourceColorCoding:
                case VCPMasterFunction.DisplayUsageTime:
                case VCPMasterFunction.DisplayControllerID:
                case VCPMasterFunction.DisplayFirmwareLevel:
                case VCPMasterFunction.OSDLanguage:
                case VCPMasterFunction.PowerMode:
                case VCPMasterFunction.ImageMode:
                case VCPMasterFunction.VCPVersion:
                case VCPMasterFunction.HorizontalPosition:
                case VCPMasterFunction.HorizontalSize:
                case VCPMasterFunction.HorizontalPincushion:
                case VCPMasterFunction.HorizontalPincushionBalance:
                case VCPMasterFunction.HorizontalConvergenceRedBlue:
                case VCPMasterFunction.HorizontalConvergenceMagentaGreen:
                case VCPMasterFunction.HorizontalLinearity:
                case VCPMasterFunction.HorizontalLinearityBalance:
                case VCPMasterFunction.VerticalPositionPhase:
                case VCPMasterFunction.VerticalSize:
                case VCPMasterFunction.VerticalPincushion:
                case VCPMasterFunction.VerticalPincushionBalance:
                case VCPMasterFunction.VerticalConvergenceRedBlue:
                case VCPMasterFunction.VerticalConvergenceMagentaGreen:
                case VCPMasterFunction.VerticalLinearity:
                case VCPMasterFunction.VerticalLinearityBalance:
                case VCPMasterFunction.HorizontalParallelogram:
                case VCPMasterFunction.VerticalParallelogram:
                case VCPMasterFunction.HorizontalKeystone:
                case VCPMasterFunction.VerticalKeystone:
                case VCPMasterFunction.Rotation:
                case VCPMasterFunction.TopCornerFlare:
                case VCPMasterFunction.TopCornerHook:
                case VCPMasterFunction.BottomCornerFlare:
                case VCPMasterFunction.BottomCornerHook:
                case VCPMasterFunction.HorizontalMirrorFlip:
                case VCPMasterFunction.VerticalMirrorFlip:
                case VCPMasterFunction.DisplayScaling:
                case VCPMasterFunction.WindowPositionTLX:
                case VCPMasterFunction.WindowPositionTLY:
                case VCPMasterFunction.WindowPositionBRX:
                case VCPMasterFunction.WindowPositionBRY:
                case VCPMasterFunction.ScanMode:
                case VCPMasterFunction.Degauss:
                case VCPMasterFunction.NewControlValue:
                case VCPMasterFunction.SoftControls:
                case VCPMasterFunction.ActiveControl:
                case VCPMasterFunction.PerformancePreservation:
                case VCPMasterFunction.InputSelect:
                case VCPMasterFunction.AmbientLightSensor:
                case VCPMasterFunction.TVChannelUpDown:
                case VCPMasterFunction.FlatPanelSubPixelLayout:
                case VCPMasterFunction.DisplayTechnologyType:
                case VCPMasterFunction.DisplayDescriptorLength:
                case VCPMasterFunction.EnableDisplayofDisplayDescriptor:
                case VCPMasterFunction.ApplicationEnableKey:
                case VCPMasterFunction.DisplayEnableKey:
                case VCPMasterFunction.StatusIndicatorsHost:
                case VCPMasterFunction.AuxiliaryDisplaySize:
                case VCPMasterFunction.OutputSelect:
                case VCPMasterFunction.AuxiliaryPowerOutput:
                case VCPMasterFunction.ScratchPad:
                case VCPMasterFunction.AudioSpeakerVolume:
                case VCPMasterFunction.SpeakerSelect:
                case VCPMasterFunction.AudioMicrophoneVolume:
                case VCPMasterFunction.AudioJackConnectionStatus:
                case VCPMasterFunction.AudioMuteOrScreenBlank:
                case VCPMasterFunction.AudioTreble:
                case VCPMasterFunction.AudioBass:
                case VCPMasterFunction.AudioBalanceLR:
                case VCPMasterFunction.AudioProcessorMode:
                case VCPMasterFunction.MonitorStatus:
                case VCPMasterFunction.PacketCount:
                case VCPMasterFunction.MonitorXOrigin:
                case VCPMasterFunction.MonitorYOrigin:
                case VCPMasterFunction.HeaderErrorCount:
                case VCPMasterFunction.BodyCRCErrorCount:
                case VCPMasterFunction.ClientID:
                case VCPMasterFunction.ViewingModes:
                // Pip closes the allow-list. Any VCPMasterFunction value not among these labels,
                // including Default and any member later added to the enum, keeps the defaults
                // assigned above.
                case VCPMasterFunction.Pip:
                    // The base method declares the same four out parameters, so it must assign all
                    // of them before returning normally. On this path the defaults above are
                    // therefore replaced completely, not merged field by field.
                    base.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubcodeArchitect, out featureType, out vcpCommandByte, out subCodeByte);
                    // The method returns void, so its results reach the caller only through the
                    // out parameters, whichever path was taken.
                    break;

            }
        }

        /// <summary>
        /// To get VCPMasterFunction corresponding to byte of VCP Code
        /// </summary>
        /// <param name="vcpCommandByte">VCP Code hex Value</param>
        /// <returns>VCPMasterFunction</returns>
        public VCPMasterFunction GetVCPMasterFunctionOfByte(byte vcpCommandByte)
        {
            // Default is the answer for any byte with no case below, so callers should treat
            // VCPMasterFunction.Default as "not recognised here" rather than as a real feature.
            var vcpMasterFunction = VCPMasterFunction.Default;
            // The switch filters on the raw command byte (0x00 to 0xFF), not on the enum. It is
            // the reverse of the list in GetHexValueOfVCPMasterFunction but is kept separately, so
            // a feature added there also needs its byte added here before it can be decoded.
            switch (vcpCommandByte)
            {
                // Values missing from the sequence are filtered out before the base is asked. For
                // example, 0x07, 0x09, 0x0D and 0x0F have no case, so
                // GetVCPMasterFunctionOfByte(0x07) returns Default at once, while
                // GetVCPMasterFunctionOfByte(0x08) returns whatever the base maps 0x08 to.
                case 0x01:
                case 0x02:
                case 0x03:
                case 0x04:
                case 0x05:
                case 0x06:
                case 0x08:
                case 0x0A:
                case 0x0B:
                case 0x0C:
                case 0x0E:
                case 0x10:
                case 0x11:
                case 0x12:
                case 0x13:
                case 0x14:
                case 0x16:
                case 0x17:
                case 0x18:
                case 0x1A:
                case 0x1C:
                case 0x1E:
                case 0x1F:
                case 0x20:
                case 0x22:
                case 0x24:
                case 0x26:
                case 0x28:
                case 0x29:
                case 0x2A:
                case 0x2C:
                case 0x2E:
                case 0x30:
                case 0x32:
                case 0x34:
                case 0x36:
                case 0x38:
                case 0x39:
                case 0x3A:
                case 0x3C:
                case 0x3E:
                case 0x40:
                case 0x41:
                case 0x42:
                case 0x43:
                case 0x44:
                case 0x46:
                case 0x48:
                case 0x4A:
                case 0x4C:
                // The list jumps from 0x4C to 0x52, so bytes 0x4D through 0x51 all fall through to
                // Default.
                case 0x52:
                case 0x54:
                case 0x56:
                case 0x58:
                case 0x59:
                case 0x5A:
                case 0x5B:
                case 0x5C:
                case 0x5D:
                case 0x5E:
                case 0x60:
                case 0x62:
                case 0x63:
                case 0x64:
                case 0x65:
                case 0x66:
                case 0x6B:
                case 0x6C:
                case 0x6D:
                case 0x6E:
                case 0x6F:
                case 0x70:
                case 0x71:
                case 0x72:
                case 0x73:
                case 0x74:
                case 0x75:
                // After 0x75 the next listed bytes are 0x7C and then 0x82, so 0x76 to 0x7B and
                // 0x7D to 0x81 return Default without a base call.
                case 0x7C:
                case 0x82:
                case 0x84:
                case 0x86:
                case 0x87:
                case 0x88:
                case 0x8A:
                case 0x8B:
                case 0x8C:
                case 0x8D:
                case 0x8E:
                case 0x8F:
                case 0x90:
                case 0x91:
                case 0x92:
                case 0x93:
                case 0x94:
                case 0x95:
                case 0x96:
                case 0x97:
                case 0x98:
                case 0x9A:
                case 0x9B:
                case 0x9C:
                case 0x9D:
                case 0x9E:
                case 0x9F:
                case 0xA0:
                case 0xA2:
                case 0xA4:
                case 0xA5:
                case 0xA6:
                case 0xA7:
                case 0xAA:
                case 0xAC:
                case 0xAE:
                case 0xB0:
                case 0xB2:
                case 0xB5:
                case 0xB6:
                case 0xB7:
                case 0xB8:
                case 0xB9:
                case 0xBA:
                case 0xBB:
                case 0xBC:
                case 0xBD:
                case 0xC0:
                case 0xC2:
                case 0xC4:
                case 0xC6:
                case 0xC7:
                case 0xC8:
                case 0xC9:
                case 0xCA:
                case 0xCC:
                case 0xCD:
                case 0xCE:
                case 0xD0:
                case 0xD4:
                case 0xD6:
                case 0xD7:
                case 0xDA:
                case 0xDB:
                case 0xDC:
                case 0xDE:
                // 0xDF is the highest listed byte and 0x01 the lowest, so 0x00 and every value
                // from 0xE0 to 0xFF return Default.
                case 0xDF:
                    // The byte is passed to the base unchanged, and the base result replaces
                    // Default only on this path.
                    vcpMasterFunction = base.GetVCPMasterFunctionOfByte(vcpCommandByte);
                    break;
            }
            // The single return point yields either the base result for a listed byte or Default
            // for every other byte.
            return vcpMasterFunction;
        }

        /// <summary>
        /// To Get Hex value of VCPSubFunction.
        /// </summary>
        /// <param name="vcpMasterFunction">VCPMasterFunction</param>
        /// <param name="vcpSubFunction">VCPSubFunction</param>
        /// <param name="vcpSubFunctionByte">hex value of VCPSubFunction</param>
        /// <returns>Returns True if it was NonHP Type of VCPSubFunction</returns>
        public bool GetHexValueOfVCPSubFunction(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, out int vcpSubFunctionByte)
        {
            // status starts false, so any sub function without a case reports failure. The return
            // value, not vcpSubFunctionByte, tells a caller whether the lookup was handled.
            var status = false;
            // vcpSubFunctionByte is an out parameter and must be assigned on every path. The 0
            // here only accompanies a false return, so callers should test the bool before using
            // the value. Unlike the command-byte outputs above, it is an int rather than a byte.
            vcpSubFunctionByte = 0;
            // Only vcpSubFunction decides whether a case matches; vcpMasterFunction is merely
            // forwarded to the base. The same sub function is therefore accepted here whatever
            // master function comes with it, and any pairing check is left to the base.
            switch (vcpSubFunction)
            {
                // As in the master-function switch, these labels form one stacked block leading to
                // a single base call. A member missing from the block is rejected with false and 0
                // before the base is consulted. Example: VCPSubFunction.Default has no case, so
                // the method returns false with vcpSubFunctionByte 0.
                case VCPSubFunction.ScpTolerance:
                case VCPSubFunction.ScpToleranceOfOne:
                case VCPSubFunction.ScpToleranceOfTwo:
                case VCPSubFunction.ScpToleranceOfThree:
                case VCPSubFunction.ScpToleranceOfFour:
                case VCPSubFunction.ScpToleranceOfFive:
                case VCPSubFunction.ScpToleranceOfSix:
                case VCPSubFunction.ScpToleranceOfSeven:
                case VCPSubFunction.ScpToleranceOfEight:
                case VCPSubFunction.ScpToleranceOfNine:
                case VCPSubFunction.ScpToleranceOfTen:
                case VCPSubFunction.ColorPresetStandardNeutral:
                case VCPSubFunction.ScpSevenFiveK:
                case VCPSubFunction.ScpEightTwoK:
                case VCPSubFunction.ColorPresetCool:
                case VCPSubFunction.ColorPresetCustomColor:
                case VCPSubFunction.AsNotActive:
                case VCPSubFunction.AsPerform:
                case VCPSubFunction.AsPeriodic:
                case VCPSubFunction.AcNotactive:
                case VCPSubFunction.AcPerform:
                case VCPSubFunction.AcPeriodic:
                case VCPSubFunction.GSENoWhiteRegion:
                case VCPSubFunction.GSEWhiteFirstLevel:
                case VCPSubFunction.GSEWhiteSecondLevel:
                case VCPSubFunction.GSEWhiteThirdLevel:
                case VCPSubFunction.BlackStretchOff:
                case VCPSubFunction.BlackStretchLow:
                case VCPSubFunction.BlackStretchMedium:
                case VCPSubFunction.BlackStretchHigh:
                case VCPSubFunction.GammaWhite:
                case VCPSubFunction.GammaRed:
                case VCPSubFunction.GammaGreen:
                case VCPSubFunction.GammaBlue:
                case VCPSubFunction.GammaWhiteRelative:
                case VCPSubFunction.GammaDisableCorrection:
                case VCPSubFunction.AutoSetupOn:
                case VCPSubFunction.AutoSetupOff:
                case VCPSubFunction.DADynamicContrast:
                case VCPSubFunction.HostControlNotSupported:
                case VCPSubFunction.SinkOSDDisplayControlDisable:
                case VCPSubFunction.SinkOSDDisplayControlEnable:
                case VCPSubFunction.DisplayNoInformation:
                case VCPSubFunction.PowerEventsNotSupported:
                case VCPSubFunction.PowerButtonDisableEventsEnable:
                case VCPSubFunction.PowerButtonEnableEventsEnable:
                case VCPSubFunction.PowerButtonDisableEventsDisable:
                case VCPSubFunction.SourceColorCodingRGB:
                case VCPSubFunction.SourceColorCodingYcbCr:
                case VCPSubFunction.SourceColorCodingYPbPr:
                case VCPSubFunction.DCConexant:
                case VCPSubFunction.DCGenesisMicrochip:
                case VCPSubFunction.DCMacronix:
                case VCPSubFunction.DCIDT:
                case VCPSubFunction.DCMstarSemiconductor:
                case VCPSubFunction.DCMyson:
                case VCPSubFunction.DCPhilips:
                case VCPSubFunction.DCPixelWorks:
                case VCPSubFunction.DCRealTekSemiconductor:
                case VCPSubFunction.DCSage:
                case VCPSubFunction.DCSiliconImage:
                case VCPSubFunction.DCSmartASIC:
                case VCPSubFunction.DCSTMicroelectronics:
                case VCPSubFunction.DCTopro:
                case VCPSubFunction.DCTrumpion:
                case VCPSubFunction.DCWelltrend:
                case VCPSubFunction.DCSamsung:
                case VCPSubFunction.DCNovatekMicroelectronics:
                case VCPSubFunction.DCSTK:
                case VCPSubFunction.DCSiliconOptixInc:
                case VCPSubFunction.DCTexasInstruments:
                case VCPSubFunction.DCAnalogixSemiconductor:
                case VCPSubFunction.DCQuantumData:
                case VCPSubFunction.DCNXPSemiconductors:
                case VCPSubFunction.DCChrontel:
                case VCPSubFunction.DCParadeTechnologies:
                case VCPSubFunction.DCTHineElectronics:
                case VCPSubFunction.DCTrident:
                case VCPSubFunction.DCMicronas:
                case VCPSubFunction.ChineseTraditional:
                case VCPSubFunction.English:
                case VCPSubFunction.French:
                case VCPSubFunction.German:
                case VCPSubFunction.Italian:
                case VCPSubFunction.Japanese:
                case VCPSubFunction.Korean:
                case VCPSubFunction.Portuguese:
                case VCPSubFunction.Russian:
                case VCPSubFunction.Spanish:
                case VCPSubFunction.Swedish:
                case VCPSubFunction.Turkish:
                case VCPSubFunction.ChineseSimplified:
                case VCPSubFunction.PortugueseBrazil:
                case VCPSubFunction.Arabic:
                case VCPSubFunction.Bulgarian:
                case VCPSubFunction.Croatian:
                case VCPSubFunction.Czech:
                case VCPSubFunction.Danish:
                case VCPSubFunction.Dutch:
                case VCPSubFunction.Estonian:
                case VCPSubFunction.Finnish:
                case VCPSubFunction.Greek:
                case VCPSubFunction.Hebrew:
                case VCPSubFunction.Hindi:
                case VCPSubFunction.Hungarian:
                case VCPSubFunction.Latvian:
                case VCPSubFunction.Lithuanian:
                case VCPSubFunction.Norwegian:
                case VCPSubFunction.Polish:
                case VCPSubFunction.Romanian:
                case VCPSubFunction.Serbian:
                case VCPSubFunction.Slovak:
                case VCPSubFunction.Slovenian:
                case VCPSubFunction.Thai:
                case VCPSubFunction.Ukrainian:
                case VCPSubFunction.Vietnamese:
                case VCPSubFunction.PowerModeOn:
                case VCPSubFunction.PowerModeStandby:
                case VCPSubFunction.PowerModeSuspend:
                case VCPSubFunction.PowerModeOff:
                case VCPSubFunction.PowerButtonOff:
                case VCPSubFunction.ImageModeFullMode:
                case VCPSubFunction.ImageModeZoomMode:
                case VCPSubFunction.ImageModeSqueezeMode:
                case VCPSubFunction.ImageModeVariable:
                case VCPSubFunction.HorizontalFlipNormalMode:
                case VCPSubFunction.HorizontalFlipHorizontalMode:
                case VCPSubFunction.VerticalFlipNormalMode:
                case VCPSubFunction.VerticalFlipVerticalMode:
                case VCPSubFunction.DisplayScalingPixelForPixel:
                case VCPSubFunction.DisplayScalingFillToScreen:
                case VCPSubFunction.DisplayScalingVerticalImageWithNoAR:
                case VCPSubFunction.DisplayScalingHorizontalImageWithNoAR:
                case VCPSubFunction.DisplayScalingFillToAspectRatio:
                case VCPSubFunction.DisplayScalingHorizontalImageWithAR:
                case VCPSubFunction.DisplayScalingFullMode:
                case VCPSubFunction.DisplayScalingZoomMode:
                case VCPSubFunction.DisplayScalingSqueezeMode:
                case VCPSubFunction.DisplayScalingVariable:
                case VCPSubFunction.ScanModeNormalOperation:
                case VCPSubFunction.ScanModeUnderScan:
                case VCPSubFunction.ScanModeOverScan:
                case VCPSubFunction.NoNewControlValue:
                case VCPSubFunction.NewcontrolValuechanged:
                case VCPSubFunction.NoUsercontrolsPresent:
                case VCPSubFunction.SoftControlsButtonOneActive:
                case VCPSubFunction.SoftControlsButtonTwoActive:
                case VCPSubFunction.SoftControlsButtonThreeActive:
                case VCPSubFunction.SoftControlsButtonFourActive:
                case VCPSubFunction.SoftControlsButtonFiveActive:
                case VCPSubFunction.SoftControlsButtonSixActive:
                case VCPSubFunction.SoftControlsButtonSevenActive:
                case VCPSubFunction.SoftControlsButtonEightActive:
                case VCPSubFunction.SoftControlsButtonNineActive:
                case VCPSubFunction.SoftControlsButtonTenActive:
                case VCPSubFunction.SoftControlsButtonElevenActive:
                case VCPSubFunction.SoftControlsButtonTwelveActive:
                case VCPSubFunction.SoftControlsButtonThirteenActive:
                case VCPSubFunction.SoftControlsButtonFourteenActive:
                case VCPSubFunction.SoftControlsButtonFifteenActive:
                case VCPSubFunction.SoftControlsButtonPower:
                case VCPSubFunction.SoftControlsButtonBrightnessUp:
                case VCPSubFunction.SoftControlsButtonBrightnessDown:
                case VCPSubFunction.SoftControlsButtonLeft:
                case VCPSubFunction.SoftControlsButtonRight:
                case VCPSubFunction.SoftControlsButtonUp:
                case VCPSubFunction.SoftControlsButtonDown:
                case VCPSubFunction.SoftControlsButtonMenu:
                case VCPSubFunction.SoftControlsButtonEnter:
                case VCPSubFunction.SoftControlsButtonExit:
                case VCPSubFunction.SoftControlsButtonVolumeUp:
                case VCPSubFunction.SoftControlsButtonVolumeDown:
                case VCPSubFunction.SoftControlsButtonChannelUp:
                case VCPSubFunction.SoftControlsButtonChannelDown:
                case VCPSubFunction.SoftControlsButtonInputSelectUp:
                case VCPSubFunction.SoftControlsButtonInputSelectDown:
                case VCPSubFunction.SoftControlsButtonMuteAudio:
                case VCPSubFunction.SoftControlsButtonFIFO:
                case VCPSubFunction.InputSelectAVone:
                case VCPSubFunction.InputSelectAVTwo:
                case VCPSubFunction.InputSelectDVIOne:
                case VCPSubFunction.InputSelectDVITwo:
                case VCPSubFunction.InputSelectCompositeVideoOne:
                case VCPSubFunction.InputSelectCompositeVideoTwo:
                case VCPSubFunction.InputSelectSVideoOne:
                case VCPSubFunction.InputSelectSVideoTwo:
                case VCPSubFunction.InputSelectTunerOne:
                case VCPSubFunction.InputSelectTunerTwo:
                case VCPSubFunction.InputSelectTunerThree:
                case VCPSubFunction.InputSelectComponentVideoOne:
                case VCPSubFunction.InputSelectComponentVideoTwo:
                case VCPSubFunction.InputSelectComponentVideoThree:
                case VCPSubFunction.InputSelectDisplayPortOne:
                case VCPSubFunction.InputSelectDisplayPortTwo:
                case VCPSubFunction.InputSelectHDMIOne:
                case VCPSubFunction.InputSelectHDMITwo:
                case VCPSubFunction.AmbientLightSensorDisabled:
                case VCPSubFunction.AmbientLightSensorEnabled:
                case VCPSubFunction.AmbientLightSensorNotSupported:
                case VCPSubFunction.AmbientLightSensorSupported:
                case VCPSubFunction.TVChannelUporDownIncrementChannel:
                case VCPSubFunction.TVChannelUpordownDecrementChannel:
                case VCPSubFunction.FlatPanelSubPixelNotDefined:
                case VCPSubFunction.FlatPanelSubPixelRGBVerticalStripe:
                case VCPSubFunction.FlatPanelSubPixelRGBHorizontalStripe:
                case VCPSubFunction.FlatPanelSubPixelBGRVerticalStripe:
                case VCPSubFunction.FlatPanelSubPixelBGRHorizontalStripe:
                case VCPSubFunction.FlatPanelSubPixelQuadPixelRGBOne:
                case VCPSubFunction.FlatPanelSubPixelQuadPixelRGBTwo:
                case VCPSubFunction.FlatPanelDelta:
                case VCPSubFunction.FlatPanelMosaic:
                case VCPSubFunction.DisplayTechnologyCRTShadowMask:
                case VCPSubFunction.DisplayTechnologyCRTApertureGrill:
                case VCPSubFunction.DisplayTechnologyLCDActiveMatrix:
                case VCPSubFunction.DisplayTechnologyLCoS:
                case VCPSubFunction.DisplayTechnologyPlasma:
                case VCPSubFunction.DisplayTechnologyOLED:
                case VCPSubFunction.DisplayTechnologyEL:
                case VCPSubFunction.DisplayTechnologyDynamicMEM:
                case VCPSubFunction.DisplayTechnologyStaticMEM:
                case VCPSubFunction.DisplayTechnologyDirectViewCRT:
                case VCPSubFunction.DisplayTechnologyDirectViewFlatPanel:
                case VCPSubFunction.DisplayTechnologyProjectionRear:
                case VCPSubFunction.DisplayTechnologyPojrctionFront:
                case VCPSubFunction.DisplayTechnologyGlassesMono:
                case VCPSubFunction.DisplayTechnologyGlassesStereo:
                case VCPSubFunction.DisplayDescriptorEnabled:
                case VCPSubFunction.DisplayDescriptorDisabled:
                case VCPSubFunction.OutputSelectAVone:
                case VCPSubFunction.OutputSelectAVTwo:
                case VCPSubFunction.OutputSelectDVIOne:
                case VCPSubFunction.OutputSelectDVITwo:
                case VCPSubFunction.OutputSelectCompositeVideoOne:
                case VCPSubFunction.OutputSelectCompositeVideoTwo:
                case VCPSubFunction.OutputSelectSVideoOne:
                case VCPSubFunction.OutputSelectSVideoTwo:
                case VCPSubFunction.OutputSelectTunerOne:
                case VCPSubFunction.OutputSelectTunerTwo:
                case VCPSubFunction.OutputSelectTunerThree:
                case VCPSubFunction.OutputSelectComponentVideoOne:
                case VCPSubFunction.OutputSelectComponentVideoTwo:
                case VCPSubFunction.OutputSelectComponentVideoThree:
                case VCPSubFunction.OutputSelectDisplayPortOne:
                case VCPSubFunction.OutputSelectDisplayPortTwo:
                case VCPSubFunction.OutputSelectHDMIOne:
                case VCPSubFunction.OutputSelectHDMITwo:
                case VCPSubFunction.SpeakerSelectFLorFR:
                case VCPSubFunction.SpeakerSelectSLorSR:
                case VCPSubFunction.SpeakerSelectRLorRR:
                case VCPSubFunction.SpeakerSelectFCorLFE:
                case VCPSubFunction.SpeakerSelectRC:
                case VCPSubFunction.SpeakerSelectFLCorFRC:
                case VCPSubFunction.SpeakerSelectRLCorRRC:
                case VCPSubFunction.SpeakerSelectFLWorFRW:
                case VCPSubFunction.SpeakerSelectFLHorFRH:
                case VCPSubFunction.SpeakerSelectTC:
                case VCPSubFunction.SpeakerSelectFCH:
                case VCPSubFunction.AudioMuteMuteAudio:
                case VCPSubFunction.AudioMuteUnmuteAudio:
                case VCPSubFunction.AudioMuteBlankScreen:
                case VCPSubFunction.AudioMuteUnblankScreen:
                case VCPSubFunction.AudioMuteAudioMuteNotSupported:
                case VCPSubFunction.AudioMuteAudioMuteSupported:
                case VCPSubFunction.AudioTrebleNeutral:
                case VCPSubFunction.AudioBassNeutral:
                case VCPSubFunction.AudioBalanceCentered:
                case VCPSubFunction.AudioProcessorModeMono:
                case VCPSubFunction.AudioProcessorModeStereo:
                case VCPSubFunction.AudioProcessorModeStereoExpanded:
                case VCPSubFunction.AudioProcessorModeSRSTwoZero:
                case VCPSubFunction.AudioProcessorModeSRSTwoOne:
                case VCPSubFunction.AudioProcessorModeThreeOne:
                case VCPSubFunction.AudioProcessorModeSRSFourOne:
                case VCPSubFunction.AudioProcessorModeSRSFiveOne:
                case VCPSubFunction.AudioProcessorModeSRSSixOne:
                case VCPSubFunction.AudioProcessorModeSRSSevenOne:
                case VCPSubFunction.AudioProcessorModeDolbyTwoZero:
                case VCPSubFunction.AudioProcessorModeDolbyTwoOne:
                case VCPSubFunction.AudioProcessorModeDolbyThreeOne:
                case VCPSubFunction.AudioProcessorModeDolbyFourOne:
                case VCPSubFunction.AudioProcessorModeDolbyFiveOne:
                case VCPSubFunction.AudioProcessorModeDolbySixOne:
                case VCPSubFunction.AudioProcessorModeDolbySevenOne:
                case VCPSubFunction.AudioProcessorModeTHXTwoZero:
                case VCPSubFunction.AudioProcessorModeTHXTwoOne:
                case VCPSubFunction.AudioProcessorModeTHXThreeOne:
                case VCPSubFunction.AudioProcessorModeTHXFourOne:
                case VCPSubFunction.AudioProcessorModeTHXFiveOne:
                case VCPSubFunction.AudioProcessorModeTHXSixOne:
                case VCPSubFunction.AudioProcessorModeTHXSevenOne:
                case VCPSubFunction.HostOSDEventsDisabled:
                case VCPSubFunction.SoftControlsButtonNoactive:
                case VCPSubFunction.AuxiliaryPowerOutputDisable:
                case VCPSubFunction.AuxiliaryPowerOutputEnable:
                case VCPSubFunction.ScreenBlankNotSupported:
                case VCPSubFunction.ScreenBlankSupported:
                case VCPSubFunction.AudioProcessorModeNotSupported:
                case VCPSubFunction.SharpnessSoft:
                case VCPSubFunction.SharpnessLevelOne:
                case VCPSubFunction.SharpnessLevelTwo:
                case VCPSubFunction.SharpnessLevelThree:
                case VCPSubFunction.SharpnessLevelFour:
                case VCPSubFunction.SharpnessLevelFive:
                case VCPSubFunction.SharpnessLevelSix:
                case VCPSubFunction.SharpnessLevelSeven:
                case VCPSubFunction.InputSelectUSBC1:
                case VCPSubFunction.InputSelectUSBC2:
                case VCPSubFunction.PipMask:
                case VCPSubFunction.PipUnmask:
                case VCPSubFunction.PrivacyDisabled:
                case VCPSubFunction.PrivacyEnabled:
                case VCPSubFunction.SharpnessSharp:
                case VCPSubFunction.Disable:
                case VCPSubFunction.Enable:
                case VCPSubFunction.TrDicom:
                case VCPSubFunction.TrDicom0:
                case VCPSubFunction.TrDicom2:
                case VCPSubFunction.TrNight:
                case VCPSubFunction.InputSelectUSBC1VideoThunderbolt4:
                case VCPSubFunction.InputSelectUSBC2VideoThunderbolt4:
                case VCPSubFunction.Reading:
                case VCPSubFunction.Night:
                case VCPSubFunction.Text:
                case VCPSubFunction.LegacyGaming:
                case VCPSubFunction.SharpnessNegThree:
                case VCPSubFunction.SharpnessNegTwo:
                case VCPSubFunction.SharpnessNegOne:
                case VCPSubFunction.SharpnessZero:
                case VCPSubFunction.SharpnessOne:
                case VCPSubFunction.SharpnessTwo:
                case VCPSubFunction.SharpnessThree:
                    // status takes the base's return value directly, so a true result here is
                    // exactly the base's own answer. Because the base declares vcpSubFunctionByte
                    // as out, it must assign it, which replaces the 0 set above.
                    status = base.GetHexValueOfVCPSubFunction(vcpMasterFunction, vcpSubFunction, out vcpSubFunctionByte);
                    break;
            }
            // Returns false for unlisted sub functions; otherwise it returns whatever verdict the
            // base gave.
            return status;
        }

        /// <summary>
        /// Get VCPSubFunction of specific VCPCode
        /// </summary>
        /// <param name="vcpSubCommandByte">hex value of VCPCode</param>
        /// <param name="vcpMasterFunction">VCPMasterFunction</param>
        public VCPSubFunction GetVCPSubFunctionOfByte(int vcpSubCommandByte, VCPMasterFunction vcpMasterFunction)
        {
            // Default is the result whenever vcpMasterFunction has no case below. The byte is
            // never inspected in that situation, so any vcpSubCommandByte paired with an unlisted
            // master function decodes to Default.
            var vcpSubFunction = VCPSubFunction.Default;
            // Unlike GetHexValueOfVCPSubFunction, this reverse lookup is keyed on the master
            // function rather than on the sub function or the byte. Every case has the same body,
            // forwarding both arguments unchanged, so the switch only decides whether the base is
            // asked at all.
            switch (vcpMasterFunction)
            {
                // vcpSubCommandByte is an int and is not range-checked here. For any listed master
                // function, a negative value or one above 0xFF reaches the base exactly as given.
                case VCPMasterFunction.SelectColorPreset:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                // Each remaining case repeats this forward-and-break pattern. A master function
                // whose values must be decoded needs its own case with the same two lines;
                // otherwise it returns Default without any error.
                case VCPMasterFunction.AutoSetup:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AutoColorSetup:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.GrayScaleExpansion:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.Gamma:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AutoSetupOnOff:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.ScreenOrientation:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.ViewingModes:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.OSDButtonControl:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.PrivacyMode:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.SourceColorCoding:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.DisplayControllerID:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.OSDLanguage:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.PowerMode:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.ImageMode:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.HorizontalMirrorFlip:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.VerticalMirrorFlip:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.DisplayScaling:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.ScanMode:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.NewControlValue:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.SoftControls:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.InputSelect:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AmbientLightSensor:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.TVChannelUpDown:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.FlatPanelSubPixelLayout:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.DisplayTechnologyType:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.EnableDisplayofDisplayDescriptor:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.OutputSelect:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AuxiliaryPowerOutput:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioSpeakerVolume:
                    // For level-style functions such as AudioSpeakerVolume, AudioTreble, AudioBass
                    // and AudioBalanceLR, the result is still a VCPSubFunction chosen by the base,
                    // not a numeric level. Which byte values map to which member is decided
                    // entirely by the base.
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.SpeakerSelect:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioMuteOrScreenBlank:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioTreble:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioBass:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioBalanceLR:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.AudioProcessorMode:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                case VCPMasterFunction.Sharpness:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
                // Pip is the last allowed master function. Any other value, including
                // VCPMasterFunction.Default, skips every case and leaves the result at Default.
                case VCPMasterFunction.Pip:
                    vcpSubFunction = base.GetVCPSubFunctionOfByte(vcpSubCommandByte, vcpMasterFunction);
                    break;
            }
            // Returns the base's decoding for a listed master function, or Default for every other
            // master function.
            return vcpSubFunction;
        }
    }
}
