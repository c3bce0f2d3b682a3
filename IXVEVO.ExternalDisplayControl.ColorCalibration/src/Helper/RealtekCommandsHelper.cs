/*
 * Reads and writes monitor calibration settings over a Realtek HID-to-I2C hub through the native
 * RH_* calls. Each command builds a frame with CreateTxBuffer, puts its opcode and value bytes
 * from index 4, and passes it to SendCommand, which stamps the length byte and checksum and writes
 * the frame with CommandDataOut. Reads go through SendAndRead, whose ReadReply fills the static
 * RxPacket via CommandDataIn and shifts out a 2-byte header, so getters parse reply data from
 * index 0. InitializeRealtekHub must run first because it opens the device and sets the static
 * devicePointer that every transfer uses. Every write is followed by a fixed sleep and every read
 * by another, so each call blocks for half a second or more.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interop;
using IXVEVO.ExternalControl.Log;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// All state lives in the static fields below, so only one device can be driven at a time, and
    /// calls from several threads would overwrite each other's replies in RxPacket.
    /// </summary>
    public static class RealtekCommandsHelper
    {
        /// <summary>
        /// Index of the first opcode byte in a frame; bytes 0 to 3 hold the two address bytes 0x6E
        /// and 0x51, the length byte and the command byte.
        /// </summary>
        private const int PayloadStart = 4;
        private const byte CommandWrite = 0xF0;
        private const byte CommandRead = 0xF1;
        /// <summary>
        /// Default pause after each write; ReadReply sleeps this long again, so a plain read takes
        /// at least about one second.
        /// </summary>
        private const int CommandDelayMs = 500;
        /// <summary>
        /// Byte count requested on every read; after the 2-byte header shift, RxPacket holds 62
        /// reply bytes followed by two zeros.
        /// </summary>
        private const ushort MaxRxSize = 64;
        public const int SkipHdrSize = 2;
        private const int CsNameReadLength = 28;
        /// <summary>
        /// Post-write pause used only by the two colour-space switch commands.
        /// </summary>
        private const int CsSwitchDelay = 4000;
        /// <summary>
        /// Words per LUT channel; UploadLut sends twice this many bytes.
        /// </summary>
        private const ushort LutEntries = 1024;
        /// <summary>
        /// LUT data bytes per packet, so the 2048 bytes of a table go out as 51 packets of 40 bytes
        /// and one of 8 bytes.
        /// </summary>
        private const ushort MaxLutPayload = 40;
        /// <summary>
        /// Colour-space names are cut or space-padded to exactly this many characters before
        /// sending.
        /// </summary>
        private const int CsNameWriteLength = 22;
        /// <summary>
        /// Caps the model name at 10 × 4 = 40 characters.
        /// </summary>
        private const int MaxModelNameTokens = 10;
        private const int ModelNamePartLength = 4;
        private const int ModelNamePrefixLength = 4;
        /// <summary>
        /// Post-write pause for the serial-number request used during device discovery.
        /// </summary>
        private const int SerialNoDelay = 4000;
        private const int SerialNoLength = 10;
        /// <summary>
        /// Every read lands here, and each getter parses it right after its own SendAndRead; the
        /// next read clears and overwrites it.
        /// </summary>
        private static readonly byte[] RxPacket = new byte[MaxRxSize];
        private static bool IsOpened = false;
        /// <summary>
        /// Native handle set by InitializeRealtekHub and used by every read, write and close; it
        /// stays IntPtr.Zero until a device is opened.
        /// </summary>
        private static IntPtr devicePointer = IntPtr.Zero;

        //******************************************************************************

        /// <summary>
        /// CloseRealtekHub Device
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static void CloseRealtekHubDevice()
        {
            // Releases the native handle but leaves devicePointer and IsOpened as they were.
            RealtekHidComandsAPI.RH_CloseDev(devicePointer);
        }


        /// <summary>
        /// Gets the model name from the monitor.
        /// </summary>
        /// <returns>Monitor model name</returns>
        public static string GetModelName()
        {
            //Start with an empty string.
            string KModelName = string.Empty;

            // Parts are requested by index 0, 1, 2 and so on, four characters each; for a
            // 10-character name the parts are 4, 4 and 2 characters long, and the short third part
            // ends the loop.
            for (byte i = 0; i < MaxModelNameTokens; i++)
            {
                string part;
                if (!GetModelNamePart(i, out part))
                {
                    // A failure on any part discards the parts already read, so callers get either
                    // the whole name or an empty string.
                    return string.Empty;
                }
                KModelName += part;

                //If this part contains a termination character, stop parsing parts
                if (part.Length < ModelNamePartLength)
                {
                    // A name whose length is an exact multiple of 4 needs one more request, and
                    // that empty part ends the loop.
                    break;
                }
            }

            return KModelName;
        }

      
        /// <summary>
        /// Two-step exchange: SetModelNamePart selects which 4-character part to fetch, then a
        /// separate frame reads it back. Returns false with an empty name if either step fails.
        /// </summary>
        public static bool GetModelNamePart(byte part, out string name)
        {
            name = string.Empty;

            if (!SetModelNamePart(part))
            {
                return false;
            }


            int cmdIndx = PayloadStart;
            // Byte 3 is 0x01 here, not CommandRead. After the header skip the reply still starts
            // with the 4-byte VCP reply prefix, so the name is read from RxPacket[PayloadStart].
            var buffer = CreateTxBuffer(6, 0x01);
            // The 6-byte frame is header, opcode 0xF5 at index 4, and checksum at index 5.
            buffer[cmdIndx] = 0xF5;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                return false;
            }

            //It's possible that the name is smaller than we expect, and we will end up with extra characters. Since the name is null terminated, extract only the valid portion.
            byte[] nameBytes = new byte[ModelNamePartLength];
            // Copies until the first zero byte or four bytes, whichever comes first; CharIndx ends
            // as the count of valid characters, so reply bytes "AB\0\0" give "AB".
            int CharIndx = 0;
            for (; CharIndx < ModelNamePartLength; CharIndx++)
            {
                if (RxPacket[PayloadStart + CharIndx] == 0)
                {
                    break;
                }
                nameBytes[CharIndx] = RxPacket[PayloadStart + CharIndx];
            }

            name = System.Text.Encoding.Default.GetString(nameBytes, 0, CharIndx);

            return true;
        }

        /// <summary>
        /// Write-only step. The frame carries command byte 0x03, then 0xF5, 0x8D and the part
        /// index, with the checksum at index 7.
        /// </summary>
        public static bool SetModelNamePart(byte part)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, 0x03);
            buffer[cmdIndx++] = 0xF5;
            buffer[cmdIndx++] = 0x8D;
            buffer[cmdIndx] = part;

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends read opcode 0x10 and combines reply bytes 0 and 1 with BytesToInt. Returns -1 on
        /// failure, so callers must test for a negative value before using it.
        /// </summary>
        public static int GetPanelLuminance()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(6, CommandRead);
            buffer[cmdIndx] = 0x10;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                return -1;
            }

            return CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
        }

        /// <summary>
        /// The 8-byte frame holds opcode 0x10 and the value split into high and low bytes;
        /// SendCommand sets the length byte to 0x84, counting the command, the opcode and the two
        /// value bytes.
        /// </summary>
        public static Status SetPanelLuminance(ushort luminance)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandWrite);
            buffer[cmdIndx++] = 0x10;
            buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord(luminance);
            buffer[cmdIndx] = CalibrationHelper.LowByteOfWord(luminance);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Write frame with opcode 0x08 and no argument bytes.
        /// </summary>
        public static Status SetNativePerformance()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(6, CommandWrite);
            buffer[cmdIndx] = 0x08;

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Get luminance range
        /// </summary>
        /// <returns>An int Tuple containing Min and Max range</returns>
        public static (int, int) GetLuminanceRange()
        {
            // The reply carries the minimum in bytes 0–1 and the maximum in bytes 2–3.
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(6, CommandRead);
            buffer[cmdIndx] = 0x0A;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                // A failed read returns (0, 0) and skips the clamps below.
                return (0, 0);
            }

            var minRange = CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
            var maxRange = CalibrationHelper.BytesToInt(RxPacket[2], RxPacket[3]);

            //When responses are incorrect. also checking the correct values of min and max range.
            if (minRange <= 0)
            {
                minRange = 26;
            }

            if (maxRange > 235)
            {
                maxRange = 235;
            }

            // Example: a reply decoding to a minimum of 0 and a maximum of 300 returns (26, 235);
            // a minimum of 40 and a maximum of 200 pass unchanged.
            return (minRange, maxRange);
        }

        /// <summary>
        /// Returns 0 both when the device reports no presets and when the read fails, and only
        /// reply byte 0 is used.
        /// </summary>
        public static int GetPresetCount()
        {
            int presetCnt = 0;
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x0A;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status == Status.Success)
            {
                presetCnt = RxPacket[0];

            }

            return presetCnt;
        }

        /// <summary>
        /// The E0 sub-command family uses 7-byte read frames (command, 0xE0, sub-opcode, checksum);
        /// write frames add value bytes before the checksum. Returns -1 on failure.
        /// </summary>
        public static int GetCalibratedLuminance()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x07;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                return -1;
            }

            return CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
        }

        /// <summary>
        /// The value is cast to ushort before it is split, so out-of-range input wraps: 70000 is
        /// sent as 4464, and -1 as 65535.
        /// </summary>
        public static Status SetCalibratedLuminance(int luminance)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(9, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x07;
            buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord((ushort)luminance);
            buffer[cmdIndx] = CalibrationHelper.LowByteOfWord((ushort)luminance);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// luminance is written only on Success and is left unchanged on failure.
        /// </summary>
        public static Status GetTargetLuminance(ref int luminance)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x08;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                return Status.Failure;
            }

            luminance = CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
            return Status.Success;
        }

        public static Status SetTargetLuminance(int luminance)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(9, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x08;
            buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord((ushort)luminance);
            buffer[cmdIndx] = CalibrationHelper.LowByteOfWord((ushort)luminance);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Gamma travels as the single reply byte 0; the mapping to and from double is done by
        /// CalibrationHelper.GammaToDouble and GammaToByte.
        /// </summary>
        public static Status GetGammaValue(ref double gamma)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x03;

            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Status.Success)
            {
                return Status.Failure;
            }

            gamma = CalibrationHelper.GammaToDouble(RxPacket[0]);
            return Status.Success;
        }

        public static Status SetGammaValue(double gamma)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x03;
            buffer[cmdIndx] = CalibrationHelper.GammaToByte(gamma);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Decodes the first 28 reply bytes and trims trailing spaces and NULs, so a padded "sRGB"
        /// comes back as "sRGB". csName is set only on Success.
        /// </summary>
        public static Status GetColorSpaceName(ref string csName)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x05;

            var status = SendAndRead(buffer, CommandDelayMs);

            if (status != Status.Success)
            {
                return Status.Failure;
            }

            char[] csNameToTrim = { ' ', '\0' };
            csName = System.Text.Encoding.Default.GetString(RxPacket, 0, CsNameReadLength);
            csName = csName.TrimEnd(csNameToTrim);

            return Status.Success;
        }

        /// <summary>
        /// A null or empty name returns false without sending anything. Longer names are cut to 22
        /// characters and shorter ones are right-padded with spaces, so "sRGB" is sent followed by
        /// 18 spaces.
        /// </summary>
        public static bool SetColorSpaceName(string name)
        {
            string n = name;
            if (String.IsNullOrEmpty(name)) return false;
            if (name.Length > CsNameWriteLength)
            {
                n = name.Substring(0, CsNameWriteLength);
            }

            //Pad with spaces
            n = n.PadRight(CsNameWriteLength);

            int cmdIndx = PayloadStart;
            // The 29-byte frame holds 4 header bytes, then E0 05, then the 22 name bytes at
            // indexes 6–27, with the checksum at 28.
            var buffer = CreateTxBuffer(29, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x05;

            var charBytes = Encoding.Default.GetBytes(n);

            // The padded string gives at least 22 bytes because each character encodes to one byte
            // or more; only the first 22 bytes are copied.
            Buffer.BlockCopy(charBytes, 0, buffer, cmdIndx, CsNameWriteLength);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The preset is clamped to 0–6, so -3 is sent as 0 and 9 as 6. The write then waits the
        /// 4-second switch delay.
        /// </summary>
        public static Status SetColorSpacePresetNumber(int preset)
        {
            const int MAX_PRESET_VALUE = 6;

            if (preset < 0)
            {
                preset = 0;
            }
            else if (preset > MAX_PRESET_VALUE)
            {
                preset = MAX_PRESET_VALUE;
            }

            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x06;
            buffer[cmdIndx] = (byte)preset;

            if (!SendCommand(buffer, CsSwitchDelay))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Uses the same clamp and 4-second pause as SetColorSpacePresetNumber but sends sub-opcode
        /// 0x01.
        /// </summary>
        public static Status SetColorSpace(int preset)
        {
            const int MAX_PRESET_VALUE = 6;

            if (preset < 0)
            {
                preset = 0;
            }
            else if (preset > MAX_PRESET_VALUE)
            {
                preset = MAX_PRESET_VALUE;
            }

            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x01;
            buffer[cmdIndx++] = Convert.ToByte(preset);

            if (!SendCommand(buffer, CsSwitchDelay))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Sends opcode 0xB5 with the three colour bytes and pauses 600 ms instead of the default
        /// 500 ms.
        /// </summary>
        public static bool ShowColor(byte red, byte green, byte blue)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(9, CommandWrite);
            buffer[cmdIndx++] = 0xB5;
            buffer[cmdIndx++] = red;
            buffer[cmdIndx++] = green;
            buffer[cmdIndx] = blue;

            if (!SendCommand(buffer, 600))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends opcode 0xB4 with the enable byte passed through unchanged.
        /// </summary>
        public static Status EnableInternalPattern(byte enable)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandWrite);
            buffer[cmdIndx++] = 0xB4;
            buffer[cmdIndx] = enable;

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// The ref arguments are written only on Success.
        /// </summary>
        public static Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x04;

            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Status.Success)
            {
                return Status.Failure;
            }

            // Arguments evaluate left to right, so each call reads the pair (indx, indx+1), and
            // the extra increment moves on to the next pair: rx comes from bytes 0–1, ry from
            // bytes 2–3, and so on up to by from bytes 10–11.
            int indx = 0;
            rx = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);
            indx++;
            ry = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);
            indx++;
            gx = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);
            indx++;
            gy = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);
            indx++;
            bx = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);
            indx++;
            by = CalibrationHelper.PrimaryToDouble(RxPacket[indx], RxPacket[++indx]);

            return Status.Success;
        }

        /// <summary>
        /// Converts each xy point to CIE 1976 u'v' with u' = 4x/(−2x+12y+3) and v' =
        /// 9y/(−2x+12y+3); for x and y in 0..1 the denominator is at least 1, so it never divides
        /// by zero.
        /// </summary>
        public static Status SetXYPrimaries(
            double rx,
            double ry,
            double gx,
            double gy,
            double bx,
            double by)
        {
            //convert xy to uvprime
            double ru = 4 * rx / (-2 * rx + 12 * ry + 3);
            double rv = 9 * ry / (-2 * rx + 12 * ry + 3);
            double gu = 4 * gx / (-2 * gx + 12 * gy + 3);
            double gv = 9 * gy / (-2 * gx + 12 * gy + 3);
            double bu = 4 * bx / (-2 * bx + 12 * by + 3);
            double bv = 9 * by / (-2 * bx + 12 * by + 3);

            //prepare xy primaries and uvprime coordinates packet to write
            int cmdIndx = PayloadStart;
            // The 31-byte frame holds the header, then E0 04, then the six xy values followed by
            // the six u'v' values as high/low pairs at indexes 6–29, with the checksum at 30.
            var buffer = CreateTxBuffer(31, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x04;
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(rx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(rx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(ry);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(ry);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(gx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(gx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(gy);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(gy);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(bx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(bx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(by);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(by);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(ru);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(ru);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(rv);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(rv);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(gu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(gu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(gv);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(gv);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(bu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(bu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(bv);
            buffer[cmdIndx] = CalibrationHelper.PrimaryLowByte(bv);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Reads x from reply bytes 0–1 and y from bytes 2–3, using the same left-to-right indexing
        /// as GetXYPrimaries.
        /// </summary>
        public static Status GetWhitePointXY(ref double wx, ref double wy)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx] = 0x02;

            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Status.Success)
            {
                return Status.Failure;
            }

            cmdIndx = 0;
            wx = CalibrationHelper.PrimaryToDouble(RxPacket[cmdIndx], RxPacket[++cmdIndx]);
            cmdIndx++;
            wy = CalibrationHelper.PrimaryToDouble(RxPacket[cmdIndx], RxPacket[++cmdIndx]);

            return Status.Success;
        }

        /// <summary>
        /// Example with x 0.3127 and y 0.3290: the denominator is 6.3226, so u' ≈ 0.1978 and v' ≈
        /// 0.4683.
        /// </summary>
        public static Status SetWhitePointXY(double wx, double wy)
        {
            //convert xy to uvprime
            double wu = 4 * wx / (-2 * wx + 12 * wy + 3);
            double wv = 9 * wy / (-2 * wx + 12 * wy + 3);

            //prepare xy primaries and uvprime coordinates packet to write
            int cmdIndx = PayloadStart;
            // The 15-byte frame holds the header, then E0 02, then wx, wy, wu and wv as high/low
            // pairs at indexes 6–13, with the checksum at 14.
            var buffer = CreateTxBuffer(15, CommandWrite);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x02;
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(wx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(wx);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(wy);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(wy);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(wu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryLowByte(wu);
            buffer[cmdIndx++] = CalibrationHelper.PrimaryHighByte(wv);
            buffer[cmdIndx] = CalibrationHelper.PrimaryLowByte(wv);

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// The frame has room for nine words at indexes 5–22 before the checksum at 23, so callers
        /// must pass at most nine values. A null matrix skips the loop, because the lifted
        /// comparison with null is false, and sends all-zero values; a shorter array leaves
        /// trailing zeros.
        /// </summary>
        public static bool UploadMatrix(ushort[] matrix)
        {
            //Packet is divided into 2 bytes each
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(24, CommandWrite);
            buffer[cmdIndx++] = 0x18;

            for (int i = 0; i < matrix?.Length; i++)
            {
                buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord(matrix[i]);
                buffer[cmdIndx++] = CalibrationHelper.LowByteOfWord(matrix[i]);
            }

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Write frame with opcode 0x02 and no arguments.
        /// </summary>
        public static Status SaveToNVRAM()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(6, CommandWrite);
            buffer[cmdIndx] = 0x02;
            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }
            return Status.Success;
        }

        /// <summary>
        /// Uses command byte 0x03, as SetModelNamePart does, instead of CommandWrite, followed by
        /// the bytes E0 02 01.
        /// </summary>
        public static Status SetFullRangeRgb()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, 0x03);
            buffer[cmdIndx++] = 0xE0;
            buffer[cmdIndx++] = 0x02;
            buffer[cmdIndx] = 0x01;

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }
            return Status.Success;
        }

        /// <summary>
        /// Write frame with opcode 0x37 and a single zero argument.
        /// </summary>
        public static Status SetMStarCalFlow()
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandWrite);
            buffer[cmdIndx++] = 0x37;
            buffer[cmdIndx] = 0x0;

            if (!SendCommand(buffer, CommandDelayMs))
            {
                return Status.Failure;
            }

            return Status.Success;
        }
        /// <summary>
        /// Sends 0x3E with the colour and pattern indexes; reply bytes 0–8 hold X, Y and Z as three
        /// 3-byte groups decoded by BytesToXYZ.
        /// </summary>
        public static Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex)
        {
            int cmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(8, CommandRead);
            buffer[cmdIndx++] = 0x3E;
            buffer[cmdIndx++] = colorIndex;
            buffer[cmdIndx] = patternIndex;

            var status = SendAndRead(buffer, CommandDelayMs);
            if (status != Status.Success)
            {
                return Status.Failure;
            }

            // Left-to-right argument evaluation reads the groups (0,1,2), (3,4,5) and (6,7,8);
            // each bare increment steps past the last byte of a group.
            cmdIndx = 0;
            meas.X = CalibrationHelper.BytesToXYZ(RxPacket[cmdIndx], RxPacket[++cmdIndx], RxPacket[++cmdIndx]);
            cmdIndx++;
            meas.Y = CalibrationHelper.BytesToXYZ(RxPacket[cmdIndx], RxPacket[++cmdIndx], RxPacket[++cmdIndx]);
            cmdIndx++;
            meas.Z = CalibrationHelper.BytesToXYZ(RxPacket[cmdIndx], RxPacket[++cmdIndx], RxPacket[++cmdIndx]);

            return Status.Success;
        }

        /// <summary>
        /// remainingEntries counts bytes, not words: 1024 words make 2048 bytes, so lut must hold
        /// at least 1024 values. With 52 packets at a 500 ms pause each, a full upload blocks for
        /// at least 26 s.
        /// </summary>
        internal static Status UploadLut(ushort[] lut, byte type, byte color)
        {
            ushort remainingEntries = LutEntries * 2;
            int page = 0;
            int lutIndx = 0;

            while (remainingEntries > 0)
            {
                // Gives 40 bytes for the first 51 packets and 8 bytes for the last one (2048 − 51
                // × 40).
                ushort entries = Math.Min(remainingEntries, MaxLutPayload);

                int cmdIndx = PayloadStart;
                // Each packet carries 10 bytes of overhead (4 header bytes, type, color, byte
                // count, 16-bit address and checksum), so a full page is 50 bytes long.
                var buffer = CreateTxBuffer(entries + 10, CommandWrite);
                // Byte offset of the page within the table; for example, page 51 starts at 2040.
                ushort address = (ushort)(page * MaxLutPayload);

                buffer[cmdIndx++] = type;
                buffer[cmdIndx++] = color;
                buffer[cmdIndx++] = (byte)entries;
                buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord(address);
                buffer[cmdIndx++] = CalibrationHelper.LowByteOfWord(address);

                // Each word fills two bytes, so a 40-byte page carries 20 words; lutIndx advances
                // only on the low-byte read, after both bytes are taken from the same word.
                for (int pos = 0; pos < entries / 2; pos++)
                {
                    buffer[cmdIndx++] = CalibrationHelper.HighByteOfWord(lut[lutIndx]);
                    buffer[cmdIndx++] = CalibrationHelper.LowByteOfWord(lut[lutIndx++]);
                }

                // A failed page ends the upload at once; pages sent before it are not resent or
                // undone.
                if (!SendCommand(buffer, CommandDelayMs))
                {
                    return Status.Failure;
                }

                remainingEntries -= entries;
                page++;
            }

            return Status.Success;
        }

        /// <summary>
        /// Index 2 and the last byte stay zero until SendCommand fills them, so every frame must go
        /// through SendCommand. Size must be at least 6 to hold the header, one opcode and the
        /// checksum.
        /// </summary>
        private static byte[] CreateTxBuffer(int Size, byte command)
        {
            var buffer = new byte[Size];

            buffer[0] = 0x6E;
            buffer[1] = 0x51;
            //Length will be filled later
            buffer[3] = command; //read/write;

            return buffer;
        }
        /// <summary>
        /// Send a command over the Realtek bus. 
        /// </summary>
        /// <param name="buffer">Command buffer</param>
        /// <returns>True if the command was written, false if there is a driver error.</returns>
        public static bool SendCommand(byte[] buffer, int delay = CommandDelayMs)
        {
            if (buffer == null)
                return false;

            // The length byte is 0x80 plus the count of bytes from the command byte up to, but not
            // including, the checksum; a 6-byte frame gets 0x82.
            bool retVal;

            //Accounts for protocol and length bytes
            buffer[2] = (byte)(0x80 + (buffer.Length - PayloadStart));
            //Set checksum. Checksum must be the last element of the buffer, and it's not a part of the checksum itself
            buffer[buffer.Length - 1] = CalibrationHelper.CheckSum(buffer, buffer.Length - 1);
            // The buffer is changed in place, but recomputing over the same bytes gives the same
            // length and checksum, so SendAndRead can resend it unchanged.
            retVal = CommandDataOut(buffer);
            // The pause happens whether or not the write succeeded.
            Thread.Sleep(delay);
            return retVal;
        }

        /// <summary>
        /// Sends a command and reads the reply. Some commands don't have a meaningful reply.
        /// If a write and a read are successful, returns Success.
        /// If a write is unsuccessful, it won't retry.
        /// </summary>
        /// <param name="buffer">Command buffer</param>
        /// <returns status></returns>
        public static Status SendAndRead(byte[] buffer, int delay = CommandDelayMs)
        {
            // Makes up to three attempts; a failed write returns Failure at once without retrying.
            // Each attempt costs the write delay plus ReadReply's 500 ms.
            for (int i = 0; i < 3; i++)
            {
                if (!SendCommand(buffer, delay))
                {
                    return Status.Failure;
                }
                else
                {
                    Status status = ReadReply(buffer);
                    if (status == Status.Success)
                    {
                        return status;
                    }
                    else if (Status.Failure == status)
                    {
                        return status;
                    }
                }
            }

            return Status.Failure;

        }

        /// <summary>
        /// Only clears the flag; the native handle is released by CloseRealtekHubDevice.
        /// </summary>
        public static void Close()
        {
            if (IsOpened)
            {
                IsOpened = false;
            }
        }
        /// <summary>
        /// The buffer argument supplies only its address bytes 0 and 1 to CommandDataIn. Returns
        /// Success only if the native read succeeded.
        /// </summary>
        public static Status ReadReply(byte[] buffer)
        {
            Status retVal = Status.Failure;

            //Try to read the reply.
            Array.Clear(RxPacket, 0, RxPacket.Length);

            // Always requests MaxRxSize bytes, whatever the command.
            if (CommandDataIn(buffer, RxPacket, MaxRxSize))
            {
                retVal = Status.Success;
            }

            //The reply starts with a 2 byte header, which is skipped so that the reply begins at byte[0].
            byte[] skiped = RxPacket.Skip(SkipHdrSize).ToArray();
            // After the shift the 62 data bytes sit at indexes 0–61 and indexes 62–63 are zero;
            // the shift runs even when the read failed, which leaves RxPacket all zeros.
            Array.Clear(RxPacket, 0, RxPacket.Length);
            skiped.CopyTo(RxPacket, 0);

            //From RealTek:”You only have to waiting for a while between packets, since the 5103A chip's running frequency is 12MHz,
            // there are delays required between I2C controls to access the output registers."
            Thread.Sleep(CommandDelayMs);

            return retVal;
        }

        /// <summary>
        /// Configures the hub with wBuffer[0], then reads dataLen bytes from address wBuffer[1]
        /// straight into buffer. Returns true only when both native calls return 0; null or empty
        /// arrays return false without calling native code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static bool CommandDataIn(byte[] wBuffer, byte[] buffer, int dataLen)
        {
            bool status = false;

            uint i2cStatus = uint.MaxValue;

            byte[] dummyBufferOut = new byte[256];
            Array.Clear(dummyBufferOut, 0, dummyBufferOut.Length);

            try
            {
                if (buffer != null && buffer.Length > 0 && wBuffer != null && wBuffer.Length > 0)
                {

                    if ((i2cStatus = RealtekHidComandsAPI.RH_HidI2CConfig(devicePointer, wBuffer[0], 1, 1)) == 0)  //Address pull out reg address
                    {
                        // Pinning stops the garbage collector from moving the array while native
                        // code writes through the raw pointer, and the finally block frees the pin
                        // even if the call throws.
                        GCHandle pinnedData = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                        try
                        {
                            // Pin the managed memory while reading into it, then unpin it
                            IntPtr pData = pinnedData.AddrOfPinnedObject();

                            // Make the call to read the I2C data or misc data
                            status = (i2cStatus = RealtekHidComandsAPI.RH_HidI2CRead(
                                                                devicePointer,
                                                                wBuffer[1],  // address
                                                                pData,
                                                                (uint)dataLen)) == 0;
                        }
                        finally
                        {
                            pinnedData.Free();
                        }
                    }
                }
                return status;
            }
            catch (ArgumentOutOfRangeException)
            {
                status = false;
            }
            catch (OutOfMemoryException)
            {
                //You can catch an OutOfMemoryException an recover from it.  So we catch it here.
                status = false;
            }

            return status;


        }

        /// <summary>
        /// Sends the first frame byte to the config call and the second as the I2C address, then
        /// writes only bytes 2 onward (length, command, payload, checksum); a 6-byte frame writes 4
        /// bytes.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static bool CommandDataOut(byte[] buffer)
        {
            bool status = false;

            uint i2cStatus = uint.MaxValue;

            try
            {
                if (buffer != null && buffer.Length > 0)
                {

                    if ((i2cStatus = RealtekHidComandsAPI.RH_HidI2CConfig(devicePointer, buffer[0], 1, 1)) == 0)  //Address pull out reg address
                    {
                        byte[] dataToWrite = buffer.Skip(SkipHdrSize).ToArray();

                        GCHandle pinnedData = GCHandle.Alloc(dataToWrite, GCHandleType.Pinned);
                        try
                        {
                            // Pin the managed memory while writing it out, then unpin it
                            IntPtr pData = pinnedData.AddrOfPinnedObject();
                            // Make the call to write the I2C data or misc data
                            status = (i2cStatus = RealtekHidComandsAPI.RH_HidI2CWrite(devicePointer,
                        buffer[1],  // address
                        pData,
                        (uint)dataToWrite.Length)) == 0;
                        }
                        finally
                        {
                            pinnedData.Free();
                        }
                    }
                }
                return status;
            }
            catch (ArgumentOutOfRangeException)
            {
                status = false;
            }
            catch (OutOfMemoryException)
            {
                //You can catch an OutOfMemoryException an recover from it.
                //So we catch it here.
                status = false;
            }

            return status;

        }

        /// <summary>
        /// Initialize the RealTek hub control library
        /// </summary>
        /// <returns>True if initialization succeeds</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static bool InitializeRealtekHub(string serialNumber, out bool snMatch)
        {
            // Lists HID devices, opens each entry with a nonzero instance, asks it for its serial
            // number over the handle just opened, and stops at the first case-insensitive match.
            // The return value reports only whether the chosen entry has VID 0BDA and PID 1100;
            // the serial-number match is reported through snMatch.
            var logger = CalibrationLogger.Instance.Logger;
            logger?.WriteLog(EventLevel.Informational, "Entering IsRealtekHubSDKSupported");

            int iDevCnt = 0;
            bool iControlOn = false;
            int deviceIndex = 0;
            snMatch = false;
            Device_Info[] pDevList = new Device_Info[1];

            try
            {
                Marshal.AllocHGlobal(pDevList.Length);
                bool bStatus = RealtekHidComandsAPI.RH_ListAllHidDev(ref pDevList, ref iDevCnt);
                logger.WriteLog(EventLevel.Informational, "List all hid device fetched");
                if (bStatus == true)
                {
                    logger?.WriteLog(EventLevel.Informational, "Listed Realtek Hub Devices");
                    for (int i = 0; i < pDevList.Length; i++)
                    {
                        deviceIndex = i;
                        if (pDevList[i].dwInst != 0)
                        {
                            // Each open overwrites devicePointer, so GetSerialNumber talks to this
                            // device; without a match, the handle left in place is the last one
                            // opened.
                            if ((devicePointer = RealtekHidComandsAPI.RH_OpenHid(pDevList[i].dwInst)) != IntPtr.Zero)
                            {
                                string monitorSerialNumber = string.Empty;
                                if (GetSerialNumber(ref monitorSerialNumber) == Status.Success)
                                {
                                    logger?.WriteLog(EventLevel.Informational, $"RealtekCommandsHelper: InitializeRealtekHub  monitor serial numbers from realtek hub { monitorSerialNumber }");
                                    if (monitorSerialNumber.Equals(serialNumber, StringComparison.OrdinalIgnoreCase))
                                    {
                                        snMatch = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // deviceIndex is the matching entry or, without a match, the last entry
                    // examined; an empty list makes the index below throw, and the general catch
                    // logs that and the method returns false.
                    if (!snMatch)
                    {
                        logger?.WriteLog(EventLevel.Error, "RealtekCommandsHelper:InitializeRealtekHub: CheckSerialNumber  snMatched failure");
                    }



                    // Check for PID and VID to ensure the device is hub control
                    iControlOn = pDevList[deviceIndex].PID.Equals("1100", StringComparison.OrdinalIgnoreCase) && pDevList[deviceIndex].VID.Equals("0BDA", StringComparison.OrdinalIgnoreCase);

                }
            }
            catch (DllNotFoundException exe)
            {
                logger?.WriteLog(EventLevel.Error, exe.ToString());
            }
            catch (AccessViolationException exc)
            {
                // The HandleProcessCorruptedStateExceptions attribute lets this catch receive
                // access violations from native code on .NET Framework.
                logger?.LogException(exc);
            }
            catch (Exception exc)
            {
                logger?.LogException(exc);
            }

            logger?.WriteLog(EventLevel.Informational, "Leaving IsRealtekHubSDKSupported");

            // iControlOn is assigned only after discovery finishes, so any exception makes the
            // method return false.
            return iControlOn;
        }


        /// <summary>
        /// Waits the 4-second serial delay plus ReadReply's 500 ms. Reply bytes 0–9 are decoded
        /// without trimming, so a shorter serial keeps trailing NUL characters in the string that
        /// InitializeRealtekHub compares.
        /// </summary>
        internal static Status GetSerialNumber(ref string serialNumber)
        {
            serialNumber = string.Empty;
            var serialNoCmdIndx = PayloadStart;
            var buffer = CreateTxBuffer(7, CommandRead);
            buffer[serialNoCmdIndx++] = 0xE0;
            buffer[serialNoCmdIndx] = 0xA0;

            var status = SendAndRead(buffer, SerialNoDelay);
            if (status != Status.Success)
            {
                return Status.Failure;
            }
            //It's possible that serial number is longer than 10 characters so just extract 10 characters
            serialNumber = System.Text.Encoding.Default.GetString(RxPacket, 00, SerialNoLength);

            return Status.Success;
        }


    }
}
