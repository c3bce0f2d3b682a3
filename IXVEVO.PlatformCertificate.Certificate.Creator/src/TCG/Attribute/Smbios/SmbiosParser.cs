/*
 * Walks a raw SMBIOS table buffer one structure at a time and collects a ComponentIdentifier for
 * each valid Memory Device it finds. Each matching position is handed to RamExtractor. The next
 * position comes from the structure's length byte plus its string set, which ends in a double
 * zero. When that end cannot be found, the walk falls back to scanning for the next byte equal to
 * the type value. Any exception, including one from a null buffer, ends in an empty list, and
 * devices already found are discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios.Constants;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios
{
    /// <summary>
    /// SMBIOS data parsing and generation for component extraction
    /// </summary>
    internal static class SmbiosParser
    {
        private const int MinimalOffsetLength = 4;
        private const int NextStructureOffset = 20;

        internal static List<ComponentIdentifier> ExtractRamInfo(byte[] smbiosData)
        {
            var ramDevices = new List<ComponentIdentifier>();
            
            try
            {
                // SMBIOS Type 17: Memory Device
                return ExtractFromBinaryData(smbiosData, SmbiosConstants.SmbiosTypeMemoryDevice);
            }
            catch
            {
                // Silently handle any errors and return empty list
                return ramDevices;
            }
        }

        private static List<ComponentIdentifier> ExtractFromBinaryData(byte[] data, byte smbiosType)
        {
            var ramDevices = new List<ComponentIdentifier>();
            var offset = 0;

            // The loop continues only while at least five bytes remain from offset onward.
            while (offset < data.Length - MinimalOffsetLength)
            {
                if (data[offset] == smbiosType)
                {
                    var ramDevice = RamExtractor.ParseRamDevice(data, offset);
                    if (ramDevice != null)
                        ramDevices.Add(ramDevice);
                }

                var nextStructure = FindNextStructure(data, offset);
                // A position that does not move past the current offset would make the loop run
                // forever, so it is treated like a missing terminator.
                if (nextStructure == -1 || nextStructure <= offset)
                {
                    // Look for next Memory Device structure manually if no end-of-table found
                    var nextManual = FindNextTypeManually(data, offset + 1, smbiosType);

                    // No later byte matches the type, so the walk ends.
                    if (nextManual == -1) break;
                    offset = nextManual;
                }
                else
                {
                    offset = nextStructure;
                }
            }

            return ramDevices;
        }

        private static int FindNextTypeManually(byte[] data, int startOffset, byte smbiosType)
        {
            // Any byte equal to the type value counts as a match, not only bytes at structure
            // boundaries.
            for (int i = startOffset; i < data.Length - MinimalOffsetLength; i++)
            {
                if (data[i] == smbiosType)
                    return i;
            }
            return -1;
        }

        private static int FindNextStructure(byte[] data, int currentOffset)
        {
            if (currentOffset + 1 >= data.Length)
                return -1;

            var structLength = data[currentOffset + 1];
            if (structLength == 0)
                return -1;

            var stringTableStart = currentOffset + structLength;
            if (stringTableStart >= data.Length)
                return -1;

            for (int i = stringTableStart; i < data.Length - 1; i++)
            {
                // For example, a structure at 0 with length 0x20 and the bytes "A\0B\0\0" from
                // 0x20 finds the double zero at 0x23 and returns 0x25. A structure with no
                // strings, which is followed directly by two zeros, returns its length + 2.
                if (data[i] == 0 && data[i + 1] == 0)
                    return Math.Min(i + 2, data.Length);
            }

            // When no terminator is found, the position jumps 20 bytes past the formatted area. A
            // value at or near the end of the buffer then ends the outer loop.
            return stringTableStart + NextStructureOffset;
        }
    }
}
