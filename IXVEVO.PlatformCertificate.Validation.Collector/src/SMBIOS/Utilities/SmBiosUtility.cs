/*
 * Splits a raw SMBIOS structure buffer into SmBiosTable entries, each with its type byte, its raw
 * bytes and its decoded strings. A position walks the buffer: the length byte at pos+1 skips the
 * formatted area, then a scan for a double zero finds the end of the string set. A null buffer
 * yields an empty list.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Utilities
{
    /// <summary>
    /// SMBIOS utilitity class
    /// </summary>
    public static class SmBiosUtility
    {
        /// <summary>
        /// Create SMBIOS table from raw data
        /// </summary>
        /// <param name="smBios">raw data</param>
        /// <returns>SMBIOS table</returns>
        public static List<SmBiosTable> CreateSmBiosTable(byte[] smBios)
        {
            var smBiosTables = new List<SmBiosTable>();
            if (smBios == null)
            {
                return smBiosTables;
            }

            var pos = 0;
            // The walk stops when fewer than two bytes remain or a structure reports length zero.
            while (pos + 1 < smBios.Length && smBios[pos + 1] != 0)
            {
                var startPos = pos;
                var type = smBios[pos];
                var length = smBios[pos + 1];
                pos += length;
                var stringList = new List<string>();
                var stringBytes = Array.Empty<byte>();
                for (var i = pos; i < smBios.Length; i++)
                {
                    //end of structure
                    if (smBios[i] == 0 && smBios[i + 1] == 0)
                    {
                        // The terminating double zero is excluded, so "A\0B\0\0" gives "A\0B",
                        // which splits into "A" and "B"; an empty string set gives no strings.
                        stringBytes = smBios.Skip(pos).Take(i - pos).ToArray();
                        pos = i + 1;
                        break;
                    }
                }

                if (stringBytes.Length > 0)
                {
                    stringList.AddRange(System.Text.Encoding.ASCII.GetString(stringBytes).Split(char.MinValue));
                }

                // Data spans the formatted area, the strings and the first terminator zero; pos++
                // then steps past the second zero to the next structure.
                var endPos = pos;
                pos++;
                smBiosTables.Add(new SmBiosTable
                {
                    Type = (Constants.SmBiosType)type,
                    Data = new ArraySegment<byte>(smBios, startPos, endPos - startPos).ToArray(),
                    Strings = stringList
                });
            }

            return smBiosTables;
        }
    }
}
