using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Math;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Utility
{
    /// <summary>
    /// Useful helper methods
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Helper
    {
        /// <summary>
        /// Convert a hexadecimal string to a byte array
        /// </summary>
        /// <param name="hex">The hexadecimal string to convert</param>
        /// <returns>Return the hexadecimal representation of the string</returns>
        public static byte[] StringToByteArray(string hex)
        {
            // Dashes are removed first, so "0A-1B" gives { 0x0A, 0x1B }. An odd trailing digit
            // makes Substring throw.
            hex = hex.Replace("-", "");
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Computes the SHA 256 of the raw byte input as a string
        /// </summary>
        public static string ComputeSha256HashString(string rawData)
        {
            // Create a StringBuilder to Collect the bytes
            var builder = new StringBuilder();

            // Convert byte array to a string
            foreach (var hashByte in ComputeSha256Hash(rawData))
            {
                builder.Append(hashByte.ToString("x2"));
            }

            return builder.ToString();
        }

        internal static byte[] ComputeSha512Hash(byte[] data)
        {
            using var sha512 = SHA512.Create();
            return sha512.ComputeHash(data);
        }

        internal static byte[] ComputeSha384Hash(byte[] data)
        {
            using var sha384 = SHA384.Create();
            return sha384.ComputeHash(data);
        }
        public static string ComputeSha384HashString(byte[] data)
        {
            // Create a StringBuilder to Collect the bytes
            var builder = new StringBuilder();

            // Convert byte array to a string
            foreach (var hashByte in ComputeSha384Hash(data))
            {
                builder.Append(hashByte.ToString("x2"));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the value right-aligned in exactly size bytes: shorter values are padded with
        /// leading zeros, longer ones keep only the low-order bytes. For "1" and size 4 the result
        /// is 00 00 00 01.
        /// </summary>
        internal static byte[] GetOctetByteArray(string value, int size)
        {
            var rv = new byte[size];
            var b = new BigInteger(value, 16);
            var bArr = b.ToByteArray();
            var bArrLength = bArr.Length;
            for (var i = 0; i < size; i++)
            {
                var idx = size - i - 1;
                var bidx = bArrLength - i - 1;
                rv[idx] = (bidx >= 0) ? bArr[bidx] : (byte)0;
            }
            return rv;
        }

        /// <summary>
        /// Returns the hexadecimal value in as many bytes as its digits take.
        /// </summary>
        internal static byte[] GetOctetByteArray(string value)
        {
            return GetOctetByteArray(value, (value.Length + 1) / 2);
        }

        /// <summary>
        /// Each group of 8 binary digits becomes one byte; leftover digits beyond a multiple of 8
        /// are dropped.
        /// </summary>
        internal static byte[] BitStringToByteArray(string bitString)
        {
            return Enumerable.Range(0, bitString.Length / 8).Select(pos => Convert.ToByte(bitString.Substring(pos * 8, 8), 2)).ToArray();
        }

        internal static byte[] ConvertHexStringToByteArray(this string hexString)
        {
            byte[] byteArr = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
            {
                byteArr[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            return byteArr;
        }
        private static IEnumerable<byte> ComputeSha256Hash(string rawData)
        {
            // Create a SHA256   
            using var sha256 = SHA256.Create();
            // ComputeHash - returns byte array  
            return sha256.ComputeHash(Encoding.UTF8.GetBytes(rawData));
        }

        //this is becuase of an issue with how the system bios handles bcu's defaults vs model specific
        internal static bool CheckForBcuEnableStatus(string line, out bool stopChecking)
        {
            var isEnabled = false;
            stopChecking = true;
            if (line.Contains('*'))
            {
                if (line.Contains("Disable", StringComparison.OrdinalIgnoreCase))
                {
                    isEnabled = false;
                }
                else if (line.Contains("Enable", StringComparison.OrdinalIgnoreCase))
                {
                    isEnabled = true;
                }

                stopChecking = false;
            }
            return isEnabled;
        }

        public static bool Contains(this string? source, string toCheck, StringComparison comp)
        {
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        public static byte[] FromHexString(this string hexString)
        {
            // BigInteger hex parsing reads a leading digit of 8 to F as a sign, as DER does, and
            // ToByteArray is little-endian and minimal; padding with the sign byte to the input
            // length keeps leading 00 and FF bytes.
            var value = System.Numerics.BigInteger.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
            var bytes = value.ToByteArray().ToList();
            while (bytes.Count < (hexString.Trim().Length + 1) / 2)
                bytes.Add(value.Sign < 0 ? (byte)0xFF : (byte)0x00);
            bytes.Reverse();
            return bytes.ToArray();
        }
    }
}
