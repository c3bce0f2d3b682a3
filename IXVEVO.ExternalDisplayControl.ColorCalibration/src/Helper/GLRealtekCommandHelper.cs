/*
 * Drives a monitor scaler through a USB hub's vendor control pipe. Initialize loads the hub SDK
 * and fills the static device list, and CheckSerialNumber leaves the matching hub's index in
 * HubIndex for later transfers. Short frames go through CreateTxBuffer, SendCommand and ReadReply
 * into the shared static RxPacket. Calibration commands go through the private SendAndRead, which
 * adds a length byte and checksum, resends, and polls until the reply status byte is zero. The
 * calibration steps show patterns, read the colorimeter, feed a native library and upload its
 * tables. They share measurement state, so PostGammaMeasurement must run before
 * MeasureMatrixPattern.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interop;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Model;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationEnums;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Implements both helper interfaces over one hub connection. All instances share the static
    /// device list and RxPacket, while each instance keeps its own HubIndex and calibration state.
    /// CalibrationOptions, CalibrationData and RealtekScalarCalibParams supply further static
    /// settings that several methods read and write.
    /// </summary>
    public class GLRealtekCommandHelper : IGLReportAndRealtekCommandHelper, IGLCommandHelper
    {
        /// <summary>
        /// Initialize fills this from the hub SDK, and every control transfer indexes into it; the
        /// class's own calls pass HubIndex. It starts empty, and GLHubCloseDevice uses that
        /// emptiness to skip closing a pipe. A transfer made before Initialize indexes an empty
        /// array and ends in its catch block.
        /// </summary>
        private static UsbDeviceInfo[] _devArray = Array.Empty<UsbDeviceInfo>();

        /// <summary>
        /// Index of the selected hub in _devArray. CheckSerialNumber steps it through
        /// 0..HubDeviceCount-1 while querying each hub and stops on the match. With no match it
        /// stays on the last hub tried.
        /// </summary>
        private uint HubIndex;

        /// <summary>
        /// Shared 64-byte reply buffer for the short-frame path. ReadReply fills it and shifts out
        /// the three header bytes, so the getters that follow parse their payload from index 0.
        /// Because it is static, a later read by any instance overwrites it.
        /// </summary>
        private static readonly byte[] RxPacket = new byte[MaxRxSize];

        private const string ColorChecker = "ColorChecker";
        /// <summary>
        /// GetReportData compares this with a category name, after removing NULs and lowercasing,
        /// to decide whether EOTF data is also fetched for that category's patterns.
        /// </summary>
        private const string GrayScale = "grayscale";
        public ILogger Logger { get; set; }

        /// <summary>
        /// Grows across MeasurePrimaryColors, PostGammaMeasurement and MeasureMatrixPattern. Each
        /// appends its measurements and then a marker entry with Lv, x and y all -1.
        /// MeasureMatrixPattern reads earlier entries back by position through
        /// postGammaMeasurementIndex, so no entries may be removed in between.
        /// </summary>
        List<Lvxy> calibMeasureMents;
        /// <summary>
        /// Set by SetBacklight after an acknowledged write and by AdjustBackLight at the end of a
        /// full search, cut to a byte. LuminanceCalibration stores it as the final backlight when
        /// the measured luminance is already on target.
        /// </summary>
        byte initBackLight = 0;
        /// <summary>
        /// Holds the raw preset number last passed to SetColorSpace, before clamping.
        /// </summary>
        int presetCount = 0;
        /// <summary>
        /// Upper bound for the preset that SetColorSpace sends; larger values are sent as 6.
        /// </summary>
        const int maxPresetCount = 6;
        /// <summary>
        /// A short frame holds two fixed bytes, a length byte and a command byte, so its payload
        /// starts at index 4.
        /// </summary>
        protected const int PayloadStart = 4;
        protected const byte CommandWrite = 0xF0;
        /// <summary>
        /// Milliseconds that SetColorSpace waits after writing a preset switch, before anything
        /// else is sent.
        /// </summary>
        private const int CsSwitchDelay = 4000;
        private const byte CommandRead = 0xF1;

        /// <summary>
        /// Size of RxPacket, and the byte count that each ReadReply asks the hub for.
        /// </summary>
        private const ushort MaxRxSize = 64;
        /// <summary>
        /// Number of leading reply bytes that ReadReply drops, so the payload lands at RxPacket[0].
        /// </summary>
        private const int SkipHdrSize = 3;
        /// <summary>
        /// Default wait in milliseconds after a short-frame write and after each ReadReply. It is
        /// also the pause between status polls in the private SendAndRead.
        /// </summary>
        private const int CommandDelayMs = 500;

        /// <summary>
        /// Number of reply bytes decoded as a color space name. SaveVerifyFlash also uses it as the
        /// size of its per-pattern packet: 4 header bytes, four 2-byte values and four 4-byte
        /// floats.
        /// </summary>
        private const int CsNameReadLength = 28;

        /// <summary>
        /// Builds the command arrays for the report queries in GetReportData and its helpers; those
        /// arrays then go through the private SendAndRead.
        /// </summary>
        private RealtekReportCommandHelper commandBuilder = new RealtekReportCommandHelper();
        /// <summary>
        /// Extracts payload slices from those replies; every call in this class passes the
        /// arguments 1 and 5.
        /// </summary>
        private ReportDataParser reportDataParser = new ReportDataParser();

        /// <summary>
        /// High bit that CreatePacketBuffer ORs with the command length to form a calibration
        /// packet's first byte. For example, a 5-byte command gives 0x85.
        /// </summary>
        private const byte fixedData = 0x80;
        /// <summary>
        /// Backlight bracket for GetNextBackLight, paired index for index with luminanceRange.
        /// AdjustBackLight starts it at {255, 0}, and GetNextBackLight narrows it by replacing one
        /// end with the latest try.
        /// </summary>
        private int[] backLightRange = new int[2];
        /// <summary>
        /// Luminances measured at the two backlights held in backLightRange. It starts as
        /// {luminance at 255, luminance at 0}.
        /// </summary>
        private float[] luminanceRange = new float[2];
        /// <summary>
        /// Tolerance used in two ways. AdjustBackLight accepts when |measured - target| / 100 is at
        /// most 0.01, which is a difference of up to 1. LuminanceCalibration compares the
        /// measurement with the input divided by 100, so an input of 25000 is treated as 250 with a
        /// tolerance of 0.01.
        /// </summary>
        private readonly float luminanceMargin = 0.01f;
        /// <summary>
        /// Upper limit on the number of set-and-measure rounds in AdjustBackLight's search loop.
        /// </summary>
        private int backLightAdjustCount = 10;
        /// <summary>
        /// Position in calibMeasureMents of PostGammaMeasurement's first entry (pattern 1), or -1
        /// until that method runs. MeasureMatrixPattern finds the earlier measurement of pattern i
        /// at this index + i - 1.
        /// </summary>
        private int postGammaMeasurementIndex = -1;
        /// <summary>
        /// Rows of Lv, x and y. Rows 0, 1 and 2 come from patterns 1, 4 and 3 in
        /// PostGammaMeasurement; row 3 comes from pattern 5 in MeasureMatrixPattern.
        /// </summary>
        private float[,] panelxy = new float[4, 3];
        /// <summary>
        /// Luminance pair handed to rtdSetMinMaxLv. Element [0] is pattern 2's Lv from
        /// PostGammaMeasurement, and [1] is pattern 5's Lv from MeasureMatrixPattern.
        /// </summary>
        private float[] EotfLv = new float[2];

        /// <summary>
        /// Number of hubs reported by DetectUsbHub. It sizes _devArray and bounds the serial number
        /// search.
        /// </summary>
        private int HubDeviceCount;

        /// <summary>
        /// Milliseconds slept before each calibration-packet write and again between that write and
        /// the first reply poll. Each private SendAndRead attempt therefore waits at least 600 ms
        /// before reading.
        /// </summary>
        const int realtekCommandDelay = 300;

        /// <summary>
        /// Only sets the logger and an empty measurement list; no hub is opened until Initialize
        /// runs.
        /// </summary>
        public GLRealtekCommandHelper(ILogger logger)
        {
            Logger = logger;
            calibMeasureMents = new List<Lvxy>();
        }

        /// <summary>
        /// Vendor IN control transfer on hub hubIndex; in USB terms, bmRequest 0xC0 means
        /// device-to-host, vendor type, device recipient. On .NET Framework the
        /// HandleProcessCorruptedStateExceptions attribute lets this and the other marked catch
        /// blocks see access violations. Any exception from the SDK call becomes
        /// ErrorCodeFunctionFailed, and result is true only for ErrorCodeOk.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private static void SendUsbHubPacket(uint hubIndex, byte[] buffer, int dataLen, out bool result, out GLHubAPICommandResult commandResult)
        {
            // wLength tells the hub how many bytes to return into buffer; CommandDataIn passes the
            // full 64 bytes of RxPacket.
            UsbSetupPacket packet = new()
            {
                bmRequest = 0xc0,
                bRequest = 0x7f,
                wValue = 1,
                wIndex = 0x00,
                wLength = Convert.ToUInt16(dataLen),
            };
            try
            {
                // An out-of-range hubIndex throws here and is caught below, so a bad index shows
                // up as a failed transfer rather than as an exception.
                commandResult = GLHubCommandsAPI.SendControlPipe(ref _devArray[hubIndex], packet, buffer);
            }
            catch
            {
                commandResult = GLHubAPICommandResult.ErrorCodeFunctionFailed;
            }

            result = (commandResult == GLHubAPICommandResult.ErrorCodeOk);

        }
        /// <summary>
        /// Reads dataLen bytes from the hub into buffer and reports only success or failure,
        /// discarding the SDK result code. Inside this class, ReadReply is its caller.
        /// </summary>
        public bool CommandDataIn(uint hubIndex, byte[] buffer, int dataLen)
        {
            var result = false;
            try
            {   
                 SendUsbHubPacket(hubIndex, buffer, dataLen, out result, out _);
                 return result;

            }
            catch (ArgumentOutOfRangeException)
            {
                result = false;
            }
            catch (OutOfMemoryException)
            {
                result = false;
            }
            return result;

        }


        /// <summary>
        /// Vendor OUT control transfer (bmRequest 0x40: host-to-device, vendor, device) carrying
        /// the whole short frame built by SendCommand. Every exception is logged and turned into
        /// false, so callers only ever see a boolean.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool CommandDataOut(uint hubIndex, byte[] buffer, int dataLen)
        {
            var result = false;
            
            try
            {
                UsbSetupPacket packet = new()
                {
                    bmRequest = 0x40,
                    bRequest = 0x7c,
                    wValue = 0,
                    wIndex = 0x00,
                    wLength = Convert.ToUInt16(dataLen),
                };
                // Only ErrorCodeOk counts as success; any other SDK code comes back as false,
                // without a log line.
                result = (GLHubCommandsAPI.SendControlPipe(ref _devArray[hubIndex], packet, buffer) == GLHubAPICommandResult.ErrorCodeOk);
                return result;
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger?.LogException(e);
                result = false;
            }
            catch (OutOfMemoryException e)
            {
                Logger?.LogException(e);
                result = false;
            }
            catch (AccessViolationException e)
            {
                Logger?.LogException(e);
                result = false;
            }
            catch (Exception e)
            {
                Logger?.LogException(e);
                result = false;
            }
            return result;

        }

        /// <summary>
        /// Reads the active color space name through the short-frame path. It sends a 7-byte read
        /// frame with selector 0xE0 and sub-code 5, then decodes the first 28 payload bytes of
        /// RxPacket.
        /// </summary>
        public Common.Status GetColorSpaceName(ref string csName)
        {
            int index = PayloadStart;
            // CreateTxBuffer(7, 0xF1) gives {0x6E, 0x51, 0, 0xF1, 0, 0, 0}. After the next two
            // lines, SendCommand sets byte 2 to 0x80 + 3 = 0x83 and byte 6 to the XOR of bytes
            // 0–5.
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[index++] = 0xE0;
            buffer[index] = 5;
            var status = SendAndRead(buffer, CommandDelayMs);
            if(status != Common.Status.Success)
            {
                return Common.Status.Failure;
            }

            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later. Trailing spaces and NULs left in the fixed 28-byte field are trimmed
            // off.
            var nullCharacters = new char[] { ' ', '\0' };
            csName = Encoding.Default.GetString(RxPacket, 0, CsNameReadLength).TrimEnd(nullCharacters);
            return Common.Status.Success;
        }

        /// <summary>
        /// Same read frame with sub-code 3; the gamma comes from the first payload byte through
        /// CalibrationHelper.GammaToDouble.
        /// </summary>
        public Common.Status GetGammaValue(ref double gamma)
        {
            int index = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[index++] = 0xE0;
            buffer[index] = 3;
            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Common.Status.Success)
            {
                return Common.Status.Failure;
            }

            gamma = CalibrationHelper.GammaToDouble(RxPacket[0]);
            return Common.Status.Success;
        }

        /// <summary>
        /// Uses the calibration path: CreatePacketBuffer frames the 5-byte command, and the 40-byte
        /// reply must carry status 0 at index 3.
        /// </summary>
        public Common.Status GetModelName(ref string modelName)
        {
            modelName = string.Empty;
            var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x50, 0x02 });
           
            var result = SendAndRead(buffer, out var reportData);
            if (result != Common.Status.Success)
            {
                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:GetModelName: Failed ");
              
                return Common.Status.Failure;
            }
            // Name bytes start at reply index 5 and run up to the first zero byte, or to the end
            // of the 40-byte reply if there is none.
            modelName = System.Text.Encoding.Default.GetString(reportData.Skip(5).TakeWhile(b => b != 0).ToArray());

            return Common.Status.Success;
        }

        /// <summary>
        /// Same command family as GetModelName, with 0x03 as the last byte; the count is one byte
        /// at reply index 6. The parameter shadows the presetCount field, which stays untouched.
        /// </summary>
        public Common.Status GetPresetCount(ref int presetCount)
        {
            var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x50, 0x03 });
            var result = SendAndRead(buffer, out var reportData);

            if (result != Common.Status.Success)
            {

                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:GetModelName: Failed ");

                return Common.Status.Failure;
            }
            presetCount = reportData[6];

            return Common.Status.Success;
        }

        /// <summary>
        /// Sub-code 8; the luminance is built from payload bytes 0 and 1 by
        /// CalibrationHelper.BytesToInt.
        /// </summary>
        public Common.Status GetTargetLuminance(ref int luminance)
        {
            int index = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[index++] = 0xE0;
            buffer[index] = 8;
            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Common.Status.Success)
            {
                return Common.Status.Failure;
            }

            luminance = CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
            return Common.Status.Success;
        }

        /// <summary>
        /// Sub-code 2; wx and wy come from payload byte pairs 0–1 and 2–3 through
        /// CalibrationHelper.PrimaryToDouble.
        /// </summary>
        public Common.Status GetWhitePointXY(ref double wx, ref double wy)
        {
            int index = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[index++] = 0xE0;
            buffer[index] = 2;
            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Common.Status.Success)
            {
                return Common.Status.Failure;
            }

            // Payload already begins at RxPacket[0] because ReadReply dropped the header.
            index = 0;
            wx = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            wy = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            return Common.Status.Success;
        }

        /// <summary>
        /// Sub-code 4. Six two-byte values occupy payload bytes 0–11, in the order red x, red y,
        /// green x, green y, blue x, blue y.
        /// </summary>
        public Common.Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by)
        {
            int index = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[index++] = 0xE0;
            buffer[index] = 4;
            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Common.Status.Success)
            {
                return Common.Status.Failure;
            }

            index = 0;
            rx = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            ry = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            gx = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            gy = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            bx = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            index++; index++;
            by = CalibrationHelper.PrimaryToDouble(RxPacket[index], RxPacket[index + 1]);
            return Common.Status.Success;
        }

        /// <summary>
        /// Loads the hub SDK, lists the attached hubs, and looks for the one whose reported serial
        /// equals SerialNumber. It returns true only when that match is found, and leaves HubIndex
        /// on that hub. If no hub is found or detection fails, the SDK is uninitialized again and
        /// false is returned. Exceptions are logged and give false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool Initialize(string SerialNumber, out bool snMatch)
        {
            var status = false;
            snMatch = false;
            try
            {
                GLHubCommandsAPI.SDKVersion();

                GLHubCommandsAPI.UsbSelectiveSuspend(false);
                GLHubCommandsAPI.InitialzeSDK();
                // DetectUsbHub both reports errors and fills HubDeviceCount; a count of zero or
                // less is treated like an error.
                if (GLHubCommandsAPI.DetectUsbHub(out HubDeviceCount) != GLHubAPICommandResult.ErrorCodeOk || HubDeviceCount <= 0)
                {
                    GLHubCommandsAPI.UninitialzeSDK();
                    Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper: Initialize: Failed !");
                    return false;

                }
                // Replaces the static list for all instances, sized to the detected count.
                _devArray = new UsbDeviceInfo[HubDeviceCount];

                // Pinned so the garbage collector cannot move the array while GetUsbHubList writes
                // device records through the raw address p.
                var h = System.Runtime.InteropServices.GCHandle.Alloc(_devArray, System.Runtime.InteropServices.GCHandleType.Pinned);

                var p = h.AddrOfPinnedObject();
                try
                {
                    // The serial number search runs only after the device list has been filled;
                    // otherwise status stays false.
                    if (GLHubCommandsAPI.GetUsbHubList(p, HubDeviceCount) == GLHubAPICommandResult.ErrorCodeOk)
                    {
                        // CheckSerialNumber sends a serial query to each hub in turn, so this step
                        // already makes calibration-path transfers.
                        status=CheckSerialNumber(SerialNumber);
                    }

                    // Releases the pin once the list has been read and the serial number checked.
                    h.Free();
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }
            return status;
        }
        /// <summary>
        /// Reads one 64-byte reply into RxPacket and shifts it left by SkipHdrSize, so raw bytes
        /// [h0, h1, h2, p0, p1, …] become [p0, p1, …, 0, 0, 0]. The shift and the 500 ms pause
        /// happen even when the read fails; RxPacket then holds zeros.
        /// </summary>
        public Common.Status ReadReply()
        {
            Common.Status status = Common.Status.Failure;
            // Cleared first so that a short or failed read cannot leave bytes from an earlier
            // reply.
            System.Array.Clear(RxPacket, 0, RxPacket.Length);
            if (CommandDataIn(HubIndex, RxPacket, MaxRxSize))
                status = Common.Status.Success;
          
            var removeHeader = RxPacket.Skip(SkipHdrSize).ToArray();
            System.Array.Clear(RxPacket, 0, RxPacket.Length);
            removeHeader.CopyTo(RxPacket, 0);
            Thread.Sleep(CommandDelayMs);

            return status;
        }

        /// <summary>
        /// Starts a short frame of Size bytes, with the two fixed bytes and the command at index 3.
        /// Byte 2 and the last byte stay zero until SendCommand fills in the length and checksum,
        /// and the caller writes the payload from PayloadStart.
        /// </summary>
        protected byte[] CreateTxBuffer(int Size, byte command)
        {
            var buffer = new byte[Size];
            buffer[0] = 0x6E;
            buffer[1] = 0x51;
            buffer[3] = command;
            return buffer;
        }

        /// <summary>
        /// Switches the scaler to a preset with an 8-byte write frame: selector 0xE0, sub-code 1
        /// and the preset at index 6. It then waits CsSwitchDelay. No reply is read, so success
        /// only means the write transfer went through.
        /// </summary>
        public Common.Status SetColorSpace(int preset)
        {
            presetCount = preset;
            // Clamps to 0..6, so -2 is sent as 0 and 9 as 6; Convert.ToByte therefore cannot
            // overflow.
            if (preset < 0)
            {
                preset = 0;
            }
            else if (preset > maxPresetCount)
            {
                preset = maxPresetCount;
            }

            var index = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandWrite);
            buffer[index++] = 0xE0;
            buffer[index++] = 1;
            buffer[index] = Convert.ToByte(preset);

            if (!SendCommand(buffer, CsSwitchDelay))
            {
                return Common.Status.Failure;
            }

            return Common.Status.Success;
        }

        /// <summary>
        /// The calibration-path transaction. It frames the command once, then makes up to six
        /// sends: each writes, waits 300 ms, and polls replies until one reads OK with status byte
        /// 0 at index 3. verifyRetryCount is not reset between sends, so the first send gets up to
        /// six polls and each later send one poll. A failed write returns Failure at once. With
        /// verifyResponse false, the first reply is returned as Success without checking.
        /// </summary>
        private Common.Status SendAndRead(byte[] command, out byte[] readData,bool verifyResponse = true)
        {
            int sendAndReadRetryCount = 0;
            var numberOfretries = 6;
            // Each poll asks for 40 bytes, so callers can index reply bytes 0–39.
            var rxSize = 40;
            var verifyRetryCount = 0;
            var verifyDelay = CommandDelayMs;
            var readStatus = GLHubAPICommandResult.ErrorCodeFunctionFailed;
            // Stays 40 zero bytes if the first write fails, so a caller that indexes it after a
            // Failure reads zeros.
            readData = new byte[rxSize];

            try
            {
                // Framed once, outside the loop, so every resend repeats identical bytes.
                var buffer = CreatePacketBuffer(command);
                while (sendAndReadRetryCount < numberOfretries)
                {
                    var result = SendCommand(buffer);
                    
                    
                    // A failed write is not retried; the method leaves at once.
                    if (result != GLHubAPICommandResult.ErrorCodeOk)
                    {
                        Logger.WriteLog(EventLevel.Warning, string.Format("RealtekGLHubCommandHelper:SendAndRead: SendCommand failed {0}", result));
                        return Common.Status.Failure;
                    }
                    Thread.Sleep(realtekCommandDelay);

                    do
                    {
                        var status = ReadCommand(rxSize, out readData);
                        readStatus = status;

                        // DllAuthorization uses this for its key write, where the reply status is
                        // not checked.
                        if (verifyResponse == false)
                        {
                            return Common.Status.Success;
                        }
                        // Status 0 at reply index 3 means the command was accepted; the switch
                        // below names codes 1 to 4.
                        if ((status == GLHubAPICommandResult.ErrorCodeOk && readData[3] == 0))
                        {
                            break;
                        }

                        // 500 ms between polls while the scaler reports a nonzero status or the
                        // read failed.
                        Thread.Sleep(verifyDelay);
                        verifyRetryCount++;
                    } while (verifyRetryCount < numberOfretries);

                    // Ends the send loop once a poll has succeeded; otherwise the status code is
                    // logged and the command is sent again.
                    if (readStatus == GLHubAPICommandResult.ErrorCodeOk && readData[3] == 0)
                    {
                        break;
                    }
                    // extract response code;
                    switch (readData[3]) // response status
                    {
                        case 1: // D.R1 "FW Command NOT Support！"
                            Logger.WriteLog(EventLevel.Error, "FW Command NOT Support!");
                            break;
                        case 2: // D.R2 "FW Erase Error！"
                            Logger.WriteLog(EventLevel.Error, "FW Erase Error!");
                            break;
                        case 3: // D.R3 "Checksum Error！"
                            Logger.WriteLog(EventLevel.Error, "Checksum Error!");
                            break;
                        case 4:
                            Logger.WriteLog(EventLevel.Error, "Calibration Table Unready! Please Do Calibration First!");
                            break;
                    }
                    // Codes other than 1 to 4 are resent without a log line.
                    sendAndReadRetryCount++;
                }
                // Success needs the last USB read to succeed and its reply status byte to be zero.
                if (readStatus != GLHubAPICommandResult.ErrorCodeOk || readData[3] != 0)
                {
                    return Common.Status.Failure;
                }
                else
                {
                    return Common.Status.Success;
                }


            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }
            return Common.Status.Failure;
        }

        /// <summary>
        /// Vendor IN transfer for the calibration path. It asks the selected hub for dataLength
        /// bytes into a new array, which replaces the caller's reply buffer. Exceptions are logged
        /// and returned as ErrorCodeFunctionFailed, leaving readData as zeros.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private GLHubAPICommandResult ReadCommand(int dataLength, out byte[] readData)
        {
            readData = new byte[dataLength];
            try
            {
                UsbSetupPacket packet = new()
                {
                    bmRequest = 0xc0,
                    bRequest = 0xaa,
                    wValue = 0x616E,
                    wIndex = 0x00,
                    wLength = Convert.ToUInt16(dataLength),
                };
                System.Array.Clear(readData, 0, readData.Length);
                return GLHubCommandsAPI.SendControlPipe(ref _devArray[HubIndex], packet, readData);


            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }
            return GLHubAPICommandResult.ErrorCodeFunctionFailed;
        }

        /// <summary>
        /// Writes one framed calibration packet to the selected hub after a fixed 300 ms pause,
        /// using a vendor OUT request whose length is the whole packet. Exceptions are logged and
        /// become ErrorCodeFunctionFailed, which makes SendAndRead stop without retrying.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private GLHubAPICommandResult SendCommand(byte[] buffer)
        {
            try
            {
                //Optimize: DTD - delay create for stability
                Thread.Sleep(realtekCommandDelay);
                UsbSetupPacket packet = new()
                {
                    bmRequest = 0x40,
                    bRequest = 0xab,
                    wValue = 0x616E,
                    wIndex = 0x00,
                    wLength = Convert.ToUInt16(buffer.Length),
                };
                return GLHubCommandsAPI.SendControlPipe(ref _devArray[HubIndex], packet, buffer);

            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger?.LogException(e);
            }
            catch (OutOfMemoryException e)
            {
                Logger?.LogException(e);
            }
            catch (AccessViolationException e)
            {
                Logger?.LogException(e);
            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }

            return GLHubAPICommandResult.ErrorCodeFunctionFailed;
        }
        /// <summary>
        /// Frames a calibration command as [0x80 | length][command bytes][check byte]. For example,
        /// {0x03, 0xF9, 0xF1, 0x50, 0x02} (5 bytes) becomes a 7-byte packet that starts with 0x85
        /// and has its check byte at index 6.
        /// </summary>
        private byte[] CreatePacketBuffer(byte[] cmd)
        {
            var index = 0;
            byte[] buffer = new byte[cmd.Length + 2];
            buffer[index] = (byte)(fixedData | cmd.Length);
            foreach (var item in cmd)
            {
                buffer[++index] = item;
            }
            // C# evaluates the left-hand element access first, so ++index moves to the last slot
            // (6 in the example). Only then is index - 1 (5, the command length) passed to
            // CheckSumMode.
            buffer[++index] = RealtekScalarCalibParams.CheckSumMode(buffer, index - 1);

            return buffer;

        }

        /// <summary>
        /// Closes the selected hub's pipe if Initialize filled a device list, then uninitializes
        /// the SDK; errors are only logged. _devArray itself is left as it is.
        /// </summary>
        [ HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void GLHubCloseDevice()
        {
            try
            {
                if(_devArray.Any())
                {
                    GLHubCommandsAPI.CloseControlPipe(_devArray[HubIndex]);
                    
                }
                GLHubCommandsAPI.UninitialzeSDK();
            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }
        }

        /// <summary>
        /// Sends the command to DDC and Reads the reply
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public Common.Status SendAndRead(byte[] buffer, int delay = CommandDelayMs)
        {            
            // Short-frame exchange. SendCommand writes buffer with its length byte and checksum
            // and waits delay, then ReadReply reads the reply into RxPacket for the caller to
            // parse. A failed write returns Failure without reading.
            int sendAndReadRetries = 0;
            const int maxSendAndReadRetryCount = 3;
            try
            {

                while (sendAndReadRetries < maxSendAndReadRetryCount)
                {
                    bool retVal = SendCommand(buffer,delay);
                    if (!retVal)
                        return Common.Status.Failure;
                    Common.Status status = ReadReply();
                    if (status == Common.Status.Success)
                        return status;

                    else
                    {
                        if (Common.Status.Failure == status)
                            return status;                        
                    }

                }
            }
            catch (Exception e)
            {
                Logger?.LogException(e);
            }


            return Common.Status.Failure;
        }
        /// <summary>
        /// XOR of the first len bytes; for example, 0x6E ^ 0x51 = 0x3F. SendCommand stores the
        /// result in the frame's last byte.
        /// </summary>
        private static byte CheckSum(byte[] buffer, int len)
        {
            byte ck = 0;
            for (int i = 0; i < len; i++)
                ck ^= buffer[i];
            return ck;
        }
        /// <summary>
        /// Completes and sends a short frame in place. Byte 2 becomes 0x80 plus the length minus 4
        /// (0x83 for a 7-byte buffer, 0x84 for 8 bytes), and the last byte becomes the XOR of all
        /// the others. The caller's array is modified. The delay is slept after the write whether
        /// or not it succeeded.
        /// </summary>
        public bool SendCommand(byte[] buffer, int delay = CommandDelayMs)
        {
            // A null buffer is rejected before the indexing below could throw.
            if (buffer == null)
                return false;

            buffer[2] = (byte)(0x80 + (buffer.Length - 4));
            buffer[buffer.Length - 1] = CheckSum(buffer, (buffer.Length - 1));
            var retVal = CommandDataOut(HubIndex, buffer, buffer.Length);
            Thread.Sleep(delay);
            return retVal;
        }

        /// <summary>
        /// Gets the report data.
        /// </summary>
        /// <param name="presetIndex">Preset index.</param>
        /// <param name="result">Result.</param>
        public Common.Status GetReportData(byte presetIndex, out ICalibrationReportData result)
        {
            // Builds a report for one preset. It asks for the counts and category names, then
            // fetches each pattern's name, DeltaE2000, sRGB and XYZ values, adding EOTF data in
            // the grayscale category. Each query is a separate private SendAndRead exchange. When
            // it returns, it returns Success; if the count query failed, result keeps its defaults
            // and PatternData is not set.
            result = new CalibrationReportData();
            if (GetPatternAndCategoryCount(presetIndex, out var patternCount, out var categoryCount))
            {
                // One query per category, giving name → pattern count; the pattern loop below runs
                // item.Value times for each category.
                var categoryInformation = GetCategoryInformationList(presetIndex, categoryCount);
                var patternList = new List<PatternData>();
                result.GamutIndex = GetGamutIndex(presetIndex);
                // The category number sent to the scaler is the loop position, counted alongside
                // the dictionary entries.
                var categorycount = 0;
                foreach (var item in categoryInformation)
                {
                    for (int patternCountindex = 0; patternCountindex < item.Value; patternCountindex++)
                    {
                        var patternName = GetPatternName(presetIndex, categorycount, patternCountindex);
                        var deltaE = GetPatternDeltaE2000(presetIndex, categorycount, patternCountindex);
                        var sRGBPatternData = GetsRGBPatternData(presetIndex, (byte)categorycount, patternCountindex);

                        var patternData = new PatternData
                        {
                            CategoryName = item.Key,
                            PatternName = patternName,
                            PatternValue = deltaE,
                            SRGBPatternData = sRGBPatternData,
                            XYZPatternData = (XYZPatternData)GetXYZPatternData(presetIndex, (byte)categorycount, patternCountindex)
                        };

                        // Names arrive as fixed-width ASCII padded with NULs, so the NULs are
                        // removed before comparing; ToLower uses the current culture.
                        if (item.Key.Replace("\0", "").ToLower().Equals(GrayScale))
                        {
                            patternData.EOTFPatternData = (EOTFPatternData)GetEOTFPatternData(presetIndex, (byte)categorycount, patternCountindex);
                            // Normalizes the pattern's red component, so 128 gives 128 / 255 ≈
                            // 0.502.
                            patternData.EOTFPatternData.NormalizedGrayValue = sRGBPatternData[0] / (float)255.0;
                        }
                        patternList.Add(patternData);
                    }
                    categorycount++;
                }
                result.PatternData = patternList;
            }

            return Common.Status.Success;
        }

        /// <summary>
        /// Gets the preset information data.
        /// </summary>
        /// <param name="result">Result Dictiionary of PresetInformation lookupTable</param>
        /// <returns></returns>
        public Common.Status GetPresetInformationData(out Dictionary<int, string> result)
        {
            // Reads the preset count from payload[5], then queries one name per preset index.
            // Presets whose name query fails are left out of result. Whenever the method returns,
            // it returns Success.
            result = new Dictionary<int, string>();
            if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.FactoryPresetCountCommand), out var payload) == Common.Status.Success)
            {
                var count = payload[5];
                for (int presetIndex = 0; presetIndex < count; presetIndex++)
                {
                    if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.PresetName, new byte[] { (byte)presetIndex }), out var modelPayLaod) == Common.Status.Success)
                    {
                        var data = reportDataParser.GetByteValue(modelPayLaod, 1, 5);
                        // Trailing NUL padding is trimmed from the ASCII name.
                        var modelName = Encoding.ASCII.GetString(data.ToArray()).TrimEnd('\0');
                        result.Add(presetIndex, modelName);
                    }
                }
            }

            return Common.Status.Success;
        }

        /// <summary>
        /// Returns true whenever the query itself succeeded. The counts stay 0 unless the payload
        /// slice is exactly 2 bytes, with byte 0 as the pattern count and byte 1 as the category
        /// count.
        /// </summary>
        private bool GetPatternAndCategoryCount(byte presetIndex, out int patternCount, out int categoryCount)
        {
            categoryCount = 0;
            patternCount = 0;
            if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.PatternAndCategoryCount, new byte[] { presetIndex }), out var payload) == Common.Status.Success)
            {
                var data = reportDataParser.GetByteValue(payload, 1, 5);
                if (data != null && data.Length == 2)
                {
                    patternCount = data[0];
                    categoryCount = data[1];
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Queries categories 0..categoryCount-1 for a preset. Byte 0 of each slice is the pattern
        /// count and the rest is the ASCII name; failed queries are skipped. Dictionary.Add throws
        /// ArgumentException if two categories return the same name, and nothing here catches it.
        /// </summary>
        private Dictionary<string, int> GetCategoryInformationList(byte presetIndex, int categoryCount)
        {
            var categoryList = new Dictionary<string, int>();
            for (int categoryIndex = 0; categoryIndex < categoryCount; categoryIndex++)
            {
                //index1 = category number, index2 = pattern and category index value
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.CategoryInformation, new byte[] { presetIndex, (byte)categoryIndex }), out var payload) == Common.Status.Success)
                {
                    var data = reportDataParser.GetByteValue(payload, 1, 5);
                    var count = (int)data[0];
                    var categoryName = Encoding.ASCII.GetString(data.Skip(1).ToArray());
                    categoryList.Add(categoryName, count);
                }
            }
            return categoryList;
        }

        /// <summary>
        /// Returns the pattern's ASCII name, or an empty string when the query fails.
        /// </summary>
        private string GetPatternName(byte presetIndex, int categoryIndex, int patternIndex)
        {
            var patternName = string.Empty;           
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.PatternName, new byte[] { presetIndex, (byte)categoryIndex, (byte)patternIndex }), out var payload) == Common.Status.Success)
                {
                    patternName = reportDataParser.GetASCIIDataString(payload, 1, 5);
                }          

            return patternName;
        }

        /// <summary>
        /// The value arrives as two bytes, the whole part and the hundredths, so bytes 2 and 35
        /// give 2.35. 0.0 is returned when the query fails.
        /// </summary>
        private double GetPatternDeltaE2000(byte presetIndex, int categoryIndex, int patternIndex)
        {
            double value = 0.00d;
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.DeltaE2000, new byte[] { presetIndex, (byte)categoryIndex, (byte)patternIndex }), out var payload) == Common.Status.Success)
                {
                    var deltaEData = reportDataParser.GetByteValue(payload, 1, 5);
                    value = deltaEData[0] + (deltaEData[1] / 100.0);
                }           
            return value;
        }

        /// <summary>
        /// Three bytes, one per channel, each 0–255; all zero when the query fails.
        /// </summary>
        private int[] GetsRGBPatternData(byte presetIndex, byte categoryIndex, int patternIndex)
        {
            var result = new int[3];
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.sRGBPatternData, new byte[] { presetIndex, categoryIndex, (byte)patternIndex }), out var payload) == Common.Status.Success)
                {
                    var data = reportDataParser.GetByteValue(payload, 1, 5);
                    result[0] = Convert.ToInt32(data[0]);
                    result[1] = Convert.ToInt32(data[1]);
                    result[2] = Convert.ToInt32(data[2]);
                }
            
            return result;
        }

        /// <summary>
        /// Three 4-byte floats packed back to back (X at 0, Y at 4, Z at 8); BitConverter reads
        /// them in the machine's byte order. A failed query returns a zero-valued object.
        /// </summary>
        private IXYZPatternData GetXYZPatternData(byte presetIndex, byte categoryIndex, int patternIndex)
        {
            IXYZPatternData data = new XYZPatternData();
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.XYZPatternData, new byte[] { presetIndex, categoryIndex, (byte)patternIndex }), out var payload) == Common.Status.Success)
                {
                    var payData = reportDataParser.GetByteValue(payload, 1, 5);
                    data.XValue = BitConverter.ToSingle(payData.Take(4).ToArray(), 0);
                    data.YValue = BitConverter.ToSingle(payData.Skip(4).Take(4).ToArray(), 0);
                    data.ZValue = BitConverter.ToSingle(payData.Skip(8).Take(4).ToArray(), 0);
                }
           
            return data;
        }

        /// <summary>
        /// One 4-byte float at the start of the slice; the caller adds the normalized gray value.
        /// </summary>
        private IEOTFPatternData GetEOTFPatternData(byte presetIndex, byte categoryIndex, int patternIndex)
        {
            IEOTFPatternData data = new EOTFPatternData();
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.EOTFPatternData, new byte[] { presetIndex, categoryIndex, (byte)patternIndex }), out var payload) == Common.Status.Success)
                {
                    var payData = reportDataParser.GetByteValue(payload, 1, 5);
                    data.NormalizedLuminanceValue = BitConverter.ToSingle(payData.Take(4).ToArray(), 0);
                }
          
            return data;
        }
        /// <summary>
        /// The gamut index is payload[5], or -1 when the query fails.
        /// </summary>
        public int GetGamutIndex(int presetIndex)
        {
            var gamutIndex = -1;
                if (SendAndRead(commandBuilder.GetGenericDataCommand(Common.Enums.CommandType.Factory_Verify_Information, Common.Enums.CommandCode.GamutIndex, new byte[] { (byte)presetIndex }), out var payload) == Common.Status.Success)
                {
                    gamutIndex = payload[5];
                }

            return gamutIndex;
        }

        /// <summary>
        /// Gets the next back light incrementally until target lum is reached
        /// </summary>
        /// <param name="targetLum">Target luminance.</param>
        /// <param name="currentBackLight">Current back light.</param>
        /// <param name="currentLum">Current lum.</param>
        /// <returns></returns>
        private int GetNextBackLight(float targetLum, int currentBackLight, float currentLum)
        {
            // Picks the next backlight by linear interpolation within the bracket held in
            // backLightRange and luminanceRange. A positive currentLum first narrows the bracket,
            // keeping the end that, together with the current point, still encloses the target. If
            // the target lies outside both sub-ranges, it returns -currentBackLight, which
            // AdjustBackLight treats as a stop signal. AdjustBackLight's first call passes
            // currentLum 0, which skips narrowing.
            int backLightGuess = 0;

            Logger.WriteLog(EventLevel.Informational, $"GetNextBackLight: targetLv: {targetLum}, currentBL: {currentBackLight}, currentLv: {currentLum}, rangeLv: {luminanceRange[0]}, {luminanceRange[1]}, rangeBL: {backLightRange[0]}, {backLightRange[1]}");
            if (currentLum > 0)
            {
                // (t - c)·(t - r0) < 0 means the target lies strictly between the current
                // luminance and end 0, so end 1 takes the current point. Example: target 155,
                // current 160 at backlight 127, ends 300 and 10. Here (−5)(−145) > 0 fails, while
                // (−5)(145) < 0 passes the next test, so end 0 becomes (127, 160).
                if ((targetLum - currentLum) * (targetLum - luminanceRange[0]) < 0)
                {
                    luminanceRange[1] = currentLum;
                    backLightRange[1] = currentBackLight;
                    Logger.WriteLog(EventLevel.Informational, $"case1:  LumRange: {luminanceRange[0]}, {luminanceRange[1]}, rangeBL: {backLightRange[0]}, {backLightRange[1]}");
                }
                else if ((targetLum - currentLum) * (targetLum - luminanceRange[1]) < 0)
                {
                    luminanceRange[0] = currentLum;
                    backLightRange[0] = currentBackLight;
                    Logger.WriteLog(EventLevel.Informational, $"case2:  LumRange: {luminanceRange[0]}, {luminanceRange[1]}, rangeBL: {backLightRange[0]}, {backLightRange[1]}");
                }
                else // abnormal value, need to restart the calibration
                {
                    Logger.WriteLog(EventLevel.Warning, "more than max backlight");
                    return -1 * currentBackLight; // negative value indicates abnormal value. need to check initial back light setting.
                }
            }

            // Solves the line through the two bracket points for the target, assuming luminance
            // rises with backlight. With bracket BL {255, 0} and Lv {300, 10}, target 155 gives
            // 255 − 255·(300 − 155)/290 = 127.5, cast to 127. With {127, 0} and {160, 10}, it
            // gives 127 − 127·5/150 ≈ 122.8, cast to 122.
            var blMax = backLightRange[0] > backLightRange[1] ? backLightRange[0] : backLightRange[1];
            var lumMax = luminanceRange[0] > luminanceRange[1] ? luminanceRange[0] : luminanceRange[1];

            // y=ax+b
            // a = (yMax − yMin) / (xMax − xMin)
            // x=(y − b) /a
            // x = - (yMax − y)/a + xMax
            backLightGuess = (int)(blMax - Math.Abs(backLightRange[0] - backLightRange[1]) * (lumMax - targetLum) / Math.Abs(luminanceRange[0] - luminanceRange[1]));
            // If the guess lands on a bracket end, interpolation has stopped moving, so the end
            // whose luminance is nearer the target is returned instead.
            if (backLightGuess == backLightRange[0] || backLightGuess == backLightRange[1])
            {
                if (Math.Abs(luminanceRange[0] - targetLum) < Math.Abs(luminanceRange[1] - targetLum))
                {
                    backLightGuess = backLightRange[0];
                }
                else
                {
                    backLightGuess = backLightRange[1];
                }
            }
            // Only the upper limit is enforced here; the caller clamps to 0..255 again.
            if (backLightGuess > 255)
                backLightGuess = 255;
            return backLightGuess;
        }

        /// <summary>
        /// Asks the scaler to compare an uploaded table's checksum with the value the native
        /// library computes. Callers pass type 0x00 from UploadPostGamma, 0x01 from
        /// PreGammaCalculation and 0x02 from CalculateMatrix. It returns true only when the
        /// exchange succeeds with status 0.
        /// </summary>
        private bool TableChecksumCheck(byte presetIndex, byte tableTypeIndex)
        {
            int index = 0;
            var command = new byte[] { 0x03, 0xf9, 0x7e, presetIndex, tableTypeIndex };
            var buffer = new byte[6];
            for (int i = 0; i < command.Length; i++)
            {
                buffer[index++] = command[i];
            }
            // The sixth byte is the expected total from rtdCalculateTotalCheckSum for that table
            // type.
            buffer[index++] = RealtekCalibrationApi.rtdCalculateTotalCheckSum(tableTypeIndex);
            var sendResult = SendAndRead(buffer, out var data);// 03F9 7E 00 d0 
            // The status byte counts only when SendAndRead succeeded.
            if (sendResult == Common.Status.Success && data[3] == 0)
            {
                Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:TableChecksumCheck Comapre Checksum success ");
                return true;
            }
            else
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:TableChecksumCheck checksum error");
                return false;
            }
        }

        /// <summary>
        /// Stores the current preset's final backlight as a big-endian 16-bit value after {0x03,
        /// 0xF9, 0x42, preset}; for example, 200 becomes 0x00, 0xC8.
        /// </summary>
        private bool SetFinalBackLight(int backLight)
        {
            var buffer = new byte[6];
            byte presetIndex = CalibrationOptions.PresetNum;
            var command = new byte[] { 0x03, 0xf9, 0x42, presetIndex };
            int index = 0;
            for (int i = 0; i < command.Length; i++)
            {
                buffer[index++] = command[i];
            }
            buffer[index++] = (byte)((backLight >> 8) & 0xff);
            buffer[index++] = (byte)(backLight & 0xff);
            if (SendAndRead(buffer, out var data) != Common.Status.Success)
            {

                return false;
            }
            return true;
        }

        /// <summary>
        /// One-byte status write; the enum value is cast to a byte, so it must fit in 0–255.
        /// </summary>
        public Common.Status SetCalibStatus(RealtekCalibrationStatus status)
        {
            var buffer = (new byte[] { 0x03, 0xF9, 0x80, (byte)status });
            if (SendAndRead(buffer, out var data) == Common.Status.Success)
                return Common.Status.Success;
            Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:SetCalibStatus: Failed ");
            return Common.Status.Failure;
        }
        /// <summary>
        /// Runs two firmware queries and fills FwInfo. In byte 5 of the first reply, bits 0–2 equal
        /// to 1 mean an 8-bit panel (any other value means 10-bit), bit 3 selects node mode 1025 or
        /// 129, and bit 4 flags HDR support. Byte 6 becomes a command length of 64 or 128, and byte
        /// 7 gives five DllAuthVersion flags. The second query returns panel width, height and a
        /// front/back byte. If either query fails, the method returns Failure with FwInfo partly
        /// filled.
        /// </summary>
        public Common.Status GetFWinfo(out RealtekScalarCalibStructs FwInfo)
        {
            var buffer = (new byte[] { 0x03, 0xF9, 0x81 });
            var info = new byte[]{7, 5};
            FwInfo = new RealtekScalarCalibStructs();
            FwInfo.DllAuthVersion = new byte[5];
            if (SendAndRead(buffer, out var data) == Common.Status.Success)
            {
                var panelByte = data[5] & 0x07;
                FwInfo.panelBit = panelByte == 1 ? 8 : 10;

                var nodeByte = (data[5] >> 3) & 0x01;
                FwInfo.nodeMode = nodeByte == 1 ? 1025 : 129;

                var hdrByte = (data[5] >> 4) & 0x01;
                FwInfo.HdrSupport = hdrByte == 0 ? false : true;

                // Command length rule: 128 or more gives 128, 64..127 gives 64, and below 64 gives
                // 128; for example, 100 gives 64.
                FwInfo.CommandLength = data[6];
                if (FwInfo.CommandLength >= 128)
                    FwInfo.CommandLength = 128;
                else if (FwInfo.CommandLength >= 64)
                    FwInfo.CommandLength = 64;
                else
                    FwInfo.CommandLength = 128;

                // The shared limit becomes the command length minus 18, so 110 or 46.
                // PreGammaCalculation closes each packet one byte short of this value.
                RealtekScalarCalibParams.CommandLength = FwInfo.CommandLength > 0 ? FwInfo.CommandLength - 18 : 128; //So need to reduce to payload count

                for (int i = 0; i < FwInfo.DllAuthVersion.Length; i++)
                {
                    // Flag i is bit i of reply byte 7, so 0x05 gives {1, 0, 1, 0, 0}.
                    FwInfo.DllAuthVersion[i] = (byte)((data[info[0]] >> i) & 0x01);
                }

            }
            else
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:GetFWinfo: Failed ");
                return Common.Status.Failure;
            }
            //read panel info
            Thread.Sleep(realtekCommandDelay);
            // Second query; the 300 ms pause before it separates the two exchanges.
            buffer = (new byte[] { 0x03, 0xF9, 0x82 });
            if (SendAndRead(buffer, out var panelData) == Common.Status.Success)
            {
                // Width and height are big-endian 16-bit values at bytes 5–6 and 7–8; for example,
                // 0x07, 0x80 is 1920.
                FwInfo.panelWidth = (ushort)((panelData[5] << 8) | panelData[6]);
                FwInfo.panelHeight = (ushort)((panelData[7] << 8) | panelData[8]);
                FwInfo.PanelFrontBack = panelData[9];
            }
            else
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:GetFWinfo: Panel info read Failed ");
                return Common.Status.Failure;
            }
            return Common.Status.Success;
        }
        /// <summary>
        /// Runs the authorization exchange only when the native library is not already authorized.
        /// The library derives a 20-byte key from dllAuthVersion, and that key is written with
        /// command 0x5F without checking the reply status. Command 0x5D then reads data that goes
        /// back to the library together with the key and the first reply. The result is whatever
        /// rtdGetAuthorization reports afterwards.
        /// </summary>
        public Common.Status DllAuthorization(byte[] dllAuthVersion)
        {

            if (RealtekCalibrationApi.rtdGetAuthorization() != 1)
            {

                var KeyData = new byte[20];
                var keyZ = new byte[] { 0x03, 0xF9, 0x5F };
                var AuthDataBuffer = new byte[] { 0x03, 0xF9, 0x5D };
                // Holds the 3 command bytes followed by the 20 key bytes.
                var ResponseBuffer = new byte[23];
                int index = 0;
                var pubKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                RealtekCalibrationApi.rtdGetAuthorizeKey(dllAuthVersion, KeyData);

                for (int i = 0; i < keyZ.Length; i++)
                {
                    ResponseBuffer[index++] = keyZ[i];
                }
                for (int i = 0; i < 20; i++)
                {
                    ResponseBuffer[index++] = KeyData[i];
                }
                var ResponseData = new byte[20];
                // With verifyResponse false, the first reply is taken as it comes, and
                // ResponseData is replaced by that 40-byte reply.
                SendAndRead(ResponseBuffer, out ResponseData, false);
                int start = 5;
                if (SendAndRead(AuthDataBuffer, out var ReadAuthData) == Common.Status.Success)
                {
                    // Reply byte 1 carries a length with its top bit set; subtracting 3 gives the
                    // number of bytes to copy from index 5. Example: 0x97 → 0x17 = 23 → 20 bytes.
                    int DataLen = (ReadAuthData[1] & 0x7f) - 3;


                    byte[] signValue = new byte[DataLen];
                    System.Array.Copy(ReadAuthData, start, signValue, 0, DataLen);

                    RealtekCalibrationApi.rtdSetAuthorizationPrivateKey(signValue, pubKey);
                    RealtekCalibrationApi.rtdCheckAuthorization(KeyData, ResponseData);
                }


            }
            // Checked again so the result also covers the case where authorization already held on
            // entry.
            if (RealtekCalibrationApi.rtdGetAuthorization() == 1)
                return Common.Status.Success;
            return Common.Status.Failure;
        }
        /// <summary>
        /// Command 0x1A with one byte: 1 to enable, 0 to disable.
        /// </summary>
        public Common.Status SetLocalDimming(bool isEnable)
        {
            var enable = isEnable ? (byte)0x01 : (byte)0x00;
            var arry = new byte[] { 0x03, 0xF9, 0x1A, enable };
            if (SendAndRead(arry, out var data) == Common.Status.Success)
                return Common.Status.Success;
            Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:EnableDisablePatternGenerator: Failed ");
            return Common.Status.Failure;
        }
        /// <summary>
        /// Three-byte command 0x02 with no argument.
        /// </summary>
        public Common.Status ResetBackLight()
        {
            var buffer = (new byte[] { 0x03, 0xF9, 0x02 });
            if (SendAndRead(buffer, out var data) == Common.Status.Success)
                return Common.Status.Success;
            Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:SetCalibStatus: Failed ");
            return Common.Status.Failure;
        }

        /// <summary>
        /// Command 0x7D for the preset in CalibrationOptions.PresetNum; success needs reply status
        /// 0.
        /// </summary>
        public Common.Status EraseFlash()
        {
            var PresetIndex = CalibrationOptions.PresetNum;
            var buffer = (new byte[] { 0x03, 0xF9, 0x7D, PresetIndex });
            if (SendAndRead(buffer, out var data) == Common.Status.Success)
            {

                return Common.Status.Success;
            }
            Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:EraseFlash: Failed ");
            return Common.Status.Failure;
        }
        /// <summary>
        /// Sends the current preset's calibration targets in one 51-byte packet. It holds command
        /// 0x40, preset, gamut index, six primaries, gamma index, color temperature index, white
        /// point, target luminance and a 10-byte name. The size fits exactly when each float
        /// converts to 4 bytes (5 + 24 + 2 + 8 + 2 + 10). Any exception, such as a non-numeric
        /// BrightnessValue, is logged and gives Failure.
        /// </summary>
        public Common.Status SetCalibrationTargetParams(byte gamutIndex, byte gammaIndex, byte targetCTIndex)
        {
            //write all the primaries
            var buffer = new byte[51];
            var PSBuffer = new byte[] { 0x03, 0xF9, 0x40 };
            int index = 0;
            byte  LByteLum = 0;
            byte HByteLum = 0;
            byte[] WriteData;
            // Primary and white point targets come from the static CalibrationData, narrowed from
            // double to float.
            float[] panelGamut = { (float)CalibrationData.GamutRedXValue, (float)CalibrationData.GamutRedYValue, (float)CalibrationData.GamutGreenXValue, (float)CalibrationData.GamutGreenYValue, (float)CalibrationData.GamutBlueXValue, (float)CalibrationData.GamutBlueYValue };
            float[] wPoint = { (float)CalibrationData.WhitePointXValue, (float)CalibrationData.WhitePointYValue };
            try
            {
                for (int i = 0; i < PSBuffer.Length; i++)
                {
                    buffer[index++] = PSBuffer[i];
                }
                buffer[index++] = CalibrationOptions.PresetNum;
                buffer[index++] = gamutIndex; //0=srgb,         3-UW 4 Commercial 
                for (int i = 0; i < panelGamut.Length; i++)
                {
                    RealtekScalarCalibParams.ConvertFloatBytes(panelGamut[i], out WriteData);
                    for (int j = 0; j < WriteData.Length; j++)
                    {
                        buffer[index++] = WriteData[j];
                    }
                }
                buffer[index++] = gammaIndex;// 1-1.8, 2-2.0, 3-2.2, 4-2.4, 5-2.6, 0-sRGB
                buffer[index++] = targetCTIndex;// 2-6500K, 3-7000K, 4-7500K,  0-NULL,  1-NATIVE                        
                for (int i = 0; i < wPoint.Length; i++)
                {
                    RealtekScalarCalibParams.ConvertFloatBytes(wPoint[i], out WriteData);
                    for (int j = 0; j < WriteData.Length; j++)
                    {
                        buffer[index++] = WriteData[j];
                    }
                }
                // BrightnessValue is parsed as an integer and sent as two bytes, high byte first.
                RealtekScalarCalibParams.ConvertIntBytes(int.Parse(CalibrationData.BrightnessValue), out HByteLum, out LByteLum);
                buffer[index++] = HByteLum;
                buffer[index++] = LByteLum;                
                // Encoding.ASCII turns characters outside 0–127 into '?'. The loop below cuts the
                // name to 10 bytes or pads it with zeros.
                WriteData = System.Text.Encoding.ASCII.GetBytes(CalibrationData.PresetName);

                for (int j = 0; j < 10; j++)
                {
                    if (j < WriteData.Length)
                    {
                        buffer[index++] = WriteData[j];
                    }
                    else
                    {
                        buffer[index++] = 0;
                    }
                }
                if (SendAndRead(buffer, out var data) == Common.Status.Success)
                {
                    return Common.Status.Success;
                }
                else
                {
                    Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:SetCalibrationTargetParams: Failed ");
                    return Common.Status.Failure;
                }               
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return Common.Status.Failure;
        }

        /// <summary>
        /// Stamps the current preset with the local time and UTC offset as text, after the header
        /// {0x03, 0xF9, 0xF1, 0x41, preset, 2}. The "yyyy-MM-ddTHH:mm:sszzz" format gives 25
        /// characters, so 31 of the 33 bytes are used and the last two stay zero.
        /// </summary>
        public Common.Status SaveTime()
        {
            try
            {
                var PresetIndex = CalibrationOptions.PresetNum;
                var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x41, PresetIndex, 2 }); // DTD optimization: Size increased to 33
                var writeBuffer = new byte[33];
                var ResultData = System.DateTimeOffset.Now;
                int index = 0;
                var SaveString = ResultData.ToString("yyyy-MM-ddTHH:mm:sszzz");
                var SaveData = System.Text.Encoding.ASCII.GetBytes(SaveString);
                for (int i = 0; i < buffer.Length; i++)
                {
                    writeBuffer[index++] = buffer[i];
                }
                for (int i = 0; i < SaveData.Length; i++)
                {
                    writeBuffer[index++] = SaveData[i];
                }
                if (SendAndRead(writeBuffer, out var data) == Common.Status.Success)
                {
                    return Common.Status.Success;
                }
                else
                {
                    Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:SaveTime: Failed ");
                    return Common.Status.Failure;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return Common.Status.Success;
        }
        /// <summary>
        /// Command 0x19 with 1 to enable the scaler's pattern generator, or 0 to disable it.
        /// </summary>
        public Common.Status EnableDisablePatternGenerator(bool isEnable)
        {
            var enable = isEnable ? (byte)0x01 : (byte)0x00;
            var arry = new byte[] { 0x03, 0xF9, 0x19, enable };
            if (SendAndRead(arry, out var data) == Common.Status.Success)
            {
                return Common.Status.Success;
            }
            else
            {
                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:EnableDisablePatternGenerator: Failed ");
                return Common.Status.Failure;
            }
        }
        /// <summary>
        /// Measures pattern indices 1, 3, 4 and 5 (index 2 is skipped) and stores Lv, x and y in
        /// primaryYxy rows 0, 2, 1 and 3. Each measurement is also appended to calibMeasureMents,
        /// followed by a -1 marker when all four succeed. A failure returns false at once, without
        /// the marker.
        /// </summary>
        public bool MeasurePrimaryColors(ref float[,] primaryYxy)
        {
            int[] rgb = new int[3];
            int primaryIndex = 0;
            try
            {                
                Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:MeasurePrimaryColors: ");
                Logger.WriteLog(EventLevel.Informational, "Primary Color \t Y \t x \t y value");
                
                for (int i = 1; i <= 5; i++)
                {
                    if (i == 2)
                        continue;
                    RealtekScalarCalibParams.GetRGBColor(i, rgb);
                    var measurement = new Lvxy();
                    if (!DisplayPatternAndMeasure(rgb[0], rgb[1], rgb[2], out measurement))
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper: MeasurePrimaryColors Failed color: {rgb[0]} {rgb[1]} {rgb[2]} ");
                        return false;
                    }
                    // Row mapping: 4 → 1, 1 → 0, 3 → 2, and anything else (only 5 reaches here) →
                    // 3.
                    primaryIndex = (i == 4 ? 1 : i == 1 ? 0 : i == 3 ? 2 : 3);
                    primaryYxy[primaryIndex, 0] = measurement.Lv;
                    primaryYxy[primaryIndex, 1] = measurement.x;
                    primaryYxy[primaryIndex, 2] = measurement.y;
                    Logger.WriteLog(EventLevel.Informational, $"{rgb[0]} {rgb[1]} {rgb[2]} \t {primaryYxy[primaryIndex, 0]} \t {primaryYxy[primaryIndex, 1]} \t {primaryYxy[primaryIndex, 2]}");                    

                    calibMeasureMents.Add(measurement);
                }
                calibMeasureMents.Add(new Lvxy { Lv = -1, x = -1, y = -1 });
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Searches for the backlight that gives targetLuminance. It measures white at backlight
        /// 255 and 0 to seed the bracket, then runs up to ten rounds: GetNextBackLight guesses, and
        /// the guess is clamped to 0..255, set and measured. It stops when a guess repeats the last
        /// value tried, when the new value equals the one tried two rounds earlier, or when the
        /// reading is within 1 of the target. backlight is both the start point and the result.
        /// </summary>
        public bool AdjustBackLight(float targetLuminance, ref byte backlight)
        {
            byte maxBacklight = 255;
            byte minBacklight = 0;

            float minLuminance = 0.0f;
            float maxLuminance = 0.0f;
            float actualLuminance = 0.0f;
            int guessedBacklight = 0;
            int adjustCount = backLightAdjustCount;

            // The last two backlights tried, older first. It starts as {255, 0}, the two seed
            // settings, and is used to detect when the search repeats itself.
            byte[] backlightData = new byte[2];

            try
            {
                backlightData[0] = maxBacklight;
                backlightData[1] = minBacklight;
                if (!SetBacklight(maxBacklight))
                {
                    Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: SetBacklight max back light {maxBacklight} Failed");

                    return false;
                }
                if (!MeasureMaxLuminance(ref maxLuminance))
                {
                    Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:AdjustBackLight: MeasureMaxLuminance Failed");

                    return false;
                }


                if (!SetBacklight(minBacklight))
                {
                    Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: SetBacklight minimum back light {minBacklight} Failed");

                }
                // The luminance at backlight 0 is measured with the same white pattern as the
                // maximum.
                if (!MeasureMaxLuminance(ref minLuminance))
                {
                    Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:AdjustBackLight: MeasureMaxLuminance Failed");

                    return false;
                }

                //update backlight and luminance range 
                backLightRange[0] = maxBacklight;
                // Seed bracket: end 0 is (255, luminance at 255) and end 1 is (0, luminance at 0).
                backLightRange[1] = minBacklight;
                luminanceRange[0] = maxLuminance;
                luminanceRange[1] = minLuminance;

                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:AdjustBackLight: Luminance range {maxLuminance} : {minLuminance}");
                do
                {
                    // actualLuminance is 0 on the first pass, so GetNextBackLight interpolates
                    // without narrowing the bracket.
                    guessedBacklight = GetNextBackLight(targetLuminance, backlight, actualLuminance);
                    Logger.WriteLog(EventLevel.Informational, $"AdjustBackLight: new backlight {backlightData[0]} , {backlightData[1]}  => {backlight}");

                    // A negative guess means the measured point fell outside the bracket. The
                    // backlight is set to its absolute value, measured once, and returned as the
                    // result.
                    if (guessedBacklight < 0)// abnormal value, need to restart the calibration.
                    {
                        backlight = (byte)RealtekScalarCalibParams.Clamp<int>(Math.Abs(guessedBacklight), 255, 0);
                        if (!SetBacklight(backlight))
                        {
                            Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: SetBacklight {backlight} Failed");

                            return false;
                        }

                        if (!MeasureMaxLuminance(ref actualLuminance))
                        {
                            Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: MeasureMaxLuminance {actualLuminance} Failed");

                            return false;
                        }
                        Logger.WriteLog(EventLevel.Informational, $"Final backlight: {backlight} ,luminance {actualLuminance}");
                        return true;
                    }
                    backlight = (byte)RealtekScalarCalibParams.Clamp<int>(guessedBacklight, 255, 0);
                    
                    // Equal to the previous try, so another round would only measure the same
                    // point again.
                    if (backlight == backlightData[1])
                    {
                        Logger.WriteLog(EventLevel.Informational, $"Final backlight: {backlight} ,luminance {actualLuminance}");

                        return true;
                    }
                    if (!SetBacklight(backlight))
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: SetBacklight {backlight} Failed");

                        return false;
                    }
                    if (!MeasureMaxLuminance(ref actualLuminance))
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:AdjustBackLight: MeasureMaxLuminance {actualLuminance} Failed");

                        return false;
                    }
                    // Stops when the search oscillates between two values or the reading is close
                    // enough; |actual - target| / 100 ≤ 0.01 accepts a difference of up to 1.
                    if (backlight == backlightData[0] || Math.Abs(actualLuminance - targetLuminance) / 100 <= luminanceMargin)
                    {
                        Logger.WriteLog(EventLevel.Informational, $"Final backlight: {backlight} ,luminance {actualLuminance}");
                        return true;
                    }


                    // Shifts the history so [0] holds the try before last and [1] the try just
                    // made.
                    backlightData[0] = backlightData[1];
                    backlightData[1] = backlight;
                } while (--adjustCount > 0);

            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
            // Reached only when all ten rounds finish without a stop condition; the last backlight
            // tried is kept.
            initBackLight = backlight;
            Logger.WriteLog(EventLevel.Informational, $"Final backlight: {backlight} ,luminance {actualLuminance}");
            return true;
        }
        /// <summary>
        /// Sets the live backlight as a big-endian 16-bit value in bytes 3 and 4 of command 0x43.
        /// For example, 300 is sent as 0x01, 0x2C, though initBackLight keeps only the low byte.
        /// </summary>
        public bool SetBacklight(int backlight)
        {

            var buffer = (new byte[] { 0x03, 0xF9, 0x43, 0x00, 0x00 });
            buffer[3] = (byte)((backlight >> 8) & 0xff);
            buffer[4] = (byte)(backlight & 0xff);
            if (SendAndRead(buffer, out var data) != Common.Status.Success)
            {
                return false;
            }

            initBackLight = (byte)backlight;
            return true;
        }

        /// <summary>
        /// Measures patterns 1 through grayPattern.Length + 3 in order. Each result goes to
        /// rtdSaveMeasureData with its index and is appended to calibMeasureMents; selected ones
        /// are also kept in panelxy and EotfLv. postGammaMeasurementIndex records where pattern 1
        /// landed, so MeasureMatrixPattern can find these entries. Example: after
        /// MeasurePrimaryColors the list holds 5 entries, so pattern 1 goes to index 5 and pattern
        /// 3 to index 7.
        /// </summary>
        public bool PostGammaMeasurement()
        {
            Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:PostGammaMeasurement");

            int[] rgb = new int[3];
            try
            {
                Logger.WriteLog(EventLevel.Informational, $"{"Color Pattern",-12}\t{"R",4}\t{"G",4}\t{"B",4}\t{"Y",8}\t{"x",8}\t{"y",8}");// DTD - Info
                
                for (int i = 1; i < RealtekScalarCalibParams.grayPattern.Length + 4; i++)//1-4 R,G,W,B,  5-11 Gray
                {
                    RealtekScalarCalibParams.GetRGBColor(i, rgb);
                    if (!DisplayPatternAndMeasure(rgb[0], rgb[1], rgb[2], out Lvxy measurement))
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper: PostGammaMeasurement Failed color: {rgb[0]} {rgb[1]} {rgb[2]} ");
                        
                        return false;
                    }

                    Logger.WriteLog(EventLevel.Informational, $"Color {(EnumPattern)i,-6}\t{rgb[0],4}\t{rgb[1],4}\t{rgb[2],4}\t{measurement.Lv,8:F4}\t{measurement.x,8:F4}\t{measurement.y,8:F4}");// DTD - Info
                    // The library receives each pattern of this sweep with the same index that
                    // GetRGBColor used to pick its color.
                    RealtekCalibrationApi.rtdSaveMeasureData(measurement, i);
                    calibMeasureMents.Add(measurement);
                    if (i == 1) //white,  post matrix, 
                    {
                        // The index of the entry just appended, so later lookups are relative to
                        // this sweep even if earlier steps added entries.
                        postGammaMeasurementIndex = calibMeasureMents.Count - 1;
                        panelxy[0, 0] = measurement.Lv;
                        panelxy[0, 1] = measurement.x;
                        panelxy[0, 2] = measurement.y;
                    }
                    else if (i == 4) //blue,  for eotf 
                    {
                        panelxy[1, 0] = measurement.Lv;
                        panelxy[1, 1] = measurement.x;
                        panelxy[1, 2] = measurement.y;
                    }
                    else if (i == 3) //black,  for eotf
                    {
                        panelxy[2, 0] = measurement.Lv;
                        panelxy[2, 1] = measurement.x;
                        panelxy[2, 2] = measurement.y;
                    }
                    else if (i == 2) //average,  for eotf
                    {
                        EotfLv[0] = measurement.Lv;//min
                    }
                }              
                // Marker closing this group; it is not added when a pattern fails.
                calibMeasureMents.Add(new Lvxy { Lv = -1, x = -1, y = -1 });
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the gamma table from the native library and uploads it in three channel sections (m
        /// = 0, 1, 2), each taking gammaCount / 3 consecutive bytes. Each packet is {0x03, 0xF9,
        /// 0x30, preset, channel, offset high, offset low, data…}, where the offset counts the
        /// channel bytes already sent. After all channels, the scaler is asked to verify table type
        /// 0x00.
        /// </summary>
        public bool UploadPostGamma()
        {
            Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:UploadPostGamma");
            // The native library fills this 8000-byte array and returns the number of table bytes,
            // which the loops below split across the three channels.
            byte[] gammaTable = new byte[8000];
            int gammaCount = 0;
            byte presetIndex = CalibrationOptions.PresetNum;
            var command = new byte[] { 0x03, 0xf9, 0x30, presetIndex };
            var buffer = new byte[128];
            int index = 0, j = 0, k = 0;
            try
            {                
                // Fixes the payload limit at 46 regardless of GetFWinfo, so each packet closes at
                // index 45: 38 data bytes after the 7-byte header. A PreGammaCalculation run
                // afterwards also uses 46, unless GetFWinfo runs again.
                RealtekScalarCalibParams.CommandLength = 46;
                gammaCount = RealtekCalibrationApi.rtdGetGammaTable(gammaTable);
                for (int l = 0; l < command.Length; l++)
                {
                    buffer[index++] = command[l];
                }

                for (byte m = 0; m < 3; m++)
                {
                    // Resets to the channel byte for each channel; j restarts at 0, so the
                    // channel's first packet carries offset 0.
                    index = PayloadStart;
                    j = 0;
                    buffer[index++] = m;
                    buffer[index++] = (byte)((j >> 8) & 0xff);
                    buffer[index++] = (byte)(j & 0xff);
                    // k keeps counting across channels, so channel 1 starts at byte gammaCount / 3
                    // of the table.
                    for (int n = 0; n < gammaCount / 3; n++)
                    {
                        if (k >= gammaCount)
                            break;

                        buffer[index++] = gammaTable[k++];                     

                        j++;
                        // A packet is sent when it reaches 45 bytes or when the channel's last
                        // byte has been added. With 100 bytes per channel, that gives packets of
                        // 38, 38 and 24 data bytes at offsets 0, 38 and 76.
                        if (index == RealtekScalarCalibParams.CommandLength - 1 || n == gammaCount / 3 - 1)
                        {
                            // The copy is one byte longer than the filled part, and that last byte
                            // stays zero.
                            byte[] data = new byte[index + 1];
                            Array.Copy(buffer, data, index);
                            if (SendAndRead(data, out var result) == Common.Status.Success)
                            {                        
                                // Offset for the channel's next packet; bytes 0–4 (command,
                                // preset, channel) are kept from this packet.
                                buffer[5] = (byte)((j >> 8) & 0xff);
                                buffer[6] = (byte)(j & 0xff);
                                index = 7;
                                
                            }
                            else
                            {
                                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:UploadPostGamma upload Failed channel: {m}");
                                
                                return false;
                            }
                        }

                    }
                }

                // The upload counts as done only if the scaler confirms the table checksum.
                if (TableChecksumCheck(presetIndex, 0x00))
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return false;
        }

        /// <summary>
        /// Measures patterns 1, 3, 4 and 5 again and builds a 4×3 Lv/x/y table for rtdSetBatchLvxy.
        /// Rows 0, 2 and 1 take the values PostGammaMeasurement stored for patterns 1, 3 and 4; row
        /// 3 takes the new pattern 5 measurement. PostGammaMeasurement must run first: with
        /// postGammaMeasurementIndex at -1 the list lookup throws, which is caught and gives false.
        /// </summary>
        public bool MeasureMatrixPattern()
        {

            int[] rgb = new int[3];
            float[,] primaryYxy = new float[4, 3];
            int primaryIndex = 0;
            try
            {
                for (int i = 1; i <= 5; i++)
                {
                    if (i == 2)
                        continue;
                    RealtekScalarCalibParams.GetRGBColor(i, rgb);
                    var measurement = new Lvxy();
                    if (!DisplayPatternAndMeasure(rgb[0], rgb[1], rgb[2], out measurement))
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper: MeasureMatrixPattern Failed color: {rgb[0]} {rgb[1]} {rgb[2]} ");
                        return false;
                    }
                    Logger.WriteLog(EventLevel.Informational, $"Pattern ({rgb[0]}, {rgb[1]}, {rgb[2]}) => {measurement.Lv}, {measurement.x}, {measurement.y}");
                    if (i == 1 || i == 4 || i == 3)    //W,B,K
                    {
                        primaryIndex = (i == 4 ? 1 : (i == 1 ? 0 : 2));    // for primaries need to use index, for black need to use index + 3
                        // The entry for pattern i sits at postGammaMeasurementIndex + i - 1; for
                        // example, pattern 4 with the index at 5 reads entry 8.
                        primaryYxy[primaryIndex, 0] = calibMeasureMents[postGammaMeasurementIndex + i - 1].Lv;
                        primaryYxy[primaryIndex, 1] = calibMeasureMents[postGammaMeasurementIndex + i - 1].x;
                        primaryYxy[primaryIndex, 2] = calibMeasureMents[postGammaMeasurementIndex + i - 1].y;
                    }
                    else
                    {
                        // Only pattern 5 reaches this branch; it also fills panelxy row 3 and the
                        // upper EotfLv value.
                        primaryYxy[3, 0] = measurement.Lv;
                        primaryYxy[3, 1] = measurement.x;
                        primaryYxy[3, 2] = measurement.y;

                        panelxy[3, 0] = measurement.Lv;
                        panelxy[3, 1] = measurement.x;
                        panelxy[3, 2] = measurement.y;
                        
                        EotfLv[1] = measurement.Lv;//max
                        // Called after PostGammaMeasurement has filled EotfLv[0].
                        RealtekCalibrationApi.rtdSetMinMaxLv(EotfLv);
                    }
                    // The new measurements are appended even for patterns whose table row uses the
                    // older values.
                    calibMeasureMents.Add(measurement);
                }
                calibMeasureMents.Add(new Lvxy { Lv = -1, x = -1, y = -1 });
                // All four rows go to the library in one call after the loop, so a failure on any
                // pattern leaves the library without this batch.
                RealtekCalibrationApi.rtdSetBatchLvxy(primaryYxy);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the color matrix from the native library and uploads its first 18 bytes, nine
        /// two-byte coefficients, after {0x03, 0xF9, 0x31, preset, 0x00}. The scaler then verifies
        /// table type 0x02.
        /// </summary>
        public bool CalculateMatrix()
        {
            var matrix = new byte[128];
            byte presetIndex = CalibrationOptions.PresetNum;
            var command = new byte[] { 0x03, 0xf9, 0x31, presetIndex, 0x00 };
            // 23 bytes (PayloadStart + 18 + 1); the 5-byte header plus 18 matrix bytes fill it
            // exactly.
            var buffer = new byte[PayloadStart + 18 + 1];
            int index = 0;
            try
            {
                RealtekCalibrationApi.rtdGetColorMatrix(matrix);
                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:CalculateMatrix: upload matrix ");
                for (int i = 0; i < command.Length; i++)
                {
                    buffer[index++] = command[i];
                }
                for (int i = 0; i < 3 * 3 * 2; i++)
                {
                    buffer[index++] = matrix[i];
                }
                if (SendAndRead(buffer, out var data) != Common.Status.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:CalculateMatrix: failed");
                    return false;
                }

                if (TableChecksumCheck(presetIndex, 0x02))
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return false;
        }

        /// <summary>
        /// Gets the EOTF table from the native library and uploads it as one stream of {0x03, 0xF9,
        /// 0x32, preset, 0x00, offset high, offset low, data…} packets, where the offset counts
        /// bytes already sent. As in UploadPostGamma, packets close at index CommandLength - 1 or
        /// on the last byte. The scaler then verifies table type 0x01.
        /// </summary>
        public bool PreGammaCalculation()
        {
            byte[] gammaTable = new byte[2000];
            byte presetIndex = CalibrationOptions.PresetNum;
            var command = new byte[] { 0x03, 0xf9, 0x32, presetIndex, 0x00 };
            var buffer = new byte[128];
            int index = 0, i = 0, k = 0, gammaCount = 0;

            try
            {
                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:PreGammaCalculation");
                gammaCount = RealtekCalibrationApi.rtdGetEOTFTable(gammaTable);

                for (int l = 0; l < command.Length; l++)
                {
                    buffer[index++] = command[l];
                }
                // The first packet carries offset 0; i counts the table bytes sent so far.
                buffer[index++] = (byte)((i >> 8) & 0xff);
                buffer[index++] = (byte)(i & 0xff);
                for (int n = 0; n < gammaCount; n++)
                {
                    if (k >= gammaCount)
                        break;

                    buffer[index++] = gammaTable[k++];

                    i++;
                    if (index == RealtekScalarCalibParams.CommandLength - 1 || n == gammaCount - 1)
                    {
                        // As in UploadPostGamma, the packet copy carries one extra zero byte at
                        // the end.
                        byte[] data = new byte[index + 1];
                        Array.Copy(buffer, data, index);
                        if (SendAndRead(data, out var res) != Common.Status.Success)
                        {
                            Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:PreGammaCalculation upload Failed");

                            return false;
                        }
                        
                        // The next packet keeps the 5-byte header and gets the new offset; its
                        // data restarts at index 7.
                        buffer[5] = (byte)((i >> 8) & 0xff);
                        buffer[6] = (byte)(i & 0xff);
                        index = 7;
                    }

                }
                if (TableChecksumCheck(presetIndex, 0x01))
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return false;
        }

        /// <summary>
        /// Writes {0x03, 0xF9, 0xF0, preset, 0x01, 1, 0} for the current preset; the reply status
        /// must be 0.
        /// </summary>
        public bool SetPcm()
        {
            var PresetIndex = CalibrationOptions.PresetNum;
            var dataType = (byte)1;
            var enable = (byte)0;

            byte[] dataBuffer;
            
            dataBuffer = (new byte[] {0x03,0xF9,0xF0,PresetIndex,0x01,dataType,enable });

            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:SetPcm");

            if (SendAndRead(dataBuffer, out _) != Common.Status.Success)
            {
                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:SetPcm: Failed to set PCM IP");

                return false;
            }
            return true;
        }

        /// <summary>
        /// Brings white luminance to BrightnessValue for the current preset, then stores the
        /// backlight with SetFinalBackLight. A BrightnessValue of 0 skips the step and returns
        /// true. If white already measures within 0.01 of the value divided by 100 (25000 → 250),
        /// the last set backlight is stored. Otherwise AdjustBackLight searches, starting from
        /// backlight 0.
        /// </summary>
        public bool LuminanceCalibration()
        {
            var maxLuminance = 0.0f;
            // int.Parse throws on a non-numeric value, and nothing in this method catches it.
            var inputLuminance = int.Parse(CalibrationData.BrightnessValue);
            byte adjustedBacklight = 0;

            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:LuminanceCalibration: Luminance");
            if (inputLuminance == 0)
            {
                return true;
            }
            if (!MeasureMaxLuminance(ref maxLuminance))
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper: LuminanceCalibration MeasureMaxLuminance Failed");
                return false;
            }

            if (Math.Abs(maxLuminance - (inputLuminance / 100f)) <= luminanceMargin)
            {
                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper: LuminanceCalibration luminance is in the target range");
                // Luminance is already on target, so the backlight last set by SetBacklight is
                // written again.
                adjustedBacklight = initBackLight;

            }

            else if (!AdjustBackLight(inputLuminance, ref adjustedBacklight))
            {
                Logger.WriteLog(EventLevel.Error, " RealtekGLHubCommandHelper: LuminanceCalibration AdjustBackLight Failed");

                return false;
            }
            // Persists the chosen backlight for the preset; the live value was set during
            // measurement.
            if (!SetFinalBackLight(adjustedBacklight))
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper: LuminanceCalibration SetFinalBackLight Failed");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the header {0x03, 0xF9, 0xF1, 0x41, preset, CompleteValue} with no further data.
        /// SaveTime uses the same header with 2 at byte 5 followed by its timestamp, and
        /// SetColorPresetName uses 0 followed by a name. True means the write was acknowledged;
        /// nothing is read back.
        /// </summary>
        public bool IsCalibrationCompleted(byte CompleteValue)
        {
            byte PresetIndex = CalibrationOptions.PresetNum;
            var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x41, PresetIndex, CompleteValue });
            if (SendAndRead(buffer, out var data) != Common.Status.Success)
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:IsCalibrationComplted: Failed ");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes a NUL-terminated ASCII name for preset colorindex after {0x03, 0xF9, 0xF1, 0x41,
        /// index, 0}. The packet grows with the name, since no length limit is applied here.
        /// </summary>
        public Common.Status SetColorPresetName(int colorindex, string csName)
        {
            var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x41, (byte)colorindex, 0 });
            var PresetNameData = Encoding.ASCII.GetBytes(csName);
            var WriteBuffer = new byte[buffer.Length + PresetNameData.Length + 1];
            var index = 0;            
            for (int i = 0; i < buffer.Length; i++)
            {
                WriteBuffer[index++] = buffer[i];
            }
            for (int i = 0; i < PresetNameData.Length; i++)
            {
                WriteBuffer[index++] = PresetNameData[i];
            }
            WriteBuffer[index++] = Byte.MinValue;
            if (SendAndRead(WriteBuffer, out var data) != Common.Status.Success)
            {
                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:SetColorPresetName: Failed ");
                return Common.Status.Failure;
            }
            return Common.Status.Success;
        }

        /// <summary>
        /// Shows pattern 5 and returns its Lv. AdjustBackLight uses it for both ends of the
        /// backlight range, so it measures whatever the current backlight yields.
        /// </summary>
        public bool MeasureMaxLuminance(ref float maxLuminanace)
        {
            var rgb = new int[3];

            RealtekScalarCalibParams.GetRGBColor(5, rgb);
            var measurement = new Lvxy();
            if (DisplayPatternAndMeasure(rgb[0], rgb[1], rgb[2], out measurement))
            {
                maxLuminanace = measurement.Lv;
                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:MeasureMaxLuminance: {maxLuminanace}");
                return true;

            }
            Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:MeasureMaxLuminance: failed");
            return false;

        }

        /// <summary>
        /// Same as MeasureMaxLuminance, but with pattern 2.
        /// </summary>
        public bool MeasureMinLuminance(ref float minLuminanace)
        {
            int[] rgb = new int[3];
            RealtekScalarCalibParams.GetRGBColor(2, rgb);
            var measurement = new Lvxy();
            if (DisplayPatternAndMeasure(rgb[0], rgb[1], rgb[2], out measurement))
            {
                minLuminanace = measurement.Lv;
                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:MeasureMinLuminance: {minLuminanace}");
                return true;
            }
            Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:MeasureMinLuminance: failed");
            return false;
        }

        /// <summary>
        /// Shows one RGB pattern with command 0x20 and reads raw XYZ from the colorimeter held in
        /// CalibrationOptions. Each channel is sent big-endian in two bytes, so R = 1023 becomes
        /// 0x03, 0xFF, and the buffer is 3 + 6 = 9 bytes. If either the pattern command or the
        /// measurement fails, it returns Failure.
        /// </summary>
        public Common.Status DisplayPatternAndMeasure(int R, int G, int B, out XYZ measurement)
        {
            var buffer = new byte[9];//Info DTD: Changed array length from 6 to 9
            var PSBuffer = new byte[] { 0x03, 0xF9, 0x20 };
            int index = 0;
            measurement = new XYZ();
            try
            {
                //Optimization DTD - Fused all buffer writes into single write to improve SYLETRO stability
                for (int i = 0; i < PSBuffer.Length; i++)
                {
                    buffer[index++] = PSBuffer[i];
                }
                buffer[index++] = (byte)((R >> 8) & 0xff);
                buffer[index++] = (byte)(R & 0xff);
                buffer[index++] = (byte)((G >> 8) & 0xff);
                buffer[index++] = (byte)(G & 0xff);
                buffer[index++] = (byte)((B >> 8) & 0xff);
                buffer[index++] = (byte)(B & 0xff);

                if (SendAndRead(buffer, out var data) == Common.Status.Success)
                {
                    // A colorimeter failure is logged and the pattern step reports failure.
                    if (!CalibrationOptions.colorimeterHandler.MeasureXYZ(ref measurement))
                    {
                        Logger.WriteLog(EventLevel.Warning, $"RealtekGLHubCommandHelper:DisplayPatternAndMeasure:Meaurement Failed R{R} G {G} B {B} ");
                        return Common.Status.Failure;
                    }

                    return Common.Status.Success;
                }
                Logger.WriteLog(EventLevel.Warning, $"RealtekGLHubCommandHelper:DisplayPatternAndMeasure: Failed R{R} G {G} B {B} ");
                return Common.Status.Failure;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return Common.Status.Failure;
            }
        }

        /// <summary>
        /// Shows each row of pattern (8-bit R, G, B) scaled to 10-bit codes and measures it. The
        /// input and result go to verifyMeasurment, and the measured x, y to validationResult[i].
        /// White and black readings also go to the library for verification. Measurement failures
        /// are only logged, and the method returns true once all rows have run.
        /// </summary>
        public bool ValidateMeasurement(int[,] pattern)
        {
            int r = 0;
            int g = 0;
            int b = 0;
            int depthScale = 4;
            var pnelDepth = RealtekScalarCalibParams.FwInfo.panelBit;
            RealtekScalarCalibParams.verifyMeasurment = new List<VerifyInputStruct>();
            Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:ValidateMeasurement");
            for (int i = 0; i < pattern.GetLength(0); i++)
            {
                // Scaling is code × 4, except that 255 on a 10-bit panel becomes 1023. So 128 →
                // 512, and 255 → 1020 on an 8-bit panel.
                r = (pattern[i, 0] == 255 && pnelDepth == 10) ? 1023 : pattern[i, 0] * depthScale;
                g = (pattern[i, 1] == 255 && pnelDepth == 10) ? 1023 : pattern[i, 1] * depthScale;
                b = (pattern[i, 2] == 255 && pnelDepth == 10) ? 1023 : pattern[i, 2] * depthScale;
                var measurement = new Lvxy();
                if (!DisplayPatternAndMeasure(r, g, b, out measurement))
                {
                    Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:ValidateMeasurement: " + $"Validation pattern {r} {g} {b} Measurement failed");
                }
                RealtekScalarCalibParams.verifyMeasurment.Add(new VerifyInputStruct
                {
                    R = r,
                    G = g,
                    B = b,
                    Lv = measurement.Lv,
                    Sx = measurement.x,
                    Sy = measurement.y,
                });

                // validationResult must have at least as many entries as pattern has rows.
                RealtekScalarCalibParams.validationResult[i].Actual = new ColorPrimary.Primary() { x = measurement.x, y = measurement.y };
                // The ≥ 1020 test catches white both as 1020 (8-bit panel) and as 1023 (10-bit
                // panel).
                if (r >= 1020 && g >= 1020 && b >= 1020)
                {
                    RealtekCalibrationApi.rtdVerifySetWhiteLv(measurement.Lv);
                }
                else if (r == 0 && g == 0 && b == 0)
                {
                    RealtekCalibrationApi.rtdVerifySetMinLv(measurement.Lv);
                }
            }
            return true;
        }

        /// <summary>
        /// For each stored verify measurement, copies it and an output struct to unmanaged memory
        /// and lets rtdVerifyGetValues fill the output. The output is copied back into
        /// verifyResult, and its DeltaE00 goes into validationResult[i]. Returns false when there
        /// are no measurements to verify.
        /// </summary>
        public bool CalculateVerify()
        {
            var verifyResultPtr = new System.IntPtr();
            var verifyOutput = new VerifyOutputStruct();
            Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper:CalculateVerify");
            try
            {
                
                // Depends on ValidateMeasurement having run first, since that method creates and
                // fills verifyMeasurment.
                if (RealtekScalarCalibParams.verifyMeasurment == null || !RealtekScalarCalibParams.verifyMeasurment.Any())
                {
                    Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:CalculateVerify: No measurement data available for verification");
                    return false;
                }

                RealtekScalarCalibParams.verifyResult = new List<VerifyOutputStruct>();
                for (int i = 0; i < (RealtekScalarCalibParams.verifyMeasurment.Count); i++)
                {
                    var verifyInput = RealtekScalarCalibParams.StructureToPtr(RealtekScalarCalibParams.verifyMeasurment[i]);
                    verifyResultPtr = RealtekScalarCalibParams.StructureToPtr(verifyOutput);
                    RealtekCalibrationApi.rtdVerifyGetValues(verifyInput, verifyResultPtr);
                    RealtekScalarCalibParams.PtrToStructure(ref verifyOutput, verifyResultPtr);
                    RealtekScalarCalibParams.verifyResult.Add(verifyOutput);
                    RealtekScalarCalibParams.validationResult[i].DeltaE = verifyOutput.DeltaE00;
                }

            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return true;
        }

        /// <summary>
        /// Saves each verify result to the current preset in one 28-byte packet per pattern. The
        /// packet holds {0x03, 0xF9, 0x41, preset}, then the pattern number, R, G and B as two
        /// bytes each, then Sx, Sy, Lv and DeltaE00 as floats. verifyMeasurment[i] and
        /// verifyResult[i] must describe the same pattern, as CalculateVerify builds them. It stops
        /// with false at the first failed write.
        /// </summary>
        public bool SaveVerifyFlash()
        {
            var buffer = new byte[] { 0x03, 0xF9, 0x41 };
            var buffer41 = new byte[CsNameReadLength];
            int index = 0;
            byte lbyte = 0;
            byte hbyte = 0;
            if (RealtekScalarCalibParams.verifyResult == null || !RealtekScalarCalibParams.verifyResult.Any())
            {
                Logger.WriteLog(EventLevel.Error, "RealtekGLHubCommandHelper:SaveVerifyFlash: No verify result available to save");
                return false;
            }

            for (int i = 0; i < buffer.Length; i++)
            {
                buffer41[index++] = buffer[i];
            }
            buffer41[index++] = CalibrationOptions.PresetNum;
            for (int i = 0; i < RealtekScalarCalibParams.verifyResult.Count; i++)
            {
                // Bytes 0–3 keep the header; each pattern overwrites bytes 4 onward.
                index = 4;
                // ConvertIntBytes splits the value into two bytes, stored in the order of its out
                // parameters.
                RealtekScalarCalibParams.ConvertIntBytes(i, out lbyte, out hbyte);
                buffer41[index++] = lbyte;
                buffer41[index++] = hbyte;
                RealtekScalarCalibParams.ConvertIntBytes(RealtekScalarCalibParams.verifyMeasurment[i].R, out lbyte, out hbyte);
                buffer41[index++] = lbyte;
                buffer41[index++] = hbyte;
                RealtekScalarCalibParams.ConvertIntBytes(RealtekScalarCalibParams.verifyMeasurment[i].G, out lbyte, out hbyte);
                buffer41[index++] = lbyte;
                buffer41[index++] = hbyte;
                RealtekScalarCalibParams.ConvertIntBytes(RealtekScalarCalibParams.verifyMeasurment[i].B, out lbyte, out hbyte);
                buffer41[index++] = lbyte;
                buffer41[index++] = hbyte;
                RealtekScalarCalibParams.ConvertFloatBytes(RealtekScalarCalibParams.verifyMeasurment[i].Sx, out var writeData);
                for (int j = 0; j < writeData.Length; j++)
                {
                    buffer41[index++] = writeData[j];
                }
                RealtekScalarCalibParams.ConvertFloatBytes(RealtekScalarCalibParams.verifyMeasurment[i].Sy, out writeData);
                for (int j = 0; j < writeData.Length; j++)
                {
                    buffer41[index++] = writeData[j];
                }
                RealtekScalarCalibParams.ConvertFloatBytes(RealtekScalarCalibParams.verifyMeasurment[i].Lv, out writeData);
                for (int j = 0; j < writeData.Length; j++)
                {
                    buffer41[index++] = writeData[j];
                }
                RealtekScalarCalibParams.ConvertFloatBytes(RealtekScalarCalibParams.verifyResult[i].DeltaE00, out writeData);
                for (int j = 0; j < writeData.Length; j++)
                {
                    buffer41[index++] = writeData[j];
                }
                if (SendAndRead(buffer41, out var data) != Common.Status.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:SaveVerifyFlash: Failed to save verify result for pattern {i}");

                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Reads calibration parameters for presetNum one field per query, sending {0x03, 0xF9,
        /// 0x50, preset, field}. Fields: 1 gamma index, 2 color temperature index, 3 white x/y, 4
        /// gamut index, 5–7 primary x/y, 8 target luminance. Presets above 3 add fields 9 and 10,
        /// the two halves of a 10-byte name. Field 0 is read but not used. A failed query or an
        /// out-of-range index returns Failure.
        /// </summary>
        public Common.Status ReadCalibParameters(int presetNum, out RtkCalibParameters calibParams)
        {
            var command = new byte[] { 0x03, 0xF9, 0x50 };// F9 50 in doc, but should be F9 51
            var buffer = new byte[5];
            byte min_index = 0;
            int maxindex = 3;// 0:num, 1-3 index
            // Presets 0–3 stop at field 8 (nine queries) and leave name unset; presets above 3
            // read through field 10.
            byte max_index = presetNum > maxindex ? (byte)10 : (byte)8;
            int j = 0;
            byte[] nameData = new byte[10];
            calibParams = new RtkCalibParameters();
            try
            {
                for (int i = 0; i < command.Length; i++)
                {
                    buffer[j++] = command[i];
                }
                for (byte index = min_index; index <= max_index; index++)
                {
                    j = 3;
                    buffer[j++] = (byte)presetNum;
                    buffer[j++] = index;
                    if (SendAndRead(buffer, out var data) != Common.Status.Success)
                    {
                        Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:ReadCalibParameters: Failed ");
                        return Common.Status.Failure;

                    }
                    switch (index)
                    {
                        case 0:
                            //PresetNum already provided by the caller
                            break;
                        case 1:
                            // Valid gamma and color temperature indices are 0–4, and gamut indices
                            // 0–5; larger values stop the read with Failure.
                            calibParams.TgtGammaIndex = data[5];
                            if (calibParams.TgtGammaIndex > 4)
                            {
                                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:ReadCalibParameters: Invalid Target Gamma Index: {data[5]} ");
                                return Common.Status.Failure;
                            }
                            else
                            {
                                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Target Gamma Index: {data[5]} ");
                            }
                            break;
                        case 2:
                            calibParams.TgtColorTempIndex = data[5];
                            if (calibParams.TgtColorTempIndex > 4)
                            {
                                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:ReadCalibParameters Invalid Target Color Temp Index: {data[5]} ");
                                return Common.Status.Failure;
                            }
                            else
                            {
                                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Target Color Temp Index: {data[5]} ");
                            }
                            break;
                        case 3:
                            //CalibColorTemp
                            calibParams.Wx = RealtekScalarCalibParams.ConvertByteToFloat(data, 5);
                            // Each float pair starts at reply bytes 5 and 9.
                            calibParams.Wy = RealtekScalarCalibParams.ConvertByteToFloat(data, 5 + 4);
                            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Wx: {calibParams.Wx}, Wy: {calibParams.Wy}");
                            break;
                        case 4:
                            calibParams.TgtGamutIndex = data[5];
                            if (calibParams.TgtGamutIndex > 5)
                            {
                                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper:ReadCalibParameters Invalid Target Gamut Index: {data[5]} ");
                                return Common.Status.Failure;
                            }
                            else
                            {
                                Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Target Gamut Index: {data[5]} ");
                            }
                            break;
                        case 5:
                            //CalibGamut
                            calibParams.Rx = RealtekScalarCalibParams.ConvertByteToFloat(data, 5);
                            calibParams.Ry = RealtekScalarCalibParams.ConvertByteToFloat(data, 5 + 4);
                            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Rx: {calibParams.Rx}, Ry: {calibParams.Ry}");
                            break;
                        case 6:
                            calibParams.Gx = RealtekScalarCalibParams.ConvertByteToFloat(data, 5);
                            calibParams.Gy = RealtekScalarCalibParams.ConvertByteToFloat(data, 5 + 4);
                            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Gx: {calibParams.Gx}, Gy: {calibParams.Gy}");
                            break;
                        case 7:
                            calibParams.Bx = RealtekScalarCalibParams.ConvertByteToFloat(data, 5);
                            calibParams.By = RealtekScalarCalibParams.ConvertByteToFloat(data, 5 + 4);
                            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Bx: {calibParams.Bx}, By: {calibParams.By}");
                            break;
                        case 8:
                            calibParams.TgtLuminance = RealtekScalarCalibParams.ConvertBytesToInt(data[5], data[6]);
                            Logger.WriteLog(EventLevel.Informational, $"RealtekGLHubCommandHelper:ReadCalibParameters: Target Luminance: {calibParams.TgtLuminance}");
                            break;
                        // First five name bytes; field 10 adds the next five and only then decodes
                        // the name, with trailing NULs trimmed.
                        case 9:                            
                            for (int i = 0; i < 5; i++)
                            {
                                nameData[i]= data[5 + i];
                            }
                            break;

                        case 10:
                            for (int i = 0; i < 5; i++)
                            {
                                nameData[5 + i] = data[5 + i];
                            }
                            calibParams.name = Encoding.ASCII.GetString(nameData).TrimEnd('\0');
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return Common.Status.Failure;
            }
            return Common.Status.Success;
        }

        /// <summary>
        /// Same exchange as the XYZ overload, but converts the colorimeter's XYZ to luminance and
        /// chromaticity with XYZtoLxy. The calibration steps in this class call this overload.
        /// </summary>
        public bool DisplayPatternAndMeasure(int R, int G, int B, out Lvxy xyYMeasurement)
        {
            var buffer = new byte[9];//Info DTD: Changed array length from 6 to 9
            var PSBuffer = new byte[] { 0x03, 0xF9, 0x20 };
            int index = 0;
            xyYMeasurement = new Lvxy();

            try
            {
                //Optimization DTD - Fused all buffer writes into single write to improve SYLETRO stability
                for (int i = 0; i < PSBuffer.Length; i++)
                {
                    buffer[index++] = PSBuffer[i];
                }
                buffer[index++] = (byte)((R >> 8) & 0xff);
                buffer[index++] = (byte)(R & 0xff);
                buffer[index++] = (byte)((G >> 8) & 0xff);
                buffer[index++] = (byte)(G & 0xff);
                buffer[index++] = (byte)((B >> 8) & 0xff);
                buffer[index++] = (byte)(B & 0xff);

                if (SendAndRead(buffer, out var data) == Common.Status.Success)
                {
                    var measurement = new XYZ();

                    // A colorimeter failure is logged and the pattern step reports failure.
                    if (!CalibrationOptions.colorimeterHandler.MeasureXYZ(ref measurement))
                    {
                        Logger.WriteLog(EventLevel.Warning, $"RealtekGLHubCommandHelper:DisplayPatternAndMeasure:Measurement Failed R{R} G {G} B {B} ");
                        return false;
                    }

                    xyYMeasurement = RealtekScalarCalibParams.XYZtoLxy(measurement);
                    return true;
                }
                else
                {
                    Logger.WriteLog(EventLevel.Warning, $"RealtekGLHubCommandHelper:DisplayPatternAndMeasure: Failed R{R} G {G} B {B} ");
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Reads a preset name with {0x03, 0xF9, 0xF1, 0x51, index, 0}. Name bytes run from reply
        /// index 5 to the first zero and are decoded with Encoding.Default. csName keeps its old
        /// value when the query fails.
        /// </summary>
        public Common.Status GetColorPresetName(int colorindex, ref string csName)
        {

            var buffer = new byte[] { 0x03, 0xF9, 0xF1, 0x51, (byte)colorindex, 0 };
            if (SendAndRead(buffer, out var data) != Common.Status.Success)
            {
                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:GetColorPresetName: Failed ");
                return Common.Status.Failure;
            }
            csName = Encoding.Default.GetString(data.Skip(5).TakeWhile(b => b != 0).ToArray()).TrimEnd('\0');

            return Common.Status.Success;
        }

        /// <summary>
        /// Tries each listed hub in order. HubIndex is set before each query because
        /// GetSerialNumber's transfers go to _devArray[HubIndex]. The first case-insensitive match
        /// wins and HubIndex stays on it; hubs whose query fails are skipped.
        /// </summary>
        public bool CheckSerialNumber(string serialNumber)
        {
            var snMatched = false;

            Logger.WriteLog(EventLevel.Informational, "RealtekGLHubCommandHelper: CheckSerialNumber: SYLETRO Selected monitor serial number " + serialNumber);

            for (uint i = 0; i < HubDeviceCount; i++)
            {
                HubIndex = i;
                string name = string.Empty;

                if (GetSerialNumber(ref name) == Common.Status.Success)
                {
                    Logger.WriteLog(EventLevel.Informational, name);

                    if (name.Equals(serialNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        snMatched = true;
                        break;
                    }
                }

            }
            if (!snMatched)
            {
                Logger.WriteLog(EventLevel.Error, $"RealtekGLHubCommandHelper: CheckSerialNumber   snMatched failure");
                return snMatched;
            }
            return snMatched;
        }
        /// <summary>
        /// Reads exactly 10 bytes from reply index 5 without trimming, so any NUL or space padding
        /// becomes part of the string that CheckSerialNumber compares.
        /// </summary>
        private Common.Status GetSerialNumber(ref string serialNumber)
        {
            serialNumber = string.Empty;
            var buffer = (new byte[] { 0x03, 0xF9, 0xF1, 0x50, 0x01 });
            if (SendAndRead(buffer, out var data) != Common.Status.Success)
            {

                Logger.WriteLog(EventLevel.Warning, "RealtekGLHubCommandHelper:GetSerialNumber: Failed ");
                return Common.Status.Failure;
            }
            serialNumber = Encoding.ASCII.GetString(data.Skip(5).Take(10).ToArray());

            return Common.Status.Success;
        }

        // The Realtek scaler has its own commands for these (GetModelName(ref), GetPresetCount(ref),
        // the calibration steps above); the MediaTek-style ones are not sent to it.
        public string GetModelName()
        {
            throw new NotSupportedException();
        }

        public (int, int) GetLuminanceRange()
        {
            throw new NotSupportedException();
        }

        public int GetPresetCount()
        {
            throw new NotSupportedException();
        }

        public int GetPanelLuminance()
        {
            // On this path the backlight is set through SetBacklight and stored through
            // SetFinalBackLight.
            throw new NotSupportedException();
        }

        public Common.Status SetPanelLuminance(ushort luminance)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetNativePerformance()
        {
            throw new NotSupportedException();
        }

        public int GetCalibratedLuminance()
        {
            throw new NotSupportedException();
        }

        public Common.Status SetCalibratedLuminance(int luminance)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetTargetLuminance(int luminance)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetGammaValue(double gamma)
        {
            throw new NotSupportedException();
        }

        public bool SetColorSpaceName(string name)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetColorSpacePresetNumber(int preset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Patterns on this path are shown through DisplayPatternAndMeasure, which pairs command
        /// 0x20 with a colorimeter reading.
        /// </summary>
        public bool ShowColor(byte red, byte green, byte blue)
        {
            throw new NotSupportedException();
        }

        public Common.Status EnableInternalPattern(byte enable)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by)
        {
            throw new NotSupportedException();
        }

        public Common.Status SetWhitePointXY(double wx, double wy)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matrix and table uploads on this path are CalculateMatrix, UploadPostGamma and
        /// PreGammaCalculation, which take their data from the native library rather than from
        /// arguments.
        /// </summary>
        public bool UploadMatrix(ushort[] matrix)
        {
            throw new NotSupportedException();
        }

        public Common.Status UploadLut(ushort[] lut, byte type, byte color)
        {
            throw new NotSupportedException();
        }

        public Common.Status SaveToNVRAM()
        {
            throw new NotSupportedException();
        }

        public Common.Status SetFullRangeRgb()
        {
            throw new NotSupportedException();
        }

        public Common.Status SetMStarCalFlow()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Measurements on this path come from DisplayPatternAndMeasure, whose XYZ overload returns
        /// raw colorimeter values.
        /// </summary>
        public Common.Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex)
        {
            throw new NotSupportedException();
        }
    }
}
