/*
 * Converts calibration values to and from scaled big-endian byte fields and computes an XOR
 * checksum over a buffer.
 */
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    static class CalibrationHelper
    {
        public static byte LowByteOfWord(UInt16 W)
        {
            return (byte)(W & 0xFF);
        }

        public static int BytesToInt(byte H, byte L)
        {
            return ((H << 8) | L);
        }

        public static byte HighByteOfWord(UInt16 W)
        {
            return (byte)((W & 0xFF00) >> 8);
        }

        /// <summary>
        /// Gamma is stored in tenths, so byte 22 reads as 2.2.
        /// </summary>
        public static Double GammaToDouble(byte Gamma)
        {
            return (Gamma / 10.0);
        }

        public static byte GammaToByte(Double Gamma)
        {
            return (byte)(Gamma * 10);
        }

        /// <summary>
        /// Chromaticity is stored in thousandths, so 0x01, 0x40 is 320 and reads as 0.320.
        /// </summary>
        public static Double PrimaryToDouble(byte H, byte L)
        {
            return ((H << 8) | L) / 1000.0;
        }

        /// <summary>
        /// For example, 0.5 becomes 500 = 0x01F4, which gives high byte 0x01 here and low byte 0xF4
        /// from PrimaryLowByte.
        /// </summary>
        public static byte PrimaryHighByte(Double x)
        {
            return (byte)(((UInt16)(x * 1000) & 0xFF00) >> 8);
        }

        public static byte PrimaryLowByte(Double x)
        {
            return (byte)((UInt16)(x * 1000) & 0xFF);
        }

        /// <summary>
        /// The three bytes form a big-endian 24-bit value that is divided by 1024, so 0x00, 0x04,
        /// 0x00 gives 1.0.
        /// </summary>
        public static Double BytesToXYZ(byte b0, byte b1, byte b2)
        {
            return (((b0 << 16) | (b1 << 8) | b2)) / 1024.0;
        }

        /// <summary>
        /// XORs the first len bytes together, and a len of 0 yields 0x00.
        /// </summary>
        public static byte CheckSum(byte[] buffer, int len)
        {
            byte val = 0x00;
            for (int i = 0; i < len; i++)
            {
                val ^= buffer[i];
            }
            return val;
        }
    }
}
