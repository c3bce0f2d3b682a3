/*
 * Turns a VCPMasterFunction value into the parts a caller needs to address that monitor feature: a
 * command byte, a sub-code byte with a flag saying whether the sub-code is used, and whether the
 * value is read as a range, a fixed choice or text. The one method first sets all four outputs to
 * defaults and then lets exactly one switch case override some of them. There is no loop, no call
 * and no field, so calls need no particular order. A value with no case keeps the defaults. For
 * sub-coded entries, only the pair of command byte and sub-code identifies a feature, since many
 * features share command bytes.
 */
using System;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalControl.Log;

namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    /// <summary>
    /// Maps each VCPMasterFunction to the VCP command byte the monitor expects. For vendor features
    /// that share one command byte, it also returns a sub-code and sets IsSubCodeArchitect. It
    /// reports whether the value is continuous (a range), non-continuous (a fixed choice) or a
    /// string. The class keeps no state, so one instance can serve any number of callers.
    /// </summary>
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        #region Variables
        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Get the hex value for provided VCPMasterFunction
        /// </summary>
        /// <param name="vcpMasterFunction">Intended VCPMasterFunction</param>
        /// <param name="IsSubCodeArchitect">Is the feature SubCode Architect</param>
        /// <param name="featureType">Whether the VCP feature is continuous or non-continuous</param>
        /// <param name="vcpCommandByte">vcpCommandByte</param>
        /// <param name="subCodeByte">Sub Code</param>
        public void GetHexValueOfVCPMasterFunction(VCPMasterFunction vcpMasterFunction,
            out bool IsSubCodeArchitect,
            out FeatureType featureType,
            out byte vcpCommandByte,
            out byte subCodeByte)
        {
            // All four outputs are set before the switch so that C# definite assignment for out
            // parameters holds on every path. These values are also the result for any
            // VCPMasterFunction that has no case: command byte 0, sub-code 0, no sub-code and
            // Continuous. A caller can only tell an unmapped feature apart by the zero command
            // byte.
            IsSubCodeArchitect = false;
            // Because the fallback type is Continuous rather than NonContinuous, a case that
            // leaves featureType alone reports a range. Any new case that should be a fixed choice
            // or a string has to assign featureType itself.
            featureType = FeatureType.Continuous;
            // No case below assigns 0x00: the lowest command byte produced is 0x01 for Degauss.
            // That is what keeps zero usable as the not-mapped signal, and it would stop working
            // if a case ever mapped a feature to 0x00.
            vcpCommandByte = 0;
            // Zero is also a real sub-code for several features: NonLegacyViewingModes,
            // SleepTimer, MPRTSettingStatus, ResponseTimeCurrentSettingStatus,
            // DisplayModeCurrentSettingStatus, SplitScreen, CurrentFPSOnOffStatus and both zone
            // on/off entries. So a subCodeByte of 0 cannot show on its own whether a sub-code
            // applies; IsSubCodeArchitect has to be checked first.
            subCodeByte = 0;
            // Case order has no effect on the result. Each case must assign every output it needs
            // and rely on the defaults above for the rest. Several features resolve to the same
            // command byte, for example 0xDC, 0xE0, 0xE1, 0xE8, 0xE9 and 0xF4. For those, only the
            // sub-code separates them, so a caller that drops the sub-code reads or writes a
            // different feature.
            switch (vcpMasterFunction)
            {
                #region Code Mappings

                // Every case from Degauss down to Settings is NonContinuous and leaves the
                // sub-code defaults in place. A caller therefore sends a plain command with a
                // value taken from a fixed set, never a point in a range.
                case VCPMasterFunction.Degauss:
                    vcpCommandByte = 0x01;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.NewControlValue:
                    vcpCommandByte = 0x02;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.SoftControls:
                    vcpCommandByte = 0x03;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The restore commands use 0x04, 0x05, 0x06, 0x08 and 0x0A. The gaps at 0x07 and
                // 0x09 have no case here, so neither byte can come out of this method for any
                // input.
                case VCPMasterFunction.RestoreFactoryDefault:
                    vcpCommandByte = 0x04;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.RestoreLuminanceContrastDefaults:
                    vcpCommandByte = 0x05;
                    featureType = FeatureType.NonContinuous;
                    break;

	            case VCPMasterFunction.RestoreFactoryGeometryDefaults:
                    vcpCommandByte = 0x06;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.RestoreFactoryColorDefaults:
                    vcpCommandByte = 0x08;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.RestoreFactoryTVDefaults:
                    vcpCommandByte = 0x0A;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xB0 is 176 decimal and stands apart from the low restore bytes around it. The
                // other bytes in the 0xB2 to 0xBD span come from cases further down
                // (FlatPanelSubPixelLayout, SourceColorCoding, DisplayTechnologyType and
                // MonitorStatus through ClientID).
                case VCPMasterFunction.Settings:
                    vcpCommandByte = 0xB0;
                    featureType = FeatureType.NonContinuous;
                    break;

                // This case assigns no featureType, so it returns the Continuous default set
                // before the switch.
                case VCPMasterFunction.UserColorTemperatureIncrement:
                    // 0x0B is 11. The result is command 0x0B, sub-code 0, flag false and
                    // Continuous, where only the command byte is set here.
                    vcpCommandByte = 0x0B;
                    break;

                // The neighbouring increment at 0x0B and this case at 0x0C both end up Continuous,
                // but by different routes: this one assigns the type explicitly, while 0x0B
                // inherits it from the default.
                case VCPMasterFunction.UserColorTemperature:
                    vcpCommandByte = 0x0C;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x0E is 14. The same number shows up as a sub-code under 0xE0, 0xE1, 0xE9 and
                // 0xF2 further down, but here it is a command byte on its own and
                // IsSubCodeArchitect stays false.
                case VCPMasterFunction.Clock:
                    vcpCommandByte = 0x0E;
                    featureType = FeatureType.Continuous;
                    break;
		
                // Worked example of a plain lookup: Brightness yields command 0x10 (16), sub-code
                // 0, IsSubCodeArchitect false and Continuous. The case supplies the first and last
                // of these, and the defaults supply the other two.
                case VCPMasterFunction.Brightness:
                    vcpCommandByte = 0x10;
                    featureType = FeatureType.Continuous;
                    break;

                // This feature sits between two Continuous features (Brightness at 0x10 and
                // Contrast at 0x12) but is a fixed choice, so the type cannot be inferred from
                // neighbouring command bytes.
                case VCPMasterFunction.FleshToneEnhancement:
                    vcpCommandByte = 0x11;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Contrast:
                    vcpCommandByte = 0x12;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x13 is 19. The type is Continuous, so callers treat the reply as a current
                // value within a maximum rather than as an option code.
                case VCPMasterFunction.BackLightControl:
                    vcpCommandByte = 0x13;
                    featureType = FeatureType.Continuous;
                    break;

                // This plain 0x14 selection is a separate command from the sub-coded colour preset
                // entries under 0xDC (DefaultColorPreset and UserCalibratedColorPreset). Changing
                // one mapping does not affect the others.
                case VCPMasterFunction.SelectColorPreset:
                    vcpCommandByte = 0x14;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The red, green and blue gains step by two: 0x16, 0x18 and 0x1A. The odd byte
                // 0x17 between red and green belongs to UserColorVisionCompensation, so a new gain
                // cannot be slotted in at 0x17 without clashing.
                case VCPMasterFunction.VideoGainRed:
                    vcpCommandByte = 0x16;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x17 is 23. The value 0x17 is also used as a sub-code under 0xE1 for
                // CurrentPIPPrimaryInputSetting, but there the flag is true and the command is
                // 0xE1, so the two never collide.
                case VCPMasterFunction.UserColorVisionCompensation:
                    vcpCommandByte = 0x17;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VideoGainGreen:
                    vcpCommandByte = 0x18;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VideoGainBlue:
                    vcpCommandByte = 0x1A;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x1C is 28. Focus is a Continuous range with no sub-code, like the colour gains
                // just above it.
                case VCPMasterFunction.Focus:
                    vcpCommandByte = 0x1C;
                    featureType = FeatureType.Continuous;
                    break;

                // AutoSetup (0x1E) and AutoColorSetup (0x1F) are adjacent one-shot selections. The
                // on/off setting for auto setup is a different command byte, 0xA2, mapped further
                // down as AutoSetupOnOff.
                case VCPMasterFunction.AutoSetup:
                    vcpCommandByte = 0x1E;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AutoColorSetup:
                    vcpCommandByte = 0x1F;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x2E is 46. This NonContinuous entry sits inside the byte range used by the
                // Continuous geometry controls further down, which is another case where the type
                // cannot be read off the command byte.
                case VCPMasterFunction.GrayScaleExpansion:
                    vcpCommandByte = 0x2E;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x3E is 62. ClockPhase is Continuous and pairs with Clock at 0x0E.
                case VCPMasterFunction.ClockPhase:
                    vcpCommandByte = 0x3E;
                    featureType = FeatureType.Continuous;
                    break;

                // HorizontalMoire (0x56) and VerticalMoire (0x58) step by two, and the odd byte
                // 0x57 between them has no plain case. 0x57 is reused only as a sub-code under
                // 0xE1 (OSDMessagesUSBCAutoChangeStatus), where the flag marks it as a sub-code.
                case VCPMasterFunction.HorizontalMoire:
                    vcpCommandByte = 0x56;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalMoire:
                    vcpCommandByte = 0x58;
                    featureType = FeatureType.Continuous;
                    break;

                // The six saturation controls run consecutively from 0x59 to 0x5E in the order
                // red, yellow, green, cyan, blue and magenta. The hue controls use the same colour
                // order from 0x9B to 0xA0, so every hue byte equals its saturation byte plus 0x42
                // (66). For example, red gives 0x59 + 0x42 = 0x9B, and magenta gives 0x5E + 0x42 =
                // 0xA0.
                case VCPMasterFunction.SixAxisSaturationControlRed:
                    vcpCommandByte = 0x59;
                    featureType = FeatureType.Continuous;
                    break;

                // Yellow saturation is 0x5A (90). Its hue counterpart is 0x9C, which follows the
                // +0x42 offset.
                case VCPMasterFunction.SixAxisSaturationControlYellow:
                    vcpCommandByte = 0x5A;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisSaturationControlGreen:
                    vcpCommandByte = 0x5B;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisSaturationControlCyan:
                    vcpCommandByte = 0x5C;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisSaturationControlBlue:
                    vcpCommandByte = 0x5D;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisSaturationControlMagenta:
                    vcpCommandByte = 0x5E;
                    featureType = FeatureType.Continuous;
                    break;

                // From 0x6B to 0x71 the backlight levels and downstream setups interleave. White
                // is 0x6B, downstream red, green and blue take the even bytes 0x6C, 0x6E and 0x70,
                // and the backlight red, green and blue levels take the odd bytes 0x6D, 0x6F and
                // 0x71. All seven are Continuous.
                case VCPMasterFunction.BacklightLevelWhite:
                    vcpCommandByte = 0x6B;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x6C is 108. That same number is the decimal sub-code of
                // MicrophoneNoiseCancellation under 0xE1, but the two are separate because only
                // that entry sets IsSubCodeArchitect.
                case VCPMasterFunction.DownstreamRedSetup:
                    vcpCommandByte = 0x6C;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BacklightLevelRed:
                    vcpCommandByte = 0x6D;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.DownstreamGreenSetup:
                    vcpCommandByte = 0x6E;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BacklightLevelGreen:
                    vcpCommandByte = 0x6F;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.DownstreamBlueSetup:
                    vcpCommandByte = 0x70;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BacklightLevelBlue:
                    vcpCommandByte = 0x71;
                    featureType = FeatureType.Continuous;
                    break;

                // Gamma and the three LUT entries at 0x72 to 0x75 are all NonContinuous, so their
                // values are read as codes or options rather than as levels inside a maximum.
                case VCPMasterFunction.Gamma:
                    vcpCommandByte = 0x72;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x73 is 115. The same number is used as the decimal sub-code of AudioMenuStatus
                // under 0xE1, which is distinct because of its command byte and flag.
                case VCPMasterFunction.LUTSize:
                    vcpCommandByte = 0x73;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.SinglePointLUTOperation:
                    vcpCommandByte = 0x74;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.BlockLUTOperation:
                    vcpCommandByte = 0x75;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x7C is 124. AdjustZoom is Continuous. Under 0xE1 the same number 0x7C is a
                // sub-code for a message status, so any lookup that ignores the flag would confuse
                // the two.
                case VCPMasterFunction.AdjustZoom:
                    vcpCommandByte = 0x7C;
                    featureType = FeatureType.Continuous;
                    break;

                // Sharpness at 0x87 is classified as NonContinuous, while TVSharpness at 0x8C is
                // Continuous. Callers that handle both must branch on featureType rather than on
                // the feature name.
                case VCPMasterFunction.Sharpness:
                    vcpCommandByte = 0x87;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x88 is 136. VelocityScanModulation is a Continuous range with no sub-code.
                case VCPMasterFunction.VelocityScanModulation:
                    vcpCommandByte = 0x88;
                    featureType = FeatureType.Continuous;
                    break;

                // ColorSaturation (0x8A), TVSharpness (0x8C), TVContrast (0x8E), Hue (0x90) and
                // TVBlackLevelOrLuminance (0x92) use even bytes and are all Continuous. The odd
                // bytes in that span (0x8B, 0x8D, 0x8F, 0x91, 0x93) are NonContinuous entries
                // mapped elsewhere in the switch.
                case VCPMasterFunction.ColorSaturation:
                    vcpCommandByte = 0x8A;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TVSharpness:
                    vcpCommandByte = 0x8C;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TVContrast:
                    vcpCommandByte = 0x8E;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x90 is 144. The same number appears as the decimal sub-code 144 under 0xE9
                // (OLEDLetterboxSplitScreenonoffStatus), which is kept apart by its command byte.
                case VCPMasterFunction.Hue:
                    vcpCommandByte = 0x90;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TVBlackLevelOrLuminance:
                    vcpCommandByte = 0x92;
                    featureType = FeatureType.Continuous;
                    break;

                // 0x9A is 154. The window features are spread over 0x95 to 0x98 for the corner
                // coordinates, 0x9A for the background, and 0xA5 to 0xA7 for select, size and
                // transparency. Every one of them is Continuous.
                case VCPMasterFunction.WindowBackground:
                    vcpCommandByte = 0x9A;
                    featureType = FeatureType.Continuous;
                    break;

                // The hue controls at 0x9B to 0xA0 mirror the saturation order. For example,
                // SixAxisHueControlCyan at 0x9E minus 0x42 gives 0x5C, which is
                // SixAxisSaturationControlCyan.
                case VCPMasterFunction.SixAxisHueControlRed:
                    vcpCommandByte = 0x9B;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisHueControlYellow:
                    vcpCommandByte = 0x9C;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisHueControlGreen:
                    vcpCommandByte = 0x9D;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisHueControlCyan:
                    vcpCommandByte = 0x9E;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SixAxisHueControlBlue:
                    vcpCommandByte = 0x9F;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.SixAxisHueControlMagenta:
                    vcpCommandByte = 0xA0;
                    featureType = FeatureType.Continuous;
                    break;
		
                // 0xA2 is 162. As a plain command it is unrelated to sub-code 162 under 0xE0,
                // which is UserDefinedColorPresetName3.
                case VCPMasterFunction.AutoSetupOnOff:
                    vcpCommandByte = 0xA2;
                    featureType = FeatureType.NonContinuous;
                    break;

                // WindowSelect is reported as Continuous even though it picks a window. Callers
                // get that type from this mapping, not from the feature name.
                case VCPMasterFunction.WindowSelect:
                    vcpCommandByte = 0xA5;
                    featureType = FeatureType.Continuous;
                    break;

		        case VCPMasterFunction.WindowSize:
                    vcpCommandByte = 0xA6;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.WindowTransparency:
                    vcpCommandByte = 0xA7;
                    featureType = FeatureType.Continuous;
                    break;

                // 0xAA is 170. ScreenOrientation is a fixed choice with no sub-code.
                case VCPMasterFunction.ScreenOrientation:
                    vcpCommandByte = 0xAA;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xD4 is 212. This is one of several plain NonContinuous commands in the 0xD0 to
                // 0xDF span, alongside OutputSelect (0xD0), PowerMode (0xD6), AuxiliaryPowerOutput
                // (0xD7), ScanMode (0xDA), ImageMode (0xDB), ScratchPad (0xDE) and VCPVersion
                // (0xDF). Within that span only 0xDC carries sub-codes.
                case VCPMasterFunction.StereoVideoMode:
                    vcpCommandByte = 0xD4;
                    featureType = FeatureType.NonContinuous;
                    break;

                // ViewingModes and NonLegacyViewingModes both use 0xDC. This one sets no sub-code,
                // while NonLegacyViewingModes sends sub-code 0. IsSubCodeArchitect is the only
                // output that tells the two apart.
                case VCPMasterFunction.ViewingModes:
                    vcpCommandByte = 0xDC;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xCA is 202. OSDButtonControl is placed among the 0xDC and 0xAC entries, but
                // because the switch is keyed on the enum value, its position has no effect on
                // which command byte is produced.
                case VCPMasterFunction.OSDButtonControl:
                    vcpCommandByte = 0xCA;
                    featureType = FeatureType.NonContinuous;
                    break;

                // HorizontalFrequency (0xAC) and VerticalFrequency (0xAE) are Continuous, so
                // callers receive them as a value paired with a maximum, in the same way as
                // adjustable controls.
                case VCPMasterFunction.HorizontalFrequency:
                    vcpCommandByte = 0xAC;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalFrequency:
                    vcpCommandByte = 0xAE;
                    featureType = FeatureType.Continuous;
                    break;

                // 0xB5 is 181. SourceColorCoding is a fixed choice with no sub-code.
                case VCPMasterFunction.SourceColorCoding:
                    vcpCommandByte = 0xB5;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xC0 is 192. DisplayUsageTime is Continuous, so the reply is handled as a number
                // rather than an option.
                case VCPMasterFunction.DisplayUsageTime:
                    vcpCommandByte = 0xC0;
                    featureType = FeatureType.Continuous;
                    break;

                // DisplayControllerID (0xC8) is NonContinuous, while the next byte,
                // DisplayFirmwareLevel (0xC9), is Continuous. This is another pair of neighbours
                // whose types differ.
                case VCPMasterFunction.DisplayControllerID:
                    vcpCommandByte = 0xC8;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DisplayFirmwareLevel:
                    vcpCommandByte = 0xC9;
                    featureType = FeatureType.Continuous;
                    break;

                // 0xCC is 204. OSDLanguage is a fixed choice, so values are option codes.
                case VCPMasterFunction.OSDLanguage:
                    vcpCommandByte = 0xCC;
                    featureType = FeatureType.NonContinuous;
                    break;

                // PowerMode uses plain command 0xD6. PowerModeStatus is a different feature at
                // 0xE1 with sub-code 54, and the two mappings are independent.
                case VCPMasterFunction.PowerMode:
                    vcpCommandByte = 0xD6;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ImageMode:
                    vcpCommandByte = 0xDB;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xDF is 223. VCPVersion is NonContinuous, so its reply is handled as a code and
                // not as a level within a range.
                case VCPMasterFunction.VCPVersion:
                    vcpCommandByte = 0xDF;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Every case from HorizontalPosition down to BottomCornerHook is Continuous and
                // carries no sub-code. Most of them use even bytes from 0x20 to 0x4C. The only odd
                // bytes are the convergence pair 0x29 and 0x39 and the parallelogram and keystone
                // bytes 0x41 and 0x43.
                case VCPMasterFunction.HorizontalPosition:
                    vcpCommandByte = 0x20;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HorizontalSize:
                    vcpCommandByte = 0x22;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HorizontalPincushion:
                    vcpCommandByte = 0x24;
                    featureType = FeatureType.Continuous;
                    break;
			
                case VCPMasterFunction.HorizontalPincushionBalance:
                    vcpCommandByte = 0x26;
                    featureType = FeatureType.Continuous;
                    break;
			
                // Red/blue convergence (0x28) and magenta/green convergence (0x29) are adjacent.
                // The vertical pair at 0x38 and 0x39 repeats them 0x10 higher.
                case VCPMasterFunction.HorizontalConvergenceRedBlue:
                    vcpCommandByte = 0x28;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HorizontalConvergenceMagentaGreen:
                    vcpCommandByte = 0x29;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HorizontalLinearity:
                    vcpCommandByte = 0x2A;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HorizontalLinearityBalance:
                    vcpCommandByte = 0x2C;
                    featureType = FeatureType.Continuous;
                    break;

                // Each vertical geometry byte is its horizontal counterpart plus 0x10. Position
                // goes from 0x20 to 0x30, size from 0x22 to 0x32, pincushion from 0x24 to 0x34,
                // balance from 0x26 to 0x36, convergence from 0x28 and 0x29 to 0x38 and 0x39, and
                // linearity from 0x2A and 0x2C to 0x3A and 0x3C.
                case VCPMasterFunction.VerticalPositionPhase:
                    vcpCommandByte = 0x30;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalSize:
                    vcpCommandByte = 0x32;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalPincushion:
                    vcpCommandByte = 0x34;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.VerticalPincushionBalance:
                    vcpCommandByte = 0x36;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalConvergenceRedBlue:
                    vcpCommandByte = 0x38;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalConvergenceMagentaGreen:
                    vcpCommandByte = 0x39;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalLinearity:
                    vcpCommandByte = 0x3A;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.VerticalLinearityBalance:
                    vcpCommandByte = 0x3C;
                    featureType = FeatureType.Continuous;
                    break;

                // Parallelogram and keystone use 0x40 to 0x43 consecutively, with horizontal on
                // the even byte and vertical on the odd byte of each pair. Rotation follows at
                // 0x44.
                case VCPMasterFunction.HorizontalParallelogram:
                    vcpCommandByte = 0x40;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.VerticalParallelogram:
                    vcpCommandByte = 0x41;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.HorizontalKeystone:
                    vcpCommandByte = 0x42;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.VerticalKeystone:
                    vcpCommandByte = 0x43;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.Rotation:
                    vcpCommandByte = 0x44;
                    featureType = FeatureType.Continuous;
                    break;

                // The corner controls step by two from 0x46 to 0x4C: top flare, top hook, bottom
                // flare, bottom hook. All four are Continuous.
                case VCPMasterFunction.TopCornerFlare:
                    vcpCommandByte = 0x46;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TopCornerHook:
                    vcpCommandByte = 0x48;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BottomCornerFlare:
                    vcpCommandByte = 0x4A;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BottomCornerHook:
                    vcpCommandByte = 0x4C;
                    featureType = FeatureType.Continuous;
                    break;

                // The mirror flips (0x82 and 0x84) and DisplayScaling (0x86) step by two and are
                // all NonContinuous, in contrast with the Continuous geometry controls above.
                case VCPMasterFunction.HorizontalMirrorFlip:
                    vcpCommandByte = 0x82;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.VerticalMirrorFlip:
                    vcpCommandByte = 0x84;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DisplayScaling:
                    vcpCommandByte = 0x86;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The window corner coordinates use 0x95 (top-left X), 0x96 (top-left Y), 0x97
                // (bottom-right X) and 0x98 (bottom-right Y). All four are Continuous.
                case VCPMasterFunction.WindowPositionTLX:
                    vcpCommandByte = 0x95;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.WindowPositionTLY:
                    vcpCommandByte = 0x96;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.WindowPositionBRX:
                    vcpCommandByte = 0x97;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.WindowPositionBRY:
                    vcpCommandByte = 0x98;
                    featureType = FeatureType.Continuous;
                    break;

                // 0xDA is 218. ScanMode is a fixed choice with no sub-code.
                case VCPMasterFunction.ScanMode:
                    vcpCommandByte = 0xDA;
                    featureType = FeatureType.NonContinuous;
                    break;

                // ActiveControl (0x52) and PerformancePreservation (0x54) are plain NonContinuous
                // commands two bytes apart.
                case VCPMasterFunction.ActiveControl:
                    vcpCommandByte = 0x52;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.PerformancePreservation:
                    vcpCommandByte = 0x54;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x60 is 96. InputSelect is a fixed choice, so the value sent is an input code
                // and not a level.
                case VCPMasterFunction.InputSelect:
                    vcpCommandByte = 0x60;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x66 is 102. AmbientLightSensor is NonContinuous and sits just above the audio
                // bytes 0x62 to 0x65, which are mapped further down.
                case VCPMasterFunction.AmbientLightSensor:
                    vcpCommandByte = 0x66;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0x8B is 139. This odd byte sits between the Continuous entries at 0x8A and 0x8C
                // and is NonContinuous.
                case VCPMasterFunction.TVChannelUpDown:
                    vcpCommandByte = 0x8B;
                    featureType = FeatureType.NonContinuous;
                    break;

                // FlatPanelSubPixelLayout (0xB2) and DisplayTechnologyType (0xB6) are
                // NonContinuous plain commands, and so is MonitorStatus at 0xB7 further down.
                case VCPMasterFunction.FlatPanelSubPixelLayout:
                    vcpCommandByte = 0xB2;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DisplayTechnologyType:
                    vcpCommandByte = 0xB6;
                    featureType = FeatureType.NonContinuous;
                    break;

                // DisplayDescriptorLength at 0xC2 is the only Continuous entry among 0xC2, 0xC4,
                // 0xC6 and 0xC7. The other three are fixed choices.
                case VCPMasterFunction.DisplayDescriptorLength:
                    vcpCommandByte = 0xC2;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.EnableDisplayofDisplayDescriptor:
                    vcpCommandByte = 0xC4;
                    featureType = FeatureType.NonContinuous;
                    break;

                // ApplicationEnableKey (0xC6) and DisplayEnableKey (0xC7) are adjacent
                // NonContinuous plain commands.
                case VCPMasterFunction.ApplicationEnableKey:
                    vcpCommandByte = 0xC6;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DisplayEnableKey:
                    vcpCommandByte = 0xC7;
                    featureType = FeatureType.NonContinuous;
                    break;

                // StatusIndicatorsHost (0xCD) and AuxiliaryDisplaySize (0xCE) follow OSDLanguage
                // at 0xCC. All three are NonContinuous.
                case VCPMasterFunction.StatusIndicatorsHost:
                    vcpCommandByte = 0xCD;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AuxiliaryDisplaySize:
                    vcpCommandByte = 0xCE;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.OutputSelect:
                    vcpCommandByte = 0xD0;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xD7 is 215. AuxiliaryPowerOutput is a fixed choice with no sub-code.
                case VCPMasterFunction.AuxiliaryPowerOutput:
                    vcpCommandByte = 0xD7;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xDE is 222. ScratchPad is reported as NonContinuous, so its value is handled as
                // a code.
                case VCPMasterFunction.ScratchPad:
                    vcpCommandByte = 0xDE;
                    featureType = FeatureType.NonContinuous;
                    break;

                // MonitorStatus through ClientID use the consecutive bytes 0xB7 to 0xBD. Only
                // MonitorStatus at 0xB7 is NonContinuous; the six from 0xB8 to 0xBD (PacketCount,
                // the X and Y origins, the two error counts and ClientID) are all Continuous.
                case VCPMasterFunction.MonitorStatus:
                    vcpCommandByte = 0xB7;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.PacketCount:
                    vcpCommandByte = 0xB8;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.MonitorXOrigin:
                    vcpCommandByte = 0xB9;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.MonitorYOrigin:
                    vcpCommandByte = 0xBA;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.HeaderErrorCount:
                    vcpCommandByte = 0xBB;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.BodyCRCErrorCount:
                    vcpCommandByte = 0xBC;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.ClientID:
                    vcpCommandByte = 0xBD;
                    featureType = FeatureType.Continuous;
                    break;

                // PowerConsumption (0xF0) is Continuous, while PowerConsumptionPointer at the byte
                // just below it (0xEF) is NonContinuous.
                case VCPMasterFunction.PowerConsumption:
                    vcpCommandByte = 0xF0;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.PowerConsumptionPointer:
                    vcpCommandByte = 0xEF;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The plain commands 0xE5, 0xE6, 0xE7, 0xEA, 0xEE and 0xEF have no sub-code, even
                // though nearby bytes 0xE0 to 0xE3, 0xE8, 0xE9, 0xEB and 0xEC are used with
                // sub-codes. The byte range alone does not decide whether a sub-code is needed;
                // only the case does.
                case VCPMasterFunction.DynamicContrast:
                    vcpCommandByte = 0xEA;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ColorGamut:
                    vcpCommandByte = 0xE5;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.InputAutoSwitch:
                    vcpCommandByte = 0xE6;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.HotPlugDetection:
                    vcpCommandByte = 0xE7;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The theft group occupies 0xFA to 0xFE. TheftDeterrence (0xFA) and TheftMode
                // (0xFE) are fixed choices, while TheftTimeOut, TheftLowPin and TheftHighPin (0xFB
                // to 0xFD) are Continuous.
                case VCPMasterFunction.TheftDeterrence:
                    vcpCommandByte = 0xFA;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.TheftTimeOut:
                    vcpCommandByte = 0xFB;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TheftLowPin:
                    vcpCommandByte = 0xFC;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TheftHighPin:
                    vcpCommandByte = 0xFD;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.TheftMode:
                    vcpCommandByte = 0xFE;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Pip is the plain command 0xA4. It is independent of the sub-coded PIP entries
                // under 0xE1 (sub-codes 17, 19, 20, 23 and 24). Assigning featureType before the
                // command byte has no effect, since the outputs are simply written in turn.
                case VCPMasterFunction.Pip:
                    featureType = FeatureType.NonContinuous;
                    vcpCommandByte = 0xA4;
                    break;

                // 0xF3 is 243. PrivacyMode is a fixed choice with no sub-code, although 0xF2 and
                // 0xF4 on either side of it both carry sub-codes.
                case VCPMasterFunction.PrivacyMode:
                    vcpCommandByte = 0xF3;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 0xEE is 238. This is a plain NonContinuous command with IsSubCodeArchitect left
                // false.
                case VCPMasterFunction.HPEnhance:
                    vcpCommandByte = 0xEE;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The string type means the reply is read as text rather than a number. Sub-code
                // 10 here belongs to command 0xF8. It does not clash with sub-code 10 under 0xE8,
                // 0xE0, 0xE2, 0xE3 or 0xF4, because a sub-code only has meaning together with its
                // command byte.
                case VCPMasterFunction.MACAddress:
                    vcpCommandByte = 0xf8;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                // This feature shares command 0xF8 with MACAddress but is NonContinuous instead of
                // String. Under a shared command byte, the value type therefore depends on the
                // sub-code, here 14 compared with 10.
                case VCPMasterFunction.DisconnectedFirmwareUpdate:
                    vcpCommandByte = 0xf8;
                    subCodeByte = 14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-codes 1, 8, 10, 0, 9 and 6 under 0xDC each select a separate feature. Adding
                // another 0xDC feature needs a sub-code not already used by these cases.
                case VCPMasterFunction.DefaultColorPreset:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 1;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.UserCalibratedColorPreset:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 8;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 10 under 0xDC belongs to this case alone. The same number 10 under 0xE0
                // is KVMControlSettingStatus, and callers keep them apart by command byte.
                case VCPMasterFunction.CalibrationReportStatus:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 0 is sent as a real sub-code here, because IsSubCodeArchitect is true.
                // This is not the same as the unset default.
                case VCPMasterFunction.NonLegacyViewingModes:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The audio entries use plain bytes. Speaker volume (0x62) and microphone volume
                // (0x64) are Continuous. SpeakerSelect (0x63), jack status (0x65), mute or blank
                // (0x8D), treble (0x8F), bass (0x91), balance (0x93) and processor mode (0x94) are
                // all reported as NonContinuous.
                case VCPMasterFunction.SpeakerSelect:
                    vcpCommandByte = 0x63;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AudioBalanceLR:
                    vcpCommandByte = 0x93;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AudioSpeakerVolume:
                    vcpCommandByte = 0x62;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.AudioMicrophoneVolume:
                    vcpCommandByte = 0x64;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.AudioJackConnectionStatus:
                    vcpCommandByte = 0x65;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AudioMuteOrScreenBlank:
                    vcpCommandByte = 0x8D;
                    featureType = FeatureType.NonContinuous;
                    break;

                // AudioTreble at 0x8F and AudioBass at 0x91 are reported as NonContinuous here, so
                // callers read their values as codes even though the volumes beside them are
                // ranges.
                case VCPMasterFunction.AudioTreble:
                    vcpCommandByte = 0x8F;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AudioBass:
                    vcpCommandByte = 0x91;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AudioProcessorMode:
                    vcpCommandByte = 0x94;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The 0xE8 sub-codes are unique within this command. Sub-codes 1 to 11 split timer
                // times into separate hour (HH) and minute (MM) values, and those are the
                // Continuous ones. The timer switches themselves are NonContinuous.
                case VCPMasterFunction.SleepTimer:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The sleep-timer HH and MM values come in pairs: current time on sub-codes 1 and
                // 2, sleep time on 3 and 4, and ON time on 5 and 6. For sub-codes 0 to 4 the
                // power-off entries repeat this layout shifted by 7. For example, SleepTimeHHValue
                // (3) pairs with PowerOffTimeHHValue (3 + 7 = 10).
                case VCPMasterFunction.SleepTimerCurrentTimeHHValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 1;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SleepTimerCurrentTimeMMValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 2;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SleepTimeHHValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 3;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SleepTimeMMValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 4;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SleepTimerONTimeHHValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 5;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.SleepTimerONTimeMMValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 6;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                // Sub-code 7 is the power-off timer switch. Like SleepTimer at sub-code 0 it is
                // NonContinuous, while the HH and MM values on both sides of it are Continuous.
                case VCPMasterFunction.PowerOffTimer:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 7;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.PowerOffTimerCurrentTimeHHValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 8;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.PowerOffTimerCurrentTimeMMValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 9;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.PowerOffTimeHHValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.PowerOffTimeMMValue:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 11;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                // PersistentUSBCInputState (17) and TTSStatus (30) both sit on 0xE8. The TTS
                // volume and adapter statuses are separate entries under 0xF2 with sub-codes 5 and
                // 4, so each TTS feature needs its own command and sub-code pair.
                case VCPMasterFunction.PersistentUSBCInputState:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 17;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.TTSStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 30;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The weekday status entries use sub-codes 18 to 21 and 23. Sub-code 22 is taken
                // by MicrophoneMode, so it must not be reused for a weekday.
                case VCPMasterFunction.DaysOfTheWeekMondayStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 18;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DaysOfTheWeekTuesdayStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 19;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DaysOfTheWeekWednesdayStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 20;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DaysOfTheWeekThursdayStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 21;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DaysOfTheWeekSaturdayStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 23;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 22 under 0xE8 belongs to MicrophoneMode. Under 0xF4, sub-code 22 is
                // EBUR95SafeArea, and under 0xE1, 22 is not used.
                case VCPMasterFunction.MicrophoneMode:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 22;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // This feature uses command 0xE1, not 0xE8 like its neighbours. Sub-code 108 is
                // decimal, which is 0x6C. It sits next to AudioPreset, which is 0x6B (107).
                case VCPMasterFunction.MicrophoneNoiseCancellation:
                    vcpCommandByte = 0xE1;
                    subCodeByte = 108;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // HDRClippingLevel is (0xE8, 53). The number 53 is also used under 0xE1 for
                // DisplayPortModeStatus, and the HDR toggle itself is (0xE1, 0x28), so all three
                // are distinct features.
                case VCPMasterFunction.HDRClippingLevel:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 53;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ConferencingModetatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 52;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 47 under 0xE8 equals 0x2F, which is also RGBBiasControl's sub-code
                // under 0xE1. The command byte is what tells them apart.
                case VCPMasterFunction.DTSVirtualStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 47;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.MacOSColorSyncCompatibilityStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 50;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The IT-admin statuses on 0xE8 use the consecutive sub-codes 35 to 42: speaker,
                // microphone, audio menu, USB hub menu, DDC/CI menu, Ethernet port, presence
                // detection and webcam. All eight are NonContinuous.
                case VCPMasterFunction.ITAdminSpeakerStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 35;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminMicrophoneStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 36;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminAudioMenuStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 37;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminUSBHubMenuStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 38;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminDDCCIMenuStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 39;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminEthernetPortStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 40;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // ITAdminPresenceDetection is (0xE8, 41). PresenceDetection further down is (0xE9,
                // 13), so the two entries with similar names address different features.
                case VCPMasterFunction.ITAdminPresenceDetection:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 41;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ITAdminWebCamStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 42;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 45;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // AINoiseCancellation is (0xE8, 51), while MicrophoneNoiseCancellation is (0xE1,
                // 108). The two are independent mappings on different command bytes.
                case VCPMasterFunction.AINoiseCancellation:
                    vcpCommandByte = 0xE8;
                    subCodeByte = 51;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 45 under 0xE9 and sub-code 45 under 0xE8 (the power button message
                // status) are distinct features because their command bytes differ.
                case VCPMasterFunction.AIWebCamHDR:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 28;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AIWebCamBGBlur:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 45;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AIWebCamAutoFraming:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 44;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                // 0xE9 sub-code 13 is separate from 0xE9 sub-code 14 (OLEDStaticScreenonoffStatus)
                // and from the IT-admin presence entry on 0xE8.
                case VCPMasterFunction.PresenceDetection:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 13;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ShadowBoostModeonoffStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 4;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.PixelRefresh:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 17;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 0 under 0xE9 is a real sub-code because the flag is set to true. With
                // the flag false and sub-code 0, command 0xE9 would instead be sent as a plain
                // command.
                case VCPMasterFunction.MPRTSettingStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.EdgeEnhancementonoffStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 3;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The 0xE9 OLED entries use sub-codes 14, 143 and 144. The others under 0xE9 are
                // 0, 3, 4, 13, 17, 28, 44 and 45, so no sub-code repeats within this command.
                case VCPMasterFunction.OLEDStaticScreenonoffStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-codes 143 and 144 are decimal and still fit in a byte (at most 255).
                case VCPMasterFunction.OLEDLowerThirdonoffStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 143;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus:
                    vcpCommandByte = 0xE9;
                    subCodeByte = 144;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // ResponseTimeCurrentSettingStatus is the only case on 0xEB, and
                // DisplayModeCurrentSettingStatus is the only one on 0xEC. Both still set the
                // flag, so the sub-code 0 is sent explicitly.
                case VCPMasterFunction.ResponseTimeCurrentSettingStatus:
                    vcpCommandByte = 0xEB;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DisplayModeCurrentSettingStatus:
                    vcpCommandByte = 0xEC;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The 0xF2 entries use sub-codes 0 (SplitScreen), 4 and 5 (the TTS statuses) and
                // 14 (DSCSwitch), all NonContinuous.
                case VCPMasterFunction.SplitScreen:
                    vcpCommandByte = 0xF2;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.DSCSwitch:
                    vcpCommandByte = 0xF2;
                    subCodeByte = 14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Leading-zero literals such as 05, 04 and 08 are plain decimal in C#, because C#
                // has no octal literals. So 08 is 8 and compiles.
                case VCPMasterFunction.TTSVolumeStatus:
                    vcpCommandByte = 0xF2;
                    subCodeByte = 05;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.TTSAdapterStatus:
                    vcpCommandByte = 0xF2;
                    subCodeByte = 04;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The 0xF4 sub-codes fall into bands. 0 to 8 hold the FPS and timer statuses, 10
                // and 11 the crosshair status and colour, and 17 to 22, 24 and 26 the crosshair
                // stepping, markers, aspect ratio, safe areas, centre crosshair, thirds and marker
                // colour. Every one is NonContinuous.
                case VCPMasterFunction.Markers:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 18;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.EBUR95CaptionSafeArea:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 24;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.EBUR95SafeArea:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 22;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.CenterCrosshair:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 20;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Thirds:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 21;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.MarkerAspectRatio:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 19;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.MarkerColorStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 26;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CrosshairStepping:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 17;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CrosshairCurrentStatusSetting:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CrosshairCurrentColorSettingStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 11;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The FPS counter settings take sub-codes 0 to 2 (on/off, text colour, location)
                // under 0xF4. The message timer settings continue from 3 to 8.
                case VCPMasterFunction.CurrentFPSOnOffStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CurrentFPStextcolorStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 1;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CurrentFPSLocationSettingStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 2;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.MessageTimerCurrentOnOffStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 3;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CurrentMessageSelectionStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 4;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CurrentTimerTextColorStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 5;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CurrentTimerLocationStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 6;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.CurrentCountdownTimerTimeStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 7;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.HideTimerDataCurrentSettingStatus:
                    vcpCommandByte = 0xf4;
                    subCodeByte = 8;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // The 0xF5 entries all return strings. Sub-code 148 is decimal, which is 0x94.
                case VCPMasterFunction.MonitorFWPackageVersion:
                    vcpCommandByte = 0xf5;
                    subCodeByte = 28;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.MonitorFWVersion:
                    vcpCommandByte = 0xf5;
                    subCodeByte = 29;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.MonitorHwRevision:
                    vcpCommandByte = 0xf5;
                    subCodeByte = 30;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                // ScalerMFRValues at 148 is the only 0xF5 string outside the consecutive 28 to 30
                // run used by the firmware package version, firmware version and hardware
                // revision.
                case VCPMasterFunction.ScalerMFRValues:
                    vcpCommandByte = 0xf5;
                    subCodeByte = 148;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                // The seven preset name slots use consecutive decimal sub-codes 160 to 166 (0xA0
                // to 0xA6) under 0xE0. Slot n uses sub-code 159 + n.
                case VCPMasterFunction.UserDefinedColorPresetName1:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 160;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.UserDefinedColorPresetName2:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 161;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.UserDefinedColorPresetName3:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 162;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.UserDefinedColorPresetName4:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 163;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.UserDefinedColorPresetName5:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 164;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                case VCPMasterFunction.UserDefinedColorPresetName6:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 165;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                // Slot 7 works out as 159 + 7 = 166 (0xA6), the highest sub-code used under 0xE0.
                // The lower 0xE0 entries at 2, 10 and 14 are NonContinuous, not String.
                case VCPMasterFunction.UserDefinedColorPresetName7:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 166;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.String;
                    break;

                // The zone 1 (0xE2) and zone 2 (0xE3) entries use the same sub-code layout. The
                // gains use 9 to 11 and are the only Continuous entries. Sub-code 12 is the
                // apply-to-all or copy action, and 13 and 14 are static and random colour. Keep
                // the two zones in step when adding a sub-code.
                case VCPMasterFunction.Zone1CurrentOnOffStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 01;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 02;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1BreathingCurrentSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 03;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 04;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1TaskLightCurrentSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 05;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Despite names without a zone prefix, this entry and
                // RandomMenuCurrentTimeSettingStatus below sit on 0xE2, the zone 1 command. They
                // use sub-codes 6 and 7, matching Zone2StaticMenuCurrentColorSettingStatus and
                // Zone2RandomMenuCurrentTimeSettingStatus under 0xE3.
                case VCPMasterFunction.StaticMenuCurrentColorSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 06;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.RandomMenuCurrentTimeSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 07;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 08;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone1RedGain:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 9;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.Zone1GreenGain:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;

                case VCPMasterFunction.Zone1BlueGain:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 11;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.Zone1StaticColorOnOffStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 13;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                // RandomColorSettingStatus also has no zone prefix but is (0xE2, 14). Its zone 2
                // counterpart is Zone2RandomColorSettingStatus at (0xE3, 14).
                case VCPMasterFunction.RandomColorSettingStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.ApplytoAllZonesCurrentValueStatus:
                    vcpCommandByte = 0xe2;
                    subCodeByte = 12;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Each zone 2 entry equals its zone 1 entry with the command byte raised from 0xE2
                // to 0xE3. For example, Zone1RedGain (0xE2, 9) pairs with Zone2RedGain (0xE3, 9),
                // and Zone1CurrentOnOffStatus (0xE2, 0) pairs with this case.
                case VCPMasterFunction.Zone2CurrentOnOffStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 0;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 01;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 02;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2BreathingCurrentSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 3;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 04;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2TaskLightCurrentSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 05;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 6;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 7;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 8;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.Zone2RedGain:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 9;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.Zone2GreenGain:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.Zone2BlueGain:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 11;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.Continuous;
                    break;
		
                case VCPMasterFunction.Zone2StaticColorOnOffStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 13;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
		
                case VCPMasterFunction.Zone2RandomColorSettingStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.CopyZone1CurrentValueStatus:
                    vcpCommandByte = 0xe3;
                    subCodeByte = 12;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 117 is decimal, which is 0x75. It lies between the 0x74 and 0x76
                // message statuses further down, which are written in hex.
                case VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 117;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // KVMControlSettingStatus is (0xE0, 10). The KVM OSD message settings are (0xE1,
                // 81) and the KVM button message is (0xE1, 0x78), so the three KVM-related
                // features sit on two command bytes.
                case VCPMasterFunction.KVMControlSettingStatus:
                    vcpCommandByte = 0xe0;
                    subCodeByte = 10;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.OSDMessagesKVMSettings:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 81;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // AudioMenuStatus is (0xE1, 115), and 115 is 0x73. ITAdminAudioMenuStatus is
                // (0xE8, 37), so the two audio-menu entries are separate features.
                case VCPMasterFunction.AudioMenuStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 115;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 8 under 0xE1 is the webcam on/off status. The IT-admin webcam entry is
                // (0xE8, 42) and is mapped separately.
                case VCPMasterFunction.WebCamOnOffStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 8;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.AutoSleepMode:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 15;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 17 is decimal, which is 0x11. It does not clash with
                // CurrentPIPPrimaryInputSetting, which uses hex 0x17 (23).
                case VCPMasterFunction.PIPPBPQPIP:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 17;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // This reset is (0xE1, 39). It is not the same as RestoreFactoryDefault (plain
                // 0x04) or ResetMenuToUnityValues (0xDC, 6). The value 39 is 0x27, which no
                // hex-written 0xE1 case uses.
                case VCPMasterFunction.Reset:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 39;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // DisplayPortModeStatus (53), PowerModeStatus (54) and USBCConfigurationStatus
                // (57) use decimal sub-codes under 0xE1, which are 0x35, 0x36 and 0x39 in hex.
                case VCPMasterFunction.DisplayPortModeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 53;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.PowerModeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 54;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.USBCConfigurationStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 57;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // DeviceBridgeFileTransfer is (0xE1, 91 = 0x5B).
                // ITAdminDeviceBridgeFileTransferStatus is (0xE1, 117 = 0x75), a different
                // sub-code under the same command.
                case VCPMasterFunction.DeviceBridgeFileTransfer:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 91;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 95 is 0x5F and is used only for USBCAudio under 0xE1.
                case VCPMasterFunction.USBCAudio:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 95;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // 111 is 0x6F. It sits just above AudioPreset (0x6B = 107) and
                // MicrophoneNoiseCancellation (108) in the 0xE1 sub-code space.
                case VCPMasterFunction.WebCamISPMFRStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 111;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // From here on, the 0xE1 sub-codes are written in hex while earlier ones are
                // decimal. Convert before comparing. For example, 0x17 = 23, 0x2F = 47, 0x41 = 65
                // and 0x7B = 123.
                case VCPMasterFunction.CurrentPIPPrimaryInputSetting:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x17;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // The secondary PIP input at 0x18 (24) follows the primary at 0x17 (23). Together
                // with PIPPBPQPIP (17), PIPSize (0x13 = 19) and PIPPosition (0x14 = 20), the PIP
                // settings under 0xE1 use 17, 19, 20, 23 and 24.
                case VCPMasterFunction.CurrentPIPSecondaryInputSetting:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x18;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.PIPPosition:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x14;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.PIPSize:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x13;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // RGBBiasControl uses 0x2F (47) and RGBGainControl uses 0x2C (44). Both are
                // NonContinuous, unlike the plain video gains at 0x16 to 0x1A, which are
                // Continuous.
                case VCPMasterFunction.RGBBiasControl:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x2f;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.RGBGainControl:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x2c;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // 0x28 is 40. HDR on 0xE1 is a different feature from the 0xE8 entry numbered 40
                // (ITAdminEthernetPortStatus), because the command bytes differ.
                case VCPMasterFunction.HDR:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x28;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // The OSD message statuses from ColorPresetChange to ConfirmChangeMessage take the
                // consecutive sub-codes 0x41 to 0x4A, which are 65 to 74 in decimal.
                case VCPMasterFunction.OSDMessagesColorPresetChangeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x41;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesPowerOnLogoStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x42;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesNoInputSignalWarningStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x43;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesPowerModeMessageStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x44;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesPowerModeChangeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x45;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesUSBHostDetectionStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x46;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesUSBHostSelectionStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x47;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesUSBHostEnabledStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x48;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesUSBCMSOSMessagesStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x49;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesConfirmChangeMessageStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x4A;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // 0x57 is 87 and sits on its own between the 0x4A message block and the 0x5B
                // device bridge sub-code.
                case VCPMasterFunction.OSDMessagesUSBCAutoChangeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x57;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // From 0x72 to 0x7D, every sub-code under 0xE1 is used exactly once, some written
                // here in hex and some earlier in decimal: 0x72 webcam/mic message, 0x73 (115)
                // audio menu, 0x74 input name, 0x75 (117) device bridge status, 0x76 to 0x78
                // messages, 0x79 and 0x7A USB hubs, 0x7B single power, and 0x7C and 0x7D messages.
                // A new 0xE1 feature cannot take any value in that span.
                case VCPMasterFunction.OSDMessageWebcamMicOnOffStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x72;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // The cases are not sorted by sub-code: 0x78 appears here before 0x74, 0x76 and
                // 0x77. Since the switch is keyed on the enum, this ordering has no effect on the
                // result.
                case VCPMasterFunction.OSDMessagesKVMButtonDisabledStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x78;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesOnscreenInputNameStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x74;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesConfirmUSBPortChangeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x76;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesOMENGearSwitchConfigChangeStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x77;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesAutoSwitchToUSB20Status:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x7C;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.OSDMessagesALSOnOffMessageStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x7D;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // USBHubOneStatus (0x79 = 121) and USBHubTwoStatus (0x7A = 122) are consecutive.
                // SinglePower takes the next value, 0x7B.
                case VCPMasterFunction.USBHubOneStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x79;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                case VCPMasterFunction.USBHubTwoStatus:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x7a;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // 0x6B is 107. It sits alongside MicrophoneNoiseCancellation at 108 and
                // WebCamISPMFRStatus at 111 under 0xE1.
                case VCPMasterFunction.AudioPreset:
                    vcpCommandByte = 0xe1;
                    subCodeByte = 0x6b;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                case VCPMasterFunction.SinglePower:
                    vcpCommandByte = 0xE1;
                    subCodeByte = 0x7B;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Sub-code 0x0E (14) appears under both 0xE1 and 0xE0, with different features.
                // The command byte decides which feature is meant.
                case VCPMasterFunction.HotPlugInitiateStatus:
                    vcpCommandByte = 0xE1;
                    subCodeByte = 0x0E;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // Under 0xE0, sub-code 0x0E (14) is the blue channel entry. With
                // VideoLevelsCurrentSettingStatus at 0x02 and KVMControlSettingStatus at 10, these
                // are the NonContinuous 0xE0 sub-codes, separate from the string slots at 160 to
                // 166.
                case VCPMasterFunction.CurrentBlueChannel:
                    vcpCommandByte = 0xE0;
                    subCodeByte = 0x0E;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;

                // Together with the other 0xDC cases, this one keeps each sub-code on 0xDC unique.
                // 0x09 and 0x06 sit beside 1, 8, 10 and 0.
                case VCPMasterFunction.HdrCalibrationStatus:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 0x09;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // ResetMenuToUnityValues is (0xDC, 6). The plain 0xDC entry ViewingModes sends no
                // sub-code at all, so it does not clash with this or any other 0xDC sub-code.
                case VCPMasterFunction.ResetMenuToUnityValues:
                    vcpCommandByte = 0xDC;
                    subCodeByte = 0x06;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                // 0x02 under 0xE0 is the lowest sub-code used on that command.
                case VCPMasterFunction.VideoLevelsCurrentSettingStatus:
                    vcpCommandByte = 0xE0;
                    subCodeByte = 0x02;
                    IsSubCodeArchitect = true;
                    featureType = FeatureType.NonContinuous;
                    break;
                #endregion Code Mappings
            }
        }
        #endregion Public Methods

        #endregion Methods
    }
}
