/*
 * Turns one SMBIOS Memory Device structure at a given offset into a ComponentIdentifier.
 * ParseRamDevice checks the type byte and a non-zero capacity. It then reads three string indices
 * from the formatted area and looks them up in the string table, which starts at offset plus the
 * structure's length byte. A buffer that is too short, a failed check or an exception while
 * reading all give null, so the caller can simply skip that position.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios.Constants;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios
{
    /// <summary>
    /// RAM device extraction from Type 17 structures
    /// </summary>
    internal static class RamExtractor
    {
        /// <summary>
        /// All offsets below count from the structure's first byte.
        /// </summary>
        private const byte MinimalRamSize = 0x22; // Bytes needed to read through string fields
        private const byte CapacityOffset = 0x0C;
        private const byte ManufacturerStringOffset = 0x17;
        private const byte SerialStringOffset = 0x18;
        private const byte ModelStringOffset = 0x1A;

        internal static ComponentIdentifier ParseRamDevice(byte[] data, int offset)
        {
            // The buffer length must be at least offset + 0x23. For example, a structure at offset
            // 100 needs a buffer of 135 bytes or more.
            if (offset + MinimalRamSize >= data.Length)
                return null;

            try
            {
                var structType = data[offset];
                // Byte 1 holds the length of the formatted area, and that length is what locates
                // the string table.
                var length = data[offset + 1];

                // Verify this is a Type 17 (Memory Device) structure with valid capacity
                if (structType != SmbiosConstants.SmbiosTypeMemoryDevice ||
                    ParseRamCapacity(data, offset) <= 0)
                    return null;

                var stringTableOffset = offset + length;
                var (manufacturer, serial, model) = ParseRamStrings(data, offset, length, stringTableOffset);

                // Manufacturer ID and revision are passed as empty strings, so their optional tags
                // are left out. The empty address list leaves out tag [4] as well, and the
                // component is always marked field-replaceable.
                return new ComponentIdentifier(
                     new ComponentClass(SmbiosConstants.ComponentClassRegistry, SmbiosConstants.RamComponentClassValue),
                     manufacturer,
                     string.Empty,
                     model,
                     serial,
                     true,
                     string.Empty,
                     null,
                     new List<ComponentAddress>());
            }
            catch
            {
                return null;
            }
        }

        private static ushort ParseRamCapacity(byte[] data, int offset)
        {
            var capacityOffset = offset + CapacityOffset;
            ushort capacity = 0;

            // Guards the two-byte read. A capacity that lies past the buffer counts as 0, and the
            // device is then rejected.
            if (capacityOffset + 1 < data.Length)
            {
                // BitConverter reads the two bytes at offset + 0x0C in the host's byte order.
                capacity = BitConverter.ToUInt16(data, capacityOffset);
            }

            return capacity;
        }

        private static (string manufacturer, string serial, string model) ParseRamStrings(byte[] data, int offset, byte length, int stringTableOffset)
        {
            var manufacturer = string.Empty;
            var serial = string.Empty;
            var model = string.Empty;

            if (stringTableOffset < data.Length)
            {
                var strings = Utilities.ParseStringTable(data, stringTableOffset);
                
                // Only extract strings if length indicates string fields are present
                if (length > ManufacturerStringOffset && strings.Count > 0)
                {
                    // Each of these bytes is a string index. An index of 0, or one above the
                    // number of parsed strings, gives an empty string.
                    manufacturer = ExtractStringFromTable(data, offset, ManufacturerStringOffset, strings);
                    serial = ExtractStringFromTable(data, offset, SerialStringOffset, strings);
                    model = ExtractStringFromTable(data, offset, ModelStringOffset, strings);
                }
            }

            return (manufacturer, serial, model);
        }

        private static string ExtractStringFromTable(byte[] data, int offset, byte stringOffset, List<string> strings)
        {
            if (offset + stringOffset < data.Length)
            {
                // For example, with the strings ["Maker", "SN01", "Model X"], an index byte of 2
                // returns "SN01", and an index of 4 falls outside the list and gives an empty
                // string.
                var stringIndex = data[offset + stringOffset];
                // SMBIOS string indices are 1-based, convert to 0-based for array access
                if (stringIndex > 0 && stringIndex <= strings.Count)
                    return strings[stringIndex - 1].Trim();
            }
            return string.Empty;
        }
    }
}
