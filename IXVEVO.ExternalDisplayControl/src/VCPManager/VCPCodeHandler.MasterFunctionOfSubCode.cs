/*
 * Turns a pair of raw bytes, a command byte and a sub-code byte, into one VCPMasterFunction value
 * through a two-level switch. The outer switch has a family for each of thirteen command bytes:
 * 0xDC, 0xE0 to 0xE3, 0xE8, 0xE9, 0xEB, 0xEC, 0xF2, 0xF4, 0xF5 and 0xF8. The inner switch of that
 * family picks the feature. The method reads and writes no fields, so its answer depends only on
 * its two arguments, and calls can come in any order or be repeated. The mapping runs one way
 * only: some byte pairs share one result, so the bytes cannot be recovered from a returned value.
 */
namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    using IXVEVO.ExternalDisplayControl.Enumerations;
    using IXVEVO.ExternalDisplayControl.Interfaces;

    /// <summary>
    /// Represents the VCP code handler.
    /// </summary>
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        /// <summary>
        /// Gets the virtual control panel master function of raw byte.
        /// </summary>
        /// <param name="vcpCommandByte">The virtual control panel command byte.</param>
        /// <param name="subCodeByte">The virtual control panel sub code byte.</param>
        /// <returns>The virtual control panel master function.</returns>
        public VCPMasterFunction GetVCPMasterFunctionOfByte(byte vcpCommandByte, byte subCodeByte)
        {
            // Every byte pair that no case below matches returns Default, including a known
            // command byte with an unlisted sub-code. The method never throws, so callers must
            // treat Default as "not recognised" rather than as a feature.
            VCPMasterFunction vcpMasterFunction = VCPMasterFunction.Default;

            // Lookup is two-level: the command byte picks a feature family and the sub-code picks
            // the feature inside it. The same sub-code means different features under different
            // command bytes, so 0x00 is AspectRatio under 0xE0 but LocalDimming under 0xE1.
            switch (vcpCommandByte)
            {
                // Command 0xE0 holds picture, input-name and USB binding settings in sub-codes
                // 0x00 to 0x0E. It also holds the seven user colour preset names in 0xA0 to 0xA6.
                // Sub-codes between 0x0F and 0x9F fall through to Default.
                case 0xE0:
                    // The sub-code is checked only after the command byte has matched 0xE0. For
                    // example, with (0xE0, 0x05) the outer case 0xE0 is taken, inner case 0x05
                    // sets HDMI1NameSettingStatus, the inner break leaves the inner switch, the
                    // outer break leaves the outer one, and that value is returned.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            // Zero is a valid sub-code, not a sign of missing input. Every family
                            // in this method maps sub-code 0x00, so (command, 0x00) never returns
                            // Default for any of the thirteen command bytes listed.
                            vcpMasterFunction = VCPMasterFunction.AspectRatio;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.TruePixelScalingCurrentSettingOrStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.VideoLevelsCurrentSettingStatus;
                            break;

                        // The input-name entries run without a gap from 0x03 to 0x09: two
                        // DisplayPort names, then three HDMI names, then two USB-C names. HDMI N
                        // is therefore at 0x04 + N; HDMI 3, for example, is at 0x07.
                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.DisplayPort1NameSettingStatus;
                            break;

                        // DisplayPort port N is at 0x02 + N, so port 2 sits at 0x04, directly
                        // after port 1 at 0x03 and directly before the first HDMI name.
                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.DisplayPort2NameSettingStatus;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.HDMI1NameSettingStatus;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.HDMI2NameSettingStatus;
                            break;

                        case 0x07:
                            vcpMasterFunction = VCPMasterFunction.HDMI3NameSettingStatus;
                            break;

                        // USB-C name N is at 0x07 + N, so USB-C 2 is at 0x09. That is the last
                        // name slot, because 0x0A is already taken by the KVM setting.
                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.USBC1NameSettingStatus;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.USBC2NameSettingStatus;
                            break;

                        // The KVM entry at 0x0A sits between the input-name run and the USB
                        // binding run. Neither run can grow by one slot without moving this entry
                        // or starting a new range.
                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.KVMControlSettingStatus;
                            break;

                        // USB binding N is at 0x0A + N, so binding 1 is at 0x0B and binding 3 is
                        // at 0x0D. A fourth binding would need 0x0E, which already holds the blue
                        // channel value.
                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.USB1BindSettingStatus;
                            break;

                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.USB2BindSettingStatus;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.USB3BindSettingStatus;
                            break;

                        case 0x0E:
                            // 0x0E is the highest sub-code in the low run of this family. The next
                            // mapped sub-code is 0xA0, the first preset name.
                            vcpMasterFunction = VCPMasterFunction.CurrentBlueChannel;
                            break;

                        // The preset names sit at 0xA0 onward, so preset N is found at 0xA0 + N -
                        // 1. For example, preset 4 is at 0xA3.
                        case 0xA0:
                            // Sub-codes 0xA7 and above, and 0x9F just below, have no case. An
                            // eighth preset name therefore returns Default until a case and an
                            // enum member are added.
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName1;
                            break;

                        case 0xA1:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName2;
                            break;

                        case 0xA2:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName3;
                            break;

                        case 0xA3:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName4;
                            break;

                        case 0xA4:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName5;
                            break;

                        case 0xA5:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName6;
                            break;

                        case 0xA6:
                            vcpMasterFunction = VCPMasterFunction.UserDefinedColorPresetName7;
                            break;
                    }

                    // Each inner switch has no default branch. An unmatched sub-code leaves the
                    // Default value set before the outer switch, and this break only leaves the
                    // outer case.
                    break;

                // Command 0xE1 is the largest family. Its sub-codes are not contiguous; 0x0A,
                // 0x20, 0x24, 0x25, 0x2D, 0x32, 0x37, 0x38 and others have no case and return
                // Default. Case order here does not follow sub-code order, so search by value when
                // adding an entry, because C# rejects a duplicate case label at compile time.
                case 0xE1:
                    // The same shape applies here. For example, (0xE1, 0x0C) takes outer case
                    // 0xE1, then inner case 0x0C, and returns PowerDelivery. The pair (0xE0, 0x0C)
                    // reaches a different inner switch and returns USB2BindSettingStatus.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.LocalDimming;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.VariableBacklightModeSettingStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.MultiMonitorAlign;
                            break;

                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.MultiMonitorAlignCurrentColorSetting;
                            break;

                        case 0x04:
                            // The DDC/CI entry at 0x04 sits among the hardware toggles from 0x04
                            // to 0x09. The wireless charging, USB hub, wireless video, webcam and
                            // card reader entries follow it in consecutive slots.
                            vcpMasterFunction = VCPMasterFunction.DDCCI;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.WirelessCharging;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.USBHub;
                            break;

                        case 0x07:
                            vcpMasterFunction = VCPMasterFunction.WirelessVideoonoffStatus;
                            break;

                        case 0x08:
                            // The webcam on/off status is at (0xE1, 0x08). The webcam identity
                            // values live under 0xF5 and 0xF8, and the webcam AI settings under
                            // 0xE9. A webcam feature cannot be found by checking only one command
                            // byte.
                            vcpMasterFunction = VCPMasterFunction.WebCamOnOffStatus;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.CardReader;
                            break;

                        // Sub-code 0x0A is skipped in this family, so 0x0B follows 0x09 directly.
                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.CustomLogoSupport;
                            break;

                        case 0x0C:
                            // Sub-codes 0x0B to 0x10 are consecutive. Custom logo, power delivery,
                            // speaker self test, hot plug, auto sleep and power-on recall fill one
                            // slot each.
                            vcpMasterFunction = VCPMasterFunction.PowerDelivery;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.InitiateInternalSpeakerSelfTest;
                            break;

                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.HotPlugInitiateStatus;
                            break;

                        case 0x0F:
                            vcpMasterFunction = VCPMasterFunction.AutoSleepMode;
                            break;

                        case 0x10:
                            vcpMasterFunction = VCPMasterFunction.PowerOnRecall;
                            break;

                        case 0x11:
                            // The picture-in-picture group runs from 0x11 to 0x18 in this order:
                            // mode, current mode, size, position, fine horizontal position, fine
                            // vertical position, primary input and secondary input. 0x15 and 0x16
                            // split the fine tuning by axis.
                            vcpMasterFunction = VCPMasterFunction.PIPPBPQPIP;
                            break;

                        case 0x12:
                            vcpMasterFunction = VCPMasterFunction.CurrentPIPPbPModeSettingStatus;
                            break;

                        case 0x13:
                            vcpMasterFunction = VCPMasterFunction.PIPSize;
                            break;

                        case 0x14:
                            vcpMasterFunction = VCPMasterFunction.PIPPosition;
                            break;

                        case 0x15:
                            vcpMasterFunction = VCPMasterFunction.CurrentFineTunePIPHorizPosition;
                            break;

                        case 0x16:
                            vcpMasterFunction = VCPMasterFunction.CurrentFineTunePIPVertPosition;
                            break;

                        case 0x17:
                            // The primary input at 0x17 and the secondary input at 0x18 are
                            // adjacent, so the secondary input is always the primary's sub-code
                            // plus one.
                            vcpMasterFunction = VCPMasterFunction.CurrentPIPPrimaryInputSetting;
                            break;

                        case 0x18:
                            vcpMasterFunction = VCPMasterFunction.CurrentPIPSecondaryInputSetting;
                            break;

                        case 0x19:
                            // The screen conditioner at 0x19 closes the run that starts at 0x0B.
                            // From 0x1A the daily timer group begins.
                            vcpMasterFunction = VCPMasterFunction.ScreenConditioner;
                            break;

                        case 0x1A:
                            // The daily timer group uses 0x1A to 0x1F and then 0x21. It holds the
                            // timer itself, the day, the on time in hours and minutes, and the off
                            // time in hours and minutes, with hours always first.
                            vcpMasterFunction = VCPMasterFunction.DailyTimer;
                            break;

                        case 0x1B:
                            vcpMasterFunction = VCPMasterFunction.DarkScreenMode;
                            break;

                        case 0x1C:
                            vcpMasterFunction = VCPMasterFunction.CurrentDayValue;
                            break;

                        case 0x1D:
                            // The on time is split into hours at 0x1D and minutes at 0x1E. The
                            // off-time hours follow at 0x1F, so the first three time fields step
                            // by one.
                            vcpMasterFunction = VCPMasterFunction.CurrentTimeValueHHSettingstatus;
                            break;

                        case 0x1E:
                            vcpMasterFunction = VCPMasterFunction.CurrentTimeValueMMSettingstatus;
                            break;

                        case 0x1F:
                            vcpMasterFunction = VCPMasterFunction.CurrentOffTimeHHSettingstatus;
                            break;

                        // Sub-code 0x20 has no case, so the off-time minutes entry is at 0x21, not
                        // 0x20.
                        case 0x21:
                            vcpMasterFunction = VCPMasterFunction.CurrentOffTimeMMSettingstatus;
                            break;

                        case 0x22:
                            // The screen saver status at 0x22 and the continue-after-interrupt
                            // value at 0x23 come after the timer group and before a gap.
                            vcpMasterFunction = VCPMasterFunction.ScreenSaverOnOffStatus;
                            break;

                        case 0x23:
                            vcpMasterFunction = VCPMasterFunction.ContinueAfterInterrupt;
                            break;

                        case 0x26:
                            // Gaps belong to one family only. (0xE1, 0x24) returns Default, while
                            // (0xE8, 0x24) returns ITAdminMicrophoneStatus, so a missing sub-code
                            // here says nothing about other command bytes.
                            vcpMasterFunction = VCPMasterFunction.GamaCurrent;
                            break;

                        case 0x27:
                            // Reset is an ordinary sub-code in this family. It is returned like
                            // any other value, and this method itself performs no reset; it only
                            // names the feature.
                            vcpMasterFunction = VCPMasterFunction.Reset;
                            break;

                        case 0x28:
                            vcpMasterFunction = VCPMasterFunction.HDR;
                            break;

                        case 0x29:
                            // The Bluetooth entries are adjacent: Bluetooth at 0x29 and the
                            // Bluetooth pen at 0x2A. The Bluetooth version value is separate, at
                            // (0xF5, 0x04).
                            vcpMasterFunction = VCPMasterFunction.Bluetooth;
                            break;

                        case 0x2A:
                            vcpMasterFunction = VCPMasterFunction.BluetoothPen;
                            break;

                        case 0x2B:
                            vcpMasterFunction = VCPMasterFunction.FWAutoUpdate;
                            break;

                        case 0x2C:
                            // The RGB gain value at 0x2C and the RGB bias value at 0x2F are three
                            // apart. The PC analog audio value at 0x2E sits between them.
                            vcpMasterFunction = VCPMasterFunction.RGBGainControl;
                            break;

                        case 0x2E:
                            vcpMasterFunction = VCPMasterFunction.PCAnalogAudio;
                            break;

                        case 0x2F:
                            vcpMasterFunction = VCPMasterFunction.RGBBiasControl;
                            break;

                        case 0x30:
                            // The per-input audio values are DisplayPort audio at 0x30 and HDMI
                            // audio at 0x31. The USB-C audio value does not follow at 0x32,
                            // because it is mapped at 0x5F.
                            vcpMasterFunction = VCPMasterFunction.DPAudio;
                            break;

                        case 0x31:
                            vcpMasterFunction = VCPMasterFunction.HDMIAudio;
                            break;

                        // This case is placed among the audio entries but its sub-code, 0x5F, is
                        // far from its neighbours 0x31 and 0x33. Ordering by position here does
                        // not reflect the byte value.
                        case 0x5F:
                            vcpMasterFunction = VCPMasterFunction.USBCAudio;
                            break;

                        case 0x33:
                            // Stereo at 0x33 resumes the run after 0x31, so the gap in this audio
                            // area is the single value 0x32.
                            vcpMasterFunction = VCPMasterFunction.Stereo;
                            break;

                        case 0x34:
                            vcpMasterFunction = VCPMasterFunction.BangOlufsen;
                            break;

                        case 0x35:
                            // The DisplayPort mode status at 0x35 and the power mode status at
                            // 0x36 are the last entries before the jump to 0x39.
                            vcpMasterFunction = VCPMasterFunction.DisplayPortModeStatus;
                            break;

                        case 0x36:
                            vcpMasterFunction = VCPMasterFunction.PowerModeStatus;
                            break;

                        case 0x39:
                            // The USB-C configuration value at 0x39 is separate from the USB-C
                            // name at (0xE0, 0x08) and the USB-C audio value at (0xE1, 0x5F). Each
                            // is a different result.
                            vcpMasterFunction = VCPMasterFunction.USBCConfigurationStatus;
                            break;

                        case 0x3A:
                            // The menu group runs from 0x3A to 0x3F: size, horizontal position,
                            // vertical position, transparency, timeout and rotation. The status
                            // window at 0x40 follows directly.
                            vcpMasterFunction = VCPMasterFunction.MenuSizeStatus;
                            break;

                        case 0x3B:
                            vcpMasterFunction = VCPMasterFunction.MenuHorizontalPositionStatus;
                            break;

                        case 0x3C:
                            vcpMasterFunction = VCPMasterFunction.MenuVerticalPositionStatus;
                            break;

                        case 0x3D:
                            vcpMasterFunction = VCPMasterFunction.MenuTransparencyStatus;
                            break;

                        case 0x3E:
                            vcpMasterFunction = VCPMasterFunction.MenuTimeoutStatus;
                            break;

                        case 0x3F:
                            vcpMasterFunction = VCPMasterFunction.MenuRotationStatus;
                            break;

                        case 0x40:
                            vcpMasterFunction = VCPMasterFunction.MonitorStatusWindowStatus;
                            break;

                        case 0x41:
                            // The on-screen message run at 0x41 to 0x4A is contiguous. Its first
                            // entry covers colour preset change messages and its last covers
                            // confirm change messages.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesColorPresetChangeStatus;
                            break;

                        case 0x42:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesPowerOnLogoStatus;
                            break;

                        case 0x43:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesNoInputSignalWarningStatus;
                            break;

                        case 0x44:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesPowerModeMessageStatus;
                            break;

                        case 0x45:
                            // The power mode message at 0x44 and the power mode change message at
                            // 0x45 are separate values even though the names differ only in their
                            // last word.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesPowerModeChangeStatus;
                            break;

                        case 0x46:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesUSBHostDetectionStatus;
                            break;

                        case 0x47:
                            // The three USB host message values sit at 0x46 to 0x48: detection,
                            // selection and enabled. The USB host status itself is a non-message
                            // value at 0x4B.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesUSBHostSelectionStatus;
                            break;

                        case 0x48:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesUSBHostEnabledStatus;
                            break;

                        case 0x49:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesUSBCMSOSMessagesStatus;
                            break;

                        case 0x4A:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesConfirmChangeMessageStatus;
                            break;

                        // The on-screen message entries are spread across 0x41 to 0x4A, 0x51, 0x57
                        // and 0x72 to 0x7D. Non-message features such as 0x4B to 0x55 are placed
                        // after them in the source.
                        case 0x51:
                            // The KVM message value is at 0x51, between the colour blind mode at
                            // 0x50 and swift pairing at 0x52. Both of those are placed further
                            // down in the source.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesKVMSettings;
                            break;

                        case 0x57:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesUSBCAutoChangeStatus;
                            break;

                        case 0x72:
                            // The message values from 0x72 upward are interleaved with other
                            // features. 0x73 maps AudioMenuStatus, 0x75 maps the admin file
                            // transfer status, and 0x79 to 0x7B map hub and power values, all
                            // placed further down in the source.
                            vcpMasterFunction = VCPMasterFunction.OSDMessageWebcamMicOnOffStatus;
                            break;

                        case 0x74:
                            // The on-screen input name message is at 0x74. It is a message toggle,
                            // separate from the per-input name values at (0xE0, 0x03) to (0xE0,
                            // 0x09).
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesOnscreenInputNameStatus;
                            break;

                        case 0x76:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesConfirmUSBPortChangeStatus;
                            break;

                        case 0x77:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesOMENGearSwitchConfigChangeStatus;
                            break;

                        case 0x78:
                            // The KVM button disabled message at 0x78 is the last in the 0x76 to
                            // 0x78 run. The next message entry is at 0x7C.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesKVMButtonDisabledStatus;
                            break;

                        case 0x7C:
                            // 0x7C and 0x7D are the highest sub-codes mapped in this family.
                            // Anything from 0x7E to 0xFF returns Default.
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesAutoSwitchToUSB20Status;
                            break;

                        case 0x7D:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesALSOnOffMessageStatus;
                            break;

                        case 0x4B:
                            // The run 0x4B to 0x50 lacks 0x4E. (0xE1, 0x4E) returns Default
                            // although both of its neighbours are mapped.
                            vcpMasterFunction = VCPMasterFunction.USBHostStatus;
                            break;

                        case 0x4C:
                            vcpMasterFunction = VCPMasterFunction.UserBurninmodeStatus;
                            break;

                        case 0x4D:
                            vcpMasterFunction = VCPMasterFunction.QuickBrightnessStatus;
                            break;

                        case 0x4F:
                            vcpMasterFunction = VCPMasterFunction.AntiAliasingStatus;
                            break;

                        case 0x50:
                            vcpMasterFunction = VCPMasterFunction.ColorBlindModeStatus;
                            break;

                        case 0x52:
                            // Swift pairing at 0x52 directly follows the KVM message at 0x51.
                            // Neither can be found by counting from the neighbour listed in the
                            // source.
                            vcpMasterFunction = VCPMasterFunction.SwiftPairingStatus;
                            break;

                        // Sub-codes 0x53 and 0x54 both return BrightnessQuickRestoreStatus. The
                        // enum value alone cannot tell which of the two byte pairs produced it.
                        case 0x53:
                            vcpMasterFunction = VCPMasterFunction.BrightnessQuickRestoreStatus;
                            break;

                        case 0x54:
                            vcpMasterFunction = VCPMasterFunction.BrightnessQuickRestoreStatus;
                            break;

                        case 0x55:
                            // After 0x55 the next mapped values are 0x57, a message entry, and
                            // 0x5B. So 0x56 and 0x58 to 0x5A return Default.
                            vcpMasterFunction = VCPMasterFunction.ConfigureQuickAdjustStatus;
                            break;

                        case 0x5B:
                            // The device bridge file transfer is at 0x5B. The admin file transfer
                            // status is a separate value at 0x75 in this family, and the other
                            // admin locks live under 0xE8.
                            vcpMasterFunction = VCPMasterFunction.DeviceBridgeFileTransfer;
                            break;

                        case 0x6B:
                            // The audio values here are the preset at 0x6B, noise cancellation at
                            // 0x6C and the audio DSP value at 0x6E. 0x6D has no case, and 0x60 to
                            // 0x6A are empty as well.
                            vcpMasterFunction = VCPMasterFunction.AudioPreset;
                            break;

                        case 0x6C:
                            vcpMasterFunction = VCPMasterFunction.MicrophoneNoiseCancellation;
                            break;

                        case 0x6E:
                            vcpMasterFunction = VCPMasterFunction.AudioDspMfr;
                            break;

                        case 0x75:
                            // 0x75 is placed between 0x6E and 0x6F in the source, but matching is
                            // by value. (0xE1, 0x75) returns the admin transfer status wherever
                            // the case sits.
                            vcpMasterFunction = VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus;
                            break;

                        case 0x6F:
                            // By value, the webcam ISP status at 0x6F directly follows the audio
                            // DSP value at 0x6E. 0x70 and 0x71 have no case.
                            vcpMasterFunction = VCPMasterFunction.WebCamISPMFRStatus;
                            break;

                        case 0x7B:
                            // SinglePower at 0x7B fills the slot between the second hub at 0x7A
                            // and the message at 0x7C.
                            vcpMasterFunction = VCPMasterFunction.SinglePower;
                            break;

                        case 0x73:
                            vcpMasterFunction = VCPMasterFunction.AudioMenuStatus;
                            break;

                        case 0x79:
                            // The hub statuses are numbered by sub-code: hub one at 0x79 and hub
                            // two at 0x7A. The general USBHub value at 0x06 is a different result.
                            vcpMasterFunction = VCPMasterFunction.USBHubOneStatus;
                            break;

                        case 0x7A:
                            vcpMasterFunction = VCPMasterFunction.USBHubTwoStatus;
                            break;
                    }

                    break;

                // Command 0xE2 covers lighting zone 1 in sub-codes 0x00 to 0x0E. Command 0xE3 uses
                // the same sub-code layout for zone 2, so a sub-code selects the same kind of
                // setting in either zone.
                case 0xE2:
                    // For example, (0xE2, 0x09) returns Zone1RedGain. (0xE3, 0x09) reaches the
                    // matching slot in the next family and returns Zone2RedGain.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.Zone1CurrentOnOffStatus;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus;
                            break;

                        case 0x03:
                            // Breathing is at 0x03 and its speed at 0x04. A zone's speed value is
                            // always one slot above its breathing value.
                            vcpMasterFunction = VCPMasterFunction.Zone1BreathingCurrentSettingStatus;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.Zone1TaskLightCurrentSettingStatus;
                            break;

                        case 0x06:
                            // The values at 0x06, 0x07 and 0x0E in this family carry no zone
                            // number in their names. Their counterparts at the same sub-codes
                            // under 0xE3 do, so a search by name prefix finds a different set in
                            // each zone.
                            vcpMasterFunction = VCPMasterFunction.StaticMenuCurrentColorSettingStatus;
                            break;

                        case 0x07:
                            vcpMasterFunction = VCPMasterFunction.RandomMenuCurrentTimeSettingStatus;
                            break;

                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus;
                            break;

                        case 0x09:
                            // The three gains run from 0x09 to 0x0B in red, green and blue order,
                            // so a channel's index equals its sub-code minus 0x09. For example,
                            // green is 0x0A - 0x09 = 1.
                            vcpMasterFunction = VCPMasterFunction.Zone1RedGain;
                            break;

                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.Zone1GreenGain;
                            break;

                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.Zone1BlueGain;
                            break;

                        // Under zone 1, sub-code 0x0C is the apply-to-all-zones value. Under zone
                        // 2, the same sub-code is the copy-from-zone-1 value, so the layouts match
                        // by slot but not by meaning here.
                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.ApplytoAllZonesCurrentValueStatus;
                            break;

                        case 0x0D:
                            // The static colour on/off value at 0x0D is followed by the random
                            // colour setting at 0x0E. That is the highest sub-code in the zone
                            // layout, so 0x0F and above return Default.
                            vcpMasterFunction = VCPMasterFunction.Zone1StaticColorOnOffStatus;
                            break;

                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.RandomColorSettingStatus;
                            break;
                    }

                    break;

                // Command 0xE3 is the zone 2 counterpart of 0xE2. A new zone setting usually needs
                // a case in both families at the same sub-code.
                case 0xE3:
                    // This family maps the same fifteen sub-codes, 0x00 to 0x0E, as 0xE2, one zone
                    // 2 value per slot. A sub-code outside that range returns Default in both
                    // zones.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.Zone2CurrentOnOffStatus;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus;
                            break;

                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.Zone2BreathingCurrentSettingStatus;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.Zone2TaskLightCurrentSettingStatus;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus;
                            break;

                        case 0x07:
                            vcpMasterFunction = VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus;
                            break;

                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.Zone2RedGain;
                            break;

                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.Zone2GreenGain;
                            break;

                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.Zone2BlueGain;
                            break;

                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.CopyZone1CurrentValueStatus;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.Zone2StaticColorOnOffStatus;
                            break;

                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.Zone2RandomColorSettingStatus;
                            break;
                    }

                    break;

                // Command 0xE8 groups timers, day-of-week flags and admin lock states. Sub-codes
                // 0x0C to 0x10 and several in the 0x19 to 0x35 range have no case and return
                // Default.
                case 0xE8:
                    // For example, (0xE8, 0x02) takes outer case 0xE8 and inner case 0x02 and
                    // returns SleepTimerCurrentTimeMMValue, the minutes half of the current sleep
                    // timer time.
                    switch (subCodeByte)
                    {
                        // The timer entries come in hour and minute pairs on adjacent sub-codes,
                        // with the hour first. For example, the sleep time is split across 0x03
                        // for hours and 0x04 for minutes.
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.SleepTimer;
                            break;

                        case 0x01:
                            // The sleep timer uses 0x00 for itself and three hour/minute pairs
                            // after it: the current time at 0x01/0x02, the set time at 0x03/0x04
                            // and the on time at 0x05/0x06.
                            vcpMasterFunction = VCPMasterFunction.SleepTimerCurrentTimeHHValue;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.SleepTimerCurrentTimeMMValue;
                            break;

                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.SleepTimeHHValue;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.SleepTimeMMValue;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.SleepTimerONTimeHHValue;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.SleepTimerONTimeMMValue;
                            break;

                        case 0x07:
                            // The power-off timer starts at 0x07, seven above the sleep timer, and
                            // its first five entries keep that offset. For example, the
                            // current-time hours are at 0x01 + 7 = 0x08. It has no on-time pair,
                            // so the group ends at 0x0B.
                            vcpMasterFunction = VCPMasterFunction.PowerOffTimer;
                            break;

                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.PowerOffTimerCurrentTimeHHValue;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.PowerOffTimerCurrentTimeMMValue;
                            break;

                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.PowerOffTimeHHValue;
                            break;

                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.PowerOffTimeMMValue;
                            break;

                        case 0x11:
                            // The persistent USB-C input state at 0x11 is the only mapped sub-code
                            // between the timer groups and the day flags. 0x0C to 0x10 return
                            // Default.
                            vcpMasterFunction = VCPMasterFunction.PersistentUSBCInputState;
                            break;

                        // The day flags occupy 0x12 onward in weekday order. 0x16 and 0x18 return
                        // non-day features, so the day for a sub-code cannot be computed as an
                        // offset from 0x12.
                        case 0x12:
                            vcpMasterFunction = VCPMasterFunction.DaysOfTheWeekMondayStatus;
                            break;

                        case 0x13:
                            vcpMasterFunction = VCPMasterFunction.DaysOfTheWeekTuesdayStatus;
                            break;

                        case 0x14:
                            vcpMasterFunction = VCPMasterFunction.DaysOfTheWeekWednesdayStatus;
                            break;

                        case 0x15:
                            vcpMasterFunction = VCPMasterFunction.DaysOfTheWeekThursdayStatus;
                            break;

                        case 0x16:
                            vcpMasterFunction = VCPMasterFunction.MicrophoneMode;
                            break;

                        case 0x17:
                            // Saturday is at 0x17, five above Monday at 0x12. Only Monday to
                            // Thursday and Saturday are mapped here.
                            vcpMasterFunction = VCPMasterFunction.DaysOfTheWeekSaturdayStatus;
                            break;

                        case 0x18:
                            // The power button status at 0x18 is a single value. The power button
                            // message entry is a separate value at 0x2D in this family.
                            vcpMasterFunction = VCPMasterFunction.PowerButtonStatus;
                            break;

                        case 0x33:
                            // 0x33 and 0x35 are listed before the admin run, but 0x34, the value
                            // between them, is listed after it. All three are matched by value
                            // only.
                            vcpMasterFunction = VCPMasterFunction.AINoiseCancellation;
                            break;

                        case 0x35:
                            vcpMasterFunction = VCPMasterFunction.HDRClippingLevel;
                            break;

                        // The admin lock entries run contiguously from 0x23 to 0x2A. Cases after
                        // them in the source use unrelated sub-codes, such as 0x2D, 0x34, 0x2F,
                        // 0x32 and 0x1E.
                        case 0x23:
                            vcpMasterFunction = VCPMasterFunction.ITAdminSpeakerStatus;
                            break;

                        case 0x24:
                            vcpMasterFunction = VCPMasterFunction.ITAdminMicrophoneStatus;
                            break;

                        case 0x25:
                            vcpMasterFunction = VCPMasterFunction.ITAdminAudioMenuStatus;
                            break;

                        case 0x26:
                            // The admin menu locks cover the audio menu at 0x25, the USB hub menu
                            // at 0x26 and the DDC/CI menu at 0x27. Each is a different result from
                            // the matching feature values under 0xE1.
                            vcpMasterFunction = VCPMasterFunction.ITAdminUSBHubMenuStatus;
                            break;

                        case 0x27:
                            vcpMasterFunction = VCPMasterFunction.ITAdminDDCCIMenuStatus;
                            break;

                        case 0x28:
                            vcpMasterFunction = VCPMasterFunction.ITAdminEthernetPortStatus;
                            break;

                        case 0x29:
                            // The admin presence detection at 0x29 is a different result from the
                            // PresenceDetection value at (0xE9, 0x0D). Callers that handle one do
                            // not handle the other.
                            vcpMasterFunction = VCPMasterFunction.ITAdminPresenceDetection;
                            break;

                        case 0x2A:
                            vcpMasterFunction = VCPMasterFunction.ITAdminWebCamStatus;
                            break;

                        case 0x2D:
                            vcpMasterFunction = VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus;
                            break;

                        case 0x34:
                            vcpMasterFunction = VCPMasterFunction.ConferencingModetatus;
                            break;

                        case 0x2F:
                            // Around the admin run, 0x2B, 0x2C, 0x2E, 0x30 and 0x31 have no case.
                            // Only 0x2D, 0x2F and 0x32 to 0x35 are mapped above 0x2A.
                            vcpMasterFunction = VCPMasterFunction.DTSVirtualStatus;
                            break;

                        case 0x32:
                            vcpMasterFunction = VCPMasterFunction.MacOSColorSyncCompatibilityStatus;
                            break;

                        case 0x1E:
                            // The speech status at 0x1E is the only mapped sub-code from 0x19 to
                            // 0x22. Its volume and adapter values are under command 0xF2, at 0x05
                            // and 0x04.
                            vcpMasterFunction = VCPMasterFunction.TTSStatus;
                            break;
                    }

                    break;

                // Command 0xE9 holds motion, contrast, sleep-state, presence and OLED care
                // settings in 0x00 to 0x11. The webcam entries use the separate sub-codes 0x1C,
                // 0x2C and 0x2D.
                case 0xE9:
                    // For example, (0xE9, 0x07) returns ULMBStatus and (0xE9, 0x08) returns its
                    // pulse width. The same sub-codes under 0xE8 return the power-off timer
                    // values.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            // The motion clarity group takes 0x00 to 0x02: the setting, the phase
                            // adjustment and the strobe adjustment.
                            vcpMasterFunction = VCPMasterFunction.MPRTSettingStatus;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.MPRTPhaseAdjustmentStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.MPRTStrobeAdjustmentStatus;
                            break;

                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.EdgeEnhancementonoffStatus;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.ShadowBoostModeonoffStatus;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.ParentalControlsonoffStatus;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.OverClockStatus;
                            break;

                        case 0x07:
                            // The two values are adjacent: the status at 0x07 and the pulse width
                            // at 0x08.
                            vcpMasterFunction = VCPMasterFunction.ULMBStatus;
                            break;

                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.ULMBPulseWidthStatus;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.AdaptiveContrastStatus;
                            break;

                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.DarkBoostStatus;
                            break;

                        case 0x0B:
                            // Deep sleep is split by input: DisplayPort at 0x0B and HDMI at 0x0C.
                            vcpMasterFunction = VCPMasterFunction.DPDeepSleepStatus;
                            break;

                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.HDMIDeepSleepStatus;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.PresenceDetection;
                            break;

                        case 0x0E:
                            // The OLED care values run 0x0E, 0x0F and 0x10, with pixel refresh at
                            // 0x11. 0x10 and 0x11 are listed after the webcam entries in the
                            // source.
                            vcpMasterFunction = VCPMasterFunction.OLEDStaticScreenonoffStatus;
                            break;

                        case 0x0F:
                            vcpMasterFunction = VCPMasterFunction.OLEDLowerThirdonoffStatus;
                            break;

                        case 0x2C:
                            // The webcam values are spread: HDR at 0x1C, auto framing at 0x2C and
                            // background blur at 0x2D. Sub-codes 0x12 to 0x1B and 0x1D to 0x2B
                            // return Default.
                            vcpMasterFunction = VCPMasterFunction.AIWebCamAutoFraming;
                            break;

                        case 0x2D:
                            vcpMasterFunction = VCPMasterFunction.AIWebCamBGBlur;
                            break;

                        case 0x1C:
                            vcpMasterFunction = VCPMasterFunction.AIWebCamHDR;
                            break;

                        case 0x10:
                            vcpMasterFunction = VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus;
                            break;

                        case 0x11:
                            vcpMasterFunction = VCPMasterFunction.PixelRefresh;
                            break;
                    }

                    break;

                // Commands 0xEB and 0xEC each map only sub-code 0x00. Any other sub-code under
                // them returns Default.
                case 0xEB:
                    // This inner switch has a single case, so (0xEB, 0x00) is the only pair with a
                    // result here. For example, (0xEB, 0x01) returns Default.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.ResponseTimeCurrentSettingStatus;
                            break;
                    }

                    break;

                case 0xEC:
                    // This inner switch also has a single case: only (0xEC, 0x00) yields the
                    // display mode status.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.DisplayModeCurrentSettingStatus;
                            break;
                    }

                    break;

                // Command 0xF2 maps only 0x00, 0x04, 0x05 and 0x0E. Sub-codes 0x01 to 0x03 and
                // 0x06 to 0x0D return Default.
                case 0xF2:
                    // For example, (0xF2, 0x04) returns TTSAdapterStatus and (0xF2, 0x05) returns
                    // TTSVolumeStatus, even though 0x05 is listed first.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.SplitScreen;
                            break;

                        case 0x0E:
                            // 0x0E is listed second but is the highest sub-code in this family.
                            // Case order has no effect on the result.
                            vcpMasterFunction = VCPMasterFunction.DSCSwitch;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.TTSVolumeStatus;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.TTSAdapterStatus;
                            break;
                    }

                    break;

                // Command 0xF4 holds the frame-rate counter, message timer, crosshair and marker
                // overlays. The marker cases are listed out of order in the source: 0x18, 0x16,
                // 0x14, 0x15, 0x13 and 0x1A. Sub-codes 0x09, 0x0F, 0x10, 0x17 and 0x19 have no
                // case.
                case 0xF4:
                    // For example, (0xF4, 0x0B) returns the crosshair colour status, and (0xF4,
                    // 0x09) returns Default because no case handles it.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            // The frame rate overlay takes 0x00 to 0x02: on/off, text colour and
                            // location.
                            vcpMasterFunction = VCPMasterFunction.CurrentFPSOnOffStatus;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.CurrentFPStextcolorStatus;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.CurrentFPSLocationSettingStatus;
                            break;

                        case 0x03:
                            // The message timer group runs from 0x03 to 0x08: on/off, message
                            // selection, text colour, location, countdown time and hide data.
                            vcpMasterFunction = VCPMasterFunction.MessageTimerCurrentOnOffStatus;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.CurrentMessageSelectionStatus;
                            break;

                        case 0x05:
                            vcpMasterFunction = VCPMasterFunction.CurrentTimerTextColorStatus;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.CurrentTimerLocationStatus;
                            break;

                        case 0x07:
                            vcpMasterFunction = VCPMasterFunction.CurrentCountdownTimerTimeStatus;
                            break;
                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.HideTimerDataCurrentSettingStatus;
                            break;

                        case 0x0A:
                            // The crosshair values take 0x0A to 0x0E and continue at 0x11. The two
                            // stepping values at 0x0E and 0x11 are different results.
                            vcpMasterFunction = VCPMasterFunction.CrosshairCurrentStatusSetting;
                            break;

                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.CrosshairCurrentColorSettingStatus;
                            break;

                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.CrosshairMaxSizeXaxisStatus;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.CrosshairMaxSizeYaxisStatus;
                            break;

                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.CrosshairSteppingStatus;
                            break;

                        case 0x11:
                            vcpMasterFunction = VCPMasterFunction.CrosshairStepping;
                            break;

                        case 0x12:
                            // Markers at 0x12 comes first in the marker group. The marker items
                            // use 0x13 to 0x16 and 0x18, and the marker colour is at 0x1A.
                            vcpMasterFunction = VCPMasterFunction.Markers;
                            break;

                        case 0x18:
                            vcpMasterFunction = VCPMasterFunction.EBUR95CaptionSafeArea;
                            break;

                        case 0x16:
                            vcpMasterFunction = VCPMasterFunction.EBUR95SafeArea;
                            break;

                        case 0x14:
                            vcpMasterFunction = VCPMasterFunction.CenterCrosshair;
                            break;

                        case 0x15:
                            vcpMasterFunction = VCPMasterFunction.Thirds;
                            break;

                        case 0x13:
                            vcpMasterFunction = VCPMasterFunction.MarkerAspectRatio;
                            break;

                        case 0x1A:
                            vcpMasterFunction = VCPMasterFunction.MarkerColorStatus;
                            break;
                    }

                    break;

                // Command 0xF5 holds version and identity data for the monitor and its components.
                // Sub-codes 0x07 to 0x09 and 0x10 have no case and return Default.
                case 0xF5:
                    // For example, (0xF5, 0x06) returns the panel's native Y resolution and (0xF5,
                    // 0x07) returns Default.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            // The version values take 0x00 to 0x04: the VCP code version, then
                            // DisplayPort, HDMI, USB and Bluetooth.
                            vcpMasterFunction = VCPMasterFunction.VCPCodeVersion;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.DPVersion;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.HDMIVersion;
                            break;

                        case 0x03:
                            vcpMasterFunction = VCPMasterFunction.USBVersion;
                            break;

                        case 0x04:
                            vcpMasterFunction = VCPMasterFunction.BluetoothVersion;
                            break;

                        case 0x05:
                            // The native resolution is split by axis: X at 0x05 and Y at 0x06.
                            vcpMasterFunction = VCPMasterFunction.PanelNativeResolutionXAxis;
                            break;
                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.PanelNativeResolutionYAxis;
                            break;
                        // From 0x0E on, component identity entries come in groups of manufacturer,
                        // part number and, for some components, firmware. The groups are panel at
                        // 0x0E to 0x0F, USB hub at 0x11 to 0x13, scaler at 0x14 to 0x15, power
                        // delivery controller at 0x16 to 0x18, and webcam at 0x19 to 0x1B.
                        case 0x0A:
                            // The monitor identity values take 0x0A to 0x0D: manufacturer ID, part
                            // number, serial number and model name.
                            vcpMasterFunction = VCPMasterFunction.ManufacturerIdValues;
                            break;

                        case 0x0B:
                            vcpMasterFunction = VCPMasterFunction.MonitorPartNumberValues;
                            break;

                        case 0x0C:
                            vcpMasterFunction = VCPMasterFunction.SerialNumberValues;
                            break;

                        case 0x0D:
                            vcpMasterFunction = VCPMasterFunction.MonitorModelNameValues;
                            break;

                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.PanelMFRValues;
                            break;
                        case 0x0F:
                            vcpMasterFunction = VCPMasterFunction.PanelPNValues;
                            break;

                        case 0x11:
                            vcpMasterFunction = VCPMasterFunction.USBHubMFRValues;
                            break;

                        case 0x12:
                            vcpMasterFunction = VCPMasterFunction.USBHubPNValues;
                            break;

                        case 0x13:
                            vcpMasterFunction = VCPMasterFunction.USBHubFWValues;
                            break;

                        case 0x14:
                            vcpMasterFunction = VCPMasterFunction.ScalerMFRValues;
                            break;

                        case 0x15:
                            vcpMasterFunction = VCPMasterFunction.ScalerPNValues;
                            break;

                        case 0x16:
                            vcpMasterFunction = VCPMasterFunction.PDControllerMFRValues;
                            break;

                        case 0x17:
                            vcpMasterFunction = VCPMasterFunction.PDControllerPNValues;
                            break;

                        case 0x18:
                            vcpMasterFunction = VCPMasterFunction.PDControllerFWValues;
                            break;

                        case 0x19:
                            vcpMasterFunction = VCPMasterFunction.WebcamMFRValues;
                            break;

                        case 0x1A:
                            vcpMasterFunction = VCPMasterFunction.WebcamPNValues;
                            break;

                        case 0x1B:
                            vcpMasterFunction = VCPMasterFunction.WebcamFWValues;
                            break;
                        case 0x1C:
                            // The monitor firmware package, firmware version and hardware revision
                            // take 0x1C to 0x1E. 0x1F and above return Default.
                            vcpMasterFunction = VCPMasterFunction.MonitorFWPackageVersion;
                            break;

                        case 0x1D:
                            vcpMasterFunction = VCPMasterFunction.MonitorFWVersion;
                            break;

                        case 0x1E:
                            vcpMasterFunction = VCPMasterFunction.MonitorHwRevision;
                            break;
                    }

                    break;

                // Command 0xF8 maps 0x00 to 0x02, 0x0E and 0x8C. The last sub-code is far outside
                // the others, so all values in between return Default.
                case 0xF8:
                    // For example, (0xF8, 0x01) returns WebCamPID and (0xF8, 0x03) returns
                    // Default.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.WebCamVID;
                            break;

                        case 0x01:
                            vcpMasterFunction = VCPMasterFunction.WebCamPID;
                            break;

                        case 0x02:
                            vcpMasterFunction = VCPMasterFunction.USBFeatures;
                            break;

                        case 0x8C:
                            // 0x8C is listed before 0x0E, but matching is by value, so (0xF8,
                            // 0x0E) still returns DisconnectedFirmwareUpdate.
                            vcpMasterFunction = VCPMasterFunction.MACAddress;
                            break;
                        case 0x0E:
                            vcpMasterFunction = VCPMasterFunction.DisconnectedFirmwareUpdate;
                            break;
                    }

                    break;

                // Command 0xDC is checked after the 0xE0 to 0xF8 families, but it is still an
                // exact case label, so its position in the switch does not affect matching. It
                // maps sub-codes 0x00 and 0x01 and 0x06 to 0x0A, listed out of order; 0x02 to 0x05
                // return Default.
                case 0xDC:
                    // For example, (0xDC, 0x09) returns HdrCalibrationStatus and (0xDC, 0x03)
                    // returns Default.
                    switch (subCodeByte)
                    {
                        case 0x00:
                            vcpMasterFunction = VCPMasterFunction.NonLegacyViewingModes;
                            break;

                        case 0x07:
                            // The calibration values are user calibration at 0x07, HDR calibration
                            // at 0x09 and the calibration report at 0x0A. The user calibrated
                            // preset at 0x08 sits between them.
                            vcpMasterFunction = VCPMasterFunction.UserCalibrationStatus;
                            break;

                        case 0x0A:
                            vcpMasterFunction = VCPMasterFunction.CalibrationReportStatus;
                            break;

                        case 0x06:
                            vcpMasterFunction = VCPMasterFunction.ResetMenuToUnityValues;
                            break;

                        case 0x09:
                            vcpMasterFunction = VCPMasterFunction.HdrCalibrationStatus;
                            break;

                        case 0x01:
                            // The two preset values in this family are the default preset at 0x01
                            // and the user calibrated preset at 0x08. They are separate from the
                            // user preset names under 0xE0.
                            vcpMasterFunction = VCPMasterFunction.DefaultColorPreset;
                            break;

                        case 0x08:
                            vcpMasterFunction = VCPMasterFunction.UserCalibratedColorPreset;
                            break;
                    }

                    break;
            }

            // The result is Default unless exactly one command and sub-code case matched. No input
            // byte pair causes an exception.
            return vcpMasterFunction;
        }
    }
}
