/*
 * Turns an integer sub-command byte into a named VCPSubFunction value, using the master function
 * it belongs to to choose which table applies. The one public method does a two-level lookup. An
 * outer switch on the master selects a per-master table, and an inner switch, or a single equality
 * test, selects the name for the byte. It reads and writes no fields, so calls can be made in any
 * order and on any thread, and the result depends only on the two arguments. A pair that no table
 * lists comes back as VCPSubFunction.Default. Several masters share one table or reuse another
 * master's enum values, so the result has to be read together with the master that produced it.
 */
#region References
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
#endregion

namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    /// <summary>
    /// VCPCodeHandler- Represent the VCPCodeHandler class
    /// </summary>
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        /// <summary>
        /// Get VCP Sub Function according to the byte
        /// </summary>
        /// <param name="vcpSubCommandByte">Get Sub Byte</param>
        /// <param name="vcpMasterFunction">Get Master function</param>
        /// <returns>Returns VCP Sub Function</returns>
        public VCPSubFunction GetVCPSubFunctionOfByte(int vcpSubCommandByte, VCPMasterFunction vcpMasterFunction)
        {
            //Default is for handlying WriteonlyWithCurrentSettingStatus so easily
            VCPSubFunction vcpSubFunction = VCPSubFunction.Default;

            // Any master function that has no case below leaves this switch untouched, so the
            // method returns Default for it. Callers should treat Default as "no named value", not
            // as an error.
            switch (vcpMasterFunction)
            {
                // This table names sixteen bytes between 0x01 and 0x13. To trace one: a byte of
                // 0x08 matches the ColorPresetCool case and the inner switch exits. A byte of 0x00
                // matches no label, the inner switch falls out with nothing assigned, and the
                // outer break returns the starting Default.
                case VCPMasterFunction.SelectColorPreset:
                    // Each inner switch has no default branch. A reply byte that is not listed
                    // here leaves the value at Default. The byte is taken as an int, so values
                    // below 0 or above 0xFF never match any case and also give Default.
                    switch (vcpSubCommandByte)
                    {
                        // The byte values here are not contiguous: 0x06, 0x07 and 0x10 have no
                        // entry and come back as Default.
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ColorPresetsRGB;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ColorPresetPanelNative;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ColorPresetCinema;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ColorPresetWarm;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ColorPresetStandardNeutral;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.ColorPresetCool;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.ColorPresetGaming;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.ColorPresetVivid;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.ColorPresetCustomColor;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.ColorPresetHPEnhancePlus;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.ColorPresetLowBlueLight;
                            break;
                        case 0x0E:
                            // From 0x0E on, the names lose the ColorPreset prefix: Reading at
                            // 0x0E, then TrNight and the three TrDicom values. They are still
                            // ordinary cases of this master's table and match the same way, so
                            // 0x12 gives TrDicom0.
                            vcpSubFunction = VCPSubFunction.Reading;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.TrNight;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.TrDicom;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.TrDicom0;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.TrDicom2;
                            break;
                    }
                    // Each outer case needs its own break. C# rejects control falling from one
                    // switch section into the next, so removing a break like this one stops the
                    // file from compiling rather than merging two masters' tables.
                    break;
                // The Not active, Perform and Periodic values are kept apart from
                // AutoColorSetup's, so a caller can tell the two masters apart from the result
                // alone.
                case VCPMasterFunction.AutoSetup:
                    // Three bytes, 0x00 to 0x02, are named for automatic setup. A byte of 0x01
                    // returns AsPerform, and 0x03 or any higher byte returns Default because the
                    // inner switch has no other label.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AsNotActive;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AsPerform;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AsPeriodic;
                            break;
                    }
                    break;
                // This has the same byte layout as AutoSetup just above, 0x00 to 0x02, but every
                // result carries the Ac prefix. A reply of 0x02 therefore gives AcPeriodic under
                // this master and AsPeriodic under the other, even though the byte is the same.
                case VCPMasterFunction.AutoColorSetup:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AcNotactive;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AcPerform;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AcPeriodic;
                            break;
                    }
                    break;
                // This is a four-step scale from 0x00 to 0x03, and every result uses the
                // BlackStretch prefix instead of the master's own name. For example, 0x02 returns
                // BlackStretchMedium, and a byte of 0x04 or more returns Default.
                case VCPMasterFunction.GrayScaleExpansion:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BlackStretchOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BlackStretchLow;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BlackStretchMedium;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BlackStretchHigh;
                            break;
                    }
                    break;
                // There is no entry for 0x00 here, so a zero reply gives Default rather than an
                // Off value.
                case VCPMasterFunction.HPEnhance:
                    // The three named bytes, 0x01 to 0x03, form a Low, Medium, High scale in that
                    // order. A byte of 0x04 or above gives Default in the same way as the unlisted
                    // 0x00 does.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HPEnhanceLow;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HPEnhanceMedium;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HPEnhanceHigh;
                            break;
                    }
                    break;
                // Six bytes, 0x00 to 0x05, are named. The first four name a colour (White, Red,
                // Green, Blue), and 0x04 and 0x05 give GammaWhiteRelative and
                // GammaDisableCorrection. The GamaCurrent master further down maps the same low
                // bytes to gamma curve values instead, so 0x01 gives GammaRed here but a different
                // name there.
                case VCPMasterFunction.Gamma:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.GammaWhite;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.GammaRed;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.GammaGreen;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.GammaBlue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.GammaWhiteRelative;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.GammaDisableCorrection;
                            break;
                    }
                    break;
                // This on/off pair starts at 0x01 for Off, not 0x00. A zero reply falls through to
                // Default.
                case VCPMasterFunction.AutoSetupOnOff:
                    // A byte of 0x01 gives AutoSetupOff and 0x02 gives AutoSetupOn, and anything
                    // from 0x03 up gives Default. Under the AutoSetup master above, the same 0x01
                    // means AsPerform, so the byte alone cannot be read as off without knowing the
                    // master.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AutoSetupOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AutoSetupOn;
                            break;
                    }
                    break;
                // Four orientations sit at 0x01 to 0x04: landscape and portrait, then their
                // flipped forms at 0x03 and 0x04. MenuRotationStatus further down uses 0x02 to
                // 0x05 for rotations with different enum values, so a byte of 0x02 is Portrait
                // here and Landscape0 there.
                case VCPMasterFunction.ScreenOrientation:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Landscape;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Portrait;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.LandscapeFlipped;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.PortraitFlipped;
                            break;
                    }
                    break;
                // 0x01 has no entry in this table, so that byte gives Default.
                case VCPMasterFunction.ViewingModes:
                    // Text is at 0x00 and Custom at 0x02. From 0x03 to 0x0E the names are
                    // MovieorCinema followed by the Legacy-prefixed modes, so 0x0C gives
                    // LegacyWarm. A byte of 0x0F or more gives Default. NonLegacyViewingModes
                    // further down is a separate master with its own, much larger table.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Text;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Custom;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.MovieorCinema;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.LegacyPhoto;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.LegacyGaming;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.LegacyHPEnhancePlus;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.LegacyLowBlueLight;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.LegacyReading;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.LegacyNight;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.LegacyTechnicolor;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.LegacyMultimedia;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.LegacyWarm;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.LegacyNeutralorStandard;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.LegacyCool;
                            break;
                    }
                    break;
                // 0xFF is a real value here, not a sentinel for "unknown". It maps to
                // DisplayNoInformation.
                case VCPMasterFunction.OSDButtonControl:
                    // Bytes 0x00 to 0x03 are named in order, and the gap from 0x04 to 0xFE gives
                    // Default. The two disable names are reached by different bytes: 0x00 returns
                    // DisableOSD, while 0x02 returns DisableOSDButtons.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DisableOSD;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.EnableOSDButtons;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisableOSDButtons;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HostOSDEventsDisabled;
                            break;
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.DisplayNoInformation;
                            break;
                    }
                    break;
                // Bytes 0x00 to 0x0C are all named. The first three are disabled, enabled and a
                // toggle. From 0x03 on, the byte counts levels, so level n sits at byte n + 2. For
                // example, 0x03 gives PrivacyLevel1, 0x07 gives PrivacyLevel5, and 0x0C gives
                // PrivacyLevel10. A byte of 0x0D or above gives Default.
                case VCPMasterFunction.PrivacyMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PrivacyDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PrivacyEnabled;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ToggleSureViewOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel1;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel2;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel3;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel4;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel5;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel6;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel7;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel8;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel9;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.PrivacyLevel10;
                            break;
                    }
                    break;
                // Three encodings sit at 0x00 to 0x02: RGB first, then the two colour-difference
                // forms in the order YCbCr and YPbPr. A byte of 0x03 or above returns Default.
                case VCPMasterFunction.SourceColorCoding:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SourceColorCodingRGB;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SourceColorCodingYcbCr;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SourceColorCodingYPbPr;
                            break;
                    }
                    break;
                // Each byte from 0x01 to 0x1D names one controller, 29 in all, in one unbroken
                // run. 0x00 and every byte from 0x1E up give Default. The method only returns the
                // name; it does not check it against the display's other data.
                case VCPMasterFunction.DisplayControllerID:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DCConexant;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DCGenesisMicrochip;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DCMacronix;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DCIDT;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DCMstarSemiconductor;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.DCMyson;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.DCPhilips;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.DCPixelWorks;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DCRealTekSemiconductor;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.DCSage;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.DCSiliconImage;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.DCSmartASIC;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.DCSTMicroelectronics;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.DCTopro;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.DCTrumpion;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.DCWelltrend;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.DCSamsung;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.DCNovatekMicroelectronics;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.DCSTK;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.DCSiliconOptixInc;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.DCTexasInstruments;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.DCAnalogixSemiconductor;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.DCQuantumData;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.DCNXPSemiconductors;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.DCChrontel;
                            break;
                        case 0x1A:
                            vcpSubFunction = VCPSubFunction.DCParadeTechnologies;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.DCTHineElectronics;
                            break;
                        case 0x1C:
                            vcpSubFunction = VCPSubFunction.DCTrident;
                            break;
                        case 0x1D:
                            vcpSubFunction = VCPSubFunction.DCMicronas;
                            break;
                    }
                    break;
                // Bytes 0x01 to 0x25 form one unbroken run of 37 language names, so any byte in
                // that range gives a language. 0x00 is not listed, and a zero reply gives Default
                // rather than a language. For example, 0x02 gives English, while 0x0D gives
                // ChineseSimplified, which is not next to ChineseTraditional at 0x01.
                case VCPMasterFunction.OSDLanguage:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ChineseTraditional;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.English;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.French;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.German;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Italian;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Japanese;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Korean;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Portuguese;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Russian;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.Spanish;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.Swedish;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.Turkish;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.ChineseSimplified;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.PortugueseBrazil;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.Arabic;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.Bulgarian;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.Croatian;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.Czech;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.Danish;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.Dutch;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.Estonian;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.Finnish;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.Greek;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.Hebrew;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.Hindi;
                            break;
                        case 0x1A:
                            vcpSubFunction = VCPSubFunction.Hungarian;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.Latvian;
                            break;
                        case 0x1C:
                            vcpSubFunction = VCPSubFunction.Lithuanian;
                            break;
                        case 0x1D:
                            vcpSubFunction = VCPSubFunction.Norwegian;
                            break;
                        case 0x1E:
                            vcpSubFunction = VCPSubFunction.Polish;
                            break;
                        case 0x1F:
                            vcpSubFunction = VCPSubFunction.Romanian;
                            break;
                        case 0x20:
                            vcpSubFunction = VCPSubFunction.Serbian;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.Slovak;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.Slovenian;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.Thai;
                            break;
                        case 0x24:
                            vcpSubFunction = VCPSubFunction.Ukrainian;
                            break;
                        case 0x25:
                            vcpSubFunction = VCPSubFunction.Vietnamese;
                            break;
                    }
                    break;
                // Five power states sit at 0x01 to 0x05, and 0x00 gives Default. PowerModeStatus
                // further down is a separate master whose bytes start at 0x00 and name performance
                // profiles, so a reply of 0x01 means PowerModeOn here but PerformanceMode there.
                case VCPMasterFunction.PowerMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PowerModeOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.PowerModeStandby;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.PowerModeSuspend;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.PowerModeOff;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.PowerButtonOff;
                            break;
                    }
                    break;
                // Four modes sit at 0x01 to 0x04, and 0x00 gives Default. The same four mode names
                // appear again under DisplayScaling at 0x07 to 0x0A with a DisplayScaling prefix,
                // so full mode is byte 0x01 here and 0x07 there.
                case VCPMasterFunction.ImageMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ImageModeFullMode;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ImageModeZoomMode;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ImageModeSqueezeMode;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ImageModeVariable;
                            break;
                    }
                    break;
                // 0x00 gives the normal, unflipped name and 0x01 the flipped one. Any other byte,
                // including 0x02, gives Default.
                case VCPMasterFunction.HorizontalMirrorFlip:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HorizontalFlipNormalMode;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HorizontalFlipHorizontalMode;
                            break;
                    }
                    break;
                // This mirrors the horizontal table just above byte for byte, with vertical names.
                // A reply of 0x01 gives VerticalFlipVerticalMode, and 0x02 or more gives Default.
                case VCPMasterFunction.VerticalMirrorFlip:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.VerticalFlipNormalMode;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.VerticalFlipVerticalMode;
                            break;
                    }
                    break;
                // Ten modes sit at 0x01 to 0x0A, with 0x00 unlisted. The names at 0x03 and 0x04
                // carry NoAR, 0x06 carries AR, and 0x07 to 0x0A repeat the full, zoom, squeeze and
                // variable modes of ImageMode. For example, 0x09 gives DisplayScalingSqueezeMode,
                // and 0x0B or more gives Default.
                case VCPMasterFunction.DisplayScaling:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayScalingPixelForPixel;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayScalingFillToScreen;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DisplayScalingVerticalImageWithNoAR;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DisplayScalingHorizontalImageWithNoAR;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DisplayScalingFillToAspectRatio;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.DisplayScalingHorizontalImageWithAR;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.DisplayScalingFullMode;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.DisplayScalingZoomMode;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DisplayScalingSqueezeMode;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.DisplayScalingVariable;
                            break;
                    }
                    break;
                // Normal operation, under-scan and over-scan sit at 0x00, 0x01 and 0x02. Any byte
                // from 0x03 up returns Default.
                case VCPMasterFunction.ScanMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ScanModeNormalOperation;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ScanModeUnderScan;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ScanModeOverScan;
                            break;
                    }
                    break;
                // 0xFF is a value in its own right here and is matched explicitly.
                case VCPMasterFunction.NewControlValue:
                    // 0x01 and 0x02 are the no-change and changed flags, so a caller polling this
                    // master sees NewcontrolValuechanged only for 0x02. A byte of 0x00, or
                    // anything from 0x03 to 0xFE, gives Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.NoNewControlValue;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.NewcontrolValuechanged;
                            break;
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.NoUsercontrolsPresent;
                            break;
                    }
                    break;
                // The values jump from 0x19 to 0x40, and 0xFF is matched on its own. Bytes in
                // 0x1A–0x3F and 0x47–0xFE give Default.
                case VCPMasterFunction.SoftControls:
                    // The first run counts buttons: byte n from 0x01 to 0x0F names button n
                    // active, so 0x0A gives SoftControlsButtonTenActive, and 0x00 means no button
                    // is active. After that, fixed keys take 0x10 to 0x19 and media keys take 0x40
                    // to 0x46.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonNoactive;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonOneActive;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonTwoActive;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonThreeActive;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonFourActive;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonFiveActive;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonSixActive;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonSevenActive;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonEightActive;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonNineActive;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonTenActive;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonElevenActive;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonTwelveActive;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonThirteenActive;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonFourteenActive;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonFifteenActive;
                            break;
                        // 0x10 ends the numbered buttons. From here to 0x19, each byte names a
                        // fixed key, such as power at 0x10, the four arrows at 0x13 to 0x16 and
                        // exit at 0x19.
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonPower;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonBrightnessUp;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonBrightnessDown;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonLeft;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonRight;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonUp;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonDown;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonMenu;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonEnter;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonExit;
                            break;
                        // The media keys start at 0x40. Volume, channel and input each take an
                        // up-and-down pair, and mute is at 0x46, so 0x44 gives
                        // SoftControlsButtonInputSelectUp.
                        case 0x40:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonVolumeUp;
                            break;
                        case 0x41:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonVolumeDown;
                            break;
                        case 0x42:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonChannelUp;
                            break;
                        case 0x43:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonChannelDown;
                            break;
                        case 0x44:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonInputSelectUp;
                            break;
                        case 0x45:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonInputSelectDown;
                            break;
                        case 0x46:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonMuteAudio;
                            break;
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.SoftControlsButtonFIFO;
                            break;
                    }
                    break;
                // The case labels are not in ascending order, which C# allows. When adding a
                // value, check that it is not already listed further down, because a duplicate
                // label does not compile.
                case VCPMasterFunction.InputSelect:
                    // There are three blocks of inputs: primary inputs at 0x01 to 0x16, secondary
                    // inputs spread over 0x21 to 0x40, and third inputs at 0x50 to 0x57. For
                    // example, 0x11 gives InputSelectHDMIOne, 0x21 gives
                    // InputSelectSecondaryHDMIOne, and 0x52 gives InputSelectThirdHDMIOne. Bytes
                    // 0x17 to 0x20, 0x41 to 0x4F and 0x58 upward give Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.InputSelectAVone;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.InputSelectAVTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.InputSelectDVIOne;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.InputSelectDVITwo;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.InputSelectCompositeVideoOne;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.InputSelectCompositeVideoTwo;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.InputSelectSVideoOne;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.InputSelectSVideoTwo;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.InputSelectTunerOne;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.InputSelectTunerTwo;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.InputSelectTunerThree;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.InputSelectComponentVideoOne;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.InputSelectComponentVideoTwo;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.InputSelectComponentVideoThree;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.InputSelectDisplayPortOne;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.InputSelectDisplayPortTwo;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.InputSelectHDMIOne;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.InputSelectHDMITwo;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC1;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC2;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC1VideoThunderbolt4;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC2VideoThunderbolt4;
                            break;
                        // 0x23 is the only secondary entry between the 0x21/0x22 pair and 0x2F, so
                        // bytes 0x24 to 0x2E give Default. It is also the only secondary DVI
                        // value; there is no entry for a second one.
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDVIOne;
                            break;
                        case 0x31:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryAVone;
                            break;
                        case 0x32:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryAVTwo;
                            break;
                        case 0x35:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryCompositeVideoOne;
                            break;
                        case 0x37:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondarySVideoOne;
                            break;
                        case 0x3C:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryComponentVideoOne;
                            break;
                        // 0x2F and 0x30 come after 0x3C in source order, but they match in the
                        // same way, because C# compares each label by value and not by position.
                        // The secondary DisplayPort pair is numbered below the secondary composite
                        // and component entries.
                        case 0x2F:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDisplayPortOne;
                            break;
                        case 0x30:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDisplayPortTwo;
                            break;
                        // The secondary HDMI pair at 0x21 and 0x22 is the lowest-numbered
                        // secondary entry, even though it is listed near the end of the block.
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryHDMIOne;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryHDMITwo;
                            break;
                        case 0x3D:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC1;
                            break;
                        case 0x3E:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC2;
                            break;
                        case 0x3F:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC1VideoThunderbolt4;
                            break;
                        // 0x40 ends the secondary run. The same byte gives
                        // SoftControlsButtonVolumeUp under SoftControls, which is why the master
                        // has to be passed along with the byte.
                        case 0x40:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC2VideoThunderbolt4;
                            break;
                        // 0x50 is the first entry of the third-input run that continues up to
                        // 0x57.
                        case 0x50:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdDisplayPortOne;
                            break;
                        case 0x51:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdDisplayPortTwo;
                            break;
                        case 0x52:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdHDMIOne;
                            break;
                        case 0x53:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdHDMITwo;
                            break;
                        case 0x54:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdUSBC1;
                            break;
                        case 0x55:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdUSBC2;
                            break;
                        case 0x56:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdUSBC1VideoThunderbolt4;
                            break;
                        case 0x57:
                            vcpSubFunction = VCPSubFunction.InputSelectThirdUSBC2VideoThunderbolt4;
                            break;
                    }
                    break;
                // Disabled is 0x01 and enabled is 0x02, and 0x00 gives Default. Many on/off tables
                // further down start at 0x00, so this one cannot be read with the same offset: a
                // reply of 0x01 here means disabled, not on.
                case VCPMasterFunction.AmbientLightSensor:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AmbientLightSensorDisabled;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AmbientLightSensorEnabled;
                            break;
                    }
                    break;
                // There are two step commands: increment at 0x01 and decrement at 0x02. A byte of
                // 0x00 or 0x03 returns Default.
                case VCPMasterFunction.TVChannelUpDown:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TVChannelUporDownIncrementChannel;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.TVChannelUpordownDecrementChannel;
                            break;
                    }
                    break;
                // 0x00 is named here rather than left as Default, so a zero reply returns the real
                // value FlatPanelSubPixelNotDefined. 0x01 to 0x04 are the RGB and BGR stripe
                // orders, 0x05 and 0x06 are quad-pixel layouts, and 0x07 and 0x08 are delta and
                // mosaic. A byte of 0x09 or above gives Default.
                case VCPMasterFunction.FlatPanelSubPixelLayout:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelNotDefined;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelRGBVerticalStripe;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelRGBHorizontalStripe;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelBGRVerticalStripe;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelBGRHorizontalStripe;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelQuadPixelRGBOne;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.FlatPanelSubPixelQuadPixelRGBTwo;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.FlatPanelDelta;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.FlatPanelMosaic;
                            break;
                    }
                    break;
                // Nine technology types sit at 0x01 to 0x09, and 0x00 gives Default. The two CRT
                // entries come first, 0x03 to 0x07 are the other panel kinds, and 0x08 and 0x09
                // are the two MEM entries. For example, 0x06 gives DisplayTechnologyOLED.
                case VCPMasterFunction.DisplayTechnologyType:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyCRTShadowMask;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyCRTApertureGrill;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyLCDActiveMatrix;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyLCoS;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyPlasma;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyOLED;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyEL;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyDynamicMEM;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DisplayTechnologyStaticMEM;
                            break;
                    }
                    break;
                // Enabled is 0x01 and disabled is 0x02. This is the reverse of
                // AuxiliaryPowerOutput below, where 0x01 is the disable value, so the same byte
                // reads in opposite ways under the two masters.
                case VCPMasterFunction.EnableDisplayofDisplayDescriptor:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayDescriptorEnabled;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayDescriptorDisabled;
                            break;
                    }
                    break;
                // Eighteen outputs sit at 0x01 to 0x12, in the same byte order as the primary run
                // of InputSelect but with OutputSelect names. For example, 0x11 gives
                // OutputSelectHDMIOne here and InputSelectHDMIOne there. There are no USB-C,
                // secondary or third entries, so any byte from 0x13 up gives Default.
                case VCPMasterFunction.OutputSelect:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OutputSelectAVone;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.OutputSelectAVTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.OutputSelectDVIOne;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.OutputSelectDVITwo;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.OutputSelectCompositeVideoOne;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.OutputSelectCompositeVideoTwo;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.OutputSelectSVideoOne;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.OutputSelectSVideoTwo;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.OutputSelectTunerOne;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.OutputSelectTunerTwo;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.OutputSelectTunerThree;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.OutputSelectComponentVideoOne;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.OutputSelectComponentVideoTwo;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.OutputSelectComponentVideoThree;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.OutputSelectDisplayPortOne;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.OutputSelectDisplayPortTwo;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.OutputSelectHDMIOne;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.OutputSelectHDMITwo;
                            break;
                    }
                    break;
                // 0x01 disables and 0x02 enables the output, and 0x00 gives Default.
                case VCPMasterFunction.AuxiliaryPowerOutput:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AuxiliaryPowerOutputDisable;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AuxiliaryPowerOutputEnable;
                            break;
                    }
                    break;
                // Only 0x00 and 0xFF are named here. Every other volume level falls through to
                // Default, so a caller reading a plain level must use the raw byte, not this
                // result.
                case VCPMasterFunction.AudioSpeakerVolume:
                    // For example, a byte of 0x40 matches neither case and returns Default, while
                    // 0xFF returns the mute value even though it sits at the top of the level
                    // range.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AudioSpeakerVolumeFixed;
                            break;
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.AudioSpeakerVolumeMute;
                            break;
                    }
                    break;
                // Eleven speaker selections sit at 0x00 to 0x0A. Each name joins the left and
                // right positions, or a single position, chosen by that byte. For example, 0x04
                // gives SpeakerSelectRC and 0x0A gives SpeakerSelectFCH, and 0x0B or more gives
                // Default.
                case VCPMasterFunction.SpeakerSelect:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFLorFR;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectSLorSR;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectRLorRR;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFCorLFE;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectRC;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFLCorFRC;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectRLCorRRC;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFLWorFRW;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFLHorFRH;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectTC;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.SpeakerSelectFCH;
                            break;
                    }
                    break;
                // Only the audio values are named: mute at 0x01 and unmute at 0x02. No byte under
                // this master produces a screen-blank name, and 0x00 gives Default.
                case VCPMasterFunction.AudioMuteOrScreenBlank:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AudioMuteMuteAudio;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AudioMuteUnmuteAudio;
                            break;
                    }
                    break;
                // Only the midpoint 0x80 has a name. Every other level keeps Default, and the
                // caller has to read the raw byte for it.
                case VCPMasterFunction.AudioTreble:
                    // A single equality test takes the place of a one-case switch. 0x7F and 0x81,
                    // one step on either side of the midpoint, both give Default.
                    if (vcpSubCommandByte == 0x80)
                    {
                        vcpSubFunction = VCPSubFunction.AudioTrebleNeutral;
                    }
                    break;
                // The same midpoint rule applies here: only 0x80 is named.
                case VCPMasterFunction.AudioBass:
                    if (vcpSubCommandByte == 0x80)
                    {
                        vcpSubFunction = VCPSubFunction.AudioBassNeutral;
                    }
                    break;
                // The same midpoint rule applies here: only 0x80 is named.
                case VCPMasterFunction.AudioBalanceLR:
                    if (vcpSubCommandByte == 0x80)
                    {
                        vcpSubFunction = VCPSubFunction.AudioBalanceCentered;
                    }
                    break;
                case VCPMasterFunction.AudioProcessorMode:
                    // The named bytes form four groups: 0x00 to 0x03 for the basic modes, then
                    // 0x11 to 0x17, 0x21 to 0x27 and 0x31 to 0x37. Within each upper group, the
                    // low digit picks the channel layout. Bytes 0x04 to 0x10, and every byte from
                    // 0x38 upward, give Default because they have no label.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeNotSupported;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeMono;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeStereo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeStereoExpanded;
                            break;
                        // These bytes are listed only so that they deliberately end with Default.
                        // To give one of them a name, remove it from this group first, or the
                        // compiler will reject the duplicate label.
                        case 0x18:
                        case 0x19:
                        case 0x1A:
                        case 0x1B:
                        case 0x1C:
                        case 0x1D:
                        case 0x1E:
                        case 0x1F:
                        case 0x20:
                        case 0x28:
                        case 0x29:
                        case 0x2A:
                        case 0x2B:
                        case 0x2C:
                        case 0x2D:
                        case 0x2E:
                        case 0x2F:
                        case 0x30:
                            break;
                        // The bytes 0x11 to 0x17 fill the gap before the empty group above. They
                        // must stay out of that group.
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeSRSTwoZero;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeSRSTwoOne;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeThreeOne;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeSRSFourOne;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeSRSFiveOne;
                            break;
                        // The name at 0x16 is the same enum value as at 0x26, so the result alone
                        // does not tell these two bytes apart.
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbySixOne;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeSRSSevenOne;
                            break;

                        // The second group follows the first: the low digit from 1 to 7 picks the
                        // same layout in both. For example, 0x23 and 0x13 both name a
                        // three-point-one layout, but in different processing families.
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbyTwoZero;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbyTwoOne;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbyThreeOne;
                            break;
                        case 0x24:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbyFourOne;
                            break;
                        case 0x25:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbyFiveOne;
                            break;
                        case 0x26:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbySixOne;
                            break;
                        case 0x27:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeDolbySevenOne;
                            break;

                        // The third group repeats the pattern from 0x31 to 0x37, so 0x35 names the
                        // five-point-one layout of this family. Unlike 0x16 and 0x26 above, no
                        // byte in this group shares its enum value with another byte.
                        case 0x31:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXTwoZero;
                            break;
                        case 0x32:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXTwoOne;
                            break;
                        case 0x33:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXThreeOne;
                            break;
                        case 0x34:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXFourOne;
                            break;
                        case 0x35:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXFiveOne;
                            break;
                        case 0x36:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXSixOne;
                            break;
                        case 0x37:
                            vcpSubFunction = VCPSubFunction.AudioProcessorModeTHXSevenOne;
                            break;
                    }
                    break;
                // The bytes 0x00 to 0x08 and 0x09 to 0x0E read as two separate scales. Both are
                // kept in one switch, so a result from one range never comes from the other.
                case VCPMasterFunction.Sharpness:
                    // To trace it: 0x0B gives SharpnessZero, the middle of the second scale,
                    // because 0x09 starts that scale at minus two. 0x08 gives SharpnessSharp, the
                    // top of the first scale. A byte of 0x0F or more gives Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SharpnessSoft;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelOne;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelThree;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelFour;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelFive;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelSix;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SharpnessLevelSeven;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SharpnessSharp;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.SharpnessNegTwo;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.SharpnessNegOne;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.SharpnessZero;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.SharpnessOne;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.SharpnessTwo;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.SharpnessThree;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte, such as 0x02, gives Default.
                case VCPMasterFunction.DynamicContrast:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DynamicContrastOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DynamicContrastOn;
                            break;
                    }
                    break;
                // 0x0D has no entry, so that byte gives Default.
                case VCPMasterFunction.ColorGamut:
                    // 0x00 is the full gamut and 0x01 to 0x05 are named colour spaces. 0x06 to
                    // 0x0C are seven custom slots, where the slot number is the byte minus 5, so
                    // 0x08 gives Custom3. 0x0E gives DCIM. The shared preset table at the bottom
                    // returns the same enum value for 0x03 as this table does.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Full;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.sRGB;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Rec709BT709;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.AdobeRGBD65;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Rec601;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DCIP3;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Custom1;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Custom2;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Custom3;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Custom4;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.Custom5;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.Custom6;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.Custom7;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.DCIM;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.InputAutoSwitch:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AutoInputSwitchOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AutoInputSwitchOn;
                            break;
                    }
                    break;
                // 0x00 gives LowPower and 0x01 gives AlwaysActive. Other bytes give Default, so a
                // reply of 0x02 cannot be read as either state.
                case VCPMasterFunction.HotPlugDetection:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.LowPower;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AlwaysActive;
                            break;
                    }
                    break;
                // Disabled is 0x00. The two enabled values at 0x01 and 0x02 differ only in the
                // kind of user their names give, and 0x03 or more returns Default.
                case VCPMasterFunction.TheftDeterrence:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TheftDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TheftEnabledConsumer;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.TheftEnabledEnterPrise;
                            break;
                    }
                    break;
                // Off is 0x00 and enable is 0x02. 0x01 has no label and gives Default, unlike
                // TheftDeterrence just above, where 0x01 is a named value.
                case VCPMasterFunction.TheftMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TheftModeOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.TheftModeEnable;
                            break;
                    }
                    break;
                // Only 0x00 and 0xC0 are named. Any other byte gives Default.
                case VCPMasterFunction.Pip:
                    // No bitwise test is made here: 0xC0 must match exactly, so 0xC1 or 0x80
                    // returns Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PipMask;
                            break;
                        case 0xC0:
                            vcpSubFunction = VCPSubFunction.PipUnmask;
                            break;
                    }
                    break;
                // Five location values sit at 0x01 to 0x05, and byte n gives Location n, so 0x03
                // gives Location3. 0x00 and any byte above 0x05 give Default.
                case VCPMasterFunction.PowerConsumptionPointer:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Location1;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Location2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Location3;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Location4;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Location5;
                            break;
                    }
                    break;
                // 0x0A has no entry between FillToTopAndSide and PixelForPixel.
                case VCPMasterFunction.AspectRatio:
                    // Bytes 0x03 to 0x08 name fixed ratios, written in the names as width by
                    // height. For example, 0x06 gives FillTo4By3, and 0x0E gives the rotated
                    // FillTo3By4. A byte of 0x0F or more gives Default. The MarkerAspectRatio
                    // master near the end has its own, separate table.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FillToSourceAspectRatio;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.FillToScreenWidth;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.FillToScreenHeight;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.FillTo16By9;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Fillto1Point85By1;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.FillTo2Point39By1;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.FillTo4By3;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.FillTo21By9;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.FillTo32By9;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.FillToTopAndSide;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.PixelForPixel;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.True2kPixelMapping;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.FillToScreen;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.FillTo3By4;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.TruePixelScalingCurrentSettingOrStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TruePixelScalingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TruePixelScalingOn;
                            break;
                    }
                    break;
                // There are four settings: limited range at 0x00, full range at 0x01, automatic at
                // 0x02 and content-controlled at 0x03. A byte of 0x04 or more returns Default.
                case VCPMasterFunction.VideoLevelsCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ForceLimitedRange;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ForceFullRange;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.VideoLevelAuto;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ContentControlled;
                            break;
                    }
                    break;
                // Ten label choices sit at 0x00 to 0x09: two desktops, a laptop, three
                // operating-system labels, then Master, Playback, Client and UserCustom. The HDMI1
                // and HDMI2 tables below use the same byte order with their own names. A byte of
                // 0x0A or more gives Default.
                case VCPMasterFunction.DisplayPort1NameSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DisplayPort1WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DisplayPort1LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DisplayPort1macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Master;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Playback;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Client;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DisplayPort1UserCustom;
                            break;
                    }
                    break;
                // This table reuses the DisplayPort1 names for the second port. Its order also
                // differs from the first port's table: UserCustom is at 0x06 here, but at 0x09
                // above. A byte therefore means a different name depending on which master was
                // read.
                case VCPMasterFunction.DisplayPort2NameSettingStatus:
                    // To trace one: a byte of 0x07 returns DisplayPort1Master here, but
                    // DisplayPort1Playback under the first port's master.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DisplayPort1WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DisplayPort1LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.DisplayPort1macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.DisplayPort1UserCustom;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Master;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Playback;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DisplayPort1Client;
                            break;
                    }
                    break;
                // The byte order matches the first DisplayPort table, so 0x09 gives
                // HDMI1UserCustom and 0x06 gives HDMI1Master. Any byte from 0x0A up gives Default.
                case VCPMasterFunction.HDMI1NameSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDMI1Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDMI1Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HDMI1Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HDMI1WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HDMI1LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.HDMI1macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.HDMI1Master;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.HDMI1Playback;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.HDMI1Client;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.HDMI1UserCustom;
                            break;
                    }
                    break;
                // This matches HDMI1 byte for byte, with HDMI2 names. For example, 0x02 gives
                // HDMI2Laptop.
                case VCPMasterFunction.HDMI2NameSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDMI2Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDMI2Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HDMI2Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HDMI2WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HDMI2LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.HDMI2macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.HDMI2Master;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.HDMI2Playback;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.HDMI2Client;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.HDMI2UserCustom;
                            break;
                    }
                    break;
                // This table stops at 0x06, which is UserCustom. Bytes 0x07 to 0x09, which the
                // HDMI1 and HDMI2 tables name, give Default here.
                case VCPMasterFunction.HDMI3NameSettingStatus:
                    // So 0x06 names UserCustom here, while under HDMI1 and HDMI2 the same byte
                    // names Master.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDMI3Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDMI3Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HDMI3Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HDMI3WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HDMI3LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.HDMI3macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.HDMI3UserCustom;
                            break;
                    }
                    break;
                // The USB-C tables use 0x06 and 0x07 for device types, and put UserCustom at 0x08.
                case VCPMasterFunction.USBC1NameSettingStatus:
                    // 0x09, which names UserCustom under HDMI1 and HDMI2, gives Default here. So
                    // the last valid byte differs across the port tables: 0x09, 0x06 or 0x08.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBC1Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBC1Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.USBC1Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.USBC1WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.USBC1LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.USBC1macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.USBC1AndroidDevice;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.USBC1IOSDevice;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.USBC1UserCustom;
                            break;
                    }
                    break;
                // The byte layout is identical to the first USB-C table, with USBC2 names. 0x08
                // gives USBC2UserCustom, and 0x09 or more gives Default.
                case VCPMasterFunction.USBC2NameSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBC2Desktop1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBC2Desktop2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.USBC2Laptop;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.USBC2WindowsSystem;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.USBC2LinuxSystem;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.USBC2macOSSystem;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.USBC2AndroidDevice;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.USBC2IOSDevice;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.USBC2UserCustom;
                            break;
                    }
                    break;
                // 0x00 gives not connected and 0x01 gives connected. Any other byte gives Default.
                case VCPMasterFunction.USBHubOneStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBHubOneNotConnected;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBHubOneConnected;
                            break;
                    }
                    break;
                // This has the same two bytes as the first hub status table, with the hub-two
                // names.
                case VCPMasterFunction.USBHubTwoStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBHubTwoNotConnected;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBHubTwoConnected;
                            break;
                    }
                    break;
                // Off and on sit at 0x00 and 0x01, and 0x02 selects auto-detect. 0x03 to 0x05 fix
                // one USB port each, so the port number is the byte minus 2, and 0x04 gives
                // KVMSettingUseUSB2Only. 0x06 binds USB ports to specific inputs, and 0x07 or more
                // gives Default.
                case VCPMasterFunction.KVMControlSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.KVMSettingStatusOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.KVMSettingStatusOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.KVMSettingUSBAutoDetect;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.KVMSettingUseUSB1Only;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.KVMSettingUseUSB2Only;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.KVMSettingUseUSB3Only;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.KVMSettingBindUSBPortstoSpecificInput;
                            break;
                    }
                    break;
                // Seven targets sit at 0x00 to 0x06: two DisplayPort inputs, three HDMI inputs and
                // two USB-C inputs, in that order. For example, 0x04 gives BindUSB1toHDMI3. A byte
                // of 0x07 or above gives Default.
                case VCPMasterFunction.USB1BindSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BindUSB1toDisplayPort1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BindUSB1toDisplayPort2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BindUSB1toHDMI1;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BindUSB1toHDMI2;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.BindUSB1toHDMI3;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.BindUSB1toUSBC1;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.BindUSB1toUSBC2;
                            break;
                    }
                    break;
                // This has the same seven-target layout as the USB1 table, with USB2 names, so
                // 0x02 gives BindUSB2toHDMI1.
                case VCPMasterFunction.USB2BindSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BindUSB2toDisplayPort1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BindUSB2toDisplayPort2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BindUSB2toHDMI1;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BindUSB2toHDMI2;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.BindUSB2toHDMI3;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.BindUSB2toUSBC1;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.BindUSB2toUSBC2;
                            break;
                    }
                    break;
                // Only this bind table carries the extra values 0x07 to 0x09. For USB1 and USB2
                // those bytes give Default.
                case VCPMasterFunction.USB3BindSettingStatus:
                    // Those three extra bytes each name an input switch for one binding, with the
                    // binding number equal to the byte minus 6, so 0x08 gives
                    // SwitchInputtoUSB2Binding.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BindUSB3toDisplayPort1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BindUSB3toDisplayPort2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BindUSB3toHDMI1;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BindUSB3toHDMI2;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.BindUSB3toHDMI3;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.BindUSB3toUSBC1;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.BindUSB3toUSBC2;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SwitchInputtoUSB1Binding;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SwitchInputtoUSB2Binding;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.SwitchInputtoUSB3Binding;
                            break;
                    }
                    break;
                // The three restore masters share the generic Disable/Enable values. The result
                // does not say which restore it came from, so callers must keep the master
                // alongside it.
                case VCPMasterFunction.RestoreFactoryDefault:
                    // 0x00 gives Disable and 0x01 gives Enable. A byte of 0x02 or more gives
                    // Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Disable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Enable;
                            break;
                    }
                    break;
                // This has the same two bytes as RestoreFactoryDefault above. Each restore master
                // keeps its own copy of the table, so a change made to one of the three is not
                // picked up by the others.
                case VCPMasterFunction.RestoreLuminanceContrastDefaults:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Disable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Enable;
                            break;
                    }
                    break;
                case VCPMasterFunction.RestoreFactoryColorDefaults:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Disable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Enable;
                            break;
                    }
                    break;
                // Only 0x02 and 0x03 are named. A reply of 0x00 or 0x01 gives Default.
                case VCPMasterFunction.CurrentBlueChannel:
                    // Per the names, 0x02 turns the blue-only view on and 0x03 turns it off. The
                    // pair is therefore offset by two from the 0x00/0x01 layout that many on/off
                    // tables in this method use.
                    switch (vcpSubCommandByte)
                    {
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ShowBlueChannelOnly;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ShowBlueChannelOnlyOff;
                            break;
                    }
                    break;

                // Off is 0x00 and on is 0x01. The IT-admin file-transfer master further down
                // returns its own Disabled and Enabled names for the same bytes.
                case VCPMasterFunction.DeviceBridgeFileTransfer:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DeviceBridgeFileTransferOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DeviceBridgeFileTransferOn;
                            break;
                    }
                    break;
                // Off is 0x00, on is 0x01, and 0x02 is a toggle. The toggle comes back as its own
                // value, not as on or off, so a caller needs a separate read to learn the
                // resulting state.
                case VCPMasterFunction.LocalDimming:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.LocalDimmingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.LocalDimmingOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ToggleLocalDimmingonoff;
                            break;
                    }
                    break;
                // Three modes sit at 0x00 to 0x02: gaming, hybrid and desktop. A byte of 0x03 or
                // more returns Default.
                case VCPMasterFunction.VariableBacklightModeSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.VariableBacklightModeGaming;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.VariableBacklightModeHybrid;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.VariableBacklightModeDesktop;
                            break;
                    }
                    break;


                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.MultiMonitorAlign:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignOn;
                            break;
                    }
                    break;
                // Nine colours sit at 0x00 to 0x08, ending in Black at 0x08.
                // StaticMenuCurrentColorSettingStatus uses the same first eight colours but puts
                // Custom at 0x08 and Black at 0x09, so 0x08 names a different colour under each
                // master.
                case VCPMasterFunction.MultiMonitorAlignCurrentColorSetting:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorWhite;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorRed;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorGreen;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorBlue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorYellow;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorPurple;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorLightBlue;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorOrange;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.MultiMonitorAlignColorBlack;
                            break;
                    }
                    break;

                // 0x00 and 0x01 are off and on, and 0x02 is a separate named command. 0x03 to 0x0C
                // each name a one-shot action, such as opening a menu, switching input or swapping
                // power modes. For example, 0x07 gives SwitchtoNextInput. A byte of 0x0D or above
                // gives Default.
                case VCPMasterFunction.DDCCI:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DDCCIOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DDCCIOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DDCCIMagicOncommand;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.OpenColormenu;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.OpenBrightnessmenuinadjustmode;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.OpenContrastmenuinadjustmode;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.OpenInformationwindow;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SwitchtoNextInput;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SwitchtoNextACTIVEInput;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.SwapPowerModes;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.OpenVolumeAdjMenu;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.OpenRegulatoryMenuWindow;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.RegulatoryMenuWindowNextpage;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.WirelessCharging:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WirelessChargingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.WirelessChargingOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The USBHubOneStatus and USBHubTwoStatus masters
                // above report connection state with their own names.
                case VCPMasterFunction.USBHub:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBHubOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBHubOn;
                            break;
                    }
                    break;
                // Four values sit at 0x00 to 0x03: off, on, reset and recovery. A byte of 0x04 or
                // more returns Default.
                case VCPMasterFunction.WirelessVideoonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WirelessVideoOffDisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.WirelessVideoOnEnable;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.WirelessVideoReset;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.WirelessVideoRecovery;
                            break;
                    }
                    break;
                // 0x00 disables and 0x01 enables the camera. The IT-admin camera master further
                // down returns its own Disabled and Enabled names for the same two bytes.
                case VCPMasterFunction.WebCamOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WebCamDisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.WebCamEnable;
                            break;
                    }
                    break;
                // There are three named entries at 0x00 to 0x02. A byte of 0x03 or more returns
                // Default.
                case VCPMasterFunction.WebCamISPMFRStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WebCamISPMFRRealTek;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.WebCamISPMFRSunPlus;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.WebCamISPMFRSigmaStar;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.CardReader:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CardReaderOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CardReaderOnenable;
                            break;
                    }
                    break;
                // 0x00 gives CustomLogoSupport, the same name as the master, and 0x01 gives
                // CustomLogoAddress. These two are not an off/on pair, so 0x00 should not be read
                // as off.
                case VCPMasterFunction.CustomLogoSupport:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CustomLogoSupport;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CustomLogoAddress;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.PowerDelivery:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PowerDeliveryOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PowerDeliveryOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.HotPlugInitiateStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HotPlugInitiateOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HotPlugInitiateOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AutoSleepMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AutoSleepModeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AutoSleepModeOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.PowerOnRecall:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SetPowerOnRecallOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetPowerOnRecallOn;
                            break;
                    }
                    break;
                // 0x00 turns the picture-in-picture modes off and 0x01 turns them on. Any other
                // byte gives Default.
                case VCPMasterFunction.PIPPBPQPIP:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TurnPIPPBPQPIPOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TurnPIPPBPQPIPOn;
                            break;
                    }
                    break;
                // 0x00 is PIP, 0x01 is PBP and 0x02 is quad PIP. SplitScreen further down names
                // PiP at 0x02 and PbP at 0x03 with different enum values, so the same mode has a
                // different byte and a different result there.
                case VCPMasterFunction.CurrentPIPPbPModeSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SelectPIPModePIP;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SelectPIPModePBP;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SelectPIPModeQuadPIP;
                            break;
                    }
                    break;
                // There are two groups. 0x00 to 0x04 are relative and preset commands: enlarge,
                // reduce, maximum, minimum and default. 0x20 to 0x27 are absolute steps, where the
                // step number is the byte minus 0x20, so 0x23 gives PIPSizeStep3. Bytes 0x05 to
                // 0x1F, and 0x28 upward, give Default.
                case VCPMasterFunction.PIPSize:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PIPSizeEnlarge;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PIPSizeReduce;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.PIPSizeMaximum;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.PIPSizeMinimum;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.PIPSizeDefault;
                            break;
                        case 0x20:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep0;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep1;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep2;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep3;
                            break;
                        case 0x24:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep4;
                            break;
                        case 0x25:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep5;
                            break;
                        case 0x26:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep6;
                            break;
                        case 0x27:
                            vcpSubFunction = VCPSubFunction.PIPSizeStep7;
                            break;
                    }
                    break;
                // The four corners sit at 0x00 to 0x03 in the order top-left, top-right,
                // bottom-left, bottom-right, and a reset is at 0x04. A byte of 0x05 or more gives
                // Default.
                case VCPMasterFunction.PIPPosition:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PIPPositionTopLeft;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PIPPositionTopRight;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.PIPPositionBottomLeft;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.PIPPositionBottomRight;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.PIPPositionReset;
                            break;
                    }
                    break;
                // 0x00 to 0x02 set off, set on and start. 0x03 to 0x06 select one of four options,
                // 0x07 and 0x08 set the no-signal activation off and on, and 0x09 resets the menu.
                // For example, 0x05 gives SelectFullWhiteoption.
                case VCPMasterFunction.ScreenConditioner:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SetScreenConditionerOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetScreenConditionerOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.StartScreenConditioner;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SelectImageCycleoption;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.SelectImageSweepoption;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.SelectFullWhiteoption;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.SelectRandomizePixelsoption;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SetNoSignalActivationOff;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.SetNoSignalActivationOn;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.ResetScreenConditionermenu;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.DailyTimer:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SetDailyTimerOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetDailyTimerOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.DarkScreenMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SetDarkScreenModeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetDarkScreenModeOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.ScreenSaverOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ScreenSaverOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ScreenSaverOn;
                            break;
                    }
                    break;
                // Only 0x00 is named here. Any other byte keeps Default.
                case VCPMasterFunction.ContinueAfterInterrupt:
                    // The test is an exact match, so 0x01 returns Default.
                    if (vcpSubCommandByte == 0x00)
                    {
                        vcpSubFunction = VCPSubFunction.ContinueAfterInterruptvalue;
                    }
                    break;
                // Eight gamma choices sit at 0x00 to 0x07: panel native, four numeric gammas at
                // 0x01 to 0x04, then three named transfer curves. The Gamma master near the top
                // uses the same low bytes for colour channels, so 0x01 gives Gamma18 here but
                // GammaRed there.
                case VCPMasterFunction.GamaCurrent:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Gammapanelnative;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Gamma18;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Gamma20;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Gamma22;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Gamma24;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.GammaBT1886;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.GammaST2086PQ;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Gamma2084PQclip;
                            break;
                    }
                    break;
                // Bytes 0x00 to 0x10 each reset one menu, except 0x0A, which gives MasterReset in
                // the middle of the run. For example, 0x06 gives ResetAudioMenu. Bytes 0x11 to
                // 0xFE give Default.
                case VCPMasterFunction.Reset:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ResetGamingMenu;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ResetSettingsMenu;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ResetImageMenu;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResetInputMenu;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ResetPowerMenu;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResetMenuOSDMenu;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.ResetAudioMenu;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.ResetManagementMenu;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.ResetUSBConfigurationMenu;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.ResetBrightnessMenu;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.MasterReset;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.ResetColorMatchMenu;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.ResetAccessibilityMenu;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.ResetUSBCPowerSharingMenu;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.ResetPictureMenu;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.ResetEnergyMenu;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.ResetSystemMenu;
                            break;
                        // 0xFF is matched on its own, after the ordered run 0x00 to 0x10.
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.ExitMainMenuorAllMenus;
                            break;
                    }
                    break;
                // Ten values sit at 0x00 to 0x09. The first five are off, on, auto, auto-off and
                // auto-on. 0x05 to 0x09 repeat these in the same order in OSD form, so the byte
                // minus 5 gives the plain counterpart, and 0x07 is the OSD form of 0x02. A byte of
                // 0x0A or more gives Default.
                case VCPMasterFunction.HDR:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDROff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDROn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HDRAuto;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HDRAutoOff;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HDRAutoOn;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.HDROffOSD;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.HDROnOSD;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.HDRAutoOSD;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.HDRAutoOffOSD;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.HDRAutoOnWithOSD;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Bluetooth:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BluetoothOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BluetoothOnenable;
                            break;
                    }
                    break;
                // This has the same two bytes as the master just above, with the pen-specific
                // names.
                case VCPMasterFunction.BluetoothPen:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BluetoothPenOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BluetoothPenOnenable;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.FWAutoUpdate:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FWAutoUpdateOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.FWAutoUpdateOnenable;
                            break;
                    }
                    break;
                // 0x00 disables and 0x01 enables the adjustment. RGBBiasControl below has the same
                // layout with its own names.
                case VCPMasterFunction.RGBGainControl:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.RGBGainAdjustDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.RGBGainAdjustEnabled;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Each audio-source switch that follows uses the same
                // two bytes.
                case VCPMasterFunction.PCAnalogAudio:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PCAnalogAudioOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PCAnalogAudioOnenable;
                            break;
                    }
                    break;
                // 0x00 disables and 0x01 enables the adjustment, matching the gain table above
                // byte for byte.
                case VCPMasterFunction.RGBBiasControl:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.RGBBiasAdjustDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.RGBBiasAdjustEnabled;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.DPAudio:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DPAudioOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DPAudioOnenable;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.HDMIAudio:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDMIAudioOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDMIAudioOnenable;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.USBCAudio:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USBCAudioOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBCAudioOnenable;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Stereo:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.StereoOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.StereoOnenable;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, the same layout as the audio switches around it.
                case VCPMasterFunction.BangOlufsen:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BangOlufsenOffdisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BangOlufsenOnenable;
                            break;
                    }
                    break;
                // 0x00 to 0x04 name the link versions in the ascending order their names give,
                // from 1.1 at 0x00 to 2.1 at 0x04. The version is not worked out from the byte;
                // each one is a separate label.
                case VCPMasterFunction.DisplayPortModeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DisplayPort11;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DisplayPort12;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DisplayPort14;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DisplayPort20;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DisplayPort21;
                            break;
                        // 0x0F is the only entry past the run 0x00 to 0x04. Bytes 0x05 to 0x0E
                        // give Default.
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.DisplayPortModeAuto;
                            break;
                    }
                    break;
                // Four profiles sit at 0x00 to 0x03: power saver, performance, balanced and
                // custom. A byte of 0x04 or more returns Default.
                case VCPMasterFunction.PowerModeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PowerSaverMode;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PerformanceMode;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BalancedMode;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.CustomMode;
                            break;
                    }
                    break;
                // Sixteen bytes, 0x00 to 0x0F, each name a video mode paired with a USB data mode,
                // and 0x0F gives USBCAUTO. The byte does not encode the mode arithmetically. For
                // example, 0x0C names the same resolution and rate as 0x00 with a different USB
                // version, so each byte has to be looked up on its own.
                case VCPMasterFunction.USBCConfigurationStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.USB3840216060HzUSB20;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USB3840216030HzUSB30;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.USB2560144060HzUSB20;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.USB2560144060HzUSB30;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.USB34401440100HzUSB20;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.USB3440144060HzUSB30;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.USB1920120060HzUSB20;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.USB1920120060HzUSB30;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.USBCVIDEOUSB20;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.USBCVIDEOUSB30;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.USB5120216060HzUSB20;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.USB5120216060HzUSB30;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.USB3840216060HzUSB30;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.USBCVIDEOUSB31;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.USBCVIDEOUSB32;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.USBCAUTO;
                            break;
                    }
                    break;
                // Three sizes sit at 0x00 to 0x02: auto, normal and large. A byte of 0x03 or more
                // gives Default.
                case VCPMasterFunction.MenuSizeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MenuSizeAuto;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MenuSizeNormal;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.MenuSizeLarge;
                            break;
                    }
                    break;
                // Off and Level1 to Level7 are shared enum values.
                // Zone1CurrentLEDBrightnessSettingStatus also produces Off.
                case VCPMasterFunction.MenuTransparencyStatus:
                    // Level n sits at byte n, from 0x01 to 0x07, so 0x05 gives Level5. A byte of
                    // 0x08 or above gives Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Off;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Level1;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Level2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Level3;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Level4;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Level5;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Level6;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Level7;
                            break;
                    }
                    break;
                // 0x00 and 0x01 switch automatic rotation off and on. 0x02 to 0x05 fix the
                // rotation in steps whose names read as (byte − 2) × 90 degrees, so 0x04 gives
                // LandscapeFlipped180 and 0x05 gives PortraitFlipped270.
                case VCPMasterFunction.MenuRotationStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AutoRotationOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AutoRotationOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Landscape0;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Portrait90;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.LandscapeFlipped180;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.PortraitFlipped270;
                            break;
                    }
                    break;
                // Off is 0x00, and three window positions sit at 0x01 to 0x03: top, middle and
                // bottom. A byte of 0x04 or more returns Default.
                case VCPMasterFunction.MonitorStatusWindowStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MonitorStatusOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Top;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Middle;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Bottom;
                            break;
                    }
                    break;
                // This message master and the message masters after it share one layout: 0x00
                // gives the Off name, 0x01 gives the On name, and any other byte gives Default.
                case VCPMasterFunction.OSDMessagesColorPresetChangeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesColorPresetChangeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesColorPresetChangeOn;
                            break;
                    }
                    break;
                // This follows the shared message layout, with 0x01 giving
                // OSDMessagesPowerOnLogoOn.
                case VCPMasterFunction.OSDMessagesPowerOnLogoStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerOnLogoOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerOnLogoOn;
                            break;
                    }
                    break;
                // This follows the shared message layout: 0x00 is off and 0x01 is on for the
                // no-signal warning.
                case VCPMasterFunction.OSDMessagesNoInputSignalWarningStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesNoInputSignalWarningOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesNoInputSignalWarningOn;
                            break;
                    }
                    break;
                // This follows the shared message layout. A byte of 0x02 returns Default.
                case VCPMasterFunction.OSDMessagesPowerModeMessageStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerModeMessageOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerModeMessageOn;
                            break;
                    }
                    break;
                // This follows the shared message layout, with the power-mode change names.
                case VCPMasterFunction.OSDMessagesPowerModeChangeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerModeChangeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerModeChangeOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the host detection message.
                case VCPMasterFunction.OSDMessagesUSBHostDetectionStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostDetectionOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostDetectionOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the host selection message.
                case VCPMasterFunction.OSDMessagesUSBHostSelectionStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostSelectionOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostSelectionOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the host enabled message.
                case VCPMasterFunction.OSDMessagesUSBHostEnabledStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostEnabledOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBHostEnabledOn;
                            break;
                    }
                    break;
                // This follows the shared message layout: 0x00 is off and 0x01 is on.
                case VCPMasterFunction.OSDMessagesUSBCMSOSMessagesStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBCMicrosoftOSMessagesOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBCMicrosoftOSMessagesOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the change confirmation message.
                case VCPMasterFunction.OSDMessagesConfirmChangeMessageStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesConfirmChangeMessageOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesConfirmChangeMessageOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the automatic change message.
                case VCPMasterFunction.OSDMessagesUSBCAutoChangeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBCAutoChangeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesUSBCAutoChangeOn;
                            break;
                    }
                    break;
                // Here the Off and On names carry a Status suffix, but the bytes follow the shared
                // message layout: 0x00 is off and 0x01 is on.
                case VCPMasterFunction.OSDMessageWebcamMicOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessageWebcamMicOnOffStatusOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessageWebcamMicOnOffStatusOn;
                            break;
                    }
                    break;

                // This follows the shared message layout for the input name message.
                case VCPMasterFunction.OSDMessagesOnscreenInputNameStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesOnscreenInputNameOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesOnscreenInputNameOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the port change confirmation.
                case VCPMasterFunction.OSDMessagesConfirmUSBPortChangeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesConfirmUSBPortChangeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesConfirmUSBPortChangeOn;
                            break;
                    }
                    break;
                // This follows the shared message layout. The on value's name ends in SOn rather
                // than On, but it is still reached by 0x01.
                case VCPMasterFunction.OSDMessagesOMENGearSwitchConfigChangeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesOMENGearSwitchConfigChangeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesOMENGearSwitchConfigChangeSOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the disabled-button message.
                case VCPMasterFunction.OSDMessagesKVMButtonDisabledStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesKVMButtonDisabledOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesKVMButtonDisabledOn;
                            break;
                    }
                    break;
                // This follows the shared message layout. The master name has no Status suffix,
                // but the bytes are the same.
                case VCPMasterFunction.OSDMessagesKVMSettings:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesKVMSettingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesKVMSettingOn;
                            break;
                    }
                    break;
                // This follows the shared message layout for the automatic switch message.
                case VCPMasterFunction.OSDMessagesAutoSwitchToUSB20Status:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesAutoSwitchToUSB20Off;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesAutoSwitchToUSB20On;
                            break;
                    }
                    break;
                // This follows the shared message layout for the light-sensor message.
                case VCPMasterFunction.OSDMessagesALSOnOffMessageStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesALSOnOffMessageOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesALSOnOffMessageOn;
                            break;
                    }
                    break;
                // This follows the shared message layout, and is the last message master of this
                // group.
                case VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OSDMessagesPowerButtonSPOSyncMessageOn;
                            break;
                    }
                    break;
                // Note the order: 0x00 gives AutoUSBHostisOn and 0x01 gives AutoUSBHostisOff, the
                // reverse of the off-then-on order used by the tables around it. 0x02 and 0x03 fix
                // the host to one port type. A byte of 0x04 or more gives Default.
                case VCPMasterFunction.USBHostStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AutoUSBHostisOn;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AutoUSBHostisOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SettoUSBCHost;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SettoUSB30Host;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The two names are spelt differently, Burnin and
                // Burning, but each is reached only by its own byte.
                case VCPMasterFunction.UserBurninmodeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.UserBurninmodeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.UserBurningmodeOn;
                            break;
                    }
                    break;
                // 0x00 to 0x02 are off, on and a toggle, and 0x03 opens the brightness menu in
                // quick-adjust mode. A byte of 0x04 or more gives Default.
                case VCPMasterFunction.QuickBrightnessStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.QuickBrightnessmodeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.QuickBrightnessmodeOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ToggleQuickBrightnessmodeOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.OpenBrightnessMenuinQuickAdjustMode;
                            break;
                    }
                    break;
                // Nine test screens sit at 0x00 to 0x08: six solid fills (black, 50 percent gray,
                // white, red, green, blue), then colour bars, a gray ramp and a checkerboard.
                case VCPMasterFunction.ScreenCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FullScreenBlack;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.FullScreen50Gray;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.FullScreenWhite;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.FullScreenRed;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.FullScreenGreen;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.FullScreenBlue;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.FullFieldColorBars;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.GrayscaleLinearRamp;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Checkerboard;
                            break;
                    }
                    break;
                // Off and on sit at 0x00 and 0x01, then levels 1 to 3 sit at 0x02 to 0x04, so the
                // level is the byte minus 1 and 0x03 gives AntiAliasingLevel2.
                case VCPMasterFunction.AntiAliasingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AntiAliasingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AntiAliasingOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AntiAliasingLevel1;
                            // Two cases share each of these physical lines. They behave like the
                            // other cases; the layout only packs them together.
                            break; case 0x03:
                            vcpSubFunction = VCPSubFunction.AntiAliasingLevel2;
                            break; case 0x04:
                            vcpSubFunction = VCPSubFunction.AntiAliasingLevel3;
                            break;
                    }
                    break;
                // Off is 0x00, and three colour-vision types sit at 0x01 to 0x03. A byte of 0x04
                // or more gives Default.
                case VCPMasterFunction.ColorBlindModeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ColorBlindOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Protanopia;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Deuteranopia;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Tritanopia;
                            break;
                    }
                    break;
                // 0x00 gives the off mode and 0x01 starts pairing. Any other byte gives Default.
                case VCPMasterFunction.SwiftPairingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SwiftPairingModeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.StartSwiftPairingOn;
                            break;
                    }
                    break;
                // Off, on and a toggle sit at 0x00 to 0x02. The restore table below has the same
                // three-byte layout.
                case VCPMasterFunction.BrightnessQuickFullStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BrightnessQuickFullOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BrightnessQuickFullOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ToggleBrightnessQuickFullOnOff;
                            break;
                    }
                    break;
                // This is the same off, on and toggle layout as the quick-full table above, with
                // restore names.
                case VCPMasterFunction.BrightnessQuickRestoreStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BrightnessQuickRestoreOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BrightnessQuickRestoreOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ToggleBrightnessQuickRestoreOnOff;
                            break;
                    }
                    break;
                // 0x03 to 0x05 have no entry and give Default.
                case VCPMasterFunction.AudioPreset:
                    // 0x00 to 0x02 name the music, movie and voice presets. 0x06 to 0x0A name five
                    // more, with 0x08 as the custom preset. A byte of 0x0B or more gives Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MusicAudioPreset;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MovieAudioPreset;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.VoiceAudioPreset;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.MediaAudioPreset;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.HyperXGamingAudioPreset;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.CustomAudioPreset;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DTSMusicAudioPreset;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.DTSVideoAudioPreset;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The AINoiseCancellation master further down has its
                // own names for the same two bytes.
                case VCPMasterFunction.MicrophoneNoiseCancellation:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MicrophoneNoiseCancellationOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MicrophoneNoiseCancellationOn;
                            break;
                    }
                    break;
                // There are two named entries, at 0x00 and 0x01. A byte of 0x02 or more returns
                // Default.
                case VCPMasterFunction.AudioDspMfr:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AudioSynaptec;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AudioRealtek;
                            break;
                    }
                    break;
                // 0x00 gives disabled and 0x01 gives enabled. The IT-admin audio menu master
                // further down has separate names for the same bytes.
                case VCPMasterFunction.AudioMenuStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AudioMenuDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AudioMenuEnabled;
                            break;
                    }
                    break;
                // Off is 0x00 and all USB-C ports is 0x01. 0x02 and 0x03 pick one port each, with
                // the port number equal to the byte minus 1, so 0x03 gives SinglePowerUSBC2.
                case VCPMasterFunction.SinglePower:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SinglePowerOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SinglePowerAllUSBC;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SinglePowerUSBC1;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.SinglePowerUSBC2;
                            break;
                    }
                    break;
                // This reuses the InputSelect values for a subset of its bytes. A caller cannot
                // tell from the result whether it came from input select or from the PIP primary
                // input.
                case VCPMasterFunction.CurrentPIPPrimaryInputSetting:
                    // The subset leaves out 0x06, 0x08 to 0x0B, 0x0D and 0x0E, which InputSelect
                    // names, so those bytes give Default under this master. For example, 0x06
                    // returns InputSelectCompositeVideoTwo under InputSelect but Default here.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.InputSelectAVone;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.InputSelectAVTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.InputSelectDVIOne;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.InputSelectDVITwo;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.InputSelectCompositeVideoOne;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.InputSelectSVideoOne;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.InputSelectComponentVideoOne;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.InputSelectDisplayPortOne;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.InputSelectDisplayPortTwo;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.InputSelectHDMIOne;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.InputSelectHDMITwo;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC1;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC2;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC1VideoThunderbolt4;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.InputSelectUSBC2VideoThunderbolt4;
                            break;
                    }
                    break;
                // These bytes are grouped so that they deliberately give Default. Any new mapping
                // for one of them must first be taken out of the group, or it will not compile.
                case VCPMasterFunction.CurrentPIPSecondaryInputSetting:
                    // Apart from 0x03, the named bytes and their values match the secondary
                    // entries of InputSelect one for one, so 0x3C gives
                    // InputSelectSecondaryComponentVideoOne under both masters.
                    switch (vcpSubCommandByte)
                    {
                        case 0x33:
                        case 0x34:
                        case 0x36:
                        case 0x38:
                        case 0x39:
                        case 0x3A:
                        case 0x3B:
                            break;
                        // 0x03 here is a toggle command, not an input, unlike 0x03 under
                        // InputSelect.
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.TogglePIPPrimarySecondaryinputs;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDVIOne;
                            break;
                        case 0x31:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryAVone;
                            break;
                        case 0x32:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryAVTwo;
                            break;
                        case 0x35:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryCompositeVideoOne;
                            break;
                        case 0x37:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondarySVideoOne;
                            break;
                        case 0x3C:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryComponentVideoOne;
                            break;
                        case 0x2F:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDisplayPortOne;
                            break;
                        case 0x30:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryDisplayPortTwo;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryHDMIOne;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryHDMITwo;
                            break;
                        case 0x3D:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC1;
                            break;
                        case 0x3E:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC2;
                            break;
                        case 0x3F:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC1VideoThunderbolt4;
                            break;
                        case 0x40:
                            vcpSubFunction = VCPSubFunction.InputSelectSecondaryUSBC2VideoThunderbolt4;
                            break;
                    }

                    break;
                // 0x00 to 0x02 are off, on and a hotkey toggle, and 0x03 to 0x05 are three reset
                // commands. The Zone 2 table further down stops at 0x03, so 0x04 and 0x05 give
                // Default there but named resets here.
                case VCPMasterFunction.Zone1CurrentOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone1CurrentStatusOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone1CurrentStatusOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone1HotKeyToggleOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResetZone1LightingMenu;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ResetAllZoneLightingMenus;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResetHotAllZoneLightingMenus;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Zone1ColorCycleCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone1ColorCycleOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone1ColorCycleOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Zone1ScreenGlowCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone1ScreenGlowOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone1ScreenGlowOn;
                            break;
                    }
                    break;
                // The names here carry no zone prefix (StaticColorOff and StaticColorOn), unlike
                // the Zone 2 table, which has its own Zone2 values for the same bytes.
                case VCPMasterFunction.Zone1StaticColorOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.StaticColorOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.StaticColorOn;
                            break;
                    }
                    break;
                // As with static colour, the names here have no zone prefix: 0x00 gives
                // BreathingOff and 0x01 gives BreathingOn.
                case VCPMasterFunction.Zone1BreathingCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.BreathingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.BreathingOn;
                            break;
                    }
                    break;
                // Slow, medium and fast sit at 0x00 to 0x02. A byte of 0x03 or more gives Default.
                case VCPMasterFunction.Zone1BreathingSpeedCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone1BreathingSpeedSlow;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone1BreathingSpeedMedium;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone1BreathingSpeedFast;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Zone1TaskLightCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone1TaskLightOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone1TaskLightOn;
                            break;
                    }
                    break;
                // Ten colours sit at 0x00 to 0x09, with Custom at 0x08 and Black at 0x09. The Zone
                // 2 colour table further down uses the same byte order, so 0x05 gives a purple
                // value under either zone.
                case VCPMasterFunction.StaticMenuCurrentColorSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.StaticMenuWhite;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.StaticMenuRed;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.StaticMenuGreen;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.StaticMenuBlue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.StaticMenuYellow;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.StaticMenuPurple;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.StaticMenuLightBlue;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.StaticMenuOrange;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.StaticMenuCustom;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.StaticMenuBlack;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.RandomColorSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.RandomColorOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.RandomColorOn;
                            break;
                    }
                    break;
                // 0x0D has no entry. The values jump from OneSecond at 0x0C to FiveSecond at 0x0E.
                case VCPMasterFunction.RandomMenuCurrentTimeSettingStatus:
                    // 0x00 to 0x0B run from ten seconds up to four hours. The short intervals then
                    // follow at 0x0C, 0x0E and 0x0F, so a larger byte does not mean a longer
                    // interval: 0x0C gives one second, while 0x0B gives four hours.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.RandomMenuTenSeconds;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.RandomMenuThirtySeconds;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.RandomMenuOneMinute;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.RandomMenuFiveMinutes;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.RandomMenuTenMinutes;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.RandomMenuTwentyMinutes;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.RandomMenuThirtyMinutes;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.RandomMenuFortyFiveMinutes;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.RandomMenuOneHour;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.RandomMenuTwoHours;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.RandomMenuThreeHours;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.RandomMenuFourHours;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.RandomMenuOneSecond;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.RandomMenuFiveSecond;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.RandomMenuFortyFiveSecond;
                            break;
                    }
                    break;
                // Off is 0x00, and step n sits at byte n from 0x01 to 0x0A, so 0x07 gives
                // StepSeven. Zone 2 uses its own Zone2LEDBrightnessOff and Zone2Step values
                // instead of these.
                case VCPMasterFunction.Zone1CurrentLEDBrightnessSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Off;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.StepOne;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.StepTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.StepThree;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.StepFour;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.StepFive;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.StepSix;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.StepSeven;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.StepEight;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.StepNine;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.StepTen;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.ApplytoAllZonesCurrentValueStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ApplytoAllZonesOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ApplytoAllZonesOn;
                            break;
                    }
                    break;
                // 0x00 to 0x02 are off, on and a hotkey toggle, and 0x03 resets the Zone 2 menu.
                // There are no all-zone resets here.
                case VCPMasterFunction.Zone2CurrentOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2CurrentStatusOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2CurrentStatusOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone2HotKeyToggleOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResetZone2LightingMenu;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, with Zone2 names.
                case VCPMasterFunction.Zone2ColorCycleCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2ColorCycleOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2ColorCycleOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. These are separate Zone2 values, not the unprefixed
                // static colour values of Zone 1.
                case VCPMasterFunction.Zone2StaticColorOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2StaticColorOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2StaticColorOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, with Zone2 names.
                case VCPMasterFunction.Zone2ScreenGlowCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2ScreenGlowOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2ScreenGlowOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. These are the Zone2 values, not the unprefixed
                // breathing values of Zone 1.
                case VCPMasterFunction.Zone2BreathingCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2BreathingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2BreathingOn;
                            break;
                    }
                    break;
                // Slow, medium and fast sit at 0x00 to 0x02, the same layout as Zone 1's speed
                // table.
                case VCPMasterFunction.Zone2BreathingSpeedCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2BreathingSpeedSlow;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2BreathingSpeedMedium;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone2BreathingSpeedFast;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, with Zone2 names.
                case VCPMasterFunction.Zone2TaskLightCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2TaskLightOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2TaskLightOn;
                            break;
                    }
                    break;
                // This uses the same ten-colour byte order as the Zone 1 static menu table: 0x08
                // gives Zone2Custom and 0x09 gives Zone2Black.
                case VCPMasterFunction.Zone2StaticMenuCurrentColorSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2White;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2Red;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone2Green;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Zone2Blue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Zone2Yellow;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Zone2Purple;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Zone2LightBlue;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Zone2Orange;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Zone2Custom;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Zone2Black;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, with Zone2 names.
                case VCPMasterFunction.Zone2RandomColorSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2RandomColorOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2RandomColorOn;
                            break;
                    }
                    break;
                // This has the same gap at 0x0D as the Zone 1 time table.
                case VCPMasterFunction.Zone2RandomMenuCurrentTimeSettingStatus:
                    // Each byte maps to the same interval as in the Zone 1 table, so 0x0C gives
                    // Zone2OneSecond and 0x0B gives Zone2FourHours.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2TenSeconds;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2ThirtySeconds;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone2OneMinute;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Zone2FiveMinutes;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Zone2TenMinutes;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Zone2TwentyMinutes;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Zone2ThirtyMinutes;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Zone2FortyFiveMinutes;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Zone2OneHour;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Zone2TwoHours;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.Zone2ThreeHours;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.Zone2FourHours;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.Zone2OneSecond;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.Zone2FiveSecond;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.Zone2FortyFiveSecond;
                            break;
                    }
                    break;
                // Off is 0x00, and Zone 2 step n sits at byte n up to 0x0A, the same layout as the
                // Zone 1 brightness table with Zone2 values.
                case VCPMasterFunction.Zone2CurrentLEDBrightnessSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zone2LEDBrightnessOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Zone2StepOne;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Zone2StepTwo;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Zone2StepThree;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Zone2StepFour;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Zone2StepFive;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Zone2StepSix;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Zone2StepSeven;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Zone2StepEight;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Zone2StepNine;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.Zone2StepTen;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.CopyZone1CurrentValueStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CopyZone1Off;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CopyZone1On;
                            break;
                    }
                    break;
                // The timer on/off pair starts at 0x01. A zero reply gives Default.
                case VCPMasterFunction.SleepTimer:
                    // 0x03 is a one-shot request to sleep now rather than a stored setting, so
                    // reading it back does not say whether the timer is on.
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetSleepTimerOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SetSleepTimerOn;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.InitiateSleepNowfunction;
                            break;
                    }
                    break;
                // Only 0xFF is named. It resets the timers, and every other minute value keeps
                // Default.
                case VCPMasterFunction.SleepTimerONTimeMMValue:
                    if (vcpSubCommandByte == 0xFF)
                    {
                        vcpSubFunction = VCPSubFunction.ResetAllSleepTimerFunctions;
                    }
                    break;
                // This is the same 0x01/0x02 off and on layout as the sleep timer, without a third
                // command, so 0x03 gives Default here.
                case VCPMasterFunction.PowerOffTimer:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SetPowerOffTimerOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.SetPowerOffTimerOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The names are spelt Persisten, and callers must
                // compare against them as written.
                case VCPMasterFunction.PersistentUSBCInputState:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PersistenUSBCInputStateOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PersistenUSBCInputStateOn;
                            break;
                    }
                    break;
                // Each weekday has its own master here. A day that has no case gives Default for
                // every byte.
                case VCPMasterFunction.DaysOfTheWeekMondayStatus:
                    // For each day table, 0x00 gives that day's Off value and 0x01 gives its On
                    // value.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MondayOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MondayOn;
                            break;
                    }
                    break;
                // Same day layout: 0x00 is off and 0x01 is on.
                case VCPMasterFunction.DaysOfTheWeekTuesdayStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TuesdayOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TuesdayOn;
                            break;
                    }
                    break;
                case VCPMasterFunction.DaysOfTheWeekWednesdayStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WednesdayOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.WednesdayOn;
                            break;
                    }
                    break;
                case VCPMasterFunction.DaysOfTheWeekThursdayStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ThursdayOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ThursdayOn;
                            break;
                    }
                    break;
                case VCPMasterFunction.DaysOfTheWeekSaturdayStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SaturdayOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.SaturdayOn;
                            break;
                    }
                    break;
                // 0x00 disables and 0x01 enables the button. Any other byte gives Default.
                case VCPMasterFunction.PowerButtonStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PowerButtonDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PowerButtonEnabled;
                            break;
                    }
                    break;
                // Each IT-admin status table from here down maps 0x00 to a Disabled name and 0x01
                // to an Enabled name, and any other byte gives Default.
                case VCPMasterFunction.ITAdminSpeakerStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminSpeakerDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminSpeakerEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the microphone.
                case VCPMasterFunction.ITAdminMicrophoneStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminMicrophoneStatusDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminMicrophoneStatusEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the audio menu.
                case VCPMasterFunction.ITAdminAudioMenuStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminAudioMenuStatusDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminAudioMenuStatusEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the hub menu.
                case VCPMasterFunction.ITAdminUSBHubMenuStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminUSBHubMenuDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminUSBHubMenuEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the DDC/CI menu.
                case VCPMasterFunction.ITAdminDDCCIMenuStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminDDCCIMenuStatusDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminDDCCIMenuStatusEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the Ethernet port.
                case VCPMasterFunction.ITAdminEthernetPortStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminEthernetPortStatusDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminEthernetPortStatusEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout. PresenceDetection further down returns Off and
                // On names for the same bytes.
                case VCPMasterFunction.ITAdminPresenceDetection:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminPresenceDetectionDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminPresenceDetectionEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for file transfer.
                case VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminDeviceBridgeFileTransferDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminDeviceBridgeFileTransferEnabled;
                            break;
                    }
                    break;
                // This follows the IT-admin layout for the camera.
                case VCPMasterFunction.ITAdminWebCamStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ITAdminWebCamDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ITAdminWebCamEnabled;
                            break;
                    }
                    break;
                // There are two named entries, at 0x00 and 0x01. A byte of 0x02 or more returns
                // Default.
                case VCPMasterFunction.ConferencingModetatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Zoom;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MicrosoftTeams;
                            break;
                    }
                    break;

                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.DTSVirtualStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DTSVirtualOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DTSVirtualOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.MacOSColorSyncCompatibilityStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MacOSColorSyncCompatibilityOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MacOSColorSyncCompatibilityOn;
                            break;
                    }
                    break;
                // Off, on and a toggle sit at 0x00 to 0x02. TTSVolumeStatus and TTSAdapterStatus
                // below are separate masters with their own tables.
                case VCPMasterFunction.TTSStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TTSOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TTSOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.TTSToggleOnOff;
                            break;
                    }
                    break;
                // 0x00 to 0x02 are off, on and disabled, and levels 1 to 6 follow at 0x03 to 0x08.
                // The level is the byte minus 2, so 0x05 gives MPRTLevel3.
                case VCPMasterFunction.MPRTSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MPRTOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MPRTOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.MPRTDisabled;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.MPRTLevel1;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.MPRTLevel2;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.MPRTLevel3;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.MPRTLevel4;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.MPRTLevel5;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.MPRTLevel6;
                            break;
                        // 0xFF is matched separately from the run 0x00 to 0x08.
                        case 0xFF:
                            vcpSubFunction = VCPSubFunction.ResetMPRTMenu;
                            break;
                    }
                    break;
                // This scale starts at 0x01, and 0x04 is its zero point: 0x01 gives MPRTMinus3 and
                // 0x07 gives MPRT3. A reply of 0x00 gives Default.
                case VCPMasterFunction.MPRTPhaseAdjustmentStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MPRTMinus3;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.MPRTMinus2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.MPRTMinus1;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.MPRT0;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.MPRT1;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.MPRT2;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.MPRT3;
                            break;
                    }
                    break;
                // Six strobe settings sit at 0x01 to 0x06, with strobe n at byte n, so 0x04 gives
                // MPRTStrobe4. 0x00 gives Default.
                case VCPMasterFunction.MPRTStrobeAdjustmentStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe1;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe3;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe4;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe5;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.MPRTStrobe6;
                            break;
                    }
                    break;
                // The pair starts at 0x01 for Off. A zero reply gives Default.
                case VCPMasterFunction.EdgeEnhancementonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.EdgeEnhancementOff;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.EdgeEnhancementOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.OLEDStaticScreenonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OLEDStaticScreenOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OLEDStaticScreenOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01 for the detection.
                case VCPMasterFunction.OLEDLowerThirdonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OLEDLowerThirdDetectionOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OLEDLowerThirdDetectionOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01 for the detection.
                case VCPMasterFunction.OLEDLetterboxSplitScreenonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OLEDLetterboxSplitScreenDetectionOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OLEDLetterboxSplitScreenDetectionOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.ShadowBoostModeonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ShadowBoostModeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ShadowBoostModeOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The two names differ in form, ParentalControlOff and
                // ParentalControlsOn.
                case VCPMasterFunction.ParentalControlsonoffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ParentalControlOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ParentalControlsOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.OverClockStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OverClockOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.OverClockOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.ULMBStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ULMBOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ULMBOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AdaptiveContrastStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AdaptiveContrastOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AdaptiveContrastOn;
                            break;
                    }
                    break;
                // Off is 0x00, and level n sits at byte n up to 0x04, so 0x03 gives
                // DarkBoostLevel3. A byte of 0x05 or more gives Default.
                case VCPMasterFunction.DarkBoostStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DarkBoostOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DarkBoostLevel1;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.DarkBoostLevel2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.DarkBoostLevel3;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DarkBoostLevel4;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The HDMI table below has the same layout.
                case VCPMasterFunction.DPDeepSleepStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DPDeepSleepoff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DPDeepSleepOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01, the same layout as the DisplayPort table above.
                case VCPMasterFunction.HDMIDeepSleepStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDMIDeepSleepOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDMIDeepSleepOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. The IT-admin presence master above returns Disabled
                // and Enabled names for the same bytes.
                case VCPMasterFunction.PresenceDetection:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PresenceDetectionOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PresenceDetectionOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AIWebCamHDR:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AIWebCamHDROff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AIWebCamHDROn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AIWebCamBGBlur:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AIWebCamBGBlurOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AIWebCamBGBlurOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AIWebCamAutoFraming:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AIWebCamAutoFramingOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AIWebCamAutoFramingOn;
                            break;
                    }
                    break;
                // 0x00 gives the conference mode and 0x01 gives the personal mode. These are two
                // modes, not an off/on pair.
                case VCPMasterFunction.MicrophoneMode:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MicrophoneModeConference;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MicrophoneModePersonal;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.AINoiseCancellation:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AINoiseCancellationOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AINoiseCancellationOn;
                            break;
                    }
                    break;
                // 0x00 to 0x02 name three patterns, and 0x03 to 0x05 repeat them in the same order
                // with a number added to the name. The byte minus 3 gives the matching plain
                // entry, so 0x04 pairs with 0x01.
                case VCPMasterFunction.HDRClippingLevel:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevel3PBox;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevel10PBox;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevelFullWhite;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevel1300_3PBox;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevel500_10PBox;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.HDRClippingLevel300_FullWhite;
                            break;
                    }
                    break;
                // 0x00 to 0x02 are off, on and start. 0x03 to 0x08 have no labels and give
                // Default. 0x09 reports a refresh in progress and 0x0A a demo mode.
                case VCPMasterFunction.PixelRefresh:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.PixelRefreshOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.PixelRefreshOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.StartPixelRefresh;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.PixelRefreshRunning;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.PixelRefreshDemoMode;
                            break;
                    }
                    break;
                // Off is 0x00, and level n sits at byte n up to 0x06, so 0x04 gives
                // ResponseLevel4. A byte of 0x07 or more gives Default.
                case VCPMasterFunction.ResponseTimeCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ResponseTimeOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ResponseLevel1;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ResponseLevel2;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResponseLevel3;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ResponseLevel4;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResponseLevel5;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.ResponseLevel6;
                            break;
                    }
                    break;
                // The bytes go in steps of 4 per mode, with the low bits picking the state. +0
                // means off, +1 means on with the normal OSD, and +3 means the sync-named on
                // state. For example, 0x0C is FSPremiumOffDPOsdOff, 0x0D (0x0C+1) is
                // FSPremiumOnDPOsdNormal, and 0x0F (0x0C+3) is FSPremiumOnDPAMDFreeSync. A +2
                // byte, such as 0x0E, has no entry and gives Default.
                case VCPMasterFunction.DisplayModeCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        // 0x00 and 0x04 both map to the same value, so the result cannot say which
                        // byte was read.
                        case 0x00:
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.SyncOffDPOsdOff;
                            break;
                        // Counting on from 0x08 in steps of 4, each +0 byte names a different
                        // mode's off state, up to 0x28. Any byte from 0x2C up gives Default.
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.FSOffDPOsdOff;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.FSPremiumOffDPOsdOff;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.FSPremiumProOffDPOsdOff;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.FSOffHDMIOsdOff;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.FSPremiumOffHDMIOsdOff;
                            break;
                        case 0x1C:
                            vcpSubFunction = VCPSubFunction.FSPremiumProOffHDMIOsdOff;
                            break;
                        case 0x20:
                            vcpSubFunction = VCPSubFunction.GSyncOffDPOsdOff;
                            break;
                        case 0x24:
                            vcpSubFunction = VCPSubFunction.GSyncUltimateOffDPOsdOff;
                            break;
                        case 0x28:
                            vcpSubFunction = VCPSubFunction.SyncOff;
                            break;
                        // 0x01 and 0x05 share one value, in the same way as 0x00 and 0x04 above.
                        case 0x01:
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.SyncOnDPOsdNormal;
                            break;
                        // The +1 bytes follow the same modes in the same order, so 0x09 is the on
                        // state of the mode whose off state is 0x08.
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.FSOnDPOsdNormal;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.FSPremiumOnDPOsdNormal;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.FSPremiumProOnDPOsdNormal;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.FSOnHDMIOsdNormal;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.FSPremiumOnHDMIOsdNormal;
                            break;
                        case 0x1D:
                            vcpSubFunction = VCPSubFunction.FSPremiumProOnHDMIOsdNormal;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.GSyncOnDPOsdNormal;
                            break;
                        case 0x25:
                            vcpSubFunction = VCPSubFunction.GSyncUltimateOnDPOsdNormal;
                            break;
                        case 0x29:
                            vcpSubFunction = VCPSubFunction.SyncOnHDMIOsdNormal;
                            break;
                        // 0x03 and 0x07 share one value, in the same way as the other shared bytes
                        // above.
                        case 0x03:
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.SyncOnDPOsdAdaptSync;
                            break;
                        // The +3 bytes from 0x0B name the sync-named state of each mode. 0x17
                        // (0x14 + 3) is the one paired with 0x14's off state, and 0x2B closes the
                        // table.
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.FSOnDPOsdAMDFreeSync;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.FSPremiumOnDPAMDFreeSync;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.FSPremiumProOnDPAMDFreeSync;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.AMDFreeSync;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.AMDFreeSyncPremium;
                            break;
                        case 0x1F:
                            vcpSubFunction = VCPSubFunction.AMDFreeSyncPremiumPro;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.GSync;
                            break;
                        case 0x27:
                            vcpSubFunction = VCPSubFunction.GSyncUltimate;
                            break;
                        case 0x2B:
                            vcpSubFunction = VCPSubFunction.AdaptiveSync;
                            break;
                    }
                    break;
                case VCPMasterFunction.SplitScreen:
                    // 0x00 is off, and 0x01 to 0x09 and 0x0E each pick a layout. 0x0A to 0x0C are
                    // toggle and swap commands, and 0x0F resets the menu. A byte of 0x10 or more
                    // gives Default.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SplitScreenOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.VirtualDualDisplay;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.PiP;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.PbP;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.DeviceBridge;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.PbP1_4;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.PbP3_4;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.VMD1;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.VDD1_4;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.VDD3_4;
                            break;
                        // 0x0E is listed out of order here, and 0x0D has no entry.
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.VMD2;
                            break;
                        // The three commands at 0x0A to 0x0C sit between the layout run and the
                        // reset, so a layout check has to skip them.
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.ToggleSplitScreenOnorOff;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.ToggleBetweenWSplitScreenOptions;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.SwapLeftorRightSplitScreenInputs;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.ResetSplitScreenMenu;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.DSCSwitch:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.DSCOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DSCOn;
                            break;
                    }
                    break;
                // Four volume levels, low to max, sit at 0x00 to 0x03. A byte of 0x04 or more
                // gives Default.
                case VCPMasterFunction.TTSVolumeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TTSLow;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TTSMedium;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.TTSHigh;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.TTSMax;
                            break;
                    }
                    break;
                // 0x00 gives not attached and 0x01 gives attached. Any other byte gives Default.
                case VCPMasterFunction.TTSAdapterStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TTSNotAttached;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TTSAttached;
                            break;
                    }
                    break;
                // 0x00 to 0x02 are off, on and a hotkey toggle, and 0x03 to 0x05 reset the main,
                // colour and location menus.
                case VCPMasterFunction.CurrentFPSOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CurrentFPSOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CurrentFPSOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HotKeyToggleFPSOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResetFPSMenu;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ResetFPSColorMenu;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResetFPSLocationMenu;
                            break;
                    }
                    break;
                // The four corners sit at 0x00 to 0x03. CurrentTimerLocationStatus below uses the
                // same corner order with its own names.
                case VCPMasterFunction.CurrentFPSLocationSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.TopLeft;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TopRight;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BottomLeft;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BottomRight;
                            break;
                    }
                    break;
                // Ten colours sit at 0x00 to 0x09. 0x00 to 0x08 follow the colour order of the
                // multi-monitor align table, and 0x09 adds a tenth red value.
                case VCPMasterFunction.CurrentFPStextcolorStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.WhiteText;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.RedText;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.GreenText;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.BlueText;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.YellowText;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.PurpleText;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.LightBlueText;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.OrangeText;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.BlackText;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.HXRedText;
                            break;
                    }
                    break;
                // 0x00 to 0x05 are off, on and four menu resets. 0x06 and 0x07 choose the timer
                // kind, and 0x08 to 0x0A start, pause and reset it.
                case VCPMasterFunction.MessageTimerCurrentOnOffStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MessageTimerOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MessageTimerOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ResetMessageTimerMenu;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.ResetMessageTimerMessageMenu;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.ResetMessageTimerColorMenu;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResetMessageTimerLocationMenu;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.SpeedrunTimerSelected;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.CountdownTimerSelected;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.StartRestartTimer;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.PauseStopTimer;
                            break;
                        // The lowercase hex 0x0a is the same value as 0x0A.
                        case 0x0a:
                            vcpSubFunction = VCPSubFunction.ResetTimer;
                            break;
                    }
                    break;
                // Message n sits at byte n − 1 for 0x00 to 0x04, so 0x02 gives Message3. Three
                // commands follow at 0x05 to 0x07.
                case VCPMasterFunction.CurrentMessageSelectionStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.Message1;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Message2;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Message3;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Message4;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Message5;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ToggleMessageTimeronoff;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.OpenMessageTimerOSDMenuwindow;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.ToggleMessageTimerRestart;
                            break;
                    }
                    break;
                // This uses the same ten-colour order as the text colour table above, with
                // CurrentTimer names.
                case VCPMasterFunction.CurrentTimerTextColorStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CurrentTimerWhiteText;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CurrentTimerRedText;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.CurrentTimerGreenText;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.CurrentTimerBlueText;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.CurrentTimerYellowText;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.CurrentTimerPurpleText;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.CurrentTimerLightBlueText;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.CurrentTimerOrangeText;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.CurrentTimerBlackText;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.CurrentTimerHXRedText;
                            break;
                    }
                    break;
                // The four corners sit at 0x00 to 0x03, in the same order as the frame-rate
                // location table.
                case VCPMasterFunction.CurrentTimerLocationStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CurrentTimerTopLeft;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CurrentTimerTopRight;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.CurrentTimerBottomLeft;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.CurrentTimerBottomRight;
                            break;
                    }
                    break;
                // 0x00 to 0x03 count whole minutes, 1 to 4. From 0x04 to 0x1B, each byte adds five
                // minutes, so minutes = (byte − 3) × 5. For example, 0x10 gives SixtyFiveMinutes
                // and 0x1B gives one hundred and twenty. Any byte from 0x1C up gives Default.
                case VCPMasterFunction.CurrentCountdownTimerTimeStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.OneMinute;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.TwoMinutes;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.ThreeMinutes;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.FourMinutes;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.FiveMinutes;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.TenMinutes;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.FifteenMinutes;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.TwentyMinutes;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.TwentyFiveMinutes;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.ThirtyMinutes;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.ThirtyFiveMinutes;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.FortyMinutes;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.FortyFiveMinutes;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.FiftyMinutes;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.FiftyFiveMinutes;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.SixtyMinutes;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.SixtyFiveMinutes;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.SeventyMinutes;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.SeventyFiveMinutes;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.EightyMinutes;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.EightyFiveMinutes;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.NinetyMinutes;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.NinetyFiveMinutes;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.HundredMinutes;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.HundredAndFiveMinutes;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.HundredAndTenMinutes;
                            break;
                        case 0x1A:
                            vcpSubFunction = VCPSubFunction.HundredAndFifteenMinutes;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.HundredAndTwentyMinutes;
                            break;
                    }
                    break;
                // 0x00 selects the checkbox and 0x01 clears it. Any other byte gives Default.
                case VCPMasterFunction.HideTimerDataCurrentSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.SelectCheckTimerCheckbox;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.DeselectUncheckTimerCheckbox;
                            break;
                    }
                    break;
                // 0x00 and 0x01 are off and on, 0x02 to 0x04 are hotkey commands, 0x05 to 0x08 are
                // menu resets, and 0x09 disables storage.
                case VCPMasterFunction.CrosshairCurrentStatusSetting:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CrosshairOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CrosshairOn;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.HotKeyToggleCrosshairOnOff;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.HotKeyCycleThruMenuOptionsInOrder;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.HotKeyOpenCrosshairMenu;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.ResetCrosshairMenu;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.ResetCrosshairConfigureMenu;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.ResetCrosshairColorMenu;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.ResetCrosshairLocationMenu;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.DisableCrosshairStorage;
                            break;
                    }
                    break;
                // Ten colours sit at 0x00 to 0x09, in the same order as the text colour tables.
                // 0x0A has no label and gives Default, and 0x0B gives DynamicCrosshairMode.
                case VCPMasterFunction.CrosshairCurrentColorSettingStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.White;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Red;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Green;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Blue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Yellow;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Purple;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.LightBlue;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Orange;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Black;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.HXRed;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.DynamicCrosshairMode;
                            break;
                    }
                    break;
                // The byte is a bit set, with bit 0 standing for option 1 up to bit 5 for option
                // 6. The name lists the bits that are set: 0x0B = 1+2+8 gives Option124, and 0x3F
                // gives Option123456. Bytes above 0x3F are not listed and give Default.
                case VCPMasterFunction.CrosshairStepping:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.NoCrosshairOptionsSelected;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Option1Only;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Option2Only;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Option12;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Option3Only;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Option13;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Option23;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.Option123;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.Option4Only;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.Option14;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.Option24;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.Option124;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.Option34;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.Option134;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.Option234;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.Option1234;
                            break;
                        // 0x10 starts the half of the table where option 5 is set. For example,
                        // 0x13 = 0x10 + 0x03 gives Option125.
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.Option5Only;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.Option15;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.Option25;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.Option125;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.Option35;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.Option135;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.Option235;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.Option1235;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.Option45;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.Option145;
                            break;
                        case 0x1A:
                            vcpSubFunction = VCPSubFunction.Option245;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.Option1245;
                            break;
                        case 0x1C:
                            vcpSubFunction = VCPSubFunction.Option345;
                            break;
                        case 0x1D:
                            vcpSubFunction = VCPSubFunction.Option1345;
                            break;
                        case 0x1E:
                            vcpSubFunction = VCPSubFunction.Option2345;
                            break;
                        case 0x1F:
                            vcpSubFunction = VCPSubFunction.Option12345;
                            break;
                        // From 0x20 the table repeats 0x00 to 0x1F with option 6 added: 0x20 + n
                        // names the options of n plus 6. So 0x2B = 0x20 + 0x0B gives Option1246.
                        case 0x20:
                            vcpSubFunction = VCPSubFunction.Option6Only;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.Option16;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.Option26;
                            break;
                        case 0x23:
                            vcpSubFunction = VCPSubFunction.Option126;
                            break;
                        case 0x24:
                            vcpSubFunction = VCPSubFunction.Option36;
                            break;
                        case 0x25:
                            vcpSubFunction = VCPSubFunction.Option136;
                            break;
                        case 0x26:
                            vcpSubFunction = VCPSubFunction.Option236;
                            break;
                        case 0x27:
                            vcpSubFunction = VCPSubFunction.Option1236;
                            break;
                        case 0x28:
                            vcpSubFunction = VCPSubFunction.Option46;
                            break;
                        case 0x29:
                            vcpSubFunction = VCPSubFunction.Option146;
                            break;
                        case 0x2A:
                            vcpSubFunction = VCPSubFunction.Option246;
                            break;
                        case 0x2B:
                            vcpSubFunction = VCPSubFunction.Option1246;
                            break;
                        case 0x2C:
                            vcpSubFunction = VCPSubFunction.Option346;
                            break;
                        case 0x2D:
                            vcpSubFunction = VCPSubFunction.Option1346;
                            break;
                        case 0x2E:
                            vcpSubFunction = VCPSubFunction.Option2346;
                            break;
                        case 0x2F:
                            vcpSubFunction = VCPSubFunction.Option12346;
                            break;
                        // 0x30 sets options 5 and 6 together, and the low four bits add options 1
                        // to 4 as before. For example, 0x3A gives Option2456.
                        case 0x30:
                            vcpSubFunction = VCPSubFunction.Option56;
                            break;
                        case 0x31:
                            vcpSubFunction = VCPSubFunction.Option156;
                            break;
                        case 0x32:
                            vcpSubFunction = VCPSubFunction.Option256;
                            break;
                        case 0x33:
                            vcpSubFunction = VCPSubFunction.Option1256;
                            break;
                        case 0x34:
                            vcpSubFunction = VCPSubFunction.Option356;
                            break;
                        case 0x35:
                            vcpSubFunction = VCPSubFunction.Option1356;
                            break;
                        case 0x36:
                            vcpSubFunction = VCPSubFunction.Option2356;
                            break;
                        case 0x37:
                            vcpSubFunction = VCPSubFunction.Option12356;
                            break;
                        case 0x38:
                            vcpSubFunction = VCPSubFunction.Option456;
                            break;
                        case 0x39:
                            vcpSubFunction = VCPSubFunction.Option1456;
                            break;
                        case 0x3A:
                            vcpSubFunction = VCPSubFunction.Option2456;
                            break;
                        case 0x3B:
                            vcpSubFunction = VCPSubFunction.Option12456;
                            break;
                        case 0x3C:
                            vcpSubFunction = VCPSubFunction.Option3456;
                            break;
                        case 0x3D:
                            vcpSubFunction = VCPSubFunction.Option13456;
                            break;
                        case 0x3E:
                            vcpSubFunction = VCPSubFunction.Option23456;
                            break;
                        case 0x3F:
                            vcpSubFunction = VCPSubFunction.Option123456;
                            break;

                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Markers:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.MarkerOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.MarkerOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.EBUR95CaptionSafeArea:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.EBUR95CaptionSafeAreaOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.EBUR95CaptionSafeAreaOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.EBUR95SafeArea:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.EBUR95SafeAreaOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.EBUR95SafeAreaOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.CenterCrosshair:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CenterCrosshairOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CenterCrosshairOn;
                            break;
                    }
                    break;
                // Off is 0x00 and on is 0x01. Any other byte gives Default.
                case VCPMasterFunction.Thirds:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.ThirdsOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.ThirdsOn;
                            break;
                    }
                    break;
                // Off is 0x00, and two ratio markers sit at 0x01 and 0x02. A byte of 0x03 or more
                // gives Default.
                case VCPMasterFunction.MarkerAspectRatio:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.AspectRatioOff;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.AspectRatio1851On;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.AspectRatio2391On;
                            break;
                    }
                    break;
                // White, Red, Green, Blue and Yellow are the same enum values as in the crosshair
                // colour table. The byte positions differ, though: Yellow is 0x06 here but 0x04
                // there.
                case VCPMasterFunction.MarkerColorStatus:
                    // 0x04 and 0x05 give Cyan and Magenta, which the crosshair colour table does
                    // not list.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.White;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.Red;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.Green;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.Blue;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.Cyan;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.Magenta;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.Yellow;
                            break;
                    }
                    break;
                // Three named entries sit at 0x00 to 0x02. They name features rather than off and
                // on states.
                case VCPMasterFunction.USBFeatures:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FaceAE;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.USBAudioPresets;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.USBNoiseCancellation;
                            break;
                    }
                    break;
                // These two masters share one table, so the same byte yields the same value for
                // either. Any change here affects both.
                case VCPMasterFunction.NonLegacyViewingModes:
                case VCPMasterFunction.DefaultColorPreset:
                    // 0x00 to 0x22 form one dense run of named presets. 0x2A to 0x32 add more
                    // modes, followed by 0x33 to 0x36, 0x4D to 0x4F and 0x50 to 0x5F. The custom
                    // slots are 0x0A + n, so 0x0B gives SDRCustom1.
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.FullNative;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.sRGBD65;
                            break;
                        case 0x02:
                            vcpSubFunction = VCPSubFunction.BT709D65;
                            break;
                        case 0x03:
                            vcpSubFunction = VCPSubFunction.AdobeRGBD65;
                            break;
                        case 0x04:
                            vcpSubFunction = VCPSubFunction.BT601;
                            break;
                        case 0x05:
                            vcpSubFunction = VCPSubFunction.P3D65;
                            break;
                        case 0x06:
                            vcpSubFunction = VCPSubFunction.BT2020;
                            break;
                        case 0x07:
                            vcpSubFunction = VCPSubFunction.EPD;
                            break;
                        case 0x08:
                            vcpSubFunction = VCPSubFunction.sRGBD50;
                            break;
                        case 0x09:
                            vcpSubFunction = VCPSubFunction.AdobeRGBD50;
                            break;
                        case 0x0A:
                            vcpSubFunction = VCPSubFunction.DICOM;
                            break;
                        case 0x0B:
                            vcpSubFunction = VCPSubFunction.SDRCustom1;
                            break;
                        case 0x0C:
                            vcpSubFunction = VCPSubFunction.SDRCustom2;
                            break;
                        case 0x0D:
                            vcpSubFunction = VCPSubFunction.SDRCustom3;
                            break;
                        case 0x0E:
                            vcpSubFunction = VCPSubFunction.SDRCustom4;
                            break;
                        case 0x0F:
                            vcpSubFunction = VCPSubFunction.SDRCustom5;
                            break;
                        case 0x10:
                            vcpSubFunction = VCPSubFunction.SDRLowBlueLight;
                            break;
                        case 0x11:
                            vcpSubFunction = VCPSubFunction.ReadingMode;
                            break;
                        case 0x12:
                            vcpSubFunction = VCPSubFunction.Night;
                            break;
                        case 0x13:
                            vcpSubFunction = VCPSubFunction.Warm;
                            break;
                        case 0x14:
                            vcpSubFunction = VCPSubFunction.Cool;
                            break;
                        case 0x15:
                            vcpSubFunction = VCPSubFunction.Neutral;
                            break;
                        case 0x16:
                            vcpSubFunction = VCPSubFunction.Standard;
                            break;
                        case 0x17:
                            vcpSubFunction = VCPSubFunction.Gaming;
                            break;
                        case 0x18:
                            vcpSubFunction = VCPSubFunction.Vivid;
                            break;
                        case 0x19:
                            vcpSubFunction = VCPSubFunction.Movie;
                            break;
                        case 0x1A:
                            vcpSubFunction = VCPSubFunction.Cinema;
                            break;
                        case 0x1B:
                            vcpSubFunction = VCPSubFunction.Multimedia;
                            break;
                        case 0x1C:
                            vcpSubFunction = VCPSubFunction.Photo;
                            break;
                        case 0x1D:
                            vcpSubFunction = VCPSubFunction.HPEnhance;
                            break;
                        case 0x1E:
                            vcpSubFunction = VCPSubFunction.CustomRGB;
                            break;
                        case 0x1F:
                            vcpSubFunction = VCPSubFunction.DesignforwebsRGBD65;
                            break;
                        case 0x20:
                            vcpSubFunction = VCPSubFunction.DesignforprintsRGBD50;
                            break;
                        case 0x21:
                            vcpSubFunction = VCPSubFunction.PhotographyP3D65;
                            break;
                        case 0x22:
                            vcpSubFunction = VCPSubFunction.HDvideoBT709;
                            break;
                        // 0x2A to 0x32 are one run of nine mode names, so 0x2E gives RPG. This
                        // block has no byte in common with the calibration block.
                        case 0x2A:
                            vcpSubFunction = VCPSubFunction.GameRemasterMode;
                            break;
                        case 0x2B:
                            vcpSubFunction = VCPSubFunction.ColorMatch;
                            break;
                        case 0x2C:
                            vcpSubFunction = VCPSubFunction.ECO;
                            break;
                        case 0x2D:
                            vcpSubFunction = VCPSubFunction.FPS;
                            break;
                        case 0x2E:
                            vcpSubFunction = VCPSubFunction.RPG;
                            break;
                        case 0x2F:
                            vcpSubFunction = VCPSubFunction.RTS;
                            break;
                        case 0x30:
                            vcpSubFunction = VCPSubFunction.Racing;
                            break;
                        case 0x31:
                            vcpSubFunction = VCPSubFunction.GSYNCEsports;
                            break;
                        case 0x32:
                            vcpSubFunction = VCPSubFunction.Sports;
                            break;
                        // The labels are not in numeric order: the values 0x33 to 0x36 and 0x4D to
                        // 0x4F follow 0x50 to 0x5F. Ranges 0x23 to 0x29 and 0x37 to 0x4C have no
                        // entry and give Default.
                        case 0x50:
                            // User calibration slot n sits at 0x4F + n, so 0x5F gives UserCalib16.
                            vcpSubFunction = VCPSubFunction.UserCalib1;
                            break;
                        case 0x51:
                            vcpSubFunction = VCPSubFunction.UserCalib2;
                            break;
                        case 0x52:
                            vcpSubFunction = VCPSubFunction.UserCalib3;
                            break;
                        case 0x53:
                            vcpSubFunction = VCPSubFunction.UserCalib4;
                            break;
                        case 0x54:
                            vcpSubFunction = VCPSubFunction.UserCalib5;
                            break;
                        case 0x55:
                            vcpSubFunction = VCPSubFunction.UserCalib6;
                            break;
                        case 0x56:
                            vcpSubFunction = VCPSubFunction.UserCalib7;
                            break;
                        case 0x57:
                            vcpSubFunction = VCPSubFunction.UserCalib8;
                            break;
                        case 0x58:
                            vcpSubFunction = VCPSubFunction.UserCalib9;
                            break;
                        case 0x59:
                            vcpSubFunction = VCPSubFunction.UserCalib10;
                            break;
                        case 0x5A:
                            vcpSubFunction = VCPSubFunction.UserCalib11;
                            break;
                        case 0x5B:
                            vcpSubFunction = VCPSubFunction.UserCalib12;
                            break;
                        case 0x5C:
                            vcpSubFunction = VCPSubFunction.UserCalib13;
                            break;
                        case 0x5D:
                            vcpSubFunction = VCPSubFunction.UserCalib14;
                            break;
                        case 0x5E:
                            vcpSubFunction = VCPSubFunction.UserCalib15;
                            break;
                        case 0x5F:
                            vcpSubFunction = VCPSubFunction.UserCalib16;
                            break;
                        // 0x33 to 0x36 name four colour spaces. Their values are separate from the
                        // sRGBD65 and BT709D65 entries listed near the start of this table.
                        case 0x33:
                            vcpSubFunction = VCPSubFunction.DisplayP3;
                            break;
                        case 0x34:
                            vcpSubFunction = VCPSubFunction.SRGB;
                            break;
                        case 0x35:
                            vcpSubFunction = VCPSubFunction.AdobeRGB;
                            break;
                        case 0x36:
                            vcpSubFunction = VCPSubFunction.BT709;
                            break;
                        // 0x4D to 0x4F name three HDR transfer values. They sit just below the
                        // calibration block that starts at 0x50.
                        case 0x4D:
                            vcpSubFunction = VCPSubFunction.ITURBT2100;
                            break;
                        case 0x4E:
                            vcpSubFunction = VCPSubFunction.PQ2084HDR10;
                            break;
                        case 0x4F:
                            vcpSubFunction = VCPSubFunction.HLG;
                            break;
                    }
                    break;
                // 0x00 gives disabled and 0x01 gives enabled. Any other byte gives Default.
                case VCPMasterFunction.UserCalibrationStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.UserCalibDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.UserCalibEnabled;
                            break;
                    }
                    break;
                // 0x00 gives disabled and 0x01 gives enabled. Any other byte gives Default.
                case VCPMasterFunction.CalibrationReportStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.CalibReportDisabled;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.CalibReportEnabled;
                            break;
                    }
                    break;
                // Only 0x01 is named. Any other byte keeps Default.
                case VCPMasterFunction.ResetMenuToUnityValues:
                    if (vcpSubCommandByte == 0x01)
                    {
                        vcpSubFunction = VCPSubFunction.RGBDownStreamResetMenuToUnityValues;
                    }
                    break;
                // 0x00 disables and 0x01 enables HDR calibration. Any other byte gives Default.
                case VCPMasterFunction.HdrCalibrationStatus:
                    switch (vcpSubCommandByte)
                    {
                        case 0x00:
                            vcpSubFunction = VCPSubFunction.HDRCalibDisable;
                            break;
                        case 0x01:
                            vcpSubFunction = VCPSubFunction.HDRCalibEnable;
                            break;
                    }
                    break;

            }
            // Default here means either that the master is not handled or that the byte is not
            // listed for it. The two cases cannot be told apart from the return value.
            return vcpSubFunction;
        }

    }
}
