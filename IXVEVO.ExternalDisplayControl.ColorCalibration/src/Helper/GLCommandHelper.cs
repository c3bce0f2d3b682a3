using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interop;
using System;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Provides methods for constructing and sending GL command hub USB packets.
    /// </summary>
    public class GLCommandHelper : IGLCommandHelper
    {
        protected const Int32 PayloadStart = 4;   // start byte for payload data
        protected const Byte CommandWrite = 0xF0;

        private const Byte CommandRead = 0xF1;
        private const Int32 CommandDelayMs = 500; // delay to allow monitor to switch color space (in msec)

        private UInt32 HubIndex = 0;
        private const UInt16 MaxRxSize = 64;
        readonly byte[] RxPacket = new byte[MaxRxSize];

        public const Int32 SkipHdrSize = 3;

        private const Int32 CsNameReadLength = 28;
        private const Int32 CsSwitchDelay = 4000; // delay for CS switch (filter change) to complete
        private const UInt16 LutEntries = 1024;   // for metacal 10-bit LUT's
        protected const UInt16 MaxLutPayload = 40; // maximum bytes of LUT payload per packet

        /// <summary>
        /// Byte positions in a transmit buffer.
        /// </summary>
        protected enum FieldOffset
        {
            Command = 3
        }
        private bool IsOpened = false;

        #region Constructor
        public GLCommandHelper(ILogger logger)
        {
            this.logger = logger;
        }
        #endregion Constructor

        #region Variable declaration
        private Int32 presetCount = 0;
        private const Int32 CsNameWriteLength = 22;
        private const Int32 MaxPresetCount = 7;
        private UsbDeviceInfo[] _devArray = Array.Empty<UsbDeviceInfo>();
        private const Int32 ModelNamePartLength = 4;
        private const Int32 ModelNamePrefixLength = 4;
        private const Int32 MaxModelNameTokens = 10; // Maximum of 40 characters

        private Int32 HubDeviceCount = 0;
        public ILogger logger;

        private const Int32 SerialNoDelay = 4000;
        private const Int32 SerialNoLength = 10;
        #endregion Variable declaration

        #region gl_commands.c
        /// <summary>
        /// Issue a hub command to read the monitor model name.
        /// </summary>
        ///
        /// <returns>The model name is returned as a byte string of up to 40 bytes (4 byte parts are read separately).</returns>
        ///<remarks>Refer to GLCommandHelper.GetModelNamePart</remarks>
        public String GetModelName()
        {
            String ModelName_ = string.Empty;
            for (Byte Part = 0; Part < MaxModelNameTokens; Part++)
            {
                String ModelName;
                // Any failed part discards what was read so far and returns an empty name.
                if (!GetModelNamePart(Part, out ModelName))
                    return string.Empty;

                ModelName_ += ModelName;

                // A part shorter than 4 characters marks the last one. After 10 full parts the
                // loop stops anyway, so names cap at 40 characters.
                if (ModelName.Length < ModelNamePartLength)
                    break;
            }

            return ModelName_;
        }

        /// <summary>
        /// Read a 4-byte part of the model name.
        /// </summary>
        ///
        /// <param name="part">The part number to read.</param>
        /// <param name="name">The name of the part.</param>
        ///
        /// <returns>'true' if successful, 'false' otherwise. </returns>
        public bool GetModelNamePart(Byte part, out String name)
        {
            name = String.Empty;

            // The part index is selected first with a separate command. The read below then
            // returns that part, so the two must stay in this order.
            if (!SetModelNamePart(part))
                return false;

            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(6, 0x01);
            txBuffer[PayloadIndex] = 0xF5;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return false;

            Byte[] ModelName = new Byte[ModelNamePartLength];
            Int32 Index = 0;
            for (; Index < ModelNamePartLength; ++Index)
            {
                // A NUL byte ends the part early. The shorter string then makes GetModelName stop
                // asking for further parts.
                if (RxPacket[PayloadStart + Index] == 0)
                    break;
                else
                    ModelName[Index] = RxPacket[PayloadStart + Index];
            }

            name = Encoding.Default.GetString(ModelName, 0, Index);
            return true;
        }

        /// <summary>
        /// Write a 'Set Register' command to select the model name part number.
        /// </summary>
        ///
        /// <param name="part">The part number to set.</param>
        ///
        /// <returns>'true' if successful, 'false' otherwise.</returns>
        public bool SetModelNamePart(Byte part)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, 0x03);
            txBuffer[PayloadIndex++] = 0xF5;
            txBuffer[PayloadIndex++] = 0x8D;
            txBuffer[PayloadIndex] = part;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return false;

            return true;
        }

        /// <summary>
        /// Issue a hub command to read the monitor panel luminance.
        /// </summary>
        ///
        /// <returns>The panel luminance, or -1 on failure.</returns>
        public Int32 GetPanelLuminance()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(6, CommandRead);
            txBuffer[PayloadIndex] = 0x10;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return -1;

            return (CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]));
        }

        /// <summary>
        /// Issue a hub command to write the monitor luminance value.
        /// </summary>
        ///
        /// <param name="luminance">The desired luminance in fractions of a nit.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public virtual Status SetPanelLuminance(UInt16 luminance)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, CommandWrite);
            txBuffer[PayloadIndex++] = 0x10;
            txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord(luminance);
            txBuffer[PayloadIndex] = CalibrationHelper.LowByteOfWord(luminance);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to set the native performance, maximum brightness.
        /// </summary>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetNativePerformance()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(6, CommandWrite);
            txBuffer[PayloadIndex] = 0x08;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read monitor luminance range.
        /// </summary>
        ///
        /// <returns>The range is returned in fractions of a nit.</returns>
        public (Int32, Int32) GetLuminanceRange()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(6, CommandRead);
            txBuffer[PayloadIndex] = 0x0A;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return (0, 0);
            else
            {
                Int32 lowRange = CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]);
                Int32 highRange = CalibrationHelper.BytesToInt(RxPacket[2], RxPacket[3]);

                // Sanity check -- be sure the luminance range is reasonable, or otherwise return
                // lowest suggested configuration.
                if (lowRange <= 0)
                    lowRange = 26;

                if (highRange > 235)
                    highRange = 235;

                return (lowRange, highRange);
            }
        }

        /// <summary>
        /// Issue a hub command to read the number of monitor CS presets in a filter.
        /// </summary>
        ///
        /// <returns>The preset count, from 0 to 7.</returns>
        public Int32 GetPresetCount()
        {
            Int32 count = 0;

            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x0A;

            if (SendAndRead(txBuffer, CommandDelayMs) == Status.Success)
            {
                count = RxPacket[0];
                // The count is capped at 7 because the device byte may report more. Failure
                // returns 0 and looks the same as having no presets.
                if (count > MaxPresetCount)
                    count = MaxPresetCount;

                logger?.WriteLog(EventLevel.Informational, string.Format("Calibration preset count :{0}", count));
            }

            return count;
        }

        /// <summary>
        /// Issue a hub command to read the luminance of the current CS.
        /// </summary>
        ///
        /// <returns>The CS luminance, or -1 on failure.</returns>
        public Int32 GetCalibratedLuminance()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x07;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return -1;

            return (CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]));
        }

        /// <summary>
        /// Issue a hub command to write the luminance for the current CS.
        /// </summary>
        ///
        /// <param name="luminance">The desired CS luminance.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetCalibratedLuminance(Int32 luminance)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(9, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x07;
            // The Int32 is cut to 16 bits, so values above 65535 or below 0 wrap and are not
            // rejected.
            txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord((UInt16)luminance);
            txBuffer[PayloadIndex] = CalibrationHelper.LowByteOfWord((UInt16)luminance);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read the target luminance of the current CS.
        /// </summary>
        ///
        /// <param name="luminance">The target luminance.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status GetTargetLuminance(ref Int32 luminance)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x08;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            luminance = (CalibrationHelper.BytesToInt(RxPacket[0], RxPacket[1]));

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to write the luminance target for the current CS.
        /// </summary>
        ///
        /// <param name="luminance">The desired target luminance.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetTargetLuminance(Int32 luminance)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(9, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x08;
            txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord((UInt16)luminance);
            txBuffer[PayloadIndex] = CalibrationHelper.LowByteOfWord((UInt16)luminance);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read the gamma value of the current CS.
        /// </summary>
        ///
        /// <param name="gamma">Preset gamma value is in 0.01 increments, from 0.00 to 2.55.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status GetGammaValue(ref Double gamma)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x03;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            gamma = CalibrationHelper.GammaToDouble(RxPacket[0]);

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to write the gamma value for the current filter CS.
        /// </summary>
        ///
        /// <param name="gamma">The gamma value in 0.01 units, from 0.00 to 2.55.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetGammaValue(Double gamma)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x03;
            txBuffer[PayloadIndex] = CalibrationHelper.GammaToByte(gamma);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read the name of the current CS.
        /// </summary>
        ///
        /// <param name="csName">The name of the current CS.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status GetColorSpaceName(ref String csName)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x05;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            char[] trimChars = { ' ', '\x0' };

            // Up to 28 bytes are read, which is more than the 22 that are written. The trailing
            // spaces and NULs, from padding or from the cleared buffer, are trimmed.
            csName = Encoding.Default
                             .GetString(RxPacket, 0, CsNameReadLength)
                             .TrimEnd(trimChars);

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to write the name of the current CS, max length is CS_NAME_WRITE_LENGTH.
        /// </summary>
        ///
        /// <param name="name">The name to write to the current CS.</param>
        ///
        /// <returns>'true' if successful, 'false' otherwise.</returns>
        public Boolean SetColorSpaceName(String name)
        {
            String updateName = name;

            if (String.IsNullOrEmpty(name))
                return false;

            // Longer names are cut and shorter ones padded with spaces, so exactly 22 bytes are
            // copied. This holds only while Encoding.Default maps each character to one byte.
            if (name.Length > CsNameWriteLength)
                updateName = name.Substring(0, CsNameWriteLength);

            updateName = updateName.PadRight(CsNameWriteLength);

            Int32 PayloadIndex = PayloadStart;
            // 7 + 22 = 4 header + 2 selector bytes + 22 name bytes + 1 checksum.
            Byte[] txBuffer = CreateTxBuffer(7 + CsNameWriteLength, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x05;
            Buffer.BlockCopy(Encoding.Default.GetBytes(updateName), 0, txBuffer, PayloadIndex, CsNameWriteLength);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return false;

            return true;
        }

        /// <summary>
        /// Issue a hub command to change the active preset in the current filter.
        /// </summary>
        ///
        /// <param name="preset">The desired preset (0 to 6).</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetColorSpacePresetNumber(Int32 preset)
        {
            Int32 count = 6;

            // Out-of-range presets are clamped to 0–6 rather than rejected. The longer
            // CsSwitchDelay gives the filter change time to finish before the next command.
            if (preset < 0)
                preset = 0;
            else if (preset > count)
                preset = count;

            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x06;
            txBuffer[PayloadIndex] = (Byte)preset;

            if (!SendCommand(txBuffer, CsSwitchDelay))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to change the active color space by directly writing to the color space index.
        /// </summary>
        ///
        /// <param name="preset">The desired color space.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetColorSpace(Int32 preset)
        {
            // The value is stored before clamping, so presetCount can hold values outside 0–6.
            presetCount = preset;
            Int32 count = 6;

            if (preset < 0)
                preset = 0;
            else if (preset > count)
                preset = count;

            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x01;
            txBuffer[PayloadIndex++] = Convert.ToByte(preset);

            if (!SendCommand(txBuffer, CsSwitchDelay))
                return Status.Failure;

            return Status.Success;
        }

        public bool ShowColor(byte red, byte green, byte blue)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(9, CommandWrite);

            txBuffer[PayloadIndex++] = 0xB5;
            txBuffer[PayloadIndex++] = red;
            txBuffer[PayloadIndex++] = green;
            txBuffer[PayloadIndex] = blue;

            if (!SendCommand(txBuffer, CommandDelayMs+100))
                return false;

            return true;
        }

        public Status EnableInternalPattern(Byte enable)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandWrite);
            txBuffer[PayloadIndex++] = 0xB4;
            txBuffer[PayloadIndex] = enable;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read the x,y color coordinates of the primaries.
        /// </summary>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        ///
        /// <remarks>The values are returned in units of 1/65535.</remarks>
        public Status GetXYPrimaries(ref Double rx, ref Double ry,
                                     ref Double gx, ref Double gy,
                                     ref Double bx, ref Double by)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x04;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            // Reply values are big-endian 16-bit pairs from offset 0: rx, ry, gx, gy, bx, by at
            // bytes 0,2,4,6,8,10.
            PayloadIndex = 0;
            rx = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            ry = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            gx = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            gy = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            bx = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            by = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to write the x,y color coordinates of the primaries (in units of 1/65535).
        /// </summary>
        ///
        /// <param name="rx"> The red x coordinate in units of 1/65535.</param>
        /// <param name="ry"> The red y coordinate in units of 1/65535.</param>
        /// <param name="gx"> The green x coordinate in units of 1/65535.</param>
        /// <param name="gy"> The green y coordinate in units of 1/65535.</param>
        /// <param name="bx"> The blue x coordinate in units of 1/65535.</param>
        /// <param name="by"> The blue y coordinate in units of 1/65535.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetXYPrimaries(Double rx, Double ry,
                                     Double gx, Double gy,
                                     Double bx, Double by)
        {
            /** Convert the input to CIE 1976 UCS. */
            Double urx = ((4.0 * rx) / ((-2.0 * rx) + (12.0 * ry) + 3.0));
            // u′ = 4x/(−2x+12y+3) and v′ = 9y/(−2x+12y+3). For example x=0.64, y=0.33 gives
            // u′≈0.451, v′≈0.523. This assumes the inputs are plain 0–1 chromaticities; the
            // divisor reaches zero only for points far outside that range.
            Double ury = ((9.0 * ry) / ((-2.0 * rx) + (12.0 * ry) + 3.0));
            Double ugx = ((4.0 * gx) / ((-2.0 * gx) + (12.0 * gy) + 3.0));
            Double ugy = ((9.0 * gy) / ((-2.0 * gx) + (12.0 * gy) + 3.0));
            Double ubx = ((4.0 * bx) / ((-2.0 * bx) + (12.0 * by) + 3.0));
            Double uby = ((9.0 * by) / ((-2.0 * bx) + (12.0 * by) + 3.0));

            Int32 PayloadIndex = PayloadStart;
            // 31 = 4 header + 2 selector bytes + 12 words (6 x,y values and their 6 u′v′ values) ×
            // 2 + 1 checksum.
            Byte[] txBuffer = CreateTxBuffer(31, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x04;
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(rx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(rx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ry);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(ry);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(gx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(gx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(gy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(gy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(bx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(bx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(by);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(by);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(urx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(urx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ury);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(ury);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ugx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(ugx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ugy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(ugy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ubx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(ubx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(uby);
            txBuffer[PayloadIndex] = CalibrationHelper.PrimaryLowByte(uby);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to read the x,y color coordinates of the white point.
        /// </summary>
        ///
        /// <param name="wx"> The white x coordinate, in units of 1/65535.</param>
        /// <param name="wy"> The white y coordinate, in units of 1/65535.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status GetWhitePointXY(ref double wx, ref double wy)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0x02;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            PayloadIndex = 0;
            wx = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);
            PayloadIndex++;
            PayloadIndex++; // 2 bytes
            wy = CalibrationHelper.PrimaryToDouble(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1]);

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to write the x,y color coordinates of the white point in units of 1/65535.
        /// </summary>
        ///
        /// <param name="wx"> The white x coordinate, in units of 1/65535.</param>
        /// <param name="wy"> The white y coordinate, in units of 1/65535.</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetWhitePointXY(Double wx, Double wy)
        {
            /** Convert the input to CIE 1976 UCS, and populate the packet with values for transmission. */
            Double urx = ((4.0 * wx) / ((-2.0 * wx) + (12.0 * wy) + 3.0));
            // Same CIE 1976 u′v′ conversion as SetXYPrimaries. For example D65 x=0.3127, y=0.3290
            // gives u′≈0.198, v′≈0.468.
            Double ury = ((9.0 * wy) / ((-2.0 * wx) + (12.0 * wy) + 3.0));

            Int32 PayloadIndex = PayloadStart;
            // 15 = 4 header + 2 selector bytes + 4 words (x, y, u′, v′) × 2 + 1 checksum.
            Byte[] txBuffer = CreateTxBuffer(15, CommandWrite);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x02;
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(wx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(wx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(wy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(wy);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(urx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryLowByte(urx);
            txBuffer[PayloadIndex++] = CalibrationHelper.PrimaryHighByte(ury);
            txBuffer[PayloadIndex] = CalibrationHelper.PrimaryLowByte(ury);

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to upload a coefficient matrix.
        /// </summary>
        ///
        /// <param name="matrix">The matrix to upload to the monitor.</param>
        ///
        /// <returns>'true' if successful, 'false' otherwise.</returns>
        public Boolean UploadMatrix(UInt16[] matrix)
        {
            Int32 PayloadIndex = PayloadStart;
            // 24 bytes hold 4 header bytes, the address byte, nine 16-bit words and the checksum.
            // More than nine entries would overwrite the checksum slot or index past the buffer.
            // Fewer leave zeros. A null matrix sends just the address.
            Byte[] txBuffer = CreateTxBuffer(24, CommandWrite);
            txBuffer[PayloadIndex++] = 0x18; // parameter high-address

            for (Int32 i = 0; i < matrix?.Length; ++i)
            {
                txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord(matrix[i]);
                txBuffer[PayloadIndex++] = CalibrationHelper.LowByteOfWord(matrix[i]);
            }

            if (!SendCommand(txBuffer, CommandDelayMs))
                return false;

            return true;
        }

        /// <summary>
        /// Issue a hub command to save Metacal settings to the NVRAM.
        /// </summary>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SaveToNVRAM()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(6, CommandWrite);
            txBuffer[PayloadIndex] = 0x02;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to set the monitor to output full range RGB.
        /// </summary>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetFullRangeRgb()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, 0x03);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex++] = 0x02;
            txBuffer[PayloadIndex] = 0x01;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to set the monitor M-Star measurement flow.
        /// </summary>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status SetMStarCalFlow()
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandWrite); // 2-byte parameter
            txBuffer[PayloadIndex++] = 0x37;
            txBuffer[PayloadIndex] = 0x00;

            if (!SendCommand(txBuffer, CommandDelayMs))
                return Status.Failure;

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to measure a tristimulus XYZ patch after a pattern has been generated.
        /// </summary>
        ///
        /// <param name="meas">The measured XYZ values are returned in meas.</param>
        /// <param name="colorIndex">The color (0=red, 1=green, 2=blue, 3= white).</param>
        /// <param name="patternIndex">The color pattern generator index (0 to 6) </param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status GetMeasurement(ref XYZ meas, Byte colorIndex, Byte patternIndex)
        {
            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(8, CommandRead); // 2-byte parameter
            txBuffer[PayloadIndex++] = 0x3E;
            txBuffer[PayloadIndex++] = colorIndex;
            txBuffer[PayloadIndex] = patternIndex;

            if (SendAndRead(txBuffer, CommandDelayMs) != Status.Success)
                return Status.Failure;

            // Each of X, Y and Z takes three reply bytes, at offsets 0, 3 and 6.
            PayloadIndex = 0;
            meas.X = CalibrationHelper.BytesToXYZ(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1], RxPacket[PayloadIndex + 2]);
            PayloadIndex++;
            PayloadIndex++;
            PayloadIndex++; // 3 bytes
            meas.Y = CalibrationHelper.BytesToXYZ(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1], RxPacket[PayloadIndex + 2]);
            PayloadIndex++;
            PayloadIndex++;
            PayloadIndex++; // 3 bytes
            meas.Z = CalibrationHelper.BytesToXYZ(RxPacket[PayloadIndex], RxPacket[PayloadIndex + 1], RxPacket[PayloadIndex + 2]);

            return Status.Success;
        }

        /// <summary>
        /// Issue a hub command to upload a 1D LUT vector (called iteratively with the 1D LUT).
        /// </summary>
        ///
        /// <param name="lut">The LUT to write.</param>
        /// <param name="type">The type to write (0x12=output, 0x13=input, 0x15=correction/A).</param>
        /// <param name="color">The color to write (0=red, 1=green, 2=blue, 3=white).</param>
        ///
        /// <returns>Status.Success if successful, Status.Failure otherwise.</returns>
        public Status UploadLut(UInt16[] lut, Byte type, Byte color)
        {
            // The whole table is 1024 entries × 2 bytes = 2048 bytes, sent in 40-byte chunks: 51
            // full chunks plus one of 8 bytes, 52 packets in all. lut must hold at least 1024
            // entries, or the index runs past its end.
            UInt16 payload = LutEntries * 2; // in bytes -- start with entire LUT, then write it in chunks

            Int32 chunk = 0;
            Int32 stage = 0;

            while (payload > 0)
            {
                // len is always even (40 or the 8-byte remainder), so len / 2 word writes exactly
                // fill it. An odd MaxLutPayload would drop a byte in each chunk.
                UInt16 len = Math.Min(payload, MaxLutPayload);

                Int32 PayloadIndex = PayloadStart;
                // 10 = 4 header bytes + 5 sub-header bytes (type, colour, length, offset high,
                // offset low) + 1 checksum. For a full chunk this gives 50 bytes.
                Byte[] txBuffer = CreateTxBuffer(len + 10, CommandWrite);
                // The offset is a byte offset into the table, for example chunk 3 → 120. It relies
                // on every earlier chunk being exactly MaxLutPayload bytes long.
                UInt16 offset = (UInt16)(chunk * MaxLutPayload);

                txBuffer[PayloadIndex++] = type;
                txBuffer[PayloadIndex++] = color;
                txBuffer[PayloadIndex++] = (Byte)len;
                txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord(offset);
                txBuffer[PayloadIndex++] = CalibrationHelper.LowByteOfWord(offset);

                for (Int32 i = 0; i < len / 2; ++i)
                {
                    txBuffer[PayloadIndex++] = CalibrationHelper.HighByteOfWord(lut[stage]);
                    txBuffer[PayloadIndex++] = CalibrationHelper.LowByteOfWord(lut[stage++]);
                }

                // A failure stops the upload part-way, so the monitor may keep a LUT that is only
                // partly replaced.
                if (!SendCommand(txBuffer, CommandDelayMs))
                    return Status.Failure;

                // The loop ends only because 2048 reaches 0 by steps of 40 and then 8. Changing
                // either size must keep payload from underflowing the UInt16.
                payload -= len;
                chunk++;
            }

            return Status.Success;
        }

        /// <summary>
        /// Creates the buffer used for transmitting messages.
        /// </summary>
        ///
        /// <param name="Size">   The length of the buffer.</param>
        /// <param name="command">The command.</param>
        ///
        /// <returns>A Byte[] array.</returns>
        protected Byte[] CreateTxBuffer(Int32 Size, Byte command)
        {
            // Layout is two fixed lead bytes, a length byte filled by SendCommand, the command
            // byte, payload from PayloadStart (4), and a checksum in the last byte. Size must be
            // at least 5 so the checksum does not overwrite the command.
            Byte[] txBuffer = new Byte[Size];
            txBuffer[0] = 0x6E;
            txBuffer[1] = 0x51;
            txBuffer[3] = command;

            return txBuffer;
        }

        /// <summary>
        /// Creates a transmit buffer with only the lead bytes set; the caller writes the command
        /// from FieldOffset.Command on.
        /// </summary>
        protected Byte[] CreateTxBuffer(Int32 Size)
        {
            return CreateTxBuffer(Size, 0);
        }
        #endregion gl_commands.c

        public bool SendCommand(byte[] buffer, Int32 delay = CommandDelayMs)
        {
            if (buffer == null)
                return false;

            // Byte 2 carries 0x80 plus the count of bytes after the three-byte header, not
            // counting the checksum. Example: a 7-byte buffer gives 128 + (7 - 3 - 1) = 131
            // (0x83). It must be set before the checksum, because the checksum covers byte 2.
            buffer[2] = (byte)(128 + (buffer.Length - SkipHdrSize - 1));
            // The last byte is the XOR of every byte before it. CreateTxBuffer sizes each buffer
            // so that this slot follows the payload, so callers must never put payload in the
            // final byte.
            buffer[buffer.Length - 1] = CheckSum(buffer, buffer.Length - 1);

            bool Result = CommandDataOut(HubIndex, buffer, buffer.Length);

            // Sleep needed to allow queried parameter to be completed
            Thread.Sleep(delay);

            return Result;
        }

        public Status SendAndRead(byte[] buffer, Int32 delay = CommandDelayMs)
        {
            const int MaxAttempts = 3;

            // Up to three attempts, but both Success and Failure return at once, so a retry only
            // happens when ReadReply returns some other Status value. The command is re-sent each
            // time, with its length and checksum rewritten.
            for (int attempt = 0; attempt < MaxAttempts; attempt++)
            {
                var writeResult = SendCommand(buffer, delay);

                // A failed write ends the exchange at once, with no retry.
                if (!writeResult) return Status.Failure;

                var result = ReadReply();

                if (result == Status.Success) return result;

                if (Status.Failure == result) return result;
            }

            return Status.Failure;
        }

        public void Close()
        {
            // This only clears the flag. It does not release the SDK or the control pipe.
            if (IsOpened)
            {
                IsOpened = false;
            }
        }

        public Status ReadReply()
        {
            Status status = Status.Failure;

            Array.Clear(RxPacket, 0, RxPacket.Length);
            // A reply is read into the shared RxPacket, so every result must be copied out before
            // the next command is sent.
            if (CommandDataIn(HubIndex, RxPacket, MaxRxSize))
                status = Status.Success;

            // shift down by 3
            var trimmed = RxPacket.Skip(SkipHdrSize).ToArray();

            // The buffer is cleared again so that the three tail bytes left over from the shift
            // read as zero.
            Array.Clear(RxPacket, 0, RxPacket.Length);
            trimmed.CopyTo(RxPacket, 0);

            // The pause runs even when the read failed, so each failed attempt in SendAndRead
            // costs at least delay + CommandDelayMs.
            Thread.Sleep(CommandDelayMs);

            return status;
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public bool CommandDataIn(uint hubIndex, byte[] buffer, int dataLen)
        {
            bool Status = false;
            try
            {
                UsbSetupPacket setupPacket = new UsbSetupPacket()
                {
                    bmRequest = 0xC0,
                    bRequest = 0x7F,
                    wValue = 0x0001,
                    wIndex = 0,
                    wLength = Convert.ToUInt16(dataLen)
                };
                // A hubIndex past the end of _devArray throws, and the catch turns it into a false
                // result.
                Status = (GLHubCommandsAPI.SendControlPipe(ref _devArray[hubIndex], setupPacket, buffer) == GLHubAPICommandResult.ErrorCodeOk);
                return Status;
            }
            catch (ArgumentOutOfRangeException) { Status = false; }
            catch (OutOfMemoryException) { Status = false; }
            catch (System.Exception ex)
            {
                logger?.LogException(ex);
                Status = false;
            }

            return Status;
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public bool CommandDataOut(uint hubIndex, byte[] buffer, int dataLen)
        {
            bool Status = false;
            try
            {
                UsbSetupPacket setupPacket = new UsbSetupPacket()
                {
                    bmRequest = 0x40,
                    bRequest = 0x7C,
                    wValue = 0x0000,
                    wIndex = 0,
                    wLength = Convert.ToUInt16(dataLen)
                };
                Status = (GLHubCommandsAPI.SendControlPipe(ref _devArray[hubIndex], setupPacket, buffer) == GLHubAPICommandResult.ErrorCodeOk);
                return Status;
            }
            catch (ArgumentOutOfRangeException) { Status = false; }
            catch (OutOfMemoryException) { Status = false; }
            catch (System.Exception ex)
            {
                logger?.LogException(ex);
                Status = false;
            }

            return Status;
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public bool Initialize(string SerialNumber, out bool snMatch)
        {
            bool bStatus = false;
            snMatch = false;
            try
            {
                GLHubCommandsAPI.SDKVersion();
                GLHubCommandsAPI.InitialzeSDK();

                GLHubCommandsAPI.UsbSelectiveSuspend(false);
                // The SDK is released only on this path. On later failures it stays initialised
                // until GLHubCloseDevice.
                if (GLHubCommandsAPI.DetectUsbHub(out HubDeviceCount) != GLHubAPICommandResult.ErrorCodeOk || HubDeviceCount <= 0)
                {
                    GLHubCommandsAPI.UninitialzeSDK();
                   logger.WriteLog(EventLevel.Warning, "GLCommandHelper: Initialize: Failed !");
                    return false;
                }

                // The array is pinned so the native list call can fill it in place. The handle is
                // never freed here, so the array stays pinned.
                _devArray = new UsbDeviceInfo[HubDeviceCount];
                var pinnedData = System.Runtime.InteropServices.GCHandle.Alloc(_devArray, System.Runtime.InteropServices.GCHandleType.Pinned);
                IntPtr AddresofPinnedObject = pinnedData.AddrOfPinnedObject();

                try
                {
                    if (GLHubCommandsAPI.GetUsbHubList(AddresofPinnedObject, HubDeviceCount) == GLHubAPICommandResult.ErrorCodeOk)
                    {
                        // snMatch is never set in this method, so only the return value reports a
                        // serial match.
                        bStatus = CheckSerialNumber(SerialNumber);
                    }
                }
                catch (Exception ex)
                {
                    logger.WriteLog(EventLevel.Informational, ex.Message);
                }

            }
            catch (Exception ex)
            {
                logger?.LogException(ex);
            }
            return bStatus;
        }

        /// <summary>
        /// This method is used to close the on-going calibration
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void GLHubCloseDevice()
        {
            try
            {
                GLHubCommandsAPI.UninitialzeSDK();
                // This always closes device 0, whichever hub was selected, and it throws, then
                // logs, when no devices were found.
                GLHubCommandsAPI.CloseControlPipe(_devArray[0]);
            }
            catch (Exception ex)
            {

                logger?.LogException(ex);
            }
        }

        private byte CheckSum(byte[] buffer, int len)
        {
            byte csWord = 0;
            for (var i = 0; i < len; i++)
            {
                // Plain XOR with no carry or seed: a buffer of all-equal pairs sums to zero, and
                // the order of the bytes does not change the result.
                csWord = (byte)(csWord ^ (buffer[i]));
            }

            return csWord;
        }

        public bool CheckSerialNumber(string serialNumber)
        {
            bool IsSNMatch = false;
            logger.WriteLog(EventLevel.Informational, "GLCommandHelper: CheckSerialNumber: Selected monitor serial number " + serialNumber);
            for (uint idx = 0; idx < HubDeviceCount; idx++)
            {
                // HubIndex stays on the last probed hub. On a mismatch it points at the final
                // device, not at a matching one.
                HubIndex = idx;

                var _serialNumber = string.Empty;
                // get device's info
                if (GetSerialNumber(ref _serialNumber) == Status.Success)
                {

                    logger.WriteLog(EventLevel.Informational, _serialNumber);
                    // The match ignores case. The serial read is a fixed 10 bytes, so a longer
                    // expected serial, or any NUL padding in the reply, never matches.
                    if (_serialNumber.Equals(serialNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        IsSNMatch = true;
                        break;
                    }
                }

            }

            if (!IsSNMatch)
            {
                logger.WriteLog(EventLevel.Error, "GLCommandHelper: CheckSerialNumber: Serial Number Mismatched");
                return IsSNMatch;
            }
            return IsSNMatch;
        }

        private Status GetSerialNumber(ref string serialNumber)
        {
            serialNumber = string.Empty;

            Int32 PayloadIndex = PayloadStart;
            Byte[] txBuffer = CreateTxBuffer(7, CommandRead);
            txBuffer[PayloadIndex++] = 0xE0;
            txBuffer[PayloadIndex] = 0xA0;

            // The serial query uses the longer 4000 ms pause before reading, and this applies to
            // each of the retries.
            if (SendAndRead(txBuffer, SerialNoDelay) != Status.Success)
            {
                return Status.Failure;
            }      

            serialNumber = Encoding.Default.GetString(RxPacket, 0, SerialNoLength);
            return Status.Success;
        }



    }
}
