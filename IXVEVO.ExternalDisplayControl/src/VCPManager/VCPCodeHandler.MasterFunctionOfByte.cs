/*
 * Translates a single command byte into the matching VCPMasterFunction value through one switch
 * statement. The switch covers a fixed, sparse set of codes and falls back to
 * VCPMasterFunction.Default for every other byte. The lookup keeps no state and touches no fields,
 * so the same byte gives the same answer on every call, from any thread and in any order relative
 * to other calls. Callers can treat Default as "code not in this table", because no case assigns
 * Default explicitly.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;

namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        /// <summary>
        /// Accepts any of the 256 possible byte values without throwing, because the parameter type
        /// already bounds the input and no range check is needed. For example, 0x10 yields
        /// Brightness, while 0x07, 0x0D or 0xFF match no case and yield Default. The result only
        /// classifies the byte; nothing is sent to or read from a display here.
        /// </summary>
        public VCPMasterFunction GetVCPMasterFunctionOfByte(byte vcpCommandByte)
        {
            // Seeding the result with Default is what makes unmatched bytes harmless. The switch
            // has no default branch, so a byte that hits no case leaves this value untouched, and
            // that is what the method returns.
            VCPMasterFunction returnVal = VCPMasterFunction.Default;
            // Case labels are constants compared for equality, so the order they appear in has no
            // effect on the result. Several codes sit out of numeric sequence, such as 0xB0 next
            // to 0x0A, or the list restarting at 0x20 after 0xEA. A new code can be added
            // anywhere, but a label that repeats an existing byte is a compile error, which keeps
            // each byte tied to at most one enum value.
            switch (vcpCommandByte)
            {
                // The restore family uses 0x04, 0x05, 0x06, 0x08 and 0x0A. Since 0x07 and 0x09
                // have no case, those bytes map to Default.
                case 0x04:
                    returnVal = VCPMasterFunction.RestoreFactoryDefault;
                    break;

                case 0x05:
                    returnVal = VCPMasterFunction.RestoreLuminanceContrastDefaults;
                    break;

                case 0x06:
                    returnVal = VCPMasterFunction.RestoreFactoryGeometryDefaults;
                    break;

                case 0x08:
                    returnVal = VCPMasterFunction.RestoreFactoryColorDefaults;
                    break;

                case 0x0A:
                    returnVal = VCPMasterFunction.RestoreFactoryTVDefaults;
                    break;

                // 0xB0 is listed among the low restore codes although its value is far higher. Its
                // position is cosmetic, and it still matches only the byte 0xB0.
                case 0xB0:
                    returnVal = VCPMasterFunction.Settings;
                    break;

                case 0x0B:
                    returnVal = VCPMasterFunction.UserColorTemperatureIncrement;
                    break;

                case 0x0C:
                    returnVal = VCPMasterFunction.UserColorTemperature;
                    break;

                case 0x0E:
                    returnVal = VCPMasterFunction.Clock;
                    break;

                // 0x10 through 0x14 are consecutive and all named, from Brightness to
                // SelectColorPreset. 0x15 has no case anywhere in the switch, so it returns
                // Default.
                case 0x10:
                    returnVal = VCPMasterFunction.Brightness;
                    break;

                case 0x11:
                    returnVal = VCPMasterFunction.FleshToneEnhancement;
                    break;

                case 0x12:
                    returnVal = VCPMasterFunction.Contrast;
                    break;

                case 0x13:
                    returnVal = VCPMasterFunction.BackLightControl;
                    break;

                case 0x14:
                    returnVal = VCPMasterFunction.SelectColorPreset;
                    break;

                // Red, green and blue video gains sit on the even bytes 0x16, 0x18 and 0x1A, two
                // apart. The odd byte 0x17 between them belongs to a different function rather
                // than another gain.
                case 0x16:
                    returnVal = VCPMasterFunction.VideoGainRed;
                    break;

                case 0x17:
                    returnVal = VCPMasterFunction.UserColorVisionCompensation;
                    break;

                case 0x18:
                    returnVal = VCPMasterFunction.VideoGainGreen;
                    break;

                case 0x1A:
                    returnVal = VCPMasterFunction.VideoGainBlue;
                    break;

                case 0x1C:
                    returnVal = VCPMasterFunction.Focus;
                    break;

                case 0x1E:
                    returnVal = VCPMasterFunction.AutoSetup;
                    break;

                case 0x1F:
                    returnVal = VCPMasterFunction.AutoColorSetup;
                    break;

                case 0x2E:
                    returnVal = VCPMasterFunction.GrayScaleExpansion;
                    break;

                case 0x3E:
                    returnVal = VCPMasterFunction.ClockPhase;
                    break;

                case 0x56:
                    returnVal = VCPMasterFunction.HorizontalMoire;
                    break;

                case 0x58:
                    returnVal = VCPMasterFunction.VerticalMoire;
                    break;

                // Six saturation codes run contiguously from 0x59 to 0x5E in the order red,
                // yellow, green, cyan, blue, magenta. The six hue codes at 0x9B to 0xA0 further
                // down follow the same colour order, so a colour sits at the same position in both
                // runs; cyan, for example, is the fourth entry at 0x5C and at 0x9E.
                case 0x59:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlRed;
                    break;

                case 0x5A:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlYellow;
                    break;

                case 0x5B:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlGreen;
                    break;

                case 0x5C:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlCyan;
                    break;

                case 0x5D:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlBlue;
                    break;

                case 0x5E:
                    returnVal = VCPMasterFunction.SixAxisSaturationControlMagenta;
                    break;

                // Between 0x6B and 0x71 the bytes alternate. Odd values map to a backlight level
                // (white 0x6B, red 0x6D, green 0x6F, blue 0x71), and even values map to a
                // downstream setup (red 0x6C, green 0x6E, blue 0x70).
                case 0x6B:
                    returnVal = VCPMasterFunction.BacklightLevelWhite;
                    break;

                case 0x6C:
                    returnVal = VCPMasterFunction.DownstreamRedSetup;
                    break;

                case 0x6D:
                    returnVal = VCPMasterFunction.BacklightLevelRed;
                    break;

                case 0x6E:
                    returnVal = VCPMasterFunction.DownstreamGreenSetup;
                    break;

                case 0x6F:
                    returnVal = VCPMasterFunction.BacklightLevelGreen;
                    break;

                case 0x70:
                    returnVal = VCPMasterFunction.DownstreamBlueSetup;
                    break;

                case 0x71:
                    returnVal = VCPMasterFunction.BacklightLevelBlue;
                    break;

                // 0x72 through 0x75 form a contiguous run, so any byte in that range resolves to a
                // named function rather than Default.
                case 0x72:
                    returnVal = VCPMasterFunction.Gamma;
                    break;

                case 0x73:
                    returnVal = VCPMasterFunction.LUTSize;
                    break;

                case 0x74:
                    returnVal = VCPMasterFunction.SinglePointLUTOperation;
                    break;

                case 0x75:
                    returnVal = VCPMasterFunction.BlockLUTOperation;
                    break;

                case 0x7C:
                    returnVal = VCPMasterFunction.AdjustZoom;
                    break;

                case 0x87:
                    returnVal = VCPMasterFunction.Sharpness;
                    break;

                case 0x88:
                    returnVal = VCPMasterFunction.VelocityScanModulation;
                    break;

                case 0x8A:
                    returnVal = VCPMasterFunction.ColorSaturation;
                    break;

                case 0x8C:
                    returnVal = VCPMasterFunction.TVSharpness;
                    break;

                case 0x8E:
                    returnVal = VCPMasterFunction.TVContrast;
                    break;

                case 0x90:
                    returnVal = VCPMasterFunction.Hue;
                    break;

                case 0x92:
                    returnVal = VCPMasterFunction.TVBlackLevelOrLuminance;
                    break;

                case 0x9A:
                    returnVal = VCPMasterFunction.WindowBackground;
                    break;

                case 0x9B:
                    returnVal = VCPMasterFunction.SixAxisHueControlRed;
                    break;

                case 0x9C:
                    returnVal = VCPMasterFunction.SixAxisHueControlYellow;
                    break;

                case 0x9D:
                    returnVal = VCPMasterFunction.SixAxisHueControlGreen;
                    break;

                case 0x9E:
                    returnVal = VCPMasterFunction.SixAxisHueControlCyan;
                    break;

                case 0x9F:
                    returnVal = VCPMasterFunction.SixAxisHueControlBlue;
                    break;

                case 0xA0:
                    returnVal = VCPMasterFunction.SixAxisHueControlMagenta;
                    break;

                case 0xA2:
                    returnVal = VCPMasterFunction.AutoSetupOnOff;
                    break;

                // Window codes are split in value and in placement. Select, size and transparency
                // sit at 0xA5 to 0xA7, the four position values appear later at 0x95 to 0x98, and
                // 0xA4 for Pip is listed near the very end.
                case 0xA5:
                    returnVal = VCPMasterFunction.WindowSelect;
                    break;

                case 0xA6:
                    returnVal = VCPMasterFunction.WindowSize;
                    break;

                case 0xA7:
                    returnVal = VCPMasterFunction.WindowTransparency;
                    break;

                case 0xAA:
                    returnVal = VCPMasterFunction.ScreenOrientation;
                    break;

                // 0xD4, 0xDC and 0xCA appear ahead of 0xAC and 0xAE, so the source order here does
                // not follow value order. Searching for the byte value is the reliable way to
                // check whether a code is covered.
                case 0xD4:
                    returnVal = VCPMasterFunction.StereoVideoMode;
                    break;

                case 0xDC:
                    returnVal = VCPMasterFunction.ViewingModes;
                    break;

                case 0xCA:
                    returnVal = VCPMasterFunction.OSDButtonControl;
                    break;

                case 0xAC:
                    returnVal = VCPMasterFunction.HorizontalFrequency;
                    break;

                case 0xAE:
                    returnVal = VCPMasterFunction.VerticalFrequency;
                    break;

                case 0xB5:
                    returnVal = VCPMasterFunction.SourceColorCoding;
                    break;

                case 0xC0:
                    returnVal = VCPMasterFunction.DisplayUsageTime;
                    break;

                case 0xC8:
                    returnVal = VCPMasterFunction.DisplayControllerID;
                    break;

                case 0xC9:
                    returnVal = VCPMasterFunction.DisplayFirmwareLevel;
                    break;

                case 0xCC:
                    returnVal = VCPMasterFunction.OSDLanguage;
                    break;

                case 0xD6:
                    returnVal = VCPMasterFunction.PowerMode;
                    break;

                case 0xDB:
                    returnVal = VCPMasterFunction.ImageMode;
                    break;

                case 0xDF:
                    returnVal = VCPMasterFunction.VCPVersion;
                    break;

                case 0xEF:
                    returnVal = VCPMasterFunction.PowerConsumptionPointer;
                    break;

                case 0xEA:
                    returnVal = VCPMasterFunction.DynamicContrast;
                    break;

                // From here the list restarts at 0x20 and walks paired codes. Horizontal entries
                // use 0x20 to 0x2C, and the matching vertical entries sit exactly 0x10 higher at
                // 0x30 to 0x3C; for example, HorizontalSize is 0x22 and VerticalSize is 0x32, and
                // HorizontalConvergenceMagentaGreen is 0x29 and VerticalConvergenceMagentaGreen is
                // 0x39. 0x2E and 0x3E, listed earlier, fall outside this pairing.
                case 0x20:
                    returnVal = VCPMasterFunction.HorizontalPosition;
                    break;

                case 0x22:
                    returnVal = VCPMasterFunction.HorizontalSize;
                    break;

                case 0x24:
                    returnVal = VCPMasterFunction.HorizontalPincushion;
                    break;

                case 0x26:
                    returnVal = VCPMasterFunction.HorizontalPincushionBalance;
                    break;

                case 0x28:
                    returnVal = VCPMasterFunction.HorizontalConvergenceRedBlue;
                    break;

                case 0x29:
                    returnVal = VCPMasterFunction.HorizontalConvergenceMagentaGreen;
                    break;

                case 0x2A:
                    returnVal = VCPMasterFunction.HorizontalLinearity;
                    break;

                case 0x2C:
                    returnVal = VCPMasterFunction.HorizontalLinearityBalance;
                    break;

                case 0x30:
                    returnVal = VCPMasterFunction.VerticalPositionPhase;
                    break;

                case 0x32:
                    returnVal = VCPMasterFunction.VerticalSize;
                    break;

                case 0x34:
                    returnVal = VCPMasterFunction.VerticalPincushion;
                    break;

                case 0x36:
                    returnVal = VCPMasterFunction.VerticalPincushionBalance;
                    break;

                case 0x38:
                    returnVal = VCPMasterFunction.VerticalConvergenceRedBlue;
                    break;

                case 0x39:
                    returnVal = VCPMasterFunction.VerticalConvergenceMagentaGreen;
                    break;

                case 0x3A:
                    returnVal = VCPMasterFunction.VerticalLinearity;
                    break;

                case 0x3C:
                    returnVal = VCPMasterFunction.VerticalLinearityBalance;
                    break;

                // Parallelogram and keystone codes pair horizontal then vertical on consecutive
                // bytes, 0x40/0x41 and 0x42/0x43. The corner flare and hook codes from 0x46 to
                // 0x4C step by two, leaving the odd bytes between them as Default.
                case 0x40:
                    returnVal = VCPMasterFunction.HorizontalParallelogram;
                    break;

                case 0x41:
                    returnVal = VCPMasterFunction.VerticalParallelogram;
                    break;

                case 0x42:
                    returnVal = VCPMasterFunction.HorizontalKeystone;
                    break;

                case 0x43:
                    returnVal = VCPMasterFunction.VerticalKeystone;
                    break;

                case 0x44:
                    returnVal = VCPMasterFunction.Rotation;
                    break;

                case 0x46:
                    returnVal = VCPMasterFunction.TopCornerFlare;
                    break;

                case 0x48:
                    returnVal = VCPMasterFunction.TopCornerHook;
                    break;

                case 0x4A:
                    returnVal = VCPMasterFunction.BottomCornerFlare;
                    break;

                case 0x4C:
                    returnVal = VCPMasterFunction.BottomCornerHook;
                    break;

                // The mirror flips use 0x82 and 0x84, and scaling uses 0x86. 0x83 and 0x85 have no
                // case and return Default.
                case 0x82:
                    returnVal = VCPMasterFunction.HorizontalMirrorFlip;
                    break;

                case 0x84:
                    returnVal = VCPMasterFunction.VerticalMirrorFlip;
                    break;

                case 0x86:
                    returnVal = VCPMasterFunction.DisplayScaling;
                    break;

                // The four window position codes 0x95 to 0x98 are consecutive, in the order TLX,
                // TLY, BRX, BRY.
                case 0x95:
                    returnVal = VCPMasterFunction.WindowPositionTLX;
                    break;

                case 0x96:
                    returnVal = VCPMasterFunction.WindowPositionTLY;
                    break;

                case 0x97:
                    returnVal = VCPMasterFunction.WindowPositionBRX;
                    break;

                case 0x98:
                    returnVal = VCPMasterFunction.WindowPositionBRY;
                    break;

                case 0xDA:
                    returnVal = VCPMasterFunction.ScanMode;
                    break;

                // 0x01, 0x02 and 0x03 are placed here, far from 0x04 at the top. Together with the
                // restore codes they make every byte from 0x01 to 0x06 resolve to a named
                // function, while 0x00 and 0x07 stay Default.
                case 0x01:
                    returnVal = VCPMasterFunction.Degauss;
                    break;

                case 0x02:
                    returnVal = VCPMasterFunction.NewControlValue;
                    break;

                case 0x03:
                    returnVal = VCPMasterFunction.SoftControls;
                    break;

                case 0x52:
                    returnVal = VCPMasterFunction.ActiveControl;
                    break;

                case 0x54:
                    returnVal = VCPMasterFunction.PerformancePreservation;
                    break;

                case 0x60:
                    returnVal = VCPMasterFunction.InputSelect;
                    break;

                case 0x66:
                    returnVal = VCPMasterFunction.AmbientLightSensor;
                    break;

                case 0x8B:
                    returnVal = VCPMasterFunction.TVChannelUpDown;
                    break;

                case 0xB2:
                    returnVal = VCPMasterFunction.FlatPanelSubPixelLayout;
                    break;

                case 0xB6:
                    returnVal = VCPMasterFunction.DisplayTechnologyType;
                    break;

                // 0xC2, 0xC4, 0xC6 and 0xC7 listed here fill in between 0xC0 and 0xC8, which are
                // listed earlier. 0xC1, 0xC3 and 0xC5 still have no case and return Default.
                case 0xC2:
                    returnVal = VCPMasterFunction.DisplayDescriptorLength;
                    break;

                case 0xC4:
                    returnVal = VCPMasterFunction.EnableDisplayofDisplayDescriptor;
                    break;

                case 0xC6:
                    returnVal = VCPMasterFunction.ApplicationEnableKey;
                    break;

                case 0xC7:
                    returnVal = VCPMasterFunction.DisplayEnableKey;
                    break;

                case 0xCD:
                    returnVal = VCPMasterFunction.StatusIndicatorsHost;
                    break;

                case 0xCE:
                    returnVal = VCPMasterFunction.AuxiliaryDisplaySize;
                    break;

                case 0xD0:
                    returnVal = VCPMasterFunction.OutputSelect;
                    break;

                case 0xD7:
                    returnVal = VCPMasterFunction.AuxiliaryPowerOutput;
                    break;

                case 0xDE:
                    returnVal = VCPMasterFunction.ScratchPad;
                    break;

                // Audio codes are scattered. 0x62 to 0x65 are consecutive, while the rest use
                // 0x8D, 0x8F, 0x91, 0x93 and 0x94, interleaved in value with the TV and hue codes
                // from earlier in the list.
                case 0x62:
                    returnVal = VCPMasterFunction.AudioSpeakerVolume;
                    break;

                case 0x63:
                    returnVal = VCPMasterFunction.SpeakerSelect;
                    break;

                case 0x64:
                    returnVal = VCPMasterFunction.AudioMicrophoneVolume;
                    break;

                case 0x65:
                    returnVal = VCPMasterFunction.AudioJackConnectionStatus;
                    break;

                case 0x8D:
                    returnVal = VCPMasterFunction.AudioMuteOrScreenBlank;
                    break;

                case 0x8F:
                    returnVal = VCPMasterFunction.AudioTreble;
                    break;

                case 0x91:
                    returnVal = VCPMasterFunction.AudioBass;
                    break;

                case 0x93:
                    returnVal = VCPMasterFunction.AudioBalanceLR;
                    break;

                case 0x94:
                    returnVal = VCPMasterFunction.AudioProcessorMode;
                    break;

                // 0xB7 to 0xBD run contiguously, so every byte in that range maps to a named
                // function.
                case 0xB7:
                    returnVal = VCPMasterFunction.MonitorStatus;
                    break;

                case 0xB8:
                    returnVal = VCPMasterFunction.PacketCount;
                    break;

                case 0xB9:
                    returnVal = VCPMasterFunction.MonitorXOrigin;
                    break;

                case 0xBA:
                    returnVal = VCPMasterFunction.MonitorYOrigin;
                    break;

                case 0xBB:
                    returnVal = VCPMasterFunction.HeaderErrorCount;
                    break;

                case 0xBC:
                    returnVal = VCPMasterFunction.BodyCRCErrorCount;
                    break;

                case 0xBD:
                    returnVal = VCPMasterFunction.ClientID;
                    break;

                case 0xE5:
                    returnVal = VCPMasterFunction.ColorGamut;
                    break;

                case 0xE6:
                    returnVal = VCPMasterFunction.InputAutoSwitch;
                    break;

                case 0xE7:
                    returnVal = VCPMasterFunction.HotPlugDetection;
                    break;

                case 0xF0:
                    returnVal = VCPMasterFunction.PowerConsumption;
                    break;

                // The theft entries cover 0xFA to 0xFE with no gap, even though 0xFE is listed
                // before 0xFB. 0xFF, the top byte, has no case and returns Default.
                case 0xFA:
                    returnVal = VCPMasterFunction.TheftDeterrence;
                    break;

                case 0xFE:
                    returnVal = VCPMasterFunction.TheftMode;
                    break;

                case 0xFB:
                    returnVal = VCPMasterFunction.TheftTimeOut;
                    break;

                case 0xFC:
                    returnVal = VCPMasterFunction.TheftLowPin;
                    break;

                case 0xFD:
                    returnVal = VCPMasterFunction.TheftHighPin;
                    break;

                case 0xA4:
                    returnVal = VCPMasterFunction.Pip;
                    break;
                // 0xF3 and 0xF8 are isolated codes. Neighbouring bytes such as 0xF1, 0xF2 or 0xF9
                // have no case and map to Default.
                case 0xF3:
                    returnVal = VCPMasterFunction.PrivacyMode;
                    break;

                case 0xF8:
                    returnVal = VCPMasterFunction.USBFeatures;
                    break;

                // 0xEE falls between 0xEA and 0xEF in value. 0xEB to 0xED have no case and return
                // Default.
                case 0xEE:
                    returnVal = VCPMasterFunction.HPEnhance;
                    break;

            }

            // This is the single exit point. Every path, matched or not, reaches this return with
            // either the value assigned by its case or the seeded Default.
            return returnVal;
        }
    }
}
