/*
 * Reads an SMBIOS string set starting at a given offset into a list of at most ten printable-ASCII
 * strings. It stops at an empty string, which is the double-zero terminator, or at the end of the
 * buffer.
 */
using System.Collections.Generic;
using System.Text;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios
{
    /// <summary>
    /// SMBIOS utility functions for string parsing
    /// </summary>
    internal static class Utilities
    {
        internal static List<string> ParseStringTable(byte[] data, int offset)
        {
            var strings = new List<string>();
            var currentString = new StringBuilder();
            const int maxStrings = 10;

            for (int count = 0, i = offset; i < data.Length && count < maxStrings; i++)
            {
                if (data[i] == 0)
                {
                    if (currentString.Length > 0)
                    {
                        strings.Add(currentString.ToString());
                        currentString.Clear();
                        count++;
                    }
                    else
                    {
                        // A zero with nothing collected marks the end of the set. For example,
                        // "Ab\0Cd\0\0" gives ["Ab", "Cd"], and a leading zero gives an empty list.
                        break;
                    }
                }
                else if (data[i] >= 32 && data[i] <= 126)
                {
                    currentString.Append((char)data[i]);
                }
                else if (currentString.Length > 0)
                {
                    // A byte outside 32..126 ends the current string early, so "AB\x01CD\0" gives
                    // two entries and shifts every later 1-based index by one. Such a byte is
                    // dropped when nothing has been collected yet.
                    strings.Add(currentString.ToString());
                    currentString.Clear();
                    count++;
                }
            }

            // Keeps a string cut off by the end of the buffer. The count is below ten whenever
            // this runs, so the list never holds more than ten strings.
            if (currentString.Length > 0)
            {
                strings.Add(currentString.ToString());
            }

            return strings;
        }
    }
}
