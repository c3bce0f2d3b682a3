/*
 * Turns a pair of enum values, a master function and one of its options, into the integer code for
 * that option, and reports whether the pair is recognised. The one method is a two-level switch:
 * the outer level picks the master function, the inner level picks the option, and each accepted
 * branch assigns one constant to the out parameter. It reads and writes no fields, so calls do not
 * depend on one another and can come in any order. Some results fit in one byte, while others also
 * put a constant into bits 8 to 15. The same integer can come from different pairs, so a result
 * only means something together with the master function that produced it. An unrecognised pair
 * returns false and leaves the out value at 0.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    /// <summary>
    /// This Class will implement the IVCPCodeHandler interface
    /// </summary>
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        /// <summary>
        /// This function is used to get the Hex value of VCPSubFunction values
        /// </summary>
        public bool GetHexValueOfVCPSubFunction(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, out int vcpSubFunctionByte)
        {
            // C# requires the out parameter to be assigned on every path, and no failing branch
            // assigns it again, so every false return leaves it at 0. Zero is also a real result
            // for many options: GrayScaleExpansion with BlackStretchOff gives 0x00 and returns
            // true. Callers therefore have to test the returned bool, not the integer, to tell an
            // unknown pair from a real zero.
            vcpSubFunctionByte = 0x00;
            // The flag starts as true and is set to false only in the default arms of the switches
            // and in the else arms of the single-option cases. No accepted branch touches it, so
            // the return value says exactly whether a case label matched. A new option needs only
            // a case that assigns its code. Without that case, the pair falls to a default and
            // returns false rather than throwing.
            bool isValidVCPValue = true;
            // Results are looked up by the pair, never by the sub-function alone. One
            // VCPSubFunction member can sit under several masters with different codes:
            // PixelRefreshDemoMode gives 0x50 under InputSelect and 0x110A under PixelRefresh. The
            // order of the case blocks has no effect, because each block ends in break and C# does
            // not allow fall-through out of a section that has statements.
            switch (vcpMasterFunction)
            {
                // The four black-stretch levels take consecutive codes 0x00 to 0x03 in the order
                // of their cases. The lowest level yields 0x00, the same number a failed lookup
                // leaves behind, so this table is a case where only the bool shows success.
                case VCPMasterFunction.GrayScaleExpansion:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.BlackStretchOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.BlackStretchLow:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.BlackStretchMedium:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.BlackStretchHigh:
                            vcpSubFunctionByte = 0x03;
                            break;
                        // This inner default catches a sub-function that belongs to a different
                        // master, for example BlackStretchLow passed with any master other than
                        // GrayScaleExpansion. The out value stays 0 and the method returns false.
                        // Every inner table ends with the same kind of default, so a mismatched
                        // pair never gets another table's code.
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This three-level table starts at 0x01 and ends at 0x03. No option here produces
                // 0x00, so for this master a true result always comes with a non-zero value.
                case VCPMasterFunction.HPEnhance:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.HPEnhanceLow:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.HPEnhanceMedium:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.HPEnhanceHigh:
                            vcpSubFunctionByte = 0x03;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The nine state and level options run from 0x00 through 0x08 in case order.
                // ResetMPRTMenu jumps to 0x00FF, which is 255: the leading zero byte is only how
                // the literal is written, and the value still fits in the low eight bits. No
                // result in this table sets bits 8 to 15.
                case VCPMasterFunction.MPRTSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MPRTOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.MPRTOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.MPRTDisabled:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.MPRTLevel1:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.MPRTLevel2:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.MPRTLevel3:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.MPRTLevel4:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.MPRTLevel5:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.MPRTLevel6:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.ResetMPRTMenu:
                            vcpSubFunctionByte = 0x00ff;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Both results carry 0x03 in bits 8 to 15: Off is 0x0301 (769) and On is 0x0302
                // (770). In most two-state tables further down, Off has a zero low byte; here it
                // does not. Logic that reads on or off from the low byte alone would therefore
                // misread this master.
                case VCPMasterFunction.EdgeEnhancementonoffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.EdgeEnhancementOff:
                            vcpSubFunctionByte = 0x0301;
                            break;
                        case VCPSubFunction.EdgeEnhancementOn:
                            vcpSubFunctionByte = 0x0302;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Case order does not follow value order here: On is handled first and gives
                // 0x0E01, while Off gives 0x0E00. HotPlugInitiateStatus, DSCSwitch and both
                // random-colour masters also produce 0x0E00 and 0x0E01. A bare 0x0E01 therefore
                // does not show which setting it came from.
                case VCPMasterFunction.OLEDStaticScreenonoffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OLEDStaticScreenOn:
                            vcpSubFunctionByte = 0x0E01;
                            break;
                        case VCPSubFunction.OLEDStaticScreenOff:
                            vcpSubFunctionByte = 0x0E00;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0F00 and On gives 0x0F01 (3841). AutoSleepMode returns exactly the
                // same two numbers, so the master passed in is the only thing that separates the
                // two settings.
                case VCPMasterFunction.OLEDLowerThirdonoffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OLEDLowerThirdDetectionOff:
                            vcpSubFunctionByte = 0x0F00;
                            break;
                        case VCPSubFunction.OLEDLowerThirdDetectionOn:
                            vcpSubFunctionByte = 0x0F01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off and on are written as full four-digit hex literals rather than shift
                // expressions. The value is the same either way: 0x5F01 equals (0x5F << 8) | 0x01,
                // which is 24321.
                case VCPMasterFunction.USBCAudio:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.USBCAudioOffdisable:
                            vcpSubFunctionByte = 0x5F00;
                            break;
                        case VCPSubFunction.USBCAudioOnenable:
                            vcpSubFunctionByte = 0x5F01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The two detection states give 0x1000 (4096) and 0x1001 (4097). The off option
                // comes first and carries the zero low byte, the same layout as most later on/off
                // tables.
                case VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OLEDLetterboxSplitScreenDetectionOff:
                            vcpSubFunctionByte = 0x1000;
                            break;
                        case VCPSubFunction.OLEDLetterboxSplitScreenDetectionOn:
                            vcpSubFunctionByte = 0x1001;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Every result in this table fits in one byte. The primary inputs run
                // consecutively from 0x01 to 0x16, twenty-two codes in the same order as their
                // cases. The Secondary and Third groups further down use their own, separate
                // ranges.
                case VCPMasterFunction.InputSelect:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.InputSelectAVone:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.InputSelectAVTwo:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.InputSelectDVIOne:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.InputSelectDVITwo:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.InputSelectCompositeVideoOne:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.InputSelectCompositeVideoTwo:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.InputSelectSVideoOne:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.InputSelectSVideoTwo:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.InputSelectTunerOne:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.InputSelectTunerTwo:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.InputSelectTunerThree:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.InputSelectComponentVideoOne:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.InputSelectComponentVideoTwo:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.InputSelectComponentVideoThree:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        case VCPSubFunction.InputSelectDisplayPortOne:
                            vcpSubFunctionByte = 0x0F;
                            break;
                        case VCPSubFunction.InputSelectDisplayPortTwo:
                            vcpSubFunctionByte = 0x10;
                            break;
                        case VCPSubFunction.InputSelectHDMIOne:
                            vcpSubFunctionByte = 0x11;
                            break;
                        case VCPSubFunction.InputSelectHDMITwo:
                            vcpSubFunctionByte = 0x12;
                            break;
                        case VCPSubFunction.InputSelectUSBC1:
                            vcpSubFunctionByte = 0x13;
                            break;
                        case VCPSubFunction.InputSelectUSBC2:
                            vcpSubFunctionByte = 0x14;
                            break;
                        case VCPSubFunction.InputSelectUSBC1VideoThunderbolt4:
                            vcpSubFunctionByte = 0x15;
                            break;
                        case VCPSubFunction.InputSelectUSBC2VideoThunderbolt4:
                            vcpSubFunctionByte = 0x16;
                            break;
                        // The secondary inputs are not listed in value order: 0x23, then 0x31 to
                        // 0x37, 0x3C, 0x2F and 0x30, 0x21 and 0x22, and 0x3D to 0x40. There is no
                        // single offset from the primary codes either. DVIOne goes from 0x03 to
                        // 0x23 (+0x20), but HDMIOne goes from 0x11 to 0x21 (+0x10). Each new input
                        // therefore has to be listed here rather than computed.
                        case VCPSubFunction.InputSelectSecondaryDVIOne:
                            vcpSubFunctionByte = 0x23;
                            break;
                        case VCPSubFunction.InputSelectSecondaryAVone:
                            vcpSubFunctionByte = 0x31;
                            break;
                        case VCPSubFunction.InputSelectSecondaryAVTwo:
                            vcpSubFunctionByte = 0x32;
                            break;
                        case VCPSubFunction.InputSelectSecondaryCompositeVideoOne:
                            vcpSubFunctionByte = 0x35;
                            break;
                        case VCPSubFunction.InputSelectSecondarySVideoOne:
                            vcpSubFunctionByte = 0x37;
                            break;
                        case VCPSubFunction.InputSelectSecondaryComponentVideoOne:
                            vcpSubFunctionByte = 0x3C;
                            break;
                        case VCPSubFunction.InputSelectSecondaryDisplayPortOne:
                            vcpSubFunctionByte = 0x2F;
                            break;
                        case VCPSubFunction.InputSelectSecondaryDisplayPortTwo:
                            vcpSubFunctionByte = 0x30;
                            break;
                        case VCPSubFunction.InputSelectSecondaryHDMIOne:
                            vcpSubFunctionByte = 0x21;
                            break;
                        case VCPSubFunction.InputSelectSecondaryHDMITwo:
                            vcpSubFunctionByte = 0x22;
                            break;
                        case VCPSubFunction.InputSelectSecondaryUSBC1:
                            vcpSubFunctionByte = 0x3D;
                            break;
                        case VCPSubFunction.InputSelectSecondaryUSBC2:
                            vcpSubFunctionByte = 0x3E;
                            break;
                        case VCPSubFunction.InputSelectSecondaryUSBC1VideoThunderbolt4:
                            vcpSubFunctionByte = 0x3F;
                            break;
                        case VCPSubFunction.InputSelectSecondaryUSBC2VideoThunderbolt4:
                            vcpSubFunctionByte = 0x40;
                            break;
                        // Here this member yields 0x50, which sits just below the Third group's
                        // 0x51. Under the PixelRefresh master the same member yields 0x110A, so
                        // the code depends on which outer case handles it.
                        case VCPSubFunction.PixelRefreshDemoMode:
                            vcpSubFunctionByte = 0x50;
                            break;
                        // The Third-input codes run from 0x51 to 0x57 in case order, starting with
                        // DisplayPortTwo. None of these overlap the secondary range, whose highest
                        // code is 0x40.
                        case VCPSubFunction.InputSelectThirdDisplayPortTwo:
                            vcpSubFunctionByte = 0x51;
                            break;
                        case VCPSubFunction.InputSelectThirdHDMIOne:
                            vcpSubFunctionByte = 0x52;
                            break;
                        case VCPSubFunction.InputSelectThirdHDMITwo:
                            vcpSubFunctionByte = 0x53;
                            break;
                        case VCPSubFunction.InputSelectThirdUSBC1:
                            vcpSubFunctionByte = 0x54;
                            break;
                        case VCPSubFunction.InputSelectThirdUSBC2:
                            vcpSubFunctionByte = 0x55;
                            break;
                        case VCPSubFunction.InputSelectThirdUSBC1VideoThunderbolt4:
                            vcpSubFunctionByte = 0x56;
                            break;
                        case VCPSubFunction.InputSelectThirdUSBC2VideoThunderbolt4:
                            vcpSubFunctionByte = 0x57;
                            break;
                        // Any sub-function with no case above, such as a language or colour
                        // member, reaches this default and makes the method return false.
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0200 and On gives 0x0201. The Zone 2 table just below produces the
                // identical pair, and VideoLevelsCurrentSettingStatus and
                // CurrentFPSLocationSettingStatus also yield codes from 0x0200 up. Only the master
                // function keeps these apart.
                case VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone1ScreenGlowOff:
                            vcpSubFunctionByte = 0x0200;
                            break;
                        case VCPSubFunction.Zone1ScreenGlowOn:
                            vcpSubFunctionByte = 0x0201;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This table has its own Zone2-prefixed members, but the numbers match Zone 1
                // exactly (0x0200 and 0x0201). Passing Zone1ScreenGlowOn with this master returns
                // false, because its inner switch lists only the Zone 2 members.
                case VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2ScreenGlowOff:
                            vcpSubFunctionByte = 0x0200;
                            break;
                        case VCPSubFunction.Zone2ScreenGlowOn:
                            vcpSubFunctionByte = 0x0201;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The task-light pair is 0x0500 and 0x0501. TTSVolumeStatus and
                // CurrentTimerTextColorStatus start from the same 0x0500 base, so these codes are
                // not unique across masters.
                case VCPMasterFunction.Zone1TaskLightCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone1TaskLightOff:
                            vcpSubFunctionByte = 0x0500;
                            break;
                        case VCPSubFunction.Zone1TaskLightOn:
                            vcpSubFunctionByte = 0x0501;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This is the Zone 2 counterpart, with its own members and the same two results,
                // 0x0500 and 0x0501, as Zone 1.
                case VCPMasterFunction.Zone2TaskLightCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2TaskLightOff:
                            vcpSubFunctionByte = 0x0500;
                            break;
                        case VCPSubFunction.Zone2TaskLightOn:
                            vcpSubFunctionByte = 0x0501;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This table uses generic members (Off and StepOne to StepTen) rather than
                // zone-prefixed ones. It maps them to eleven consecutive codes from 0x0800 to
                // 0x080A; StepTen gives 0x080A, which is 2058. WebCamOnOffStatus and
                // HideTimerDataCurrentSettingStatus also produce 0x0800 and 0x0801.
                case VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Off:
                            vcpSubFunctionByte = 0x0800;
                            break;
                        case VCPSubFunction.StepOne:
                            vcpSubFunctionByte = 0x0801;
                            break;
                        case VCPSubFunction.StepTwo:
                            vcpSubFunctionByte = 0x0802;
                            break;
                        case VCPSubFunction.StepThree:
                            vcpSubFunctionByte = 0x0803;
                            break;
                        case VCPSubFunction.StepFour:
                            vcpSubFunctionByte = 0x0804;
                            break;
                        case VCPSubFunction.StepFive:
                            vcpSubFunctionByte = 0x0805;
                            break;
                        case VCPSubFunction.StepSix:
                            vcpSubFunctionByte = 0x0806;
                            break;
                        case VCPSubFunction.StepSeven:
                            vcpSubFunctionByte = 0x0807;
                            break;
                        case VCPSubFunction.StepEight:
                            vcpSubFunctionByte = 0x0808;
                            break;
                        case VCPSubFunction.StepNine:
                            vcpSubFunctionByte = 0x0809;
                            break;
                        case VCPSubFunction.StepTen:
                            vcpSubFunctionByte = 0x080A;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The numbers match the Zone 1 table, 0x0800 to 0x080A, but only Zone2-prefixed
                // members are accepted. The generic StepOne passed with this master falls to the
                // default and returns false, even though Zone 1 accepts it.
                case VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2LEDBrightnessOff:
                            vcpSubFunctionByte = 0x0800;
                            break;
                        case VCPSubFunction.Zone2StepOne:
                            vcpSubFunctionByte = 0x0801;
                            break;
                        case VCPSubFunction.Zone2StepTwo:
                            vcpSubFunctionByte = 0x0802;
                            break;
                        case VCPSubFunction.Zone2StepThree:
                            vcpSubFunctionByte = 0x0803;
                            break;
                        case VCPSubFunction.Zone2StepFour:
                            vcpSubFunctionByte = 0x0804;
                            break;
                        case VCPSubFunction.Zone2StepFive:
                            vcpSubFunctionByte = 0x0805;
                            break;
                        case VCPSubFunction.Zone2StepSix:
                            vcpSubFunctionByte = 0x0806;
                            break;
                        case VCPSubFunction.Zone2StepSeven:
                            vcpSubFunctionByte = 0x0807;
                            break;
                        case VCPSubFunction.Zone2StepEight:
                            vcpSubFunctionByte = 0x0808;
                            break;
                        case VCPSubFunction.Zone2StepNine:
                            vcpSubFunctionByte = 0x0809;
                            break;
                        case VCPSubFunction.Zone2StepTen:
                            vcpSubFunctionByte = 0x080A;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The off and on codes are 0x0400 and 0x0401. The same pair comes out of
                // TTSAdapterStatus, and the breathing-speed and message-selection tables also
                // start at 0x0400.
                case VCPMasterFunction.ShadowBoostModeonoffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ShadowBoostModeOff:
                            vcpSubFunctionByte = 0x0400;
                            break;
                        case VCPSubFunction.ShadowBoostModeOn:
                            vcpSubFunctionByte = 0x0401;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The on option is listed first and gives 0x01, and off gives 0x00. Case order has
                // no effect on the result.
                case VCPMasterFunction.InputAutoSwitch:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AutoInputSwitchOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.AutoInputSwitchOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The low-power option gives 0x00 and the always-active option gives 0x01. A true
                // return with 0 is therefore a valid low-power selection, not a failure.
                case VCPMasterFunction.HotPlugDetection:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.LowPower:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.AlwaysActive:
                            vcpSubFunctionByte = 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The codes from 0x00 to 0x09 follow case order. After that the cases are not in
                // numeric order: VMD2 jumps to 0x0E before the toggle and swap options at 0x0A to
                // 0x0C, and ResetSplitScreenMenu is 0x0F. No option in this table yields 0x0D.
                case VCPMasterFunction.SplitScreen:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SplitScreenOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.VirtualDualDisplay:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.PiP:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.PbP:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.DeviceBridge:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.PbP1_4:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.PbP3_4:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.VMD1:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.VDD1_4:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.VDD3_4:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.VMD2:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        case VCPSubFunction.ToggleSplitScreenOnorOff:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.ToggleBetweenWSplitScreenOptions:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.SwapLeftorRightSplitScreenInputs:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.ResetSplitScreenMenu:
                            vcpSubFunctionByte = 0x0F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0F00 and On gives 0x0F01. These numbers are identical to
                // OLEDLowerThirdonoffStatus, so a stored code needs its master alongside it to be
                // interpreted.
                case VCPMasterFunction.AutoSleepMode:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AutoSleepModeOff:
                            vcpSubFunctionByte = 0x0F00;
                            break;
                        case VCPSubFunction.AutoSleepModeOn:
                            vcpSubFunctionByte = 0x0F01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This master uses 0x5B in bits 8 to 15 (0x5B00 and 0x5B01).
                // ITAdminDeviceBridgeFileTransferStatus, further down, uses 0x75 instead, so the
                // two file-transfer masters produce different numbers.
                case VCPMasterFunction.DeviceBridgeFileTransfer:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.DeviceBridgeFileTransferOff:
                            vcpSubFunctionByte = 0x5B00;
                            break;
                        case VCPSubFunction.DeviceBridgeFileTransferOn:
                            vcpSubFunctionByte = 0x5B01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The codes here start at one: disabled gives 0x01 and enabled gives 0x02.
                // Treating the result as a 0 or 1 flag would misread it.
                case VCPMasterFunction.AmbientLightSensor:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AmbientLightSensorDisabled:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.AmbientLightSensorEnabled:
                            vcpSubFunctionByte = 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This table also starts at one: mute gives 0x01 and unmute gives 0x02. No option
                // here returns 0x00.
                case VCPMasterFunction.AudioMuteOrScreenBlank:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AudioMuteMuteAudio:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.AudioMuteUnmuteAudio:
                            vcpSubFunctionByte = 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // A plain off and on pair, 0x00 and 0x01, with no second byte.
                case VCPMasterFunction.DynamicContrast:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.DynamicContrastOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.DynamicContrastOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The codes for Soft, the seven levels and Sharp run from 0x00 to 0x08. The
                // signed-looking options continue from there: SharpnessNegTwo is 0x09,
                // SharpnessZero is 0x0B and SharpnessThree is 0x0E. No code here is negative, and
                // none equals the number in the member's name.
                case VCPMasterFunction.Sharpness:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SharpnessSoft:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.SharpnessLevelOne:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.SharpnessLevelTwo:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.SharpnessLevelThree:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.SharpnessLevelFour:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.SharpnessLevelFive:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.SharpnessLevelSix:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.SharpnessLevelSeven:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.SharpnessSharp:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.SharpnessNegTwo:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.SharpnessNegOne:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.SharpnessZero:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.SharpnessOne:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.SharpnessTwo:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.SharpnessThree:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Sixteen options map to consecutive codes from 0x3900 to 0x390F in case order.
                // For example, the sixth case gives 0x3905, which is 14592 + 5 = 14597. The last
                // case takes the highest code, 0x390F.
                case VCPMasterFunction.USBCConfigurationStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.USB3840216060HzUSB20:
                            vcpSubFunctionByte = 0x3900;
                            break;
                        case VCPSubFunction.USB3840216030HzUSB30:
                            vcpSubFunctionByte = 0x3901;
                            break;
                        case VCPSubFunction.USB2560144060HzUSB20:
                            vcpSubFunctionByte = 0x3902;
                            break;
                        case VCPSubFunction.USB2560144060HzUSB30:
                            vcpSubFunctionByte = 0x3903;
                            break;
                        case VCPSubFunction.USB34401440100HzUSB20:
                            vcpSubFunctionByte = 0x3904;
                            break;
                        case VCPSubFunction.USB3440144060HzUSB30:
                            vcpSubFunctionByte = 0x3905;
                            break;
                        case VCPSubFunction.USB1920120060HzUSB20:
                            vcpSubFunctionByte = 0x3906;
                            break;
                        case VCPSubFunction.USB1920120060HzUSB30:
                            vcpSubFunctionByte = 0x3907;
                            break;
                        case VCPSubFunction.USBCVIDEOUSB20:
                            vcpSubFunctionByte = 0x3908;
                            break;
                        case VCPSubFunction.USBCVIDEOUSB30:
                            vcpSubFunctionByte = 0x3909;
                            break;
                        case VCPSubFunction.USB5120216060HzUSB20:
                            vcpSubFunctionByte = 0x390A;
                            break;
                        case VCPSubFunction.USB5120216060HzUSB30:
                            vcpSubFunctionByte = 0x390B;
                            break;
                        case VCPSubFunction.USB3840216060HzUSB30:
                            vcpSubFunctionByte = 0x390C;
                            break;
                        case VCPSubFunction.USBCVIDEOUSB31:
                            vcpSubFunctionByte = 0x390D;
                            break;
                        case VCPSubFunction.USBCVIDEOUSB32:
                            vcpSubFunctionByte = 0x390E;
                            break;
                        case VCPSubFunction.USBCAUTO:
                            vcpSubFunctionByte = 0x390F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The five pointer positions give 0x01 to 0x05. Each code equals the digit in its
                // member's name.
                case VCPMasterFunction.PowerConsumptionPointer:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Location1:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.Location2:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.Location3:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.Location4:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.Location5:
                            vcpSubFunctionByte = 0x05;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Three states give 0x00, 0x01 and 0x02 in case order. The disabled state takes
                // the zero.
                case VCPMasterFunction.TheftDeterrence:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TheftDisabled:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.TheftEnabledConsumer:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.TheftEnabledEnterPrise:
                            vcpSubFunctionByte = 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Only two codes are produced: enable gives 0x02 and off gives 0x00. No option in
                // this table yields 0x01.
                case VCPMasterFunction.TheftMode:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TheftModeEnable:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.TheftModeOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The off and on pair is 0x6C00 and 0x6C01. They are written as four-digit
                // literals, equal to (0x6C << 8) | 0 and (0x6C << 8) | 1.
                case VCPMasterFunction.MicrophoneNoiseCancellation:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MicrophoneNoiseCancellationOff:
                            vcpSubFunctionByte = 0x6C00;
                            break;
                        case VCPSubFunction.MicrophoneNoiseCancellationOn:
                            vcpSubFunctionByte = 0x6C01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Disabled gives 0x7300 and enabled gives 0x7301. These are written as literals
                // and equal 0x73 shifted into bits 8 to 15, with 0 or 1 in the low byte.
                case VCPMasterFunction.AudioMenuStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AudioMenuDisabled:
                            vcpSubFunctionByte = 0x7300;
                            break;
                        case VCPSubFunction.AudioMenuEnabled:
                            vcpSubFunctionByte = 0x7301;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The presets give 0x6B00 to 0x6B02, then continue from 0x6B06 to 0x6B0A. No
                // option here produces 0x6B03, 0x6B04 or 0x6B05. The last case gives 0x6B0A, which
                // is 27392 + 10 = 27402.
                case VCPMasterFunction.AudioPreset:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MusicAudioPreset:
                            vcpSubFunctionByte = 0x6B00;
                            break;
                        case VCPSubFunction.MovieAudioPreset:
                            vcpSubFunctionByte = 0x6B01;
                            break;
                        case VCPSubFunction.VoiceAudioPreset:
                            vcpSubFunctionByte = 0x6B02;
                            break;
                        case VCPSubFunction.MediaAudioPreset:
                            vcpSubFunctionByte = 0x6B06;
                            break;
                        case VCPSubFunction.HyperXGamingAudioPreset:
                            vcpSubFunctionByte = 0x6B07;
                            break;
                        case VCPSubFunction.CustomAudioPreset:
                            vcpSubFunctionByte = 0x6B08;
                            break;
                        case VCPSubFunction.DTSMusicAudioPreset:
                            vcpSubFunctionByte = 0x6B09;
                            break;
                        case VCPSubFunction.DTSVideoAudioPreset:
                            vcpSubFunctionByte = 0x6B0A;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The four orientations give 0x01 to 0x04, with no zero option, so a true return
                // here is never 0.
                case VCPMasterFunction.ScreenOrientation:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Landscape:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.Portrait:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.LandscapeFlipped:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.PortraitFlipped:
                            vcpSubFunctionByte = 0x04;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The four power modes give 0x3600 to 0x3603. The second case, for example, gives
                // 0x3601, which is 13825.
                case VCPMasterFunction.PowerModeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PowerSaverMode:
                            vcpSubFunctionByte = 0x3600;
                            break;
                        case VCPSubFunction.PerformanceMode:
                            vcpSubFunctionByte = 0x3601;
                            break;
                        case VCPSubFunction.BalancedMode:
                            vcpSubFunctionByte = 0x3602;
                            break;
                        case VCPSubFunction.CustomMode:
                            vcpSubFunctionByte = 0x3603;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The languages run consecutively from 0x01 to 0x25 in the order of the cases.
                // That is thirty-seven codes, all in one byte. The cases are not in alphabetical
                // order after the first thirteen, so a new language's code is its position in this
                // list, not a sorted index.
                case VCPMasterFunction.OSDLanguage:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ChineseTraditional:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.English:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.French:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.German:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.Italian:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.Japanese:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.Korean:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.Portuguese:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.Russian:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.Spanish:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.Swedish:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.Turkish:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.ChineseSimplified:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.PortugueseBrazil:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        case VCPSubFunction.Arabic:
                            vcpSubFunctionByte = 0x0F;
                            break;
                        case VCPSubFunction.Bulgarian:
                            vcpSubFunctionByte = 0x10;
                            break;
                        case VCPSubFunction.Croatian:
                            vcpSubFunctionByte = 0x11;
                            break;
                        case VCPSubFunction.Czech:
                            vcpSubFunctionByte = 0x12;
                            break;
                        case VCPSubFunction.Danish:
                            vcpSubFunctionByte = 0x13;
                            break;
                        case VCPSubFunction.Dutch:
                            vcpSubFunctionByte = 0x14;
                            break;
                        case VCPSubFunction.Estonian:
                            vcpSubFunctionByte = 0x15;
                            break;
                        case VCPSubFunction.Finnish:
                            vcpSubFunctionByte = 0x16;
                            break;
                        case VCPSubFunction.Greek:
                            vcpSubFunctionByte = 0x17;
                            break;
                        case VCPSubFunction.Hebrew:
                            vcpSubFunctionByte = 0x18;
                            break;
                        case VCPSubFunction.Hindi:
                            vcpSubFunctionByte = 0x19;
                            break;
                        case VCPSubFunction.Hungarian:
                            vcpSubFunctionByte = 0x1A;
                            break;
                        case VCPSubFunction.Latvian:
                            vcpSubFunctionByte = 0x1B;
                            break;
                        case VCPSubFunction.Lithuanian:
                            vcpSubFunctionByte = 0x1C;
                            break;
                        case VCPSubFunction.Norwegian:
                            vcpSubFunctionByte = 0x1D;
                            break;
                        case VCPSubFunction.Polish:
                            vcpSubFunctionByte = 0x1E;
                            break;
                        case VCPSubFunction.Romanian:
                            vcpSubFunctionByte = 0x1F;
                            break;
                        case VCPSubFunction.Serbian:
                            vcpSubFunctionByte = 0x20;
                            break;
                        case VCPSubFunction.Slovak:
                            vcpSubFunctionByte = 0x21;
                            break;
                        case VCPSubFunction.Slovenian:
                            vcpSubFunctionByte = 0x22;
                            break;
                        case VCPSubFunction.Thai:
                            vcpSubFunctionByte = 0x23;
                            break;
                        case VCPSubFunction.Ukrainian:
                            vcpSubFunctionByte = 0x24;
                            break;
                        case VCPSubFunction.Vietnamese:
                            vcpSubFunctionByte = 0x25;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The five power options give 0x01 to 0x05 in case order, and none gives 0x00.
                case VCPMasterFunction.PowerMode:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PowerModeOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.PowerModeStandby:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.PowerModeSuspend:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.PowerModeOff:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.PowerButtonOff:
                            vcpSubFunctionByte = 0x05;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off, on and sleep-now give 0x01, 0x02 and 0x03. Off is 0x01, not 0x00.
                case VCPMasterFunction.SleepTimer:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SetSleepTimerOff:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.SetSleepTimerOn:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.InitiateSleepNowfunction:
                            vcpSubFunctionByte = 0x03;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This master accepts exactly one sub-function, and any other makes the method
                // return false. The accepted one gives 0x06FF, which is 1536 + 255 = 1791. It
                // shares the 0x06 upper byte with CurrentTimerLocationStatus,
                // ResetMenuToUnityValues and the static-colour tables.
                case VCPMasterFunction.SleepTimerONTimeMMValue:
                    if (vcpSubFunction == VCPSubFunction.ResetAllSleepTimerFunctions)
                        vcpSubFunctionByte = 0x06FF;
                    else
                        isValidVCPValue = false;
                    break;
                // From here on, many codes are built with shifts. In C#, << binds tighter than |,
                // so 0x07 << 8 | 0x01 is read as (0x07 << 8) | 0x01 = 0x0701 = 1793. The low byte
                // is always below 0x100, so the OR gives the same result as adding the two parts.
                case VCPMasterFunction.PowerOffTimer:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SetPowerOffTimerOff:
                            vcpSubFunctionByte = 0x07 << 8 | 0x01;
                            break;
                        case VCPSubFunction.SetPowerOffTimerOn:
                            vcpSubFunctionByte = 0x07 << 8 | 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off is 0x11 << 8 with no OR, which is 0x1100 (4352), and on adds 0x01 to make
                // 0x1101. PixelRefresh and PIPPBPQPIP produce the same pair, and CrosshairStepping
                // uses the same 0x11 upper byte for its whole range.
                case VCPMasterFunction.PersistentUSBCInputState:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PersistenUSBCInputStateOff:
                            vcpSubFunctionByte = 0x11 << 8;
                            break;
                        case VCPSubFunction.PersistenUSBCInputStateOn:
                            vcpSubFunctionByte = 0x11 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Each weekday master has its own upper byte, with 0x00 for off and 0x01 for on.
                // Monday gives 0x1200 and 0x1201. Markers produces the same two numbers.
                case VCPMasterFunction.DaysOfTheWeekMondayStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MondayOff:
                            vcpSubFunctionByte = 0x12 << 8;
                            break;
                        case VCPSubFunction.MondayOn:
                            vcpSubFunctionByte = 0x12 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Tuesday codes are 0x1300 and 0x1301, the same as the first two codes of
                // MarkerAspectRatio and PIPSize.
                case VCPMasterFunction.DaysOfTheWeekTuesdayStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TuesdayOff:
                            vcpSubFunctionByte = 0x13 << 8;
                            break;
                        case VCPSubFunction.TuesdayOn:
                            vcpSubFunctionByte = 0x13 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Wednesday codes are 0x1400 and 0x1401, which CenterCrosshair and the first
                // PIPPosition options also produce.
                case VCPMasterFunction.DaysOfTheWeekWednesdayStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.WednesdayOff:
                            vcpSubFunctionByte = 0x14 << 8;
                            break;
                        case VCPSubFunction.WednesdayOn:
                            vcpSubFunctionByte = 0x14 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Thursday codes are 0x1500 and 0x1501, identical to the Thirds master.
                case VCPMasterFunction.DaysOfTheWeekThursdayStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ThursdayOff:
                            vcpSubFunctionByte = 0x15 << 8;
                            break;
                        case VCPSubFunction.ThursdayOn:
                            vcpSubFunctionByte = 0x15 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Saturday codes use 0x17 in the upper byte: 0x1700 and 0x1701.
                case VCPMasterFunction.DaysOfTheWeekSaturdayStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SaturdayOff:
                            vcpSubFunctionByte = 0x17 << 8;
                            break;
                        case VCPSubFunction.SaturdayOn:
                            vcpSubFunctionByte = 0x17 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // These three labels sit on one section, which C# allows because the labels have
                // no statements between them. All three masters accept only Enable, which gives
                // 0x01. Any other sub-function returns false for each of them.
                case VCPMasterFunction.RestoreFactoryDefault:
                case VCPMasterFunction.RestoreLuminanceContrastDefaults:
                case VCPMasterFunction.RestoreFactoryColorDefaults:
                    if (vcpSubFunction == VCPSubFunction.Enable)
                        vcpSubFunctionByte = 0x01;
                    else
                        isValidVCPValue = false;
                    break;
                // The reset options run from 0x2700 to 0x2710 in case order.
                // ITAdminDDCCIMenuStatus also produces 0x2700 and 0x2701, so these two masters
                // share numbers.
                case VCPMasterFunction.Reset:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ResetGamingMenu:
                            vcpSubFunctionByte = 0x27 << 8;
                            break;
                        case VCPSubFunction.ResetSettingsMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ResetImageMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x02;
                            break;
                        case VCPSubFunction.ResetInputMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x03;
                            break;
                        case VCPSubFunction.ResetPowerMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x04;
                            break;
                        case VCPSubFunction.ResetMenuOSDMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x05;
                            break;
                        case VCPSubFunction.ResetAudioMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x06;
                            break;
                        case VCPSubFunction.ResetManagementMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x07;
                            break;
                        case VCPSubFunction.ResetUSBConfigurationMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x08;
                            break;
                        case VCPSubFunction.ResetBrightnessMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x09;
                            break;
                        case VCPSubFunction.MasterReset:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0A;
                            break;
                        case VCPSubFunction.ResetColorMatchMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0B;
                            break;
                        case VCPSubFunction.ResetAccessibilityMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0C;
                            break;
                        case VCPSubFunction.ResetUSBCPowerSharingMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0D;
                            break;
                        case VCPSubFunction.ResetPictureMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0E;
                            break;
                        case VCPSubFunction.ResetEnergyMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x0F;
                            break;
                        case VCPSubFunction.ResetSystemMenu:
                            vcpSubFunctionByte = 0x27 << 8 | 0x10;
                            break;
                        // This option sets the low byte to 0xFF instead of continuing the
                        // sequence, giving 0x27FF, which is 9984 + 255 = 10239.
                        case VCPSubFunction.ExitMainMenuorAllMenus:
                            vcpSubFunctionByte = 0x27 << 8 | 0xFF;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The two modes give 0x1600 and 0x1601. EBUR95SafeArea returns the same pair.
                case VCPMasterFunction.MicrophoneMode:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MicrophoneModeConference:
                            vcpSubFunctionByte = 0x16 << 8;
                            break;
                        case VCPSubFunction.MicrophoneModePersonal:
                            vcpSubFunctionByte = 0x16 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On is listed first and gives 0x3301, and off gives 0x3300. The zero low byte
                // stays with off even though its case comes second.
                case VCPMasterFunction.AINoiseCancellation:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AINoiseCancellationOn:
                            vcpSubFunctionByte = 0x33 << 8 | 0x01;
                            break;
                        case VCPSubFunction.AINoiseCancellationOff:
                            vcpSubFunctionByte = 0x33 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The six levels give 0x3500 to 0x3505. DisplayPortModeStatus also uses 0x35 in
                // the upper byte, and its codes 0x3500 to 0x3504 overlap these.
                case VCPMasterFunction.HDRClippingLevel:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.HDRClippingLevel3PBox:
                            vcpSubFunctionByte = 0x35 << 8;
                            break;
                        case VCPSubFunction.HDRClippingLevel10PBox:
                            vcpSubFunctionByte = 0x35 << 8 | 0x01;
                            break;
                        case VCPSubFunction.HDRClippingLevelFullWhite:
                            vcpSubFunctionByte = 0x35 << 8 | 0x02;
                            break;
                        case VCPSubFunction.HDRClippingLevel1300_3PBox:
                            vcpSubFunctionByte = 0x35 << 8 | 0x03;
                            break;
                        case VCPSubFunction.HDRClippingLevel500_10PBox:
                            vcpSubFunctionByte = 0x35 << 8 | 0x04;
                            break;
                        case VCPSubFunction.HDRClippingLevel300_FullWhite:
                            vcpSubFunctionByte = 0x35 << 8 | 0x05;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The four corners give 0x0200 to 0x0203, clockwise from top-left only up to
                // top-right. The bottom pair follows as 0x0202 and 0x0203. The same range is
                // produced by VideoLevelsCurrentSettingStatus.
                case VCPMasterFunction.CurrentFPSLocationSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TopLeft:
                            vcpSubFunctionByte = 0x02 << 8;
                            break;
                        case VCPSubFunction.TopRight:
                            vcpSubFunctionByte = 0x02 << 8 | 0x01;
                            break;
                        case VCPSubFunction.BottomLeft:
                            vcpSubFunctionByte = 0x02 << 8 | 0x02;
                            break;
                        case VCPSubFunction.BottomRight:
                            vcpSubFunctionByte = 0x02 << 8 | 0x03;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Every code here fits in one byte: off and on are 0x00 and 0x01, the hot-key
                // toggle is 0x02, and the three resets are 0x03 to 0x05.
                case VCPMasterFunction.CurrentFPSOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CurrentFPSOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.CurrentFPSOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.HotKeyToggleFPSOnOff:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.ResetFPSMenu:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.ResetFPSColorMenu:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.ResetFPSLocationMenu:
                            vcpSubFunctionByte = 0x05;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten text colours give 0x0500 to 0x0509 in case order; the last one is
                // 0x0509, which is 1289. CurrentFPStextcolorStatus uses the same low-byte order
                // under 0x01, so the same colour differs between the two masters only in bits 8 to
                // 15.
                case VCPMasterFunction.CurrentTimerTextColorStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CurrentTimerWhiteText:
                            vcpSubFunctionByte = 0x05 << 8;
                            break;
                        case VCPSubFunction.CurrentTimerRedText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x01;
                            break;
                        case VCPSubFunction.CurrentTimerGreenText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x02;
                            break;
                        case VCPSubFunction.CurrentTimerBlueText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x03;
                            break;
                        case VCPSubFunction.CurrentTimerYellowText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x04;
                            break;
                        case VCPSubFunction.CurrentTimerPurpleText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x05;
                            break;
                        case VCPSubFunction.CurrentTimerLightBlueText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x06;
                            break;
                        case VCPSubFunction.CurrentTimerOrangeText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x07;
                            break;
                        case VCPSubFunction.CurrentTimerBlackText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x08;
                            break;
                        case VCPSubFunction.CurrentTimerHXRedText:
                            vcpSubFunctionByte = 0x05 << 8 | 0x09;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The four positions give 0x0600 to 0x0603 in the same corner order as
                // CurrentFPSLocationSettingStatus, but with 0x06 in the upper byte.
                case VCPMasterFunction.CurrentTimerLocationStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CurrentTimerTopLeft:
                            vcpSubFunctionByte = 0x06 << 8;
                            break;
                        case VCPSubFunction.CurrentTimerTopRight:
                            vcpSubFunctionByte = 0x06 << 8 | 0x01;
                            break;
                        case VCPSubFunction.CurrentTimerBottomLeft:
                            vcpSubFunctionByte = 0x06 << 8 | 0x02;
                            break;
                        case VCPSubFunction.CurrentTimerBottomRight:
                            vcpSubFunctionByte = 0x06 << 8 | 0x03;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // (7 << 8) is 0x0700, and the low byte is the option's position in this list, not
                // its number of minutes. OneMinute gives 0x0700, TenMinutes gives 0x0705 (1797),
                // and HundredAndTwentyMinutes gives 0x071B (1819).
                case VCPMasterFunction.CurrentCountdownTimerTimeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OneMinute:
                            vcpSubFunctionByte = (7 << 8);
                            break;
                        case VCPSubFunction.TwoMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x01);
                            break;
                        case VCPSubFunction.ThreeMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x02);
                            break;
                        case VCPSubFunction.FourMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x03);
                            break;
                        case VCPSubFunction.FiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x04);
                            break;
                        case VCPSubFunction.TenMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x05);
                            break;
                        case VCPSubFunction.FifteenMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x06);
                            break;
                        case VCPSubFunction.TwentyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x07);
                            break;
                        case VCPSubFunction.TwentyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x08);
                            break;
                        case VCPSubFunction.ThirtyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x09);
                            break;
                        case VCPSubFunction.ThirtyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x0A);
                            break;
                        case VCPSubFunction.FortyMinutes:
                            // These literals drop the leading zero (0xB rather than 0x0B). The
                            // value is the same, so FortyMinutes gives 0x070B and follows the
                            // sequence without a gap.
                            vcpSubFunctionByte = ((7 << 8) | 0xB);
                            break;
                        case VCPSubFunction.FortyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0xC);
                            break;
                        case VCPSubFunction.FiftyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0xD);
                            break;
                        case VCPSubFunction.FiftyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0xE);
                            break;
                        case VCPSubFunction.SixtyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0xF);
                            break;
                        case VCPSubFunction.SixtyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x10);
                            break;
                        case VCPSubFunction.SeventyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x11);
                            break;
                        case VCPSubFunction.SeventyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x12);
                            break;
                        case VCPSubFunction.EightyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x13);
                            break;
                        case VCPSubFunction.EightyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x14);
                            break;
                        case VCPSubFunction.NinetyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x15);
                            break;
                        case VCPSubFunction.NinetyFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x16);
                            break;
                        case VCPSubFunction.HundredMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x17);
                            break;
                        case VCPSubFunction.HundredAndFiveMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x18);
                            break;
                        case VCPSubFunction.HundredAndTenMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x19);
                            break;
                        case VCPSubFunction.HundredAndFifteenMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x1A);
                            break;
                        case VCPSubFunction.HundredAndTwentyMinutes:
                            vcpSubFunctionByte = ((7 << 8) | 0x1B);
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Five message slots and three timer actions give 0x0400 to 0x0407 in case order.
                case VCPMasterFunction.CurrentMessageSelectionStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Message1:
                            vcpSubFunctionByte = (4 << 8);
                            break;
                        case VCPSubFunction.Message2:
                            vcpSubFunctionByte = ((4 << 8) | 0x01);
                            break;
                        case VCPSubFunction.Message3:
                            vcpSubFunctionByte = ((4 << 8) | 0x02);
                            break;
                        case VCPSubFunction.Message4:
                            vcpSubFunctionByte = ((4 << 8) | 0x03);
                            break;
                        case VCPSubFunction.Message5:
                            vcpSubFunctionByte = ((4 << 8) | 0x04);
                            break;
                        case VCPSubFunction.ToggleMessageTimeronoff:
                            vcpSubFunctionByte = ((4 << 8) | 0x05);
                            break;
                        case VCPSubFunction.OpenMessageTimerOSDMenuwindow:
                            vcpSubFunctionByte = ((4 << 8) | 0x06);
                            break;
                        case VCPSubFunction.ToggleMessageTimerRestart:
                            vcpSubFunctionByte = ((4 << 8) | 0x07);
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The eleven options give 0x0300 to 0x030A; the last, ResetTimer, is 778.
                // EdgeEnhancementonoffStatus and both breathing tables also produce codes in this
                // 0x03 range.
                case VCPMasterFunction.MessageTimerCurrentOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MessageTimerOff:
                            vcpSubFunctionByte = 3 << 8;
                            break;
                        case VCPSubFunction.MessageTimerOn:
                            vcpSubFunctionByte = (3 << 8) | 0x01;
                            break;
                        case VCPSubFunction.ResetMessageTimerMenu:
                            vcpSubFunctionByte = (3 << 8) | 0x02;
                            break;
                        case VCPSubFunction.ResetMessageTimerMessageMenu:
                            vcpSubFunctionByte = (3 << 8) | 0x03;
                            break;
                        case VCPSubFunction.ResetMessageTimerColorMenu:
                            vcpSubFunctionByte = (3 << 8) | 0x04;
                            break;
                        case VCPSubFunction.ResetMessageTimerLocationMenu:
                            vcpSubFunctionByte = (3 << 8) | 0x05;
                            break;
                        case VCPSubFunction.SpeedrunTimerSelected:
                            vcpSubFunctionByte = (3 << 8) | 0x06;
                            break;
                        case VCPSubFunction.CountdownTimerSelected:
                            vcpSubFunctionByte = (3 << 8) | 0x07;
                            break;
                        case VCPSubFunction.StartRestartTimer:
                            vcpSubFunctionByte = (3 << 8) | 0x08;
                            break;
                        case VCPSubFunction.PauseStopTimer:
                            vcpSubFunctionByte = (3 << 8) | 0x09;
                            break;
                        case VCPSubFunction.ResetTimer:
                            vcpSubFunctionByte = (3 << 8) | 0x0A;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x2C01 and off gives 0x2C00. The on case is listed first, but the zero
                // low byte still marks off.
                case VCPMasterFunction.AIWebCamAutoFraming:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AIWebCamAutoFramingOn:
                            vcpSubFunctionByte = 0x2C << 8 | 0x01;
                            break;
                        case VCPSubFunction.AIWebCamAutoFramingOff:
                            vcpSubFunctionByte = 0x2C << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Selecting the checkbox gives 0x0800 and deselecting it gives 0x0801. Here the
                // zero low byte goes to the select action, not to an off state.
                case VCPMasterFunction.HideTimerDataCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SelectCheckTimerCheckbox:
                            vcpSubFunctionByte = 0x08 << 8;
                            break;
                        case VCPSubFunction.DeselectUncheckTimerCheckbox:
                            vcpSubFunctionByte = (0x08 << 8) | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x2D01 and off gives 0x2D00. OSDMessagesPowerButtonSPOSyncMessageStatus
                // produces the same two numbers.
                case VCPMasterFunction.AIWebCamBGBlur:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AIWebCamBGBlurOn:
                            vcpSubFunctionByte = 0x2D << 8 | 0x01;
                            break;
                        case VCPSubFunction.AIWebCamBGBlurOff:
                            vcpSubFunctionByte = 0x2D << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x1C01 and off gives 0x1C00.
                case VCPMasterFunction.AIWebCamHDR:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AIWebCamHDROn:
                            vcpSubFunctionByte = 0x1C << 8 | 0x01;
                            break;
                        case VCPSubFunction.AIWebCamHDROff:
                            vcpSubFunctionByte = 0x1C << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The eight ITAdmin masters from here to the web-camera one take consecutive upper
                // bytes from 0x23 to 0x2A. In each, enabled sets the low byte to 0x01 and disabled
                // leaves it 0x00, so this one yields 0x2301 or 0x2300.
                case VCPMasterFunction.ITAdminSpeakerStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminSpeakerEnabled:
                            vcpSubFunctionByte = 0x23 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminSpeakerDisabled:
                            vcpSubFunctionByte = 0x23 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x24: enabled gives 0x2401 and disabled gives 0x2400.
                case VCPMasterFunction.ITAdminMicrophoneStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminMicrophoneStatusEnabled:
                            vcpSubFunctionByte = 0x24 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminMicrophoneStatusDisabled:
                            vcpSubFunctionByte = 0x24 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x25: enabled gives 0x2501 and disabled gives 0x2500.
                case VCPMasterFunction.ITAdminAudioMenuStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminAudioMenuStatusEnabled:
                            vcpSubFunctionByte = 0x25 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminAudioMenuStatusDisabled:
                            vcpSubFunctionByte = 0x25 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x26: enabled gives 0x2601 and disabled gives 0x2600.
                case VCPMasterFunction.ITAdminUSBHubMenuStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminUSBHubMenuEnabled:
                            vcpSubFunctionByte = 0x26 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminUSBHubMenuDisabled:
                            vcpSubFunctionByte = 0x26 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x27 gives 0x2701 and 0x2700. These are the same numbers as the first
                // two options of the Reset master.
                case VCPMasterFunction.ITAdminDDCCIMenuStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminDDCCIMenuStatusEnabled:
                            vcpSubFunctionByte = 0x27 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminDDCCIMenuStatusDisabled:
                            vcpSubFunctionByte = 0x27 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x28 gives 0x2801 and 0x2800, which the HDR master also returns for
                // its on and off options.
                case VCPMasterFunction.ITAdminEthernetPortStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminEthernetPortStatusEnabled:
                            vcpSubFunctionByte = 0x28 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminEthernetPortStatusDisabled:
                            vcpSubFunctionByte = 0x28 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x29 gives 0x2901 and 0x2900. The non-admin PresenceDetection master
                // uses 0x0D instead.
                case VCPMasterFunction.ITAdminPresenceDetection:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminPresenceDetectionEnabled:
                            vcpSubFunctionByte = 0x29 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminPresenceDetectionDisabled:
                            vcpSubFunctionByte = 0x29 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x2A closes the consecutive ITAdmin run: enabled gives 0x2A01 and
                // disabled gives 0x2A00.
                case VCPMasterFunction.ITAdminWebCamStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminWebCamEnabled:
                            vcpSubFunctionByte = 0x2A << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminWebCamDisabled:
                            vcpSubFunctionByte = 0x2A << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This ITAdmin master breaks the consecutive run and uses 0x75: enabled gives
                // 0x7501 and disabled gives 0x7500.
                case VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ITAdminDeviceBridgeFileTransferEnabled:
                            vcpSubFunctionByte = 0x75 << 8 | 0x01;
                            break;
                        case VCPSubFunction.ITAdminDeviceBridgeFileTransferDisabled:
                            vcpSubFunctionByte = 0x75 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Hub one uses 0x79: not connected gives 0x7900 and connected gives 0x7901.
                case VCPMasterFunction.USBHubOneStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.USBHubOneNotConnected:
                            vcpSubFunctionByte = 0x79 << 8;
                            break;
                        case VCPSubFunction.USBHubOneConnected:
                            vcpSubFunctionByte = 0x79 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Hub two uses the next upper byte, 0x7A, with the same low-byte layout, giving
                // 0x7A00 or 0x7A01.
                case VCPMasterFunction.USBHubTwoStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.USBHubTwoNotConnected:
                            vcpSubFunctionByte = 0x7A << 8;
                            break;
                        case VCPSubFunction.USBHubTwoConnected:
                            vcpSubFunctionByte = 0x7A << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The first fifteen presets give consecutive codes from 0x01 to 0x0F. The last
                // three continue at 0x11, 0x12 and 0x13, so no preset here yields 0x10 and a code
                // cannot be treated as a list index.
                case VCPMasterFunction.SelectColorPreset:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ColorPresetsRGB:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.ColorPresetPanelNative:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.ColorPresetCinema:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.ColorPresetWarm:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.ColorPresetStandardNeutral:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.ScpSevenFiveK:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.ScpEightTwoK:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.ColorPresetCool:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.ColorPresetGaming:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.ColorPresetVivid:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.ColorPresetCustomColor:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.ColorPresetHPEnhancePlus:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.ColorPresetLowBlueLight:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.Reading:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        case VCPSubFunction.TrNight:
                            vcpSubFunctionByte = 0x0F;
                            break;
                        // The code jumps from 0x0F, on the case above, to 0x11 here, and the two
                        // cases after this one continue upward from there.
                        case VCPSubFunction.TrDicom:
                            vcpSubFunctionByte = 0x11;
                            break;
                        case VCPSubFunction.TrDicom0:
                            vcpSubFunctionByte = 0x12;
                            break;
                        case VCPSubFunction.TrDicom2:
                            vcpSubFunctionByte = 0x13;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Text gives 0x00 and Custom gives 0x02. The remaining modes run from 0x03 to 0x0E
                // in case order, and nothing in this table yields 0x01.
                case VCPMasterFunction.ViewingModes:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Text:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.Custom:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.MovieorCinema:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.LegacyPhoto:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.LegacyGaming:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.LegacyHPEnhancePlus:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.LegacyLowBlueLight:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.LegacyReading:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.LegacyNight:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.LegacyTechnicolor:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.LegacyMultimedia:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.LegacyWarm:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.LegacyNeutralorStandard:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.LegacyCool:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This is the largest one-byte table. The codes from 0x00 to 0x22 follow case
                // order, and the later groups jump around. A true result here never uses bits 8 to
                // 15.
                case VCPMasterFunction.NonLegacyViewingModes:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.FullNative:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.sRGBD65:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.BT709D65:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.AdobeRGBD65:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.BT601:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.P3D65:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.BT2020:
                            vcpSubFunctionByte = 0x06;
                            break;
                        case VCPSubFunction.EPD:
                            vcpSubFunctionByte = 0x07;
                            break;
                        case VCPSubFunction.sRGBD50:
                            vcpSubFunctionByte = 0x08;
                            break;
                        case VCPSubFunction.AdobeRGBD50:
                            vcpSubFunctionByte = 0x09;
                            break;
                        case VCPSubFunction.DICOM:
                            vcpSubFunctionByte = 0x0A;
                            break;
                        case VCPSubFunction.SDRCustom1:
                            vcpSubFunctionByte = 0x0B;
                            break;
                        case VCPSubFunction.SDRCustom2:
                            vcpSubFunctionByte = 0x0C;
                            break;
                        case VCPSubFunction.SDRCustom3:
                            vcpSubFunctionByte = 0x0D;
                            break;
                        case VCPSubFunction.SDRCustom4:
                            vcpSubFunctionByte = 0x0E;
                            break;
                        case VCPSubFunction.SDRCustom5:
                            vcpSubFunctionByte = 0x0F;
                            break;
                        case VCPSubFunction.SDRLowBlueLight:
                            vcpSubFunctionByte = 0x10;
                            break;
                        case VCPSubFunction.ReadingMode:
                            vcpSubFunctionByte = 0x11;
                            break;
                        case VCPSubFunction.Night:
                            vcpSubFunctionByte = 0x12;
                            break;
                        case VCPSubFunction.Warm:
                            vcpSubFunctionByte = 0x13;
                            break;
                        case VCPSubFunction.Cool:
                            vcpSubFunctionByte = 0x14;
                            break;
                        case VCPSubFunction.Neutral:
                            vcpSubFunctionByte = 0x15;
                            break;
                        case VCPSubFunction.Standard:
                            vcpSubFunctionByte = 0x16;
                            break;
                        case VCPSubFunction.Gaming:
                            vcpSubFunctionByte = 0x17;
                            break;
                        case VCPSubFunction.Vivid:
                            vcpSubFunctionByte = 0x18;
                            break;
                        case VCPSubFunction.Movie:
                            vcpSubFunctionByte = 0x19;
                            break;
                        case VCPSubFunction.Cinema:
                            vcpSubFunctionByte = 0x1A;
                            break;
                        case VCPSubFunction.Multimedia:
                            vcpSubFunctionByte = 0x1B;
                            break;
                        case VCPSubFunction.Photo:
                            vcpSubFunctionByte = 0x1C;
                            break;
                        case VCPSubFunction.HPEnhance:
                            vcpSubFunctionByte = 0x1D;
                            break;
                        case VCPSubFunction.CustomRGB:
                            vcpSubFunctionByte = 0x1E;
                            break;
                        case VCPSubFunction.DesignforwebsRGBD65:
                            vcpSubFunctionByte = 0x1F;
                            break;
                        case VCPSubFunction.DesignforprintsRGBD50:
                            vcpSubFunctionByte = 0x20;
                            break;
                        case VCPSubFunction.PhotographyP3D65:
                            vcpSubFunctionByte = 0x21;
                            break;
                        case VCPSubFunction.HDvideoBT709:
                            vcpSubFunctionByte = 0x22;
                            break;
                        // After 0x22 the sequence resumes at 0x2A and runs to 0x32 for the cases
                        // through Sports. The codes 0x23 to 0x29 are not produced in this table.
                        case VCPSubFunction.GameRemasterMode:
                            vcpSubFunctionByte = 0x2A;
                            break;
                        case VCPSubFunction.ColorMatch:
                            vcpSubFunctionByte = 0x2B;
                            break;
                        case VCPSubFunction.ECO:
                            vcpSubFunctionByte = 0x2C;
                            break;
                        case VCPSubFunction.FPS:
                            vcpSubFunctionByte = 0x2D;
                            break;
                        case VCPSubFunction.RPG:
                            vcpSubFunctionByte = 0x2E;
                            break;
                        case VCPSubFunction.RTS:
                            vcpSubFunctionByte = 0x2F;
                            break;
                        case VCPSubFunction.Racing:
                            vcpSubFunctionByte = 0x30;
                            break;
                        case VCPSubFunction.GSYNCEsports:
                            vcpSubFunctionByte = 0x31;
                            break;
                        case VCPSubFunction.Sports:
                            vcpSubFunctionByte = 0x32;
                            break;
                        // The sixteen calibration slots give 0x50 to 0x5F. UserCalib1 takes 0x50,
                        // so slot n yields 0x4F + n; for example, UserCalib10 gives 0x59.
                        case VCPSubFunction.UserCalib1:
                            vcpSubFunctionByte = 0x50;
                            break;
                        case VCPSubFunction.UserCalib2:
                            vcpSubFunctionByte = 0x51;
                            break;
                        case VCPSubFunction.UserCalib3:
                            vcpSubFunctionByte = 0x52;
                            break;
                        case VCPSubFunction.UserCalib4:
                            vcpSubFunctionByte = 0x53;
                            break;
                        case VCPSubFunction.UserCalib5:
                            vcpSubFunctionByte = 0x54;
                            break;
                        case VCPSubFunction.UserCalib6:
                            vcpSubFunctionByte = 0x55;
                            break;
                        case VCPSubFunction.UserCalib7:
                            vcpSubFunctionByte = 0x56;
                            break;
                        case VCPSubFunction.UserCalib8:
                            vcpSubFunctionByte = 0x57;
                            break;
                        case VCPSubFunction.UserCalib9:
                            vcpSubFunctionByte = 0x58;
                            break;
                        case VCPSubFunction.UserCalib10:
                            vcpSubFunctionByte = 0x59;
                            break;
                        case VCPSubFunction.UserCalib11:
                            vcpSubFunctionByte = 0x5A;
                            break;
                        case VCPSubFunction.UserCalib12:
                            vcpSubFunctionByte = 0x5B;
                            break;
                        case VCPSubFunction.UserCalib13:
                            vcpSubFunctionByte = 0x5C;
                            break;
                        case VCPSubFunction.UserCalib14:
                            vcpSubFunctionByte = 0x5D;
                            break;
                        case VCPSubFunction.UserCalib15:
                            vcpSubFunctionByte = 0x5E;
                            break;
                        case VCPSubFunction.UserCalib16:
                            vcpSubFunctionByte = 0x5F;
                            break;
                        // Although these cases come after the calibration slots, their codes drop
                        // back to 0x33 to 0x36. They fill the gap that the earlier Sports entry
                        // (0x32) left below them.
                        case VCPSubFunction.DisplayP3:
                            vcpSubFunctionByte = 0x33;
                            break;
                        case VCPSubFunction.SRGB:
                            vcpSubFunctionByte = 0x34;
                            break;
                        case VCPSubFunction.AdobeRGB:
                            vcpSubFunctionByte = 0x35;
                            break;
                        case VCPSubFunction.BT709:
                            vcpSubFunctionByte = 0x36;
                            break;
                        // The last three codes are 0x4D, 0x4E and 0x4F, just below the first
                        // calibration slot at 0x50.
                        case VCPSubFunction.ITURBT2100:
                            vcpSubFunctionByte = 0x4D;
                            break;
                        case VCPSubFunction.PQ2084HDR10:
                            vcpSubFunctionByte = 0x4E;
                            break;
                        case VCPSubFunction.HLG:
                            vcpSubFunctionByte = 0x4F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0A00 and on gives 0x0A01. The five USB options follow at 0x0A02 to
                // 0x0A06, and the last one is 2566. CrosshairCurrentStatusSetting produces codes
                // in the same 0x0A range.
                case VCPMasterFunction.KVMControlSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.KVMSettingStatusOn:
                            vcpSubFunctionByte = 0x0A << 8 | 0x01;
                            break;
                        case VCPSubFunction.KVMSettingStatusOff:
                            vcpSubFunctionByte = 0x0A << 8;
                            break;
                        case VCPSubFunction.KVMSettingUSBAutoDetect:
                            vcpSubFunctionByte = 0x0A << 8 | 0x02;
                            break;
                        case VCPSubFunction.KVMSettingUseUSB1Only:
                            vcpSubFunctionByte = 0x0A << 8 | 0x03;
                            break;
                        case VCPSubFunction.KVMSettingUseUSB2Only:
                            vcpSubFunctionByte = 0x0A << 8 | 0x04;
                            break;
                        case VCPSubFunction.KVMSettingUseUSB3Only:
                            vcpSubFunctionByte = 0x0A << 8 | 0x05;
                            break;
                        case VCPSubFunction.KVMSettingBindUSBPortstoSpecificInput:
                            vcpSubFunctionByte = 0x0A << 8 | 0x06;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x00 and the six response levels give 0x01 to 0x06, so each level's
                // code equals its number.
                case VCPMasterFunction.ResponseTimeCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ResponseTimeOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.ResponseLevel1:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.ResponseLevel2:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.ResponseLevel3:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.ResponseLevel4:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.ResponseLevel5:
                            vcpSubFunctionByte = 0x05;
                            break;
                        case VCPSubFunction.ResponseLevel6:
                            vcpSubFunctionByte = 0x06;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Each OSD-message master from here on is a two-state table: off leaves the low
                // byte 0x00 and on sets it to 0x01. This one and the next nine take consecutive
                // upper bytes from 0x41 to 0x4A. This master therefore yields 0x4100 or 0x4101.
                case VCPMasterFunction.OSDMessagesColorPresetChangeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesColorPresetChangeOff:
                            vcpSubFunctionByte = 0x41 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesColorPresetChangeOn:
                            vcpSubFunctionByte = 0x41 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x42: off gives 0x4200 and on gives 0x4201.
                case VCPMasterFunction.OSDMessagesPowerOnLogoStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesPowerOnLogoOff:
                            vcpSubFunctionByte = 0x42 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesPowerOnLogoOn:
                            vcpSubFunctionByte = 0x42 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x43: off gives 0x4300 and on gives 0x4301.
                case VCPMasterFunction.OSDMessagesNoInputSignalWarningStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesNoInputSignalWarningOff:
                            vcpSubFunctionByte = 0x43 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesNoInputSignalWarningOn:
                            vcpSubFunctionByte = 0x43 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x44: off gives 0x4400 and on gives 0x4401.
                case VCPMasterFunction.OSDMessagesPowerModeMessageStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesPowerModeMessageOff:
                            vcpSubFunctionByte = 0x44 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesPowerModeMessageOn:
                            vcpSubFunctionByte = 0x44 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x45: off gives 0x4500 and on gives 0x4501.
                case VCPMasterFunction.OSDMessagesPowerModeChangeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesPowerModeChangeOff:
                            vcpSubFunctionByte = 0x45 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesPowerModeChangeOn:
                            vcpSubFunctionByte = 0x45 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x46: off gives 0x4600 and on gives 0x4601.
                case VCPMasterFunction.OSDMessagesUSBHostDetectionStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesUSBHostDetectionOff:
                            vcpSubFunctionByte = 0x46 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesUSBHostDetectionOn:
                            vcpSubFunctionByte = 0x46 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x47: off gives 0x4700 and on gives 0x4701.
                case VCPMasterFunction.OSDMessagesUSBHostSelectionStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesUSBHostSelectionOff:
                            vcpSubFunctionByte = 0x47 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesUSBHostSelectionOn:
                            vcpSubFunctionByte = 0x47 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x48: off gives 0x4800 and on gives 0x4801.
                case VCPMasterFunction.OSDMessagesUSBHostEnabledStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesUSBHostEnabledOff:
                            vcpSubFunctionByte = 0x48 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesUSBHostEnabledOn:
                            vcpSubFunctionByte = 0x48 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x49: off gives 0x4900 and on gives 0x4901.
                case VCPMasterFunction.OSDMessagesUSBCMSOSMessagesStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesUSBCMicrosoftOSMessagesOff:
                            vcpSubFunctionByte = 0x49 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesUSBCMicrosoftOSMessagesOn:
                            vcpSubFunctionByte = 0x49 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x4A ends the consecutive run that began at 0x41: off gives 0x4A00
                // and on gives 0x4A01.
                case VCPMasterFunction.OSDMessagesConfirmChangeMessageStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesConfirmChangeMessageOff:
                            vcpSubFunctionByte = 0x4A << 8;
                            break;
                        case VCPSubFunction.OSDMessagesConfirmChangeMessageOn:
                            vcpSubFunctionByte = 0x4A << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This master leaves the run and uses 0x57, giving 0x5700 or 0x5701.
                case VCPMasterFunction.OSDMessagesUSBCAutoChangeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesUSBCAutoChangeOff:
                            vcpSubFunctionByte = 0x57 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesUSBCAutoChangeOn:
                            vcpSubFunctionByte = 0x57 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x72: off gives 0x7200 and on gives 0x7201.
                case VCPMasterFunction.OSDMessageWebcamMicOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessageWebcamMicOnOffStatusOff:
                            vcpSubFunctionByte = 0x72 << 8;
                            break;
                        case VCPSubFunction.OSDMessageWebcamMicOnOffStatusOn:
                            vcpSubFunctionByte = 0x72 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x74: off gives 0x7400 and on gives 0x7401.
                case VCPMasterFunction.OSDMessagesOnscreenInputNameStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesOnscreenInputNameOff:
                            vcpSubFunctionByte = 0x74 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesOnscreenInputNameOn:
                            vcpSubFunctionByte = 0x74 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x76: off gives 0x7600 and on gives 0x7601.
                case VCPMasterFunction.OSDMessagesConfirmUSBPortChangeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesConfirmUSBPortChangeOff:
                            vcpSubFunctionByte = 0x76 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesConfirmUSBPortChangeOn:
                            vcpSubFunctionByte = 0x76 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x77: the off member gives 0x7700 and the on member, spelled with
                // "SOn", gives 0x7701.
                case VCPMasterFunction.OSDMessagesOMENGearSwitchConfigChangeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesOMENGearSwitchConfigChangeOff:
                            vcpSubFunctionByte = 0x77 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesOMENGearSwitchConfigChangeSOn:
                            vcpSubFunctionByte = 0x77 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Upper byte 0x78: off gives 0x7800 and on gives 0x7801.
                case VCPMasterFunction.OSDMessagesKVMButtonDisabledStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesKVMButtonDisabledOff:
                            vcpSubFunctionByte = 0x78 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesKVMButtonDisabledOn:
                            vcpSubFunctionByte = 0x78 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This OSD-message master uses 0x51, well below its neighbours, giving 0x5100 or
                // 0x5101.
                case VCPMasterFunction.OSDMessagesKVMSettings:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesKVMSettingOff:
                            vcpSubFunctionByte = 0x51 << 8;
                            break;
                        case VCPSubFunction.OSDMessagesKVMSettingOn:
                            vcpSubFunctionByte = 0x51 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The literals here are written in lower case (0x7c). Hex case does not change the
                // value, so off gives 0x7C00 and on gives 0x7C01.
                case VCPMasterFunction.OSDMessagesAutoSwitchToUSB20Status:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesAutoSwitchToUSB20Off:
                            vcpSubFunctionByte = 0x7c << 8;
                            break;
                        case VCPSubFunction.OSDMessagesAutoSwitchToUSB20On:
                            vcpSubFunctionByte = 0x7c << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // 0x7d is 0x7D, so on gives 0x7D01, which is 32001. That is the largest value any
                // branch of this method produces, so every result fits in sixteen bits.
                case VCPMasterFunction.OSDMessagesALSOnOffMessageStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesALSOnOffMessageOff:
                            vcpSubFunctionByte = 0x7d << 8;
                            break;
                        case VCPSubFunction.OSDMessagesALSOnOffMessageOn:
                            vcpSubFunctionByte = 0x7d << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This OSD-message master uses 0x2D. Its 0x2D00 and 0x2D01 are the same numbers
                // AIWebCamBGBlur returns.
                case VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOff:
                            vcpSubFunctionByte = 0x2D << 8;
                            break;
                        case VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOn:
                            vcpSubFunctionByte = 0x2D << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Disable gives 0x0800 and enable gives 0x0801, the same pair as
                // HideTimerDataCurrentSettingStatus and the first two LED-brightness steps.
                case VCPMasterFunction.WebCamOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.WebCamDisable:
                            vcpSubFunctionByte = 0x08 << 8;
                            break;
                        case VCPSubFunction.WebCamEnable:
                            vcpSubFunctionByte = 0x08 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The first option gives 0x3400 and the second gives 0x3401. Neither is an off
                // state; the low byte only chooses between the two.
                case VCPMasterFunction.ConferencingModetatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zoom:
                            vcpSubFunctionByte = 0x34 << 8;
                            break;
                        case VCPSubFunction.MicrosoftTeams:
                            vcpSubFunctionByte = 0x34 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On is listed first and gives 0x0E01, and off gives 0x0E00, the same pair as
                // HotPlugInitiateStatus.
                case VCPMasterFunction.DSCSwitch:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.DSCOn:
                            vcpSubFunctionByte = 0x0E << 8 | 0x01;
                            break;
                        case VCPSubFunction.DSCOff:
                            vcpSubFunctionByte = 0x0E << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x1200 and on gives 0x1201, the same numbers as
                // DaysOfTheWeekMondayStatus.
                case VCPMasterFunction.Markers:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MarkerOff:
                            vcpSubFunctionByte = 0x12 << 8;
                            break;
                        case VCPSubFunction.MarkerOn:
                            vcpSubFunctionByte = 0x12 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x1801 and off gives 0x1800. The toggle option of
                // CurrentPIPSecondaryInputSetting also uses 0x18, as 0x1803.
                case VCPMasterFunction.EBUR95CaptionSafeArea:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.EBUR95CaptionSafeAreaOn:
                            vcpSubFunctionByte = 0x18 << 8 | 0x01;
                            break;
                        case VCPSubFunction.EBUR95CaptionSafeAreaOff:
                            vcpSubFunctionByte = 0x18 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x2F01 and off gives 0x2F00. RGBBiasControl returns the same pair.
                case VCPMasterFunction.DTSVirtualStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.DTSVirtualOn:
                            vcpSubFunctionByte = 0x2F << 8 | 0x01;
                            break;
                        case VCPSubFunction.DTSVirtualOff:
                            vcpSubFunctionByte = 0x2F << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x3201 and off gives 0x3200.
                case VCPMasterFunction.MacOSColorSyncCompatibilityStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.MacOSColorSyncCompatibilityOn:
                            vcpSubFunctionByte = 0x32 << 8 | 0x01;
                            break;
                        case VCPSubFunction.MacOSColorSyncCompatibilityOff:
                            vcpSubFunctionByte = 0x32 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // On gives 0x1601 and off gives 0x1600, the same pair as MicrophoneMode.
                case VCPMasterFunction.EBUR95SafeArea:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.EBUR95SafeAreaOn:
                            vcpSubFunctionByte = 0x16 << 8 | 0x01;
                            break;
                        case VCPSubFunction.EBUR95SafeAreaOff:
                            vcpSubFunctionByte = 0x16 << 8;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x1400 and on gives 0x1401, matching the Wednesday master and the
                // first two PIPPosition codes.
                case VCPMasterFunction.CenterCrosshair:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CenterCrosshairOff:
                            vcpSubFunctionByte = 0x14 << 8;
                            break;
                        case VCPSubFunction.CenterCrosshairOn:
                            vcpSubFunctionByte = 0x14 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x1500 and on gives 0x1501, matching the Thursday master.
                case VCPMasterFunction.Thirds:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ThirdsOff:
                            vcpSubFunctionByte = 0x15 << 8;
                            break;
                        case VCPSubFunction.ThirdsOn:
                            vcpSubFunctionByte = 0x15 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x1300, and the two aspect ratios give 0x1301 and 0x1302. So one
                // master carries an off state plus two distinct on states.
                case VCPMasterFunction.MarkerAspectRatio:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.AspectRatioOff:
                            vcpSubFunctionByte = 0x13 << 8;
                            break;
                        case VCPSubFunction.AspectRatio1851On:
                            vcpSubFunctionByte = 0x13 << 8 | 0x01;
                            break;
                        case VCPSubFunction.AspectRatio2391On:
                            vcpSubFunctionByte = 0x13 << 8 | 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The seven colours give 0x1A00 to 0x1A06; Yellow is 0x1A06, which is 6662. The
                // same White, Red, Green, Blue and Yellow members are also accepted by the
                // crosshair colour table, where they produce 0x0Bxx instead. For example, Yellow
                // is low byte 0x06 here and 0x04 there.
                case VCPMasterFunction.MarkerColorStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.White:
                            vcpSubFunctionByte = 0x1A << 8;
                            break;
                        case VCPSubFunction.Red:
                            vcpSubFunctionByte = 0x1A << 8 | 0x01;
                            break;
                        case VCPSubFunction.Green:
                            vcpSubFunctionByte = 0x1A << 8 | 0x02;
                            break;
                        case VCPSubFunction.Blue:
                            vcpSubFunctionByte = 0x1A << 8 | 0x03;
                            break;
                        case VCPSubFunction.Cyan:
                            vcpSubFunctionByte = 0x1A << 8 | 0x04;
                            break;
                        case VCPSubFunction.Magenta:
                            vcpSubFunctionByte = 0x1A << 8 | 0x05;
                            break;
                        case VCPSubFunction.Yellow:
                            vcpSubFunctionByte = 0x1A << 8 | 0x06;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten crosshair options give 0x0A00 to 0x0A09 in case order. The first two
                // codes equal the KVM off and on codes.
                case VCPMasterFunction.CrosshairCurrentStatusSetting:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CrosshairOff:
                            vcpSubFunctionByte = 0xA << 8;
                            break;
                        case VCPSubFunction.CrosshairOn:
                            vcpSubFunctionByte = 0xA << 8 | 0x01;
                            break;
                        case VCPSubFunction.HotKeyToggleCrosshairOnOff:
                            vcpSubFunctionByte = 0xA << 8 | 0x02;
                            break;
                        case VCPSubFunction.HotKeyCycleThruMenuOptionsInOrder:
                            vcpSubFunctionByte = 0xA << 8 | 0x03;
                            break;
                        case VCPSubFunction.HotKeyOpenCrosshairMenu:
                            vcpSubFunctionByte = 0xA << 8 | 0x04;
                            break;
                        case VCPSubFunction.ResetCrosshairMenu:
                            vcpSubFunctionByte = 0xA << 8 | 0x05;
                            break;
                        case VCPSubFunction.ResetCrosshairConfigureMenu:
                            vcpSubFunctionByte = 0xA << 8 | 0x06;
                            break;
                        case VCPSubFunction.ResetCrosshairColorMenu:
                            vcpSubFunctionByte = 0xA << 8 | 0x07;
                            break;
                        case VCPSubFunction.ResetCrosshairLocationMenu:
                            vcpSubFunctionByte = 0xA << 8 | 0x08;
                            break;
                        case VCPSubFunction.DisableCrosshairStorage:
                            vcpSubFunctionByte = 0xA << 8 | 0x09;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // All results share 0x11 in the upper byte. The low byte is consistent with one
                // bit per digit in the member name: 1 = 0x01, 2 = 0x02, 3 = 0x04, 4 = 0x08, 5 =
                // 0x10 and 6 = 0x20. For example, Option134 is 0x01 | 0x04 | 0x08 = 0x0D, so it
                // yields 0x110D, which is 4365.
                case VCPMasterFunction.CrosshairStepping:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.NoCrosshairOptionsSelected:
                            vcpSubFunctionByte = 0x11 << 8;
                            break;
                        case VCPSubFunction.Option1Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x01;
                            break;
                        case VCPSubFunction.Option2Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x02;
                            break;
                        case VCPSubFunction.Option12:
                            vcpSubFunctionByte = 0x11 << 8 | 0x03;
                            break;
                        case VCPSubFunction.Option3Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x04;
                            break;
                        case VCPSubFunction.Option13:
                            vcpSubFunctionByte = 0x11 << 8 | 0x05;
                            break;
                        case VCPSubFunction.Option23:
                            vcpSubFunctionByte = 0x11 << 8 | 0x06;
                            break;
                        case VCPSubFunction.Option123:
                            vcpSubFunctionByte = 0x11 << 8 | 0x07;
                            break;
                        // Digit 4 alone sets 0x08, giving 0x1108. The next combination, Option14,
                        // adds digit 1's bit to make 0x09, so each new digit doubles the run of
                        // combinations before it.
                        case VCPSubFunction.Option4Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x08;
                            break;
                        case VCPSubFunction.Option14:
                            vcpSubFunctionByte = 0x11 << 8 | 0x09;
                            break;
                        case VCPSubFunction.Option24:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0A;
                            break;
                        case VCPSubFunction.Option124:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0B;
                            break;
                        case VCPSubFunction.Option34:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0C;
                            break;
                        case VCPSubFunction.Option134:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0D;
                            break;
                        case VCPSubFunction.Option234:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0E;
                            break;
                        case VCPSubFunction.Option1234:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0F;
                            break;
                        case VCPSubFunction.Option5Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x10;
                            break;
                        case VCPSubFunction.Option15:
                            vcpSubFunctionByte = 0x11 << 8 | 0x11;
                            break;
                        case VCPSubFunction.Option25:
                            vcpSubFunctionByte = 0x11 << 8 | 0x12;
                            break;
                        case VCPSubFunction.Option125:
                            vcpSubFunctionByte = 0x11 << 8 | 0x13;
                            break;
                        case VCPSubFunction.Option35:
                            vcpSubFunctionByte = 0x11 << 8 | 0x14;
                            break;
                        case VCPSubFunction.Option135:
                            vcpSubFunctionByte = 0x11 << 8 | 0x15;
                            break;
                        case VCPSubFunction.Option235:
                            vcpSubFunctionByte = 0x11 << 8 | 0x16;
                            break;
                        case VCPSubFunction.Option1235:
                            vcpSubFunctionByte = 0x11 << 8 | 0x17;
                            break;
                        case VCPSubFunction.Option45:
                            vcpSubFunctionByte = 0x11 << 8 | 0x18;
                            break;
                        case VCPSubFunction.Option145:
                            vcpSubFunctionByte = 0x11 << 8 | 0x19;
                            break;
                        case VCPSubFunction.Option245:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1A;
                            break;
                        case VCPSubFunction.Option1245:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1B;
                            break;
                        case VCPSubFunction.Option345:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1C;
                            break;
                        case VCPSubFunction.Option1345:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1D;
                            break;
                        case VCPSubFunction.Option2345:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1E;
                            break;
                        case VCPSubFunction.Option12345:
                            vcpSubFunctionByte = 0x11 << 8 | 0x1F;
                            break;
                        // Digit 6 alone gives bit 0x20 (0x1120). The thirty-one cases after it
                        // repeat the earlier combinations with 0x20 added; for instance, Option16
                        // is 0x21.
                        case VCPSubFunction.Option6Only:
                            vcpSubFunctionByte = 0x11 << 8 | 0x20;
                            break;
                        case VCPSubFunction.Option16:
                            vcpSubFunctionByte = 0x11 << 8 | 0x21;
                            break;
                        case VCPSubFunction.Option26:
                            vcpSubFunctionByte = 0x11 << 8 | 0x22;
                            break;
                        case VCPSubFunction.Option126:
                            vcpSubFunctionByte = 0x11 << 8 | 0x23;
                            break;
                        case VCPSubFunction.Option36:
                            vcpSubFunctionByte = 0x11 << 8 | 0x24;
                            break;
                        case VCPSubFunction.Option136:
                            vcpSubFunctionByte = 0x11 << 8 | 0x25;
                            break;
                        case VCPSubFunction.Option236:
                            vcpSubFunctionByte = 0x11 << 8 | 0x26;
                            break;
                        case VCPSubFunction.Option1236:
                            vcpSubFunctionByte = 0x11 << 8 | 0x27;
                            break;
                        case VCPSubFunction.Option46:
                            vcpSubFunctionByte = 0x11 << 8 | 0x28;
                            break;
                        case VCPSubFunction.Option146:
                            vcpSubFunctionByte = 0x11 << 8 | 0x29;
                            break;
                        case VCPSubFunction.Option246:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2A;
                            break;
                        case VCPSubFunction.Option1246:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2B;
                            break;
                        case VCPSubFunction.Option346:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2C;
                            break;
                        case VCPSubFunction.Option1346:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2D;
                            break;
                        case VCPSubFunction.Option2346:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2E;
                            break;
                        case VCPSubFunction.Option12346:
                            vcpSubFunctionByte = 0x11 << 8 | 0x2F;
                            break;
                        case VCPSubFunction.Option56:
                            vcpSubFunctionByte = 0x11 << 8 | 0x30;
                            break;
                        case VCPSubFunction.Option156:
                            vcpSubFunctionByte = 0x11 << 8 | 0x31;
                            break;
                        case VCPSubFunction.Option256:
                            vcpSubFunctionByte = 0x11 << 8 | 0x32;
                            break;
                        case VCPSubFunction.Option1256:
                            vcpSubFunctionByte = 0x11 << 8 | 0x33;
                            break;
                        case VCPSubFunction.Option356:
                            vcpSubFunctionByte = 0x11 << 8 | 0x34;
                            break;
                        case VCPSubFunction.Option1356:
                            vcpSubFunctionByte = 0x11 << 8 | 0x35;
                            break;
                        case VCPSubFunction.Option2356:
                            vcpSubFunctionByte = 0x11 << 8 | 0x36;
                            break;
                        case VCPSubFunction.Option12356:
                            vcpSubFunctionByte = 0x11 << 8 | 0x37;
                            break;
                        case VCPSubFunction.Option456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x38;
                            break;
                        case VCPSubFunction.Option1456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x39;
                            break;
                        case VCPSubFunction.Option2456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3A;
                            break;
                        case VCPSubFunction.Option12456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3B;
                            break;
                        case VCPSubFunction.Option3456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3C;
                            break;
                        case VCPSubFunction.Option13456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3D;
                            break;
                        case VCPSubFunction.Option23456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3E;
                            break;
                        // All six bits set gives 0x3F, the highest low byte in this table, so the
                        // result is 0x113F, which is 4415.
                        case VCPSubFunction.Option123456:
                            vcpSubFunctionByte = 0x11 << 8 | 0x3F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten colours give 0x0B00 to 0x0B09, in the same low-byte order as the timer
                // and FPS text colours.
                case VCPMasterFunction.CrosshairCurrentColorSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.White:
                            vcpSubFunctionByte = 0xB << 8;
                            break;
                        case VCPSubFunction.Red:
                            vcpSubFunctionByte = 0xB << 8 | 0x01;
                            break;
                        case VCPSubFunction.Green:
                            vcpSubFunctionByte = 0xB << 8 | 0x02;
                            break;
                        case VCPSubFunction.Blue:
                            vcpSubFunctionByte = 0xB << 8 | 0x03;
                            break;
                        case VCPSubFunction.Yellow:
                            vcpSubFunctionByte = 0xB << 8 | 0x04;
                            break;
                        case VCPSubFunction.Purple:
                            vcpSubFunctionByte = 0xB << 8 | 0x05;
                            break;
                        case VCPSubFunction.LightBlue:
                            vcpSubFunctionByte = 0xB << 8 | 0x06;
                            break;
                        case VCPSubFunction.Orange:
                            vcpSubFunctionByte = 0xB << 8 | 0x07;
                            break;
                        case VCPSubFunction.Black:
                            vcpSubFunctionByte = 0xB << 8 | 0x08;
                            break;
                        case VCPSubFunction.HXRed:
                            vcpSubFunctionByte = 0xB << 8 | 0x09;
                            break;
                        // The dynamic mode takes low byte 0x0B, giving 0x0B0B (2827). No option in
                        // this table yields 0x0B0A.
                        case VCPSubFunction.DynamicCrosshairMode:
                            vcpSubFunctionByte = 0xB << 8 | 0x0B;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten text colours give 0x0100 to 0x0109; the last is 265. Both colour-cycle
                // masters also produce 0x0100 and 0x0101.
                case VCPMasterFunction.CurrentFPStextcolorStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.WhiteText:
                            vcpSubFunctionByte = 0x1 << 8;
                            break;
                        case VCPSubFunction.RedText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x01;
                            break;
                        case VCPSubFunction.GreenText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x02;
                            break;
                        case VCPSubFunction.BlueText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x03;
                            break;
                        case VCPSubFunction.YellowText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x04;
                            break;
                        case VCPSubFunction.PurpleText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x05;
                            break;
                        case VCPSubFunction.LightBlueText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x06;
                            break;
                        case VCPSubFunction.OrangeText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x07;
                            break;
                        case VCPSubFunction.BlackText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x08;
                            break;
                        case VCPSubFunction.HXRedText:
                            vcpSubFunctionByte = 0x1 << 8 | 0x09;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // 0x200 is written without a shift but equals 0x02 << 8. Case order differs from
                // value order: auto is listed first with 0x0202 (514), while the forced-limited
                // option, listed second, takes the zero low byte at 0x0200.
                case VCPMasterFunction.VideoLevelsCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.VideoLevelAuto:
                            vcpSubFunctionByte = 0x200 | 0x02;
                            break;

                        case VCPSubFunction.ForceLimitedRange:
                            vcpSubFunctionByte = 0x200;
                            break;

                        case VCPSubFunction.ForceFullRange:
                            vcpSubFunctionByte = 0x200 | 0x01;
                            break;

                        case VCPSubFunction.ContentControlled:
                            vcpSubFunctionByte = 0x200 | 0x03;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This master accepts exactly one sub-function and returns false for any other.
                // The accepted one gives 0x06 << 8 | 0x01 = 0x0601, which is 1537.
                case VCPMasterFunction.ResetMenuToUnityValues:
                    if (vcpSubFunction == VCPSubFunction.RGBDownStreamResetMenuToUnityValues)
                        vcpSubFunctionByte = 0x06 << 8 | 0x01;
                    else
                        isValidVCPValue = false;
                    break;
                // On gives 0x1E01, off gives 0x1E00, and the toggle gives 0x1E02. A toggle
                // therefore has its own code rather than reusing on or off.
                case VCPMasterFunction.TTSStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TTSOn:
                            vcpSubFunctionByte = 0x1E << 8 | 0x01;
                            break;

                        case VCPSubFunction.TTSOff:
                            vcpSubFunctionByte = 0x1E << 8;
                            break;

                        case VCPSubFunction.TTSToggleOnOff:
                            vcpSubFunctionByte = 0x1E << 8 | 0x02;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The four volume steps give 0x0500 to 0x0503, with the lowest on the zero low
                // byte. These overlap the task-light and timer-colour codes.
                case VCPMasterFunction.TTSVolumeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TTSLow:
                            vcpSubFunctionByte = 0x5 << 8;
                            break;

                        case VCPSubFunction.TTSMedium:
                            vcpSubFunctionByte = 0x5 << 8 | 0x01;
                            break;

                        case VCPSubFunction.TTSHigh:
                            vcpSubFunctionByte = 0x5 << 8 | 0x02;
                            break;

                        case VCPSubFunction.TTSMax:
                            vcpSubFunctionByte = 0x5 << 8 | 0x03;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Attached is listed first and gives 0x0401, and not-attached gives 0x0400.
                // ShadowBoostModeonoffStatus returns the same two numbers.
                case VCPMasterFunction.TTSAdapterStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TTSAttached:
                            vcpSubFunctionByte = 0x4 << 8 | 0x01;
                            break;

                        case VCPSubFunction.TTSNotAttached:
                            vcpSubFunctionByte = 0x4 << 8;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x7B00, and the three port options give 0x7B01 to 0x7B03; the last is
                // 31491.
                case VCPMasterFunction.SinglePower:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.SinglePowerOff:
                            vcpSubFunctionByte = 0x7B << 8;
                            break;

                        case VCPSubFunction.SinglePowerAllUSBC:
                            vcpSubFunctionByte = 0x7B << 8 | 0x01;
                            break;

                        case VCPSubFunction.SinglePowerUSBC1:
                            vcpSubFunctionByte = 0x7B << 8 | 0x02;
                            break;

                        case VCPSubFunction.SinglePowerUSBC2:
                            vcpSubFunctionByte = 0x7B << 8 | 0x03;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0E00 and on gives 0x0E01, the same pair as DSCSwitch and the
                // random-colour tables.
                case VCPMasterFunction.HotPlugInitiateStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.HotPlugInitiateOff:
                            vcpSubFunctionByte = 0xE << 8;
                            break;

                        case VCPSubFunction.HotPlugInitiateOn:
                            vcpSubFunctionByte = 0xE << 8 | 0x01;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Both options sit above the HotPlugInitiateStatus pair: showing only blue gives
                // 0x0E02 and turning it off gives 0x0E03. So off here does not have a zero low
                // byte.
                case VCPMasterFunction.CurrentBlueChannel:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ShowBlueChannelOnly:
                            vcpSubFunctionByte = 0xE << 8 | 0x02;
                            break;

                        case VCPSubFunction.ShowBlueChannelOnlyOff:
                            vcpSubFunctionByte = 0xE << 8 | 0x03;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // These are the same one-byte codes InputSelect uses for the matching primary
                // inputs, but only fifteen of them are accepted. Members that InputSelect accepts
                // but this table lists no case for, such as InputSelectTunerOne, return false
                // here.
                case VCPMasterFunction.CurrentPIPPrimaryInputSetting:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.InputSelectAVone:
                            vcpSubFunctionByte = 0x01;
                            break;

                        case VCPSubFunction.InputSelectAVTwo:
                            vcpSubFunctionByte = 0x02;
                            break;

                        case VCPSubFunction.InputSelectDVIOne:
                            vcpSubFunctionByte = 0x03;
                            break;

                        case VCPSubFunction.InputSelectDVITwo:
                            vcpSubFunctionByte = 0x04;
                            break;

                        case VCPSubFunction.InputSelectCompositeVideoOne:
                            vcpSubFunctionByte = 0x05;
                            break;

                        case VCPSubFunction.InputSelectSVideoOne:
                            vcpSubFunctionByte = 0x07;
                            break;

                        case VCPSubFunction.InputSelectComponentVideoOne:
                            vcpSubFunctionByte = 0x0C;
                            break;

                        case VCPSubFunction.InputSelectDisplayPortOne:
                            vcpSubFunctionByte = 0x0F;
                            break;

                        case VCPSubFunction.InputSelectDisplayPortTwo:
                            vcpSubFunctionByte = 0x10;
                            break;

                        case VCPSubFunction.InputSelectHDMIOne:
                            vcpSubFunctionByte = 0x11;
                            break;

                        case VCPSubFunction.InputSelectHDMITwo:
                            vcpSubFunctionByte = 0x12;
                            break;

                        case VCPSubFunction.InputSelectUSBC1:
                            vcpSubFunctionByte = 0x13;
                            break;

                        case VCPSubFunction.InputSelectUSBC2:
                            vcpSubFunctionByte = 0x14;
                            break;

                        case VCPSubFunction.InputSelectUSBC1VideoThunderbolt4:
                            vcpSubFunctionByte = 0x15;
                            break;

                        case VCPSubFunction.InputSelectUSBC2VideoThunderbolt4:
                            vcpSubFunctionByte = 0x16;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                case VCPMasterFunction.CurrentPIPSecondaryInputSetting:
                    switch (vcpSubFunction)
                    {
                        // The toggle gives 0x18 << 8 | 0x03 = 0x1803 (6147). It is the only result
                        // in this table that uses bits 8 to 15; the input codes after it are
                        // single bytes, matching the secondary codes InputSelect produces.
                        case VCPSubFunction.TogglePIPPrimarySecondaryinputs:
                            vcpSubFunctionByte = 0x18 << 8 | 0x03;
                            break;
                        // 0x23             DVI - D1
                        case VCPSubFunction.InputSelectSecondaryDVIOne:
                            vcpSubFunctionByte = 0x23;
                            break;
                        // 0x31             A/V 1
                        case VCPSubFunction.InputSelectSecondaryAVone:
                            vcpSubFunctionByte = 0x31;
                            break;
                        // 0x32             A/V 2
                        case VCPSubFunction.InputSelectSecondaryAVTwo:
                            vcpSubFunctionByte = 0x32;
                            break;
                        // 0x35             Composite Video 1
                        case VCPSubFunction.InputSelectSecondaryCompositeVideoOne:
                            vcpSubFunctionByte = 0x35;
                            break;
                        // 0x37             S - Video 1
                        case VCPSubFunction.InputSelectSecondarySVideoOne:
                            vcpSubFunctionByte = 0x37;
                            break;
                        // 0x3C             Component Video(YPrPb / YCrCb) 1
                        case VCPSubFunction.InputSelectSecondaryComponentVideoOne:
                            vcpSubFunctionByte = 0x3C;
                            break;
                        // 0x2F             DisplayPort 1
                        case VCPSubFunction.InputSelectSecondaryDisplayPortOne:
                            vcpSubFunctionByte = 0x2F;
                            break;
                        // 0x30             DisplayPort 2
                        case VCPSubFunction.InputSelectSecondaryDisplayPortTwo:
                            vcpSubFunctionByte = 0x30;
                            break;
                        // 0x21             HDMI 1
                        case VCPSubFunction.InputSelectSecondaryHDMIOne:
                            vcpSubFunctionByte = 0x21;
                            break;
                        // 0x22             HDMI 2
                        case VCPSubFunction.InputSelectSecondaryHDMITwo:
                            vcpSubFunctionByte = 0x22;
                            break;
                        //0x3D              USB-C 1
                        case VCPSubFunction.InputSelectSecondaryUSBC1:
                            vcpSubFunctionByte = 0x3D;
                            break;
                        //0x3E              USB-C 2
                        case VCPSubFunction.InputSelectSecondaryUSBC2:
                            vcpSubFunctionByte = 0x3E;
                            break;
                        //0x3F              USB-C 1 Video/ThunderBolt4
                        case VCPSubFunction.InputSelectSecondaryUSBC1VideoThunderbolt4:
                            vcpSubFunctionByte = 0x3F;
                            break;
                        //0x40              USB-C 2 Video/ThunderBolt4
                        case VCPSubFunction.InputSelectSecondaryUSBC2VideoThunderbolt4:
                            vcpSubFunctionByte = 0x40;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The five numbered versions give 0x3500 to 0x3504 in case order. These codes
                // overlap the first five HDRClippingLevel results.
                case VCPMasterFunction.DisplayPortModeStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.DisplayPort11:
                            vcpSubFunctionByte = 0x35 << 8 | 0x00;
                            break;

                        case VCPSubFunction.DisplayPort12:
                            vcpSubFunctionByte = 0x35 << 8 | 0x01;
                            break;

                        case VCPSubFunction.DisplayPort14:
                            vcpSubFunctionByte = 0x35 << 8 | 0x02;
                            break;

                        case VCPSubFunction.DisplayPort20:
                            vcpSubFunctionByte = 0x35 << 8 | 0x03;
                            break;

                        case VCPSubFunction.DisplayPort21:
                            vcpSubFunctionByte = 0x35 << 8 | 0x04;
                            break;

                        // Auto breaks the sequence with low byte 0x0F, giving 0x350F (13583). The
                        // codes 0x3505 to 0x350E are not produced here.
                        case VCPSubFunction.DisplayPortModeAuto:
                            vcpSubFunctionByte = 0x35 << 8 | 0x0F;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten options give 0x2800 to 0x2809 in case order; the last is 10249. The
                // plain off and on codes equal those of ITAdminEthernetPortStatus.
                case VCPMasterFunction.HDR:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.HDROff:
                            vcpSubFunctionByte = 0x28 << 8;
                            break;

                        case VCPSubFunction.HDROn:
                            vcpSubFunctionByte = 0x28 << 8 | 0x01;
                            break;

                        case VCPSubFunction.HDRAuto:
                            vcpSubFunctionByte = 0x28 << 8 | 0x02;
                            break;

                        case VCPSubFunction.HDRAutoOff:
                            vcpSubFunctionByte = 0x28 << 8 | 0x03;
                            break;

                        case VCPSubFunction.HDRAutoOn:
                            vcpSubFunctionByte = 0x28 << 8 | 0x04;
                            break;

                        case VCPSubFunction.HDROffOSD:
                            vcpSubFunctionByte = 0x28 << 8 | 0x05;
                            break;

                        case VCPSubFunction.HDROnOSD:
                            vcpSubFunctionByte = 0x28 << 8 | 0x06;
                            break;

                        case VCPSubFunction.HDRAutoOSD:
                            vcpSubFunctionByte = 0x28 << 8 | 0x07;
                            break;

                        case VCPSubFunction.HDRAutoOffOSD:
                            vcpSubFunctionByte = 0x28 << 8 | 0x08;
                            break;

                        case VCPSubFunction.HDRAutoOnWithOSD:
                            vcpSubFunctionByte = 0x28 << 8 | 0x09;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0D00 and on gives 0x0D01. Both static-colour masters produce the
                // same pair.
                case VCPMasterFunction.PresenceDetection:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PresenceDetectionOff:
                            vcpSubFunctionByte = 0x0D << 8;
                            break;

                        case VCPSubFunction.PresenceDetectionOn:
                            vcpSubFunctionByte = 0x0D << 8 | 0x01;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }

                    break;
                // The four corners give 0x1400 to 0x1403, and the reset option gives 0x1404.
                case VCPMasterFunction.PIPPosition:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PIPPositionTopLeft:
                            vcpSubFunctionByte = 0x14 << 8 | 0x00;
                            break;

                        case VCPSubFunction.PIPPositionTopRight:
                            vcpSubFunctionByte = 0x14 << 8 | 0x01;
                            break;

                        case VCPSubFunction.PIPPositionBottomLeft:
                            vcpSubFunctionByte = 0x14 << 8 | 0x02;
                            break;

                        case VCPSubFunction.PIPPositionBottomRight:
                            vcpSubFunctionByte = 0x14 << 8 | 0x03;
                            break;

                        case VCPSubFunction.PIPPositionReset:
                            vcpSubFunctionByte = 0x14 << 8 | 0x04;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The five relative size actions give 0x1300 to 0x1304. The first two overlap the
                // Tuesday master.
                case VCPMasterFunction.PIPSize:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PIPSizeEnlarge:
                            vcpSubFunctionByte = 0x13 << 8 | 0x00;
                            break;

                        case VCPSubFunction.PIPSizeReduce:
                            vcpSubFunctionByte = 0x13 << 8 | 0x01;
                            break;

                        case VCPSubFunction.PIPSizeMaximum:
                            vcpSubFunctionByte = 0x13 << 8 | 0x02;
                            break;

                        case VCPSubFunction.PIPSizeMinimum:
                            vcpSubFunctionByte = 0x13 << 8 | 0x03;
                            break;

                        case VCPSubFunction.PIPSizeDefault:
                            vcpSubFunctionByte = 0x13 << 8 | 0x04;
                            break;

                        // The numbered steps start at low byte 0x20, not right after 0x04, so Step
                        // n yields 0x1320 + n. For example, Step3 gives 0x1323, which is 4864 + 35
                        // = 4899.
                        case VCPSubFunction.PIPSizeStep0:
                            vcpSubFunctionByte = 0x13 << 8 | 0x20;
                            break;

                        case VCPSubFunction.PIPSizeStep1:
                            vcpSubFunctionByte = 0x13 << 8 | 0x21;
                            break;

                        case VCPSubFunction.PIPSizeStep2:
                            vcpSubFunctionByte = 0x13 << 8 | 0x22;
                            break;

                        case VCPSubFunction.PIPSizeStep3:
                            vcpSubFunctionByte = 0x13 << 8 | 0x23;
                            break;

                        case VCPSubFunction.PIPSizeStep4:
                            vcpSubFunctionByte = 0x13 << 8 | 0x24;
                            break;

                        case VCPSubFunction.PIPSizeStep5:
                            vcpSubFunctionByte = 0x13 << 8 | 0x25;
                            break;

                        case VCPSubFunction.PIPSizeStep6:
                            vcpSubFunctionByte = 0x13 << 8 | 0x26;
                            break;

                        case VCPSubFunction.PIPSizeStep7:
                            vcpSubFunctionByte = 0x13 << 8 | 0x27;
                            break;

                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off, on and start give 0x1100 to 0x1102. Running skips ahead to 0x1109, and demo
                // mode is 0x110A.
                case VCPMasterFunction.PixelRefresh:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.PixelRefreshOff:
                            vcpSubFunctionByte = 0x11 << 8 | 0x00;
                            break;
                        case VCPSubFunction.PixelRefreshOn:
                            vcpSubFunctionByte = 0x11 << 8 | 0x01;
                            break;
                        case VCPSubFunction.StartPixelRefresh:
                            vcpSubFunctionByte = 0x11 << 8 | 0x02;
                            break;
                        case VCPSubFunction.PixelRefreshRunning:
                            vcpSubFunctionByte = 0x11 << 8 | 0x09;
                            break;
                        case VCPSubFunction.PixelRefreshDemoMode:
                            vcpSubFunctionByte = 0x11 << 8 | 0x0A;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Disabled gives 0x2F00 and enabled gives 0x2F01, the same pair as
                // DTSVirtualStatus.
                case VCPMasterFunction.RGBBiasControl:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.RGBBiasAdjustDisabled:
                            vcpSubFunctionByte = 0x2F << 8 | 0x00;
                            break;
                        case VCPSubFunction.RGBBiasAdjustEnabled:
                            vcpSubFunctionByte = 0x2F << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x1100 and on gives 0x1101, the same numbers as
                // PersistentUSBCInputState and the first two PixelRefresh options.
                case VCPMasterFunction.PIPPBPQPIP:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.TurnPIPPBPQPIPOff:
                            vcpSubFunctionByte = 0x11 << 8 | 0x00;
                            break;
                        case VCPSubFunction.TurnPIPPBPQPIPOn:
                            vcpSubFunctionByte = 0x11 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This lighting table stays within one byte: off and on are 0x00 and 0x01, the
                // hot-key toggle is 0x02, and the three resets are 0x03 to 0x05.
                case VCPMasterFunction.Zone1CurrentOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone1CurrentStatusOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.Zone1CurrentStatusOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.Zone1HotKeyToggleOnOff:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.ResetZone1LightingMenu:
                            vcpSubFunctionByte = 0x03;
                            break;
                        case VCPSubFunction.ResetAllZoneLightingMenus:
                            vcpSubFunctionByte = 0x04;
                            break;
                        case VCPSubFunction.ResetHotAllZoneLightingMenus:
                            vcpSubFunctionByte = 0x05;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Zone 2 uses the same low codes as Zone 1 but accepts only four options, 0x00 to
                // 0x03. The two all-zone reset members are not accepted here and return false with
                // this master.
                case VCPMasterFunction.Zone2CurrentOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2CurrentStatusOff:
                            vcpSubFunctionByte = 0x00;
                            break;
                        case VCPSubFunction.Zone2CurrentStatusOn:
                            vcpSubFunctionByte = 0x01;
                            break;
                        case VCPSubFunction.Zone2HotKeyToggleOnOff:
                            vcpSubFunctionByte = 0x02;
                            break;
                        case VCPSubFunction.ResetZone2LightingMenu:
                            vcpSubFunctionByte = 0x03;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0100 and on gives 0x0101. These equal the first two
                // CurrentFPStextcolorStatus codes.
                case VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone1ColorCycleOff:
                            vcpSubFunctionByte = 0x01 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone1ColorCycleOn:
                            vcpSubFunctionByte = 0x01 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Zone 2 pair is numerically identical to Zone 1's, 0x0100 and 0x0101, but it
                // accepts only the Zone2-prefixed members.
                case VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2ColorCycleOff:
                            vcpSubFunctionByte = 0x01 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2ColorCycleOn:
                            vcpSubFunctionByte = 0x01 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This Zone 1 table takes the unprefixed BreathingOff and BreathingOn members and
                // gives 0x0300 and 0x0301. The Zone 2 breathing table further down requires its
                // own prefixed members.
                case VCPMasterFunction.Zone1BreathingCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.BreathingOff:
                            vcpSubFunctionByte = 0x03 << 8 | 0x00;
                            break;
                        case VCPSubFunction.BreathingOn:
                            vcpSubFunctionByte = 0x03 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The unprefixed StaticColorOff and StaticColorOn give 0x0D00 and 0x0D01, the same
                // numbers as PresenceDetection.
                case VCPMasterFunction.Zone1StaticColorOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.StaticColorOff:
                            vcpSubFunctionByte = 0x0D << 8 | 0x00;
                            break;
                        case VCPSubFunction.StaticColorOn:
                            vcpSubFunctionByte = 0x0D << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Slow, medium and fast give 0x0400, 0x0401 and 0x0402 in case order.
                case VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone1BreathingSpeedSlow:
                            vcpSubFunctionByte = 0x04 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone1BreathingSpeedMedium:
                            vcpSubFunctionByte = 0x04 << 8 | 0x01;
                            break;
                        case VCPSubFunction.Zone1BreathingSpeedFast:
                            vcpSubFunctionByte = 0x04 << 8 | 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This Zone 2 table matches Zone 1's numbers, 0x0D00 and 0x0D01, but accepts only
                // the Zone2-prefixed members.
                case VCPMasterFunction.Zone2StaticColorOnOffStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2StaticColorOff:
                            vcpSubFunctionByte = 0x0D << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2StaticColorOn:
                            vcpSubFunctionByte = 0x0D << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // These are the same three speed codes as Zone 1, 0x0400 to 0x0402, restricted to
                // the Zone2-prefixed members.
                case VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2BreathingSpeedSlow:
                            vcpSubFunctionByte = 0x04 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2BreathingSpeedMedium:
                            vcpSubFunctionByte = 0x04 << 8 | 0x01;
                            break;
                        case VCPSubFunction.Zone2BreathingSpeedFast:
                            vcpSubFunctionByte = 0x04 << 8 | 0x02;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The ten colours give 0x0600 to 0x0609. Custom takes 0x0608, ahead of Black at
                // 0x0609, so the colour order differs from the crosshair table, where Black is
                // 0x08.
                case VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2White:
                            vcpSubFunctionByte = 0x06 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2Red:
                            vcpSubFunctionByte = 0x06 << 8 | 0x01;
                            break;
                        case VCPSubFunction.Zone2Green:
                            vcpSubFunctionByte = 0x06 << 8 | 0x02;
                            break;
                        case VCPSubFunction.Zone2Blue:
                            vcpSubFunctionByte = 0x06 << 8 | 0x03;
                            break;
                        case VCPSubFunction.Zone2Yellow:
                            vcpSubFunctionByte = 0x06 << 8 | 0x04;
                            break;
                        case VCPSubFunction.Zone2Purple:
                            vcpSubFunctionByte = 0x06 << 8 | 0x05;
                            break;
                        case VCPSubFunction.Zone2LightBlue:
                            vcpSubFunctionByte = 0x06 << 8 | 0x06;
                            break;
                        case VCPSubFunction.Zone2Orange:
                            vcpSubFunctionByte = 0x06 << 8 | 0x07;
                            break;
                        case VCPSubFunction.Zone2Custom:
                            vcpSubFunctionByte = 0x06 << 8 | 0x08;
                            break;
                        case VCPSubFunction.Zone2Black:
                            vcpSubFunctionByte = 0x06 << 8 | 0x09;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This non-zone static menu produces exactly the Zone 2 numbers, 0x0600 to 0x0609,
                // for its own StaticMenu-prefixed members.
                case VCPMasterFunction.StaticMenuCurrentColorSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.StaticMenuWhite:
                            vcpSubFunctionByte = 0x06 << 8 | 0x00;
                            break;
                        case VCPSubFunction.StaticMenuRed:
                            vcpSubFunctionByte = 0x06 << 8 | 0x01;
                            break;
                        case VCPSubFunction.StaticMenuGreen:
                            vcpSubFunctionByte = 0x06 << 8 | 0x02;
                            break;
                        case VCPSubFunction.StaticMenuBlue:
                            vcpSubFunctionByte = 0x06 << 8 | 0x03;
                            break;
                        case VCPSubFunction.StaticMenuYellow:
                            vcpSubFunctionByte = 0x06 << 8 | 0x04;
                            break;
                        case VCPSubFunction.StaticMenuPurple:
                            vcpSubFunctionByte = 0x06 << 8 | 0x05;
                            break;
                        case VCPSubFunction.StaticMenuLightBlue:
                            vcpSubFunctionByte = 0x06 << 8 | 0x06;
                            break;
                        case VCPSubFunction.StaticMenuOrange:
                            vcpSubFunctionByte = 0x06 << 8 | 0x07;
                            break;
                        case VCPSubFunction.StaticMenuCustom:
                            vcpSubFunctionByte = 0x06 << 8 | 0x08;
                            break;
                        case VCPSubFunction.StaticMenuBlack:
                            vcpSubFunctionByte = 0x06 << 8 | 0x09;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Zone 2 breathing gives 0x0300 and 0x0301, the same as Zone 1, for the prefixed
                // members only.
                case VCPMasterFunction.Zone2BreathingCurrentSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2BreathingOff:
                            vcpSubFunctionByte = 0x03 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2BreathingOn:
                            vcpSubFunctionByte = 0x03 << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0E00 and on gives 0x0E01, the same pair as HotPlugInitiateStatus and
                // DSCSwitch.
                case VCPMasterFunction.RandomColorSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.RandomColorOff:
                            vcpSubFunctionByte = 0x0E << 8 | 0x00;
                            break;
                        case VCPSubFunction.RandomColorOn:
                            vcpSubFunctionByte = 0x0E << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The timings are not numbered by length. TenSeconds is 0x0700 and FourHours is
                // 0x070B, but the shorter OneSecond comes after them at 0x070C. These codes share
                // the 0x07 upper byte with the countdown-timer and power-off-timer tables.
                case VCPMasterFunction.RandomMenuCurrentTimeSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.RandomMenuTenSeconds:
                            vcpSubFunctionByte = 0x07 << 8 | 0x00;
                            break;
                        case VCPSubFunction.RandomMenuThirtySeconds:
                            vcpSubFunctionByte = 0x07 << 8 | 0x01;
                            break;
                        case VCPSubFunction.RandomMenuOneMinute:
                            vcpSubFunctionByte = 0x07 << 8 | 0x02;
                            break;
                        case VCPSubFunction.RandomMenuFiveMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x03;
                            break;
                        case VCPSubFunction.RandomMenuTenMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x04;
                            break;
                        case VCPSubFunction.RandomMenuTwentyMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x05;
                            break;
                        case VCPSubFunction.RandomMenuThirtyMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x06;
                            break;
                        case VCPSubFunction.RandomMenuFortyFiveMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x07;
                            break;
                        case VCPSubFunction.RandomMenuOneHour:
                            vcpSubFunctionByte = 0x07 << 8 | 0x08;
                            break;
                        case VCPSubFunction.RandomMenuTwoHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x09;
                            break;
                        case VCPSubFunction.RandomMenuThreeHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0A;
                            break;
                        case VCPSubFunction.RandomMenuFourHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0B;
                            break;
                        // The codes around here run 0x070C, 0x070E and 0x070F. No option yields
                        // 0x070D, so the last timing is 0x070F, which is 1807.
                        case VCPSubFunction.RandomMenuOneSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0C;
                            break;
                        case VCPSubFunction.RandomMenuFiveSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0E;
                            break;
                        case VCPSubFunction.RandomMenuFortyFiveSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The Zone 2 random-colour pair is 0x0E00 and 0x0E01, identical to the unprefixed
                // table above.
                case VCPMasterFunction.Zone2RandomColorSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2RandomColorOff:
                            vcpSubFunctionByte = 0x0E << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2RandomColorOn:
                            vcpSubFunctionByte = 0x0E << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // This is the same fifteen-code layout as the unprefixed timing table, including
                // the step from 0x070C straight to 0x070E, but for the Zone2-prefixed members.
                case VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.Zone2TenSeconds:
                            vcpSubFunctionByte = 0x07 << 8 | 0x00;
                            break;
                        case VCPSubFunction.Zone2ThirtySeconds:
                            vcpSubFunctionByte = 0x07 << 8 | 0x01;
                            break;
                        case VCPSubFunction.Zone2OneMinute:
                            vcpSubFunctionByte = 0x07 << 8 | 0x02;
                            break;
                        case VCPSubFunction.Zone2FiveMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x03;
                            break;
                        case VCPSubFunction.Zone2TenMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x04;
                            break;
                        case VCPSubFunction.Zone2TwentyMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x05;
                            break;
                        case VCPSubFunction.Zone2ThirtyMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x06;
                            break;
                        case VCPSubFunction.Zone2FortyFiveMinutes:
                            vcpSubFunctionByte = 0x07 << 8 | 0x07;
                            break;
                        case VCPSubFunction.Zone2OneHour:
                            vcpSubFunctionByte = 0x07 << 8 | 0x08;
                            break;
                        case VCPSubFunction.Zone2TwoHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x09;
                            break;
                        case VCPSubFunction.Zone2ThreeHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0A;
                            break;
                        case VCPSubFunction.Zone2FourHours:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0B;
                            break;
                        case VCPSubFunction.Zone2OneSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0C;
                            break;
                        case VCPSubFunction.Zone2FiveSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0E;
                            break;
                        case VCPSubFunction.Zone2FortyFiveSecond:
                            vcpSubFunctionByte = 0x07 << 8 | 0x0F;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // Off gives 0x0C00 and on gives 0x0C01.
                case VCPMasterFunction.ApplytoAllZonesCurrentValueStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.ApplytoAllZonesOff:
                            vcpSubFunctionByte = 0x0C << 8 | 0x00;
                            break;
                        case VCPSubFunction.ApplytoAllZonesOn:
                            vcpSubFunctionByte = 0x0C << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // The copy option uses the same numbers as apply-to-all, 0x0C00 and 0x0C01, so the
                // two are told apart only by the master passed in.
                case VCPMasterFunction.CopyZone1CurrentValueStatus:
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.CopyZone1Off:
                            vcpSubFunctionByte = 0x0C << 8 | 0x00;
                            break;
                        case VCPSubFunction.CopyZone1On:
                            vcpSubFunctionByte = 0x0C << 8 | 0x01;
                            break;
                        default:
                            isValidVCPValue = false;
                            break;
                    }
                    break;
                // A master function with no case here lands in this outer default. The method then
                // returns false, with the out value still 0 from the first assignment.
                default:
                    isValidVCPValue = false;
                    break;
            }
            // Only the flag goes back as the return value. The code travels through the out
            // parameter and is meaningful only when this is true.
            return isValidVCPValue;
        }
    }
}
