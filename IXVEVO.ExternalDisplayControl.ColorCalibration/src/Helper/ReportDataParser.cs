/*
 * Extracts a received report's payload as ASCII text or raw bytes: both methods take the length
 * byte's low seven bits as a count and copy from the data start index up to length index + count +
 * 1.
 */
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using System;
using System.Text;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    internal class ReportDataParser
    {
        public string GetASCIIDataString(byte[] bytes, int lengthByteIndex = 1, int dataStartIndex = 5)
        {
            string dataString = string.Empty;

            try
            {
                // With the defaults, length byte 0x85 masks to 5, so the end index is 5 + 1 + 1 =
                // 7 and bytes 5 and 6 are decoded; any exception yields an empty string.
                int dataLength = GetDataLength(bytes[lengthByteIndex]) + lengthByteIndex + 1;
                byte[] b = new byte[dataLength - dataStartIndex];

                for (int i = dataStartIndex; i < dataLength; i++)
                {
                    b[i - dataStartIndex] = bytes[i];
                }

                dataString = Encoding.ASCII.GetString(b);
            }
            catch { }

            return dataString;
        }

        public byte[] GetByteValue(byte[] bytes, int lengthByteIndex = 1, int dataStartIndex = 5)
        {
            int dataLength = GetDataLength(bytes[lengthByteIndex]) + lengthByteIndex + 1;
            byte[] b = new byte[dataLength - dataStartIndex];

            try
            {
                // If the source is shorter than the computed end, the copy stops there and the
                // remaining bytes stay zero.
                for (int i = dataStartIndex; i < dataLength; i++)
                {
                    b[i - dataStartIndex] = bytes[i];
                }
            }
            catch { }

            return b;
        }

        private int GetDataLength(byte lengthByte, int numberBase = 10)
        {
            return Convert.ToInt32(((byte)(lengthByte & 0x7f)).ToString(), numberBase);
        }
    }
}
