/*
 * Byte-array helpers: an equality check whose loop time depends on length, not on where bytes
 * differ, and a hex formatter.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class ByteUtility
    {
        public static bool FixedTimeEquals(byte[]? left, byte[]? right)
        {
            if (left == null || right == null)
            {
                return left == right;
            }

            if (left.Length != right.Length)
            {
                return false;
            }

            var result = 0;

            for (int i = 0; i < left.Length; i++)
            {
                // XOR differences are OR-ed in with no early exit; {1,2} vs {1,3} gives 2^3=1,
                // leaving result nonzero.
                result |= left[i] ^ right[i];
            }

            return result == 0;
        }

        public static string ToHexString(this byte[]? byteArray)
        {
            if (byteArray == null)
            {
                return string.Empty;
            }

            // For {0x0A, 0xFF} BitConverter gives "0A-FF", which becomes "0AFF".
            return BitConverter.ToString(byteArray).Replace("-", "");
        }
    }
}
