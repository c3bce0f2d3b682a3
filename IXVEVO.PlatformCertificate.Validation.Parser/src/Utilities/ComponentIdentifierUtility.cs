/*
 * Parses the printed text of an ASN.1 component list into an AllComponentIdentifiers result by
 * cutting the string at fixed markers, not by reading the ASN.1 structure.
 * ExtractComponentIdentifiers splits the text into one piece per component and picks a bucket from
 * the class value the piece contains. It then hands the piece to ExtractComponentData, which reads
 * manufacturer, model and the tagged optional fields. IsNicComponentIdentifier is asked first, and
 * GetStringFromAsciiHex turns hex serial and revision text into characters. Nothing is shared
 * between calls.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using Org.BouncyCastle.Asn1;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    public static class ComponentIdentifierUtility
    {
        public static AllComponentIdentifiers ExtractComponentIdentifiers(Asn1Encodable asn1Encodable)
        {
            // These single slots stay null when no piece matches; when several pieces match, the
            // last one wins because each match overwrites the slot.
            ComponentIdentifier platformAttributes = null;
            ComponentIdentifier baseboardAttributes = null;
            ComponentIdentifier noPlatformCertBaseboardAttributes = null;
            ComponentIdentifier chassisAttributes = null;
            // The multi-instance kinds collect matching pieces in input order and are returned
            // empty, not null, when none match.
            var Mem = new Collection<ComponentIdentifier>();
            var Nic = new Collection<ComponentIdentifier>();
            var Cpu = new Collection<ComponentIdentifier>();
            var Tpm = new Collection<ComponentIdentifier>();

            // All parsing below works on this printed form, so it depends on the marker texts that
            // the ASN.1 library writes, such as "[CONTEXT 0][".
            var asn1String = asn1Encodable.ToString();
            if (string.IsNullOrEmpty(asn1String))
            {
                Log.Warning("No data found when extracting component identifiers.");
                return new AllComponentIdentifiers();
            }

            // Only the text before the first "[CONTEXT 2][[" is kept, and within it only the text
            // after the first "[CONTEXT 0]["; without that marker asn1Components has one element
            // and index 1 throws.
            var asn1StringParts = new List<string>(asn1String.Split("[CONTEXT 2][["));
            var asn1Components = new List<string>(asn1StringParts[0].Split("[CONTEXT 0]["));
            // Each element after the first begins just after an OID marker, so it starts with its
            // class value; element 0 is the text before the first marker and is only used if it
            // happens to hold a listed value.
            var asn1Contents = new List<string>(asn1Components[1].Split("[[2.23.133.18.3.1,"));
            for (var i = 0; i < asn1Contents.Count; i++)
            {
                // The NIC test runs first and the branches exclude each other, so a piece holding
                // several class values goes to the first branch that matches, in the order
                // written.
                var (isNicComponent, componentClassValue) = IsNicComponentIdentifier(asn1Contents[i]);
                if (isNicComponent)
                {
                    // NIC pieces pass the value read from the piece, since several values count as
                    // NIC; every other branch passes the literal it tested for.
                    Nic.Add(ExtractComponentData(asn1Contents[i], componentClassValue, isNicComponent));
                }
                else if (asn1Contents[i].Contains("00030003", StringComparison.OrdinalIgnoreCase))
                {
                    platformAttributes = ExtractComponentData(asn1Contents[i], "00030003");
                }
                else if (asn1Contents[i].Contains("00130003", StringComparison.OrdinalIgnoreCase))
                {
                    noPlatformCertBaseboardAttributes = ExtractComponentData(asn1Contents[i], "00130003");
                }
                else if (asn1Contents[i].Contains("00020001", StringComparison.OrdinalIgnoreCase))
                {
                    baseboardAttributes = ExtractComponentData(asn1Contents[i], "00020001");
                }
                else if (asn1Contents[i].Contains("00010002", StringComparison.OrdinalIgnoreCase))
                {
                    chassisAttributes = ExtractComponentData(asn1Contents[i], "00010002");
                }
                else if (asn1Contents[i].Contains("00050002", StringComparison.OrdinalIgnoreCase))
                {
                    Cpu.Add(ExtractComponentData(asn1Contents[i], "00050002"));
                }
                else if (asn1Contents[i].Contains("00060001", StringComparison.OrdinalIgnoreCase))
                {
                    Mem.Add(ExtractComponentData(asn1Contents[i], "00060001"));
                }
                else if (asn1Contents[i].Contains("00070002", StringComparison.OrdinalIgnoreCase))
                {
                    Tpm.Add(ExtractComponentData(asn1Contents[i], "00070002"));
                }
            }

            return new AllComponentIdentifiers(platformAttributes, noPlatformCertBaseboardAttributes, baseboardAttributes, chassisAttributes, Cpu, Nic, Mem, Tpm);
        }

        /// <summary>
        /// Returns true when any of the listed NIC class values appears anywhere in the piece, and
        /// then reads the value back from the text before the first comma. Example: " #00090002],
        /// mfr, model" gives parts[0] " #00090002]", which the trim turns into "00090002". Without
        /// a match the value stays empty.
        /// </summary>
        private static (bool isNicComponent, string componentClassValue) IsNicComponentIdentifier(string value)
        {
            var charsToTrim = new char[] { '[', ']', ' ', '\t', '\n', '#' };
            var isNicComponent = value.Contains("00090000", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090002", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090003", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090004", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090006", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090007", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090008", StringComparison.OrdinalIgnoreCase) ||
                value.Contains("00090009", StringComparison.OrdinalIgnoreCase);
            var componentClassValue = string.Empty;
            if (isNicComponent)
            {
                var parts = new List<string>(value.Split(','));
                componentClassValue = parts[0].Trim(charsToTrim);
            }

            return (isNicComponent, componentClassValue);
        }

        /// <summary>
        /// Expects the piece to start with the class marker "#value], " plus one leading character.
        /// When ", [CONTEXT" is missing, the trailing brackets and commas are dropped and the rest is
        /// read as manufacturer and model. The code throws when that text has no comma.
        /// </summary>
        private static ComponentIdentifier ExtractComponentData(string asn1String, string componentClassValue, bool isNicComponent = false)
        {
            var componentData = new ComponentData();
            // The marker is only used for its length: for "00030003" it is "#00030003], ", 12
            // characters, so 13 are cut from the front.
            var noSerialMarker = $"#{componentClassValue}], ";
            var asn1TrimParts = asn1String.Substring(noSerialMarker.Length + 1, asn1String.Length - noSerialMarker.Length - 1);
            // A negative index means no tagged field follows the model, so everything left is
            // manufacturer and model.
            var indexOfComponentAdditionalParams = asn1TrimParts.IndexOf(", [CONTEXT", StringComparison.OrdinalIgnoreCase);
            if (indexOfComponentAdditionalParams < 0)
            {
                asn1TrimParts = asn1TrimParts.TrimEnd(']', ',', ' ', '\t', '\n');
                indexOfComponentAdditionalParams = asn1TrimParts.Length;
            }
            // Manufacturer and model are split at the last comma, so a comma stays in the
            // manufacturer and the model never holds one; "abc, d, ef" gives manufacturer "abc, d"
            // and model "ef".
            string asn1TrimPartsMfrAndModel = asn1TrimParts.Substring(0, indexOfComponentAdditionalParams);
            //extracting model and manufacturer
            componentData.Manufacturer = asn1TrimPartsMfrAndModel.Substring(0, asn1TrimPartsMfrAndModel.LastIndexOf(',')).Trim();
            componentData.Model = asn1TrimPartsMfrAndModel.Substring(asn1TrimPartsMfrAndModel.LastIndexOf(',') + 1, asn1TrimPartsMfrAndModel.Length - asn1TrimPartsMfrAndModel.LastIndexOf(',') - 1).Trim();
            //extracting remaining additonal params
            string remainingParts = indexOfComponentAdditionalParams < asn1TrimParts.Length ? asn1TrimParts.Substring(indexOfComponentAdditionalParams + 1, asn1TrimParts.Length - indexOfComponentAdditionalParams - 1) : string.Empty;
            // Starting one character past the index drops the comma of ", [CONTEXT"; with no
            // tagged fields the text is empty and Split yields one empty part that matches no tag.
            List<string> parts = new List<string>(remainingParts.Split(','));
            for (int index = 0; index < parts.Count; index++)
            {
                string p = parts[index].Trim();
                if (p.StartsWith("[CONTEXT 0]", System.StringComparison.OrdinalIgnoreCase))
                {
                    // One character after the tag is skipped before the hex is read, so "[CONTEXT
                    // 0]#3132" yields "3132" and the serial "12".
                    string serial = p.Substring("[CONTEXT 0]".Length + 1, p.Length - "[CONTEXT 0]".Length - 1);
                    componentData.Serial = GetStringFromAsciiHex(serial);
                }
                else if (p.StartsWith("[CONTEXT 1]", System.StringComparison.OrdinalIgnoreCase))
                {
                    string revision = p.Substring("[CONTEXT 1]".Length + 1, p.Length - "[CONTEXT 1]".Length - 1);
                    componentData.Revision = GetStringFromAsciiHex(revision);
                }
                else if (p.StartsWith("[CONTEXT 3]", System.StringComparison.OrdinalIgnoreCase))
                {
                    string fieldReplaceable = p.Substring("[CONTEXT 3]".Length + 1, p.Length - "[CONTEXT 3]".Length - 1);
                    // Only a lowercase "ff" gives true; any other text gives false, and a missing
                    // [CONTEXT 3] leaves the value ComponentData starts with.
                    componentData.FieldReplaceable = fieldReplaceable.Contains("ff");
                }
                else if (p.StartsWith("[CONTEXT 4]", System.StringComparison.OrdinalIgnoreCase))
                {
                    char[] charsToTrim = new char[] { '[', ']', ' ', '\t', '\n', };
                    // The address comes from the next comma part, not the tag part; a [CONTEXT 4]
                    // in the last part makes index + 1 run past the list and throw.
                    componentData.Address = parts[index + 1].Trim(charsToTrim);
                }
            }

            var componentClassRegistry = new ComponentClassRegistry(ComponentClassRegistry.Enumerated.TCGreg);
            // Stays null for non-NIC components and for cellular NICs.
            ICollection<ComponentAddress>? addresses = null;
            if (isNicComponent)
            {
                // old format of Nic mac address
                componentData.Serial = string.IsNullOrEmpty(componentData.Serial) ? componentData.Address : componentData.Serial;

                // Skip MAC address for Cellular Adapters
                if (!ComponentClassUtility.IsCellularAdapter(componentClassValue))
                {
                    addresses = new Collection<ComponentAddress> { new(AddressType.CreateInstanceByComponentClassValue(componentClassValue), componentData.Address) };
                }
            }

            return new ComponentIdentifier(
                componentClass: new ComponentClass(componentClassRegistry, componentClassValue),
                componentClassManufacturer: componentData.Manufacturer,
                componentClassModel: componentData.Model,
                serial: componentData.Serial,
                revision: componentData.Revision,
                fieldReplaceable: componentData.FieldReplaceable,
                componentAddress: addresses
                );
        }

        /// <summary>
        /// Decodes hex two digits per byte into ASCII, so "3132" gives "12". Odd-length text comes
        /// back unchanged, exactly "00" or "ff" in any case gives an empty string, a non-hex pair
        /// makes Convert.ToByte throw FormatException, and bytes above 0x7F decode as '?'.
        /// </summary>
        private static string GetStringFromAsciiHex(string input)
        {
            if (input.Length % 2 != 0)
            {
                return input;
            }

            if (input.Equals("00", StringComparison.Ordinal) || input.Equals("ff", StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            var totalBytes = input.Length / 2;
            var bytes = new byte[totalBytes];
            for (var i = 0; i < input.Length;)
            {
                var asciiHexValue = input.Substring(i, 2);
                bytes[i / 2] = Convert.ToByte(asciiHexValue, 16);
                i += 2;
            }

            return System.Text.Encoding.ASCII.GetString(bytes);
        }
    }
}
