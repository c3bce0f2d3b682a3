using System;
using System.Linq;
using System.Diagnostics.Tracing;
using System.Collections.Generic;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Utilities;

namespace IXVEVO.ExternalDisplayControl.Edid
{
    /// <summary>
    /// Decodes the 128-byte base EDID block into MonitorInfo. Every offset below is absolute within
    /// that block, so a shorter array throws partway through.
    /// </summary>
    public class EdidParser
    {
        public readonly ILogger _logger;

        public EdidParser(ILogger _logger)
        {
            this._logger = _logger;
        }

        /// <summary>
        /// Fille the Edid information to the class DisplayInformation
        /// </summary>
        /// <param name="info">Display information</param>
        public void FillEdidData(MonitorInfo info)
        {
            // A null block leaves every field of info untouched and throws nothing.
            if (info.EDIDBlock == null)
                return;
            // Any failure, such as a block too short for the offsets read, is logged and
            // swallowed. Fields set before the failing step keep their new values, and later ones
            // keep their old values.
            try
            {
                byte[] edidBlock = info.EDIDBlock;
                // The header result is only logged. Decoding carries on even when the fixed
                // pattern does not match.
                _logger.WriteLog(EventLevel.Verbose, String.Format("\tHeader checking is {0}", DecodeHeader(edidBlock)));
                DecodeVendorProductId(edidBlock, ref info);
                DecodeDescriptor(edidBlock, ref info);
                DecodeDisplayParams(edidBlock, ref info);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Parse the Edid header
        /// 8 bytes header, 8 bytes VendorId and Product id
        /// </summary>
        /// <param name="edid">Array of EDID information</param>
        /// <returns>true or false</returns>
        private bool DecodeHeader(byte[] edid)
        {
            // The header must be 00 FF FF FF FF FF FF 00: bytes 0 and 7 are zero and bytes 1 to 6
            // are 255.
            for (int i = 0; i < 8; i++)
            {
                if (i == 0 || i == 7)
                {
                    if (edid[i] != 0)
                        return false;
                }
                else
                {
                    if (edid[i] != 255)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Parse the Edid VendorProductId
        /// </summary>
        /// <param name="edid">Array of EDID information</param>
        /// <param name="displayInfo">Display information </param>
        private void DecodeVendorProductId(byte[] edid, ref MonitorInfo info)
        {
            // Bytes 8 and 9 hold three 5-bit letters, most significant first, each 1..26 mapped to
            // A..Z by adding 64. For example, 0x04 0x21 splits into 1, 1, 1 and gives "AAA".
            char[] manufacturerName = new char[3];

            //Bytes 8-9: Manufacturer name
            manufacturerName[0] = Convert.ToChar((GetBits(edid[8], 2, 6)));
            // The middle letter straddles both bytes: the low 2 bits of byte 8 are its high bits
            // and the top 3 bits of byte 9 are its low bits.
            manufacturerName[1] = Convert.ToChar((GetBits(edid[8], 0, 1) << 3));
            manufacturerName[1] |= Convert.ToChar((GetBits(edid[9], 5, 7)));
            manufacturerName[2] = Convert.ToChar((GetBits(edid[9], 0, 4)));
            // Since, Manufacturer Name is needs to be 3 uppercase characters
            manufacturerName[0] += Convert.ToChar(64);
            manufacturerName[1] += Convert.ToChar(64);
            manufacturerName[2] += Convert.ToChar(64);

            // Manufacturer is assigned only when the letters pass the uppercase test; otherwise it
            // keeps whatever value info already held.
            if (Char.IsUpper(manufacturerName[0]) && Char.IsUpper(manufacturerName[1]) && Char.IsUpper(manufacturerName[1]))
            {
                info.Manufacturer = new string(manufacturerName);

                _logger.WriteLog(EventLevel.Verbose, "\tManufacturer =" + info?.Manufacturer);
            }
            if (info.Manufacturer.Contains("IXVEVO"))
            {
                info.IsHPManufactured = true;
            }
            //Bytes 18: Production Year
            info.YearOfManufacture = (Constants.YomMinValue + edid[17]).ToString();
            // The year is stored as an offset from 1990, so byte 17 = 30 gives "2020". The value
            // is never range-checked.
            _logger.WriteLog(EventLevel.Verbose, "\t ProductionYear =" + info.YearOfManufacture);

            //Bytes 10-11: model number
            //As per Edid, model number is decided by the Display Manufacturer
            int remappedProduct = (edid[11] << 8
                            | edid[10]);
            // The product code is little-endian, with byte 11 as the high byte. Bytes 0x34 and
            // 0x12 give 0x1234, formatted as "1234"; leading zeros are dropped, so 0x00AB gives
            // "AB".
            info.ProductCodeIDString = remappedProduct.ToString("X");
            // Manufacturer letters followed by the hex code, e.g. "AAA1234".
            info.ProductCode = info.Manufacturer + info.ProductCodeIDString;

            _logger.WriteLog(EventLevel.Informational, "Product Code ID String : " + info.ProductCodeIDString + " and Product Code : " + info.ProductCode);
        }

        /// <summary>
        /// Get the bit value
        /// </summary>
        /// <param name="input">Input value from which we need to check bit value at the specified location</param>
        /// <param name="bit">index of the bit location</param>
        /// <returns>bit value</returns>
        private static int GetBit(int input, int bit)
        {
            // Yields 0 or 1 for bit positions 0 to 30.
            return (input & (1 << bit)) >> bit;
        }

        /// <summary>
        /// Getter of bits
        /// </summary>
        /// <param name="input">Edid byte data</param>
        /// <param name="begin">Beginning bit</param>
        /// <param name="end">End bit</param>
        /// <returns>Bits from beginning bit to end bit </returns>
        private static int GetBits(int input, int begin, int end)
        {
            // The bit range is inclusive at both ends. GetBits(0xD6, 2, 6) uses mask 0x1F, and
            // 0xD6 >> 2 = 0x35, so the result is 0x15 = 21.
            var mask = (1 << (end - begin + 1)) - 1;
            return (input >> begin) & mask;
        }

        /* Descriptors can contain Monitor Descriptors that
                - Describe Monitor Specifications
                - Manufacturer specified data
                - A descriptor can contain Timings used by the Monitor and supported by the Digital graphics card
        */
        /// <summary>
        /// Deoode Descriptors from the Edid data
        /// </summary>
        /// <param name="edid">Edid array</param>
        /// <param name="info">MonitorInfo information</param>
        private void DecodeDescriptor(byte[] edid, ref MonitorInfo info)
        {
            // The four 18-byte slots at 54, 72, 90 and 108 end at byte 125. Bytes 126 and 127 are
            // not read here.
            int i = 0;
            int numDetailedTimings = 0;   // Optional Descriptor
            // The list is replaced on every call, so a repeat call (as from GetSerialNumber)
            // discards earlier timings instead of appending.
            info.DetailedTimeList = new List<DetailedTiming>();
            //we have total 4 blocks & each block is 18 bytes long and block starts at 54
            for (i = 0; i < 4; i++)
            {
                //Ascending order block indexed by 54,72,90,108
                int startingIndex = 54 + (i * 18);
                //If first 2 bytes of block are 0
                //then this Descriptor block is type 1 (display descriptor)
                if (edid[startingIndex] == 0 && edid[startingIndex + 1] == 0)
                {//Display descriptor
                    DecodeDisplayDescriptor(edid, startingIndex, ref info);
                }
                else
                {//Detailed timing Descriptor
                    info.DetailedTimeList.Add(DecodeDetailedTiming(edid, startingIndex));
                    numDetailedTimings++;
                }
            }

            // Counts slots whose first two bytes are not both zero, so it is 0 to 4.
            info.NoOfDetailedTimings = numDetailedTimings;
        }

        /// <summary>
        /// Decode Display descriptor
        /// </summary>
        /// <param name="desc">Descriptor array</param>
        /// <param name="index">index</param>
        /// <param name="info">MonitorInfo information</param>
        private void DecodeDisplayDescriptor(byte[] desc, int index, ref MonitorInfo info)
        {
            // The tag byte sits at offset 3: 0xFC is the model name and 0xFF the serial text. Any
            // other tag leaves info unchanged.
            if (desc[3 + index] == 0xFC)
            {
                // The text occupies the last 13 bytes of the 18-byte slot, starting at offset 5.
                info.ModelName = DecodeIfString(desc, index + 5, 13);
                _logger.WriteLog(EventLevel.Verbose, "\tDscProductName =" + info.ModelName);
            }
            else if (desc[3 + index] == 0xFF)
            {
                // Only the serial is trimmed; the model name keeps any padding spaces.
                info.SerialNumber = DecodeIfString(desc, index + 5, 13)?.Trim();
                _logger.WriteLog(EventLevel.Verbose, "\tDscSerialNumber = " + info.SerialNumber);
            }
        }

        /// <summary>
        /// Decode detailedTiming
        /// </summary>
        /// <param name="timing">Detailed Timing data</param>
        /// <param name="index">Index</param>
        /// <returns>Detailed timing</returns>
        private static DetailedTiming DecodeDetailedTiming(byte[] timing, int index)
        {
            // Offsets are relative to index. The high bits of the 12-bit fields are packed into
            // the nibbles of bytes 4, 7 and 14, and the porch and sync high bits into byte 11.
            DetailedTiming detailed_timing = new DetailedTiming();
            string[] stereo_heights = { "NO_STEREO", "NO_STEREO", "FIELD_RIGHT", "TWO_WAY_RIGHT_ON_EVEN", "FIELD_LEFT",
                                        "TWO_WAY_LEFT_ON_EVEN", "FOUR_WAY_INTERLEAVED", "SIDE_BY_SIDE" };
            /* 18 byte descriptors start at 54 and end at 125. */

            /* Pixel clock is stored in 10kHz multiples */
            detailed_timing.PixelClock = ((timing[0 + index]) | (timing[1 + index] << 8)) * 10000;
            // The pixel clock above is little-endian: 0x02 0x3A gives 14850 × 10000 = 148,500,000
            // Hz. Here byte 2 = 0x80 with byte 4 = 0x70 gives 0x780 = 1920 active pixels.
            detailed_timing.Haddr = timing[2 + index] | (timing[4 + index] & 0xF0) << 4;
            detailed_timing.Hblank = timing[3 + index] | (timing[4 + index] & 0x0F) << 8;
            detailed_timing.Vaddr = timing[5 + index] | (timing[7 + index] & 0xF0) << 4;
            detailed_timing.Vblank = timing[6 + index] | (timing[7 + index] & 0x0F) << 8;
            // Horizontal porch and sync are 10-bit values. Their top 2 bits come from bits 7–6 and
            // 5–4 of byte 11.
            detailed_timing.Hfrontporch = timing[8 + index] | GetBits(timing[11 + index], 6, 7) << 8;
            detailed_timing.Hsync = timing[9 + index] | GetBits(timing[11 + index], 4, 5) << 8;
            // Vertical porch and sync are 6-bit values: a nibble of byte 10 plus 2 bits of byte
            // 11.
            detailed_timing.Vfrontporch = GetBits(timing[10 + index], 4, 7) | GetBits(timing[11 + index], 2, 3) << 4;
            detailed_timing.Vsync = GetBits(timing[10 + index], 0, 3) | GetBits(timing[11 + index], 0, 1) << 4;
            // Image size in millimetres, 12 bits each, sharing the two nibbles of byte 14.
            detailed_timing.Widthmm = timing[12 + index] | (timing[14 + index] & 0xF0) << 4;
            detailed_timing.Heightmm = timing[13 + index] | (timing[14 + index] & 0x0F) << 8;
            detailed_timing.Rightborder = timing[15 + index];
            detailed_timing.Topborder = timing[16 + index];
            detailed_timing.Interlaced = GetBit(timing[17 + index], 7);
            // Bits 6–5 form the upper part of the index and bit 0 the lowest bit. Bits 6–5 = 01
            // with bit 0 = 0 gives index 2, "FIELD_RIGHT".
            int stereo = (GetBits(timing[17 + index], 5, 6) << 1) | GetBit(timing[17 + index], 0);
            detailed_timing.Stereo = stereo_heights[stereo];
            // The variable is reused to hold the whole flags byte for the sync bits that follow.
            stereo = timing[17 + index];
            // Bit 4 chooses whether bits 3 to 0 are read as digital or analog sync flags.
            detailed_timing.DigitalSync = GetBit(stereo, 4);
            if (Convert.ToBoolean(detailed_timing.DigitalSync))
            {
                detailed_timing.AdDigitalComposite = 1 - GetBit(stereo, 3);
                if (Convert.ToBoolean(detailed_timing.AdDigitalComposite))
                {
                    detailed_timing.AdDigitalSerrations = GetBit(stereo, 2);
                    detailed_timing.AdDigitalNegativeVsync = 0;
                }
                else
                {
                    detailed_timing.AdDigitalSerrations = 0;
                    detailed_timing.AdDigitalNegativeVsync = 1 - GetBit(stereo, 2);
                }
                detailed_timing.AdDigitalNegativeVsync = 1 - GetBit(stereo, 0);
            }
            else
            {
                detailed_timing.AdAnalogBipolar = GetBit(stereo, 3);
                detailed_timing.AdAnalogserrations = GetBit(stereo, 2);
                detailed_timing.AdAnalogsyncOnGreen = 1 - GetBit(stereo, 1);
            }
            return detailed_timing;
        }

        /// <summary>
        /// Decode if string
        /// </summary>
        /// <param name="data">Edid Data</param>
        /// <param name="index">Index</param>
        /// <param name="noOfChars">noOfChars</param>
        /// <returns>Decoding string</returns>
        private string DecodeIfString(byte[] data, int index, int noOfChars)
        {
            int counter;
            string result = string.Empty;

            // Stops at the first 0x0A. 0x00 bytes are dropped while reading continues past them,
            // and each byte maps to the char of the same code. Returns an empty string, never
            // null.
            for (counter = index; counter < (index + noOfChars); counter++)
            {
                if (data[counter] == 0x0A)
                {
                    break;
                }
                else if (data[counter] == 0x00)
                {
                    // Null bytes are skipped
                    continue;
                }
                else
                {
                    result += Convert.ToChar(data[counter]);
                }
            }
            return result;
        }

        /// <summary>
        /// Decode the screen size, aspect ratio and power management levels
        /// </summary>
        /// <param name="edid">Edid array</param>
        private void DecodeDisplayParams(byte[] edid, ref MonitorInfo info)
        {
            //get aspect ratio & screen size
            if ((edid[21] == 0x00) && (edid[22] == 0x00))
            {
                /*Means it is accepted that the screen does not have a fixed aspect ratio.*/
                info.WidthMM = -1;
                info.HeightMM = -1;
                info.AspectRatio = -1;
            }
            else if (edid[22] == 0x00)
            {
                /* It means the screen vertical size is not known, we can calculate the
                 * aspect ratio by the given value
                 */

                info.WidthMM = -1;
                info.HeightMM = -1;
                // For example, byte 21 = 79 gives 100 / 178 ≈ 0.562.
                info.AspectRatio = (100.0 / (edid[21] + 99));

            }
            else if (edid[21] == 0x00)
            {
                /* It means the screen horizontal size is not known, we can calculate the
                 * aspect ratio by the given value
                 */
                info.WidthMM = -1;
                info.HeightMM = -1;
                // For example, byte 22 = 79 gives 100 / 178, which the next line inverts to ≈
                // 1.78.
                info.AspectRatio = (100.0 / (edid[22] + 99));
                info.AspectRatio = 1 / info.AspectRatio;
            }
            else
            {
                /*max screen size is given in steps of 1 cm*/
                info.WidthMM = 10 * edid[21];   //Maximum Horizontal image size
                // Sizes are stored in centimetres, so 60 and 34 give 600 x 340 mm. AspectRatio is
                // not assigned in this branch and keeps its prior value.
                info.HeightMM = 10 * edid[22];    //Maximum Vertical image size
            }

            // WidthMM / 10 is integer division, so the diagonal uses whole centimetres. 600 x 340
            // gives √4756 ≈ 68.96 cm, 27.2 in. Sizes of -1 become 0 and give "0.0".
            string inc = string.Format("{0,0:0.0}", Math.Sqrt(Math.Pow(info.WidthMM / 10, 2) + Math.Pow(info.HeightMM / 10, 2)) / 2.54);
            info.ScreenSize = string.Format("{0}x{1} AR ={2}, {3}''", info.WidthMM, info.HeightMM, info.AspectRatio, inc);

            _logger.WriteLog(EventLevel.Verbose, "\t" + info.ScreenSize);

            // Display Power Management
            _logger.WriteLog(EventLevel.Verbose, "\tPowerManagement DPMS levels:");
            // Byte 24 bits 7, 6 and 5 flag standby, suspend and active-off. The text is appended,
            // never reset, so decoding the same info twice repeats it.
            if (Convert.ToBoolean(GetBit(edid[24], 7)))
            {
                _logger.WriteLog(EventLevel.Verbose, "\tStandby");
                info.PowerManagement += "Standby";
            }

            if (Convert.ToBoolean(GetBit(edid[24], 6)))
            {
                info.PowerManagement += " Suspend";
                _logger.WriteLog(EventLevel.Verbose, "\tSuspend");
            }

            if (Convert.ToBoolean(GetBit(edid[24], 5)))
            {
                info.PowerManagement += " active- Off/sleep";
                _logger.WriteLog(EventLevel.Verbose, "\tactive - Off/sleep");
            }
        }

        /// <summary>
        /// Get EdidSerialNumber
        /// </summary>
        /// <param name="monitorInfo">Monitor Info</param>
        /// <returns>Edid Serial Number</returns>
        public string GetSerialNumber(MonitorInfo monitorInfo)
        {
            // Re-running descriptor decoding also resets DetailedTimeList and NoOfDetailedTimings
            // on the given info. The result is an empty string, not null, when nothing is found.
            string serialNumber = string.Empty;

            if (monitorInfo?.EDIDBlock != null)
            {
                DecodeDescriptor(monitorInfo.EDIDBlock, ref monitorInfo);

                if (!string.IsNullOrEmpty(monitorInfo.SerialNumber))
                {
                    serialNumber = monitorInfo.SerialNumber;
                }
            }
            return serialNumber;
        }
    }
}
