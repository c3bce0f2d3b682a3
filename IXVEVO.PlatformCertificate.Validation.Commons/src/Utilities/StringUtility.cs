using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Globalization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class StringUtility
    {
        /// <summary>
        /// Empty strings and "Not Specified" compare as equal to each other, but null still differs
        /// from both.
        /// </summary>
        public static bool IsEqual(this string? expected, string? actual)
        {
            if (expected == actual)
            {
                return true;
            }

            // After normalisation the comparison is ordinal and case-sensitive.
            return string.Equals(NormalizeValue(expected), NormalizeValue(actual), StringComparison.Ordinal);
        }

        private static string? NormalizeValue(string? value)
        {
            if (value != null && (value.Length == 0 || value.Equals("Not Specified", StringComparison.Ordinal)))
            {
                return string.Empty;
            }

            return value;
        }

        public static bool Contains(this string? source, string toCheck, StringComparison comp)
        {
            // A null source yields false because the lifted comparison with null is false.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>
        /// Parse a hex string and return a byte array.
        /// </summary>
        /// <param name="hexString">
        /// This should not contain a prefix of '0x'
        /// </param>
        public static byte[] FromHexString(this string hexString)
        {
            // BigInteger hex parsing treats a leading digit of 8 to F as a sign, so such input
            // becomes negative and gains sign bytes.
            BigInteger value = BigInteger.Parse(hexString, NumberStyles.HexNumber);
            int length = (hexString.Trim().Length + 1) / 2;
            var byteList = new List<byte>();
            // ToByteArray is little-endian; reversing gives big-endian, e.g. "0102" becomes
            // 0x01,0x02. Padding to the input length keeps leading zero and FF bytes.
            byteList.AddRange(value.ToByteArray());
            byte pad = value.Sign < 0 ? (byte)0xFF : (byte)0x00;
            while (byteList.Count < length)
            {
                byteList.Add(pad);
            }
            byteList.Reverse();

            return byteList.ToArray();
        }
    }
}
